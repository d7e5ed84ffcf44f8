/*
 * Exposes the version string as a compile-time constant for other code.
 */
using UnityEngine;

public class AMMSettings  {

	public const string VERSION_NUMBER = "1.4" ;
}
