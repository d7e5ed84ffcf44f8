// Stand-ins for the Android native plug-in's classes the game calls: SA_Singleton, the Facebook
// sign-in (SPFacebook), Google Analytics and the Google Play sign-in and leaderboard UI. No service
// is reached: the Facebook login succeeds only for the user named by the environment variable
// FB_USER_NAME, Google Play signs the local user in, and each prints what it does.
using System;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}
}

public class FB_APIResult
{
	public bool IsSucceeded;
	public string responseText;

	public override string ToString() { return (IsSucceeded ? "Succeeded: " : "Failed: ") + responseText; }
}

public class FacebookUserInfo
{
	public string id;
	public string name;
}

public class SPFacebook : SA_Singleton<SPFacebook>
{
	string loggedUser;

	public event Action<FB_APIResult> OnAuthCompleteAction;

	public bool IsLoggedIn { get { return loggedUser != null; } }

	public FacebookUserInfo userInfo { get; private set; }

	/// <summary>
	/// The user id the scores of this user are kept under.
	/// </summary>
	public string UserId { get { return loggedUser; } }

	public void Login(string scopes)
	{
		string user = Environment.GetEnvironmentVariable("FB_USER_NAME");
		loggedUser = string.IsNullOrEmpty(user) ? null : user;
		Debug.Log(IsLoggedIn ? "Facebook: " + user + " logged in" : "Facebook: login failed, no user");
		OnAuthCompleteAction?.Invoke(new FB_APIResult { IsSucceeded = IsLoggedIn, responseText = IsLoggedIn ? scopes : "no user" });
	}

	public void Logout()
	{
		loggedUser = null;
		userInfo = null;
	}

	public void LoadUserData()
	{
		if (IsLoggedIn)
			userInfo = new FacebookUserInfo { id = loggedUser, name = loggedUser };
	}
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	public string TrackerID { get; private set; }

	public void SetTrackerID(string trackingID)
	{
		TrackerID = trackingID;
		Debug.Log("Google Analytics: tracker " + trackingID + " set");
	}
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public bool IsConnected { get; private set; }

	public void Connect()
	{
		IsConnected = true;
		Debug.Log("Google Play: " + Environment.UserName + " signed in");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public void ShowLeaderBoardById(string leaderboardId)
	{
		Debug.Log("Google Play: leaderboard " + leaderboardId + " shown");
	}
}
