using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A point label that rises from where the points were won, then goes back to the pool.
/// </summary>
public class AnimatePointScript : MonoBehaviour {
	public Text text ;
	public float LifeTime = 1 ;
	public float RiseSpeed = 1 ;
	Vector3 position ;
	float remain ;

	public void Set (int point , Vector3 target , string prefix) {
		text.text = prefix + "+" + point ;
		position = target ;
		transform.position = position ;
		remain = LifeTime ;
		gameObject.SetActive(true) ;
	}
	void Update () {
		position += Vector3.up * RiseSpeed * Time.deltaTime ;
		transform.position = position ;
		remain -= Time.deltaTime ;
		if(remain <= 0)
		{
			Pool.DestroyPoolObject(gameObject) ;
		}
	}
}
