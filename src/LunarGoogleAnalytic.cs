/*
 * Persists across scene loads as the static cur and passes TrackingID to the Android analytics
 * tracker on Start.
 */
using UnityEngine;



public  class LunarGoogleAnalytic : MonoBehaviour {
	public static LunarGoogleAnalytic cur;
	public string TrackingID;

	void Awake(){
		cur = this;
		DontDestroyOnLoad (gameObject);
	}
	void Start () {
		SA_Singleton<AndroidGoogleAnalytics>.instance.SetTrackerID(TrackingID);

	}
	




}
