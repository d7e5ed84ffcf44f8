using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result panel: this run's coins and the best score, which the run may raise.
/// </summary>
public class ResultScript : MonoBehaviour {
	public Text score ;
	public Text highScore ;

	public void Open () {
		int coin = MasterGame.Singleton.player.GetComponent<CollectCoin>().Count ;
		int best = DogGame.Get("high_score").DecInt() ;
		if(coin > best)
		{
			best = coin ;
			DogGame.Set("high_score",best.Enc()) ;
		}
		// Saves the run's counters with the best score.
		DogGame.Flush() ;
		score.text = coin.ToString() ;
		highScore.text = best.ToString() ;
	}
}
