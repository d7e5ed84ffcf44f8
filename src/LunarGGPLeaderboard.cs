using UnityEngine;

/// <summary>
/// Shows the Google Play leaderboard, signing in first when needed.
/// </summary>
public class LunarGGPLeaderboard : MonoBehaviour {
	public static LunarGGPLeaderboard cur ;
	public string LeaderboardID ;

	void Awake () {
		cur = this ;
	}
	public void ShowLeaderBoard () {
		if(!SA_Singleton<GooglePlayConnection>.instance.IsConnected)
		{
			SA_Singleton<GooglePlayConnection>.instance.Connect() ;
		}
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(LeaderboardID) ;
	}
}
