using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the run: the player, the main camera and the enemies on the road; ends the run on death.
/// </summary>
public class MasterGame : MonoBehaviour {
	public static MasterGame Singleton ;
	public static bool IsGameOver ;
	public Transform player ;
	public Camera MainCamera ;
	public List<Transform> AIs ;
	public int AICount = 6 ;
	public int PowerUpCount = 4 ;
	/// <summary>
	/// Seconds of the death animation before the result panel opens.
	/// </summary>
	public float ResultDelay = 2 ;

	public static int GetAICount {
		get { return Singleton.AICount ; }
	}
	public static int GetPowerUpCount {
		get { return Singleton.PowerUpCount ; }
	}

	void Awake () {
		Singleton = this ;
		IsGameOver = false ;
		AIs = new List<Transform>() ;
	}
	public void GameOver () {
		IsGameOver = true ;
		player.GetComponent<PlayerWalk>().Pause() ;
		StartCoroutine(OpenResult()) ;
	}
	IEnumerator OpenResult () {
		yield return new WaitForSeconds(ResultDelay) ;
		UI.Singleton.OpenResult() ;
	}
}
