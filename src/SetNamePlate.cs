/*
 * On each enable, takes a NamePlate from the pool, points it at target (or at this object when
 * none is set) with setName, and places it under the UI root.
 */
using UnityEngine;

public class SetNamePlate : MonoBehaviour {
	public Transform target ;
	public string setName ;
	
	void Start ()
	{
		
	}
	
	void OnEnable ()
	{
		if(target == null)
		{
			target = transform ;
		}
		NamePlateScript plate = Pool.GetItem("NamePlate",string.Empty).GetComponent<NamePlateScript>() ;
		plate.SetTarget(target,setName) ;
		// Passing false keeps the plate's local layout values instead of its world position.
		plate.transform.SetParent(UI.Singleton.root,false) ;
		plate.gameObject.SetActive(true) ;
	}
}
