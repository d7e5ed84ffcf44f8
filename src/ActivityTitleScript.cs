using UnityEngine;

/// <summary>
/// Shows the title of the power-up being played, one title for each of the three.
/// </summary>
public class ActivityTitleScript : MonoBehaviour {
	public static ActivityTitleScript Singleton ;
	public GameObject[] titles ;

	void Awake () {
		Singleton = this ;
	}
	public void Open (int index) {
		for(int i = 0 ; i < titles.Length ; i++)
		{
			titles[i].SetActive(i == index) ;
		}
	}
	public void Close () {
		foreach(GameObject title in titles)
		{
			title.SetActive(false) ;
		}
	}
}
