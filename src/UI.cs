/*
 * Holds the gameplay UI in a static Singleton. It switches the pause and result panels and freezes
 * time by setting timeScale, and spawns pooled point popups under root. One random collection
 * item, picked when the scene starts, is shown on both the pause panel and the result panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI : MonoBehaviour {
	public static UI Singleton ;
	public GameObject MainUI ;
	public GameObject Pause ;
	public GameObject Result ;
	
	public MiniGameScript miniGame ;
	public FlashScript flash ;
	
	public col_struct pauseCollection ;
	public col_struct resultCollection ;
	CollectionItemData shownItem ;
	[Serializable]
	public class col_struct
	{
		public string prefix ;
		public Text number ;
		public Image image ;
		public Text name ;
		public Text quote ;
		public void Set(CollectionItemData data)
		{
			number.text = prefix+data.Number ;
			image.sprite = data.image ;
			name.text = data.Name ;
			quote.text = data.Word ;
		}
	}
	public Transform root ;
	
	void Start () {
		Singleton = this ;
		
		// パウス画面と終了後の画面で表示するコレクション
		int id = UnityEngine.Random.Range(0,CollectionDataBase.Singleton.data.Count) ;
		shownItem = CollectionDataBase.Singleton.data[id] ;
		pauseCollection.Set(shownItem) ;
		resultCollection.Set(shownItem) ;
		// FirstPause is reset each time the scene starts, so at most one pause per session is
		// counted.
		DogGame.Set("FirstPause",VariableExtension.Enc(0)) ;
		startTime = Time.time ;
	}
	float startTime ;
	public void ClickPause()
	{
		// A pause counts only after 30 seconds of scaled time and only once per session. The item
		// is offered on exactly the tenth counted pause.
		if(Time.time-startTime >= 30 && !VariableExtension.DecBool(DogGame.Get("FirstPause")))
		{
			DogGame.Set("FirstPause",VariableExtension.RandTrue(0)) ;
			string pause = DogGame.Get("PauseCount") ;
			pause = Variable.Plus(pause,VariableExtension.Enc(1)) ;
			DogGame.Set("PauseCount",pause) ;
			if(VariableExtension.DecInt(pause) == 10) 
			{
				if(  !CollectionDataBase.GetItem(39822).IsUnlocked)
				{
					ACPopup.Add(39822) ;
				}
			}
		}
		// This item is offered on any pause while it is still locked.
		if(!CollectionDataBase.GetItem(68867).IsUnlocked)
		{
			ACPopup.Add(68867) ;
		}
		// Setting timeScale to 0 stops everything driven by scaled time; the unpause and menu
		// paths set it back to 1, so the menu is not loaded frozen.
		Time.timeScale = 0 ;
		Pause.SetActive(true) ;
		DogGame.Flush() ;
	}
	public void ClickUnPause()
	{
		Time.timeScale = 1 ;
		Pause.SetActive(false) ;	
	}

	public void ClickBackToMenu()
	{
		Time.timeScale = 1 ;
		Application.LoadLevel("1 Main Menu") ;	
	}
	
	public void OpenResult()
	{
		Time.timeScale = 0 ;
		Result.SetActive(true) ;
		Result.GetComponent<ResultScript>().Open() ;
	}
	public void AddPoint(int point , Vector3 target ,string prefix = "" )
	{
		GameObject go = Pool.GetItem("Point",string.Empty);
		// Passing false keeps the popup's local layout values under root.
		go.transform.SetParent(root,false) ;
		go.GetComponent<AnimatePointScript>().Set(point,target,prefix) ;
	}
}
