using UnityEngine;

/// <summary>
/// The meditation of the third power-up; it runs on unscaled time, since the game is paused
/// meanwhile.
/// </summary>
public class MiniGameScript : MonoBehaviour {
	public GameObject panel ;
	public float Duration = 5 ;
	public bool IsDone = true ;
	float remain ;

	public void Play () {
		IsDone = false ;
		remain = Duration ;
		panel.SetActive(true) ;
	}
	void Update () {
		if(IsDone)
		{
			return ;
		}
		remain -= Time.unscaledDeltaTime ;
		if(remain <= 0)
		{
			Done() ;
		}
	}
	/// <summary>
	/// The panel's button ends the meditation early.
	/// </summary>
	public void Done () {
		IsDone = true ;
		panel.SetActive(false) ;
	}
}
