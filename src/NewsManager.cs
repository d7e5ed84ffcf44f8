using UnityEngine;
using System.Collections;

/// <summary>
/// Loads the notice image from its URL and shows the notice button once the image is there.
/// </summary>
public class NewsManager : MonoBehaviour {
	public static NewsManager cur ;
	public string URL ;
	public Texture2D textureADS ;
	public bool isAlreadyShow ;

	void Awake () {
		cur = this ;
	}
	void Start () {
		if(!string.IsNullOrEmpty(URL))
		{
			StartCoroutine(LoadNotice()) ;
		}
	}
	IEnumerator LoadNotice () {
		WWW www = new WWW(URL) ;
		while(!www.isDone)
		{
			yield return null ;
		}
		if(www.error != null)
		{
			Debug.Log("Notice: " + www.error) ;
			yield break ;
		}
		textureADS = www.texture ;
		NoticeObj.cur.btnNotice.SetActive(true) ;
	}
}
