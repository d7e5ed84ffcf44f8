/*
 * Shows NewsManager's ad texture as a sprite. On enable it uses the texture at once if it is
 * loaded; otherwise Update checks each frame until it arrives. Either path marks the news as
 * already shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticeImage : MonoBehaviour {

	public Image image;
	bool isSetRealtimeUpdate = false;
	public GameObject NowLoadingText;
	public bool isLoadingByRealtime =false;

	void Start () {
	
	}
	
	void Update () {
		if(isLoadingByRealtime==true){
			if(NewsManager.cur.textureADS!=null)
			{
				NowLoadingText.SetActive(false);
				image.sprite = Sprite.Create(NewsManager.cur.textureADS, new Rect(0.0f, 0.0f,NewsManager.cur.textureADS.width, NewsManager.cur.textureADS.height), new Vector2(0, 0));
				isLoadingByRealtime=false;
				NewsManager.cur.isAlreadyShow =true;
			}
		}
	}


	void OnEnable(){
		// Only an image without a sprite is filled, so enabling it again keeps the first sprite.
		if(image.sprite==null){
			if(NewsManager.cur.textureADS!=null){
				NowLoadingText.SetActive(false);
				image.sprite = Sprite.Create(NewsManager.cur.textureADS, new Rect(0.0f, 0.0f,NewsManager.cur.textureADS.width, NewsManager.cur.textureADS.height), new Vector2(0, 0));
				NewsManager.cur.isAlreadyShow =true;
			}else{
				isLoadingByRealtime=true;
			}
		}
	}
}
