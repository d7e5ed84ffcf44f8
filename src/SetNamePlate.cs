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
		// The plate is fetched from the pool and parented under the UI root each time this object
		// is enabled, so re-enabling shows a fresh plate.
		NamePlateScript tmp = Pool.GetItem("NamePlate",string.Empty).GetComponent<NamePlateScript>() ;
		tmp.SetTarget(target,setName) ;
		tmp.transform.SetParent(UI.Singleton.root,false) ;
		tmp.gameObject.SetActive(true) ;
	}
}
