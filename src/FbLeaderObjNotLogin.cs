/*
 * Shows the decoded stored high score as text each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class FbLeaderObjNotLogin : MonoBehaviour {


	public Text scoreMe;
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OnEnable(){
		scoreMe.text = DogGame.Get("high_score").DecInt().ToString();

	}


}
