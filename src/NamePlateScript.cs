using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A name label that follows its target and goes back to the pool once the target is inactive.
/// </summary>
public class NamePlateScript : MonoBehaviour {
	public Text text ;
	public Vector3 Offset = Vector3.up ;
	Transform target ;

	public void SetTarget (Transform target , string name) {
		this.target = target ;
		text.text = name ;
	}
	void LateUpdate () {
		if(target == null || !target.gameObject.activeInHierarchy)
		{
			Pool.DestroyPoolObject(gameObject) ;
			return ;
		}
		transform.position = target.position + Offset ;
	}
}
