/*
 * Shows the logout button's image, label and icon only while SPFacebook reports a login, and
 * Logout hides them before signing out.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBLogoutBtn : MonoBehaviour {

	public Image BtnImage;
	public Text text;
	public Image facebookImage;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnEnable(){
		if(SA_Singleton<SPFacebook>.instance.IsLoggedIn){
			SetEnableBtn(true);
		}else{
			SetEnableBtn(false);
		}
	
	}

	public void SetEnableBtn(bool isEnable){
		BtnImage.enabled = isEnable;
		text.enabled =isEnable;
		facebookImage.enabled =isEnable;

	}

	public void Logout(){
		SetEnableBtn(false);
		SA_Singleton<SPFacebook>.instance.Logout();
		// Stores the user type as Normal in PlayerPrefs after signing out.
		PlayerPrefs.SetString("UserType","Normal");
	}

}
