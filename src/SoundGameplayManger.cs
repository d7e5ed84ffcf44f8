/*
 * Holds the gameplay sounds in a static cur for other scripts and applies the saved music and
 * effects volumes at start. PowerOn and PowerOff swap between the normal and power-up music.
 */
using UnityEngine;

public class SoundGameplayManger : MonoBehaviour {
	public AudioSource  getGood ;
	public AudioSource BGMGamplay ;
	public AudioSource  BGMPower ;
	public static SoundGameplayManger cur ;
	public Transform audioListenerTranform ;


	void Awake()
	{
		// Set in Awake so that other scripts can reach cur from their own Start.
		cur = this ;
	}
	void Start () {
		audioListenerTranform = FindObjectOfType<AudioListener>().transform ;
		// 0.7 is passed as the default when no volume has been saved, and the music volume is
		// shared by both tracks.
		float volume = VariableExtension.DecFloat(DogGame.Get("BGM_Volume",VariableExtension.Enc(0.7f))) ;
		BGMGamplay.volume = volume ;
		BGMPower.volume = volume ;
		volume = VariableExtension.DecFloat(DogGame.Get("FX_Volume",VariableExtension.Enc(0.7f))) ;
		getGood.volume = volume ;
	}
	public void PowerOn()
	{
		BGMGamplay.Stop() ;
		BGMPower.Play() ;
	}
	public void PowerOff()
	{
		BGMGamplay.Play() ; 
		BGMPower.Stop() ;
	}
}
