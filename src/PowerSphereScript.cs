using UnityEngine;

/// <summary>
/// The sphere around the player while a power-up lasts; EffectPlayerPower sends Play and Stop.
/// </summary>
public class PowerSphereScript : MonoBehaviour {
	public Renderer sphere ;

	void Play () {
		sphere.enabled = true ;
	}
	void Stop () {
		sphere.enabled = false ;
	}
}
