using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Posts the player's score to Facebook.
/// </summary>
public class LunarFBManager : MonoBehaviour {
	public static LunarFBManager cur ;

	void Awake () {
		cur = this ;
	}
	/// <summary>
	/// Posts the score for the logged-in user.
	/// </summary>
	public void SubmitScore (int score) {
		if(!SA_Singleton<SPFacebook>.instance.IsLoggedIn)
		{
			return ;
		}
		Dictionary<string,string> form = new Dictionary<string,string>() ;
		form.Add("score",score.ToString()) ;
		FB.API("/me/scores",HttpMethod.POST,OnSubmitScore,form) ;
	}
	void OnSubmitScore (FBResult result) {
		Debug.Log(result.Error == null ? "Score submitted" : result.Error) ;
	}
}
