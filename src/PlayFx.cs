using UnityEngine;

/// <summary>
/// Plays an effect where this object is; the effect is a copy of its own, so it keeps playing
/// after this object goes back to the pool.
/// </summary>
public class PlayFx : MonoBehaviour {
	public GameObject fx ;
	public float LifeTime = 1 ;

	public void Play () {
		Spawn(true) ;
	}
	protected void Spawn (bool withChildren) {
		GameObject go = Instantiate(fx) ;
		go.transform.position = transform.position ;
		go.GetComponent<ParticleSystem>().Play(withChildren) ;
		Destroy(go,LifeTime) ;
	}
}
