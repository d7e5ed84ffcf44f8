using UnityEngine;

public class Test : MonoBehaviour {
	public bool isDeletePlayerpref ;
	void Start () {
		// Clears the saved file on every start regardless of isDeletePlayerpref.
		DogGame.ClearFile() ;
	}
	
	void Update () {
	
	}
}
