using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the friends leaderboard, cloned from a template and filled by LunarFBLeaderboard.
/// </summary>
public class FBLeaderObj : MonoBehaviour {

	 /// <summary>
    /// User ranking text
    /// </summary>
	public Text UIFBRanking;
	 /// <summary>
    /// User name text
    /// </summary>
	public Text UIFBUserName;

	 /// <summary>
    /// User score text
    /// </summary>
	public Text UIFBUserScore;

	 /// <summary>
    /// User picture image
    /// </summary>
	public Image UIFBUserAvatar;

	/// <summary>
    /// User score data
    /// </summary>
	public FBScore _userFBScore;

	void Start () {
	
	}
	
}
