using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Maps the hardware back key to the paired button's click.
/// </summary>
public class BackScript : MonoBehaviour {
    public Button pairWith;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.Escape))
        {
            // For Back button on Android and Windows Phone.
            pairWith.onClick.Invoke();
            Debug.Log(name + ": back button");
        }
	}

    /// <summary>
    /// Application.Quit has no effect in the editor.
    /// </summary>
    public void ExitApp()
    {
        Application.Quit();
    }
}
