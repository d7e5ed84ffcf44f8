/*
 * Shows a paged tutorial the first time, copying each TS_Data page into the shared refer widgets.
 * When the Tutorial flag is already set, Start closes the panel instead.
 */
using UnityEngine;
using UnityEngine.UI ;
public class TutorialScript : MonoBehaviour {
	public TS_refer refer ;
	public TS_Data[] data ;
	public int Index ;
	public static bool IsFirstTime = false;
	// Use this for initialization
	void Start () {
		refer.button.text = refer.next ;
		if(VariableExtension.DecBool(DogGame.Get("Tutorial")))
		{
			Close() ;
		}
		else
		{
			Open() ;
		}
	}
	public void Open()
	{
		// The flag is written when the tutorial opens, not when it is finished.
		DogGame.Set("Tutorial",VariableExtension.RandTrue(0)) ;
		IsFirstTime = true ;
		Index = 0 ;
		data[Index].Set(refer) ;
		refer.button.text = refer.next ;
		refer.gameObject.SetActive(true) ;
	}
	public void Close()
	{
		// When an options canvas is present, only the tutorial is hidden and main stays as it is.
		if(GameObject.Find("Canvas Option") != null)
		{
			CloseToOption() ;
		}
		else
		{
			refer.gameObject.SetActive(false) ;
			refer.main.SetActive(true) ;
		}
	}
	public void CloseToOption()
	{

		refer.gameObject.SetActive(false) ;
	}
	public void ClickButton()
	{
		// On the last page the button closes the tutorial; otherwise the page advances.
		if(Index == data.Length-1)
		{
			Close() ;
			return ;
		}
		data[ ++Index].Set(refer) ;
		// With three pages, moving to index 2 switches the button label to ok.
		if(Index == data.Length -1 )
		{
			refer.button.text = refer.ok ;
		}
	}
	[System.Serializable]
	public class TS_refer
	{
		public GameObject gameObject ;
		public GameObject main ;
		public Text header ;
		public Image image ;
		public Text text ;
		public Text button ;
		public string next ;
		public string ok ;
	}
	[System.Serializable]
	public class TS_Data
	{
		public Sprite sprite ; 
		public string header ;
		public string text ;
		public void Set(TS_refer refer)
		{
			refer.image.sprite = sprite ;
			refer.header.text = header ;
			refer.text.text = text ;
		}
	}
}
