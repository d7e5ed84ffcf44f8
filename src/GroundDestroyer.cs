using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the items placed on the road; when the game scene ends, every item still listed goes back
/// to the pool, so no entry outlives its run.
/// </summary>
public class GroundDestroyer : MonoBehaviour {
	static List<GameObject> items = new List<GameObject>() ;

	public static void Add (GameObject go) {
		items.Add(go) ;
	}
	public static void Remove (GameObject go) {
		items.Remove(go) ;
	}
	void OnDestroy () {
		foreach(GameObject go in items)
		{
			if(go != null)
			{
				Pool.DestroyPoolObject(go) ;
			}
		}
		items.Clear() ;
	}
}
