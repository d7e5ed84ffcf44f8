/*
 * Button handler that asks LunarGGPLeaderboard.cur to show its leaderboard.
 */
using UnityEngine;

public class GGPLeaderboardBtn : MonoBehaviour {

	void Start () {
	
	}

	
	void Update () {

	}


	public void ShowLeaderboard(){
		LunarGGPLeaderboard.cur.ShowLeaderBoard();

	}

}
