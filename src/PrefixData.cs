using UnityEngine;

/// <summary>
/// The label prefix of the points an enemy gives.
/// </summary>
public class PrefixData : MonoBehaviour {
	public string Prefix ;
}
