using UnityEngine;

public class Test : MonoBehaviour {
	public bool isDeletePlayerpref ;
	void Start () {
		// Clears the saved file on start when isDeletePlayerpref is set.
		if (isDeletePlayerpref)
			DogGame.ClearFile() ;
	}
	
	void Update () {
	
	}
}
