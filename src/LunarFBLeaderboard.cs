using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the friends leaderboard and keeps the stored best score and the Facebook score in step.
/// </summary>
public class LunarFBLeaderboard : MonoBehaviour {
    /// <summary>
    /// Parent game object
    /// </summary>
	public Transform Root;
    /// <summary>
    /// Check whether the user is authenticated
    /// </summary>
	private static bool IsAuthenticated = false;
    /// <summary>
    /// Check when the load score complete
    /// </summary>
	private static bool isLoadScoreCompleted = false;
    /// <summary>
    /// List of the leaderboard objects
    /// </summary>
	public List <FBLeaderObj>listFbObj;

	public FBLeaderObj tempScoreObj;

	/// <summary>
	/// List of the Score Objects
	/// </summary>
	private List<object> scoresList = null;

	public int RankCount;
	private bool isRefreshHighScore;
	/// <summary>
	/// Instance of the FB Leader Board script
	/// </summary>
	static public LunarFBLeaderboard cur;

	public GameObject TextLoading;
	public GameObject FacebookBtnLogin;
	public GameObject facebookNotLoginContent;
    /// <summary>
    /// Awake this instance.
    /// </summary>
	void Awake(){
		cur = this;
		// Subscribed once per instance and never removed, so OnAuth runs on every auth result.
		SA_Singleton<SPFacebook>.instance.OnAuthCompleteAction += OnAuth;
	}

    /// <summary>
    /// Start this instance.
    /// </summary>
	void Start ()
	{
		// Replaces any list set in the Inspector, so only rows created at runtime are tracked.
		listFbObj = new List<FBLeaderObj>();
       
	}

    /// <summary>
    /// When clicked the login button
    /// </summary>
	public void Login()
	{
		TextLoading.SetActive(true);
		SA_Singleton<SPFacebook>.instance.Login("email,publish_actions,user_friends");
		


	}



   /// <summary>
    /// Logout the user from the game
    /// </summary>

	public void Logout()
    {

		IsAuthenticated = false;
		SA_Singleton<SPFacebook>.instance.Logout();
		
    }

    /// <summary>
    /// Raises the facebook authentication event.
    /// </summary>
    /// <param name="result">Result from facebook.</param>
	private void OnAuth(FB_APIResult result)
    {
		// Login state is read from the SDK, not from result.
		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn)
		{
			UnityEngine.Debug.Log("Login Completed");

			UnityEngine.Debug.Log(result);
			IsAuthenticated = true;

			facebookNotLoginContent.SetActive(false);
            
			SA_Singleton<SPFacebook>.instance.LoadUserData();
			LoadScore();
		}
		else{
			TextLoading.SetActive(false);
			FacebookBtnLogin.SetActive(true);
			UnityEngine.Debug.Log("Failed to log in");
		}
    }

    /// <summary>
    /// Loads the score from facebook
    /// </summary>
	private void LoadScore(){
		FB.API("/app/scores?fields=score", HttpMethod.GET, OnloadScoreComplete, null);
	}

	/// <summary>
	/// Reopening the panel reloads scores when already logged in; OnDisable has removed the old
	/// rows.
	/// </summary>
	void OnEnable(){
		TextLoading.SetActive(true);

		if (SA_Singleton<SPFacebook>.instance.IsLoggedIn)
		{
			
			IsAuthenticated = true;
			facebookNotLoginContent.SetActive(false);
			LoadScore();


		}else{
			
			facebookNotLoginContent.SetActive(true);
			FacebookBtnLogin.SetActive(true);
			TextLoading.SetActive(false);
		}


	}
	void OnDisable(){
		// Resets the rank counter so the next load numbers rows from 1 again.
		RankCount = 0;
		facebookNotLoginContent.SetActive(false);

		// Rows are destroyed here; a picture arriving later finds fbObj null through Unity's
		// destroyed-object check.
		foreach(FBLeaderObj obj in listFbObj){
			Destroy(obj.gameObject);
		}
		listFbObj.Clear();
	}

    /// <summary>
    /// Raises the on load score complete event.
    /// </summary>
    /// <param name="result">Result from facebook.</param>
	private void OnloadScoreComplete(FBResult result)
    {
		// A reply that arrives after the panel closed is dropped; reopening loads again.
		if (!gameObject.activeInHierarchy)
			return;
		// Rows are numbered in the order Facebook returns them; RankCount keeps counting across
		// loads unless OnDisable resets it.
		scoresList = Util.DeserializeScores(result.Text);

		UnityEngine.Debug.Log("Load Score Completed");
			
			isRefreshHighScore = true;
			foreach (object score in scoresList)
			{
				var entry = (Dictionary<string, object>) score;
				var user = (Dictionary<string, object>) entry["user"];
				RankCount+=1;
				
				FBLeaderObj fbObj = Instantiate(tempScoreObj);
                string highScore = DogGame.Get("high_score");
				// Only the player's own entry syncs, matched by display name. Example: online 120,
				// stored 90 stores 120; online 80, stored 90 shows and submits 90.
				if(user["name"].ToString() == SA_Singleton<SPFacebook>.instance.userInfo.name){
					UnityEngine.Debug.Log("Facebook Score : "+int.Parse(entry["score"].ToString()) +"Facebook Score String: "+entry["score"].ToString()+" My High Score : "+highScore.DecInt());
					int fbScore = int.Parse(entry["score"].ToString());
					int myhighScore = highScore.DecInt();
					if(fbScore > myhighScore){
						DogGame.Set("high_score",fbScore.Enc());
						UnityEngine.Debug.Log("Save Score Form Facebook"+fbScore);
					}else if(fbScore < myhighScore){
						// Shows the local best at once, without waiting for the submitted score to
						// come back.
						entry["score"] = myhighScore+string.Empty;
						LunarFBManager.cur.SubmitScore(myhighScore);
					}
				}
				fbObj.UIFBUserName.text =user["name"].ToString();
				fbObj.UIFBUserScore.text = entry["score"].ToString();
				fbObj.UIFBRanking.text = RankCount.ToString();
				// Callback captures this row's fbObj, so each avatar lands on its own row even if
				// replies come out of order.
				FB.API(Util.GetPictureURL(user["id"].ToString(), 128,128), HttpMethod.GET, delegate (FBResult pictureResult) {
					if (pictureResult.Error != null)
					{
						UnityEngine.Debug.Log(pictureResult.Error);
					}
					else if(fbObj!=null){

						fbObj.UIFBUserAvatar.sprite = Sprite.Create(pictureResult.Texture, new Rect(0.0f, 0.0f,128,128), new Vector2(0, 0));

					}
				});
				// false keeps the template's local layout instead of its world position.
				fbObj.transform.SetParent(Root,false);

				
				
				listFbObj.Add(fbObj);

			}
		TextLoading.SetActive(false);

	}



}
