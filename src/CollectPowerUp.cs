/*
 * Reacts to the player touching objects tagged "Power Up", and picks the effect by the object's
 * name: two timed power-ups or a meditation mini-game. Each pickup runs a coroutine that freezes
 * game time with Time.timeScale and keeps the Animator on unscaled time. The coroutine also shows
 * the action camera and title and pauses PlayerWalk, then restores all of these. The two timers
 * share one state field and one FX, so state returns to None only once both have run out. After
 * each pickup a persisted counter is raised and compared against milestone lists filled in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectPowerUp : MonoBehaviour
{

	public enum State
	{
		None, PowerUp
	}

	/// <summary>
	/// Read by Damagable: PowerUp makes enemy contact kill the enemy instead of ending the game.
	/// </summary>
	public State state;

	/// <summary>
	/// Seconds the second power-up lasts; the first lasts three quarters of it, 7.5 seconds at the
	/// default of 10.
	/// </summary>
	public float Duration = 10f;

	public LayerMask EnemyLayer;

	/// <summary>
	/// Seconds left on the first and second power-up timers; zero or below means that timer is
	/// over.
	/// </summary>
	private float _current;
	private float _current2;
	private IEnumerator _countdown, _countdown2;

	/// <summary>
	/// The first two are compared with the animator's current state short name hash to detect when
	/// the action clips start and end; the third is used as a bool parameter instead.
	/// </summary>
	private int _action01_hash = Animator.StringToHash ("Action01");
	private int _action02_hash = Animator.StringToHash ("Action02");
	private int _action03_hash = Animator.StringToHash ("ACTION 3");

	public Animator animator;

	public Camera actionCamera;

	private PlayerWalk _walk;

	public EffectPlayerPower FX;

	public Transform DeadMediCam;
	public Transform PowerCam;

	public ParticleSystem mediCharge, mediBurst;

	//===================================================================================================================
	public float GetSpeedMod {
		// Read by PlayerWalk on every physics step: the player moves at double speed only while
		// the second power-up's timer is above zero.
		get {
			return (_current2 > 0f ? 2f : 1f);
		}
	}
	//===================================================================================================================
	public void SetCam(int i){
		// 0 selects the power-up pose and 1 the death pose used by Damagable; any other value
		// leaves the camera where it is.
		if (i == 0) {
			actionCamera.transform.localPosition = PowerCam.localPosition;
			actionCamera.transform.localRotation = PowerCam.localRotation;
		} else if (i == 1) {
			actionCamera.transform.localPosition = DeadMediCam.localPosition;
			actionCamera.transform.localRotation = DeadMediCam.localRotation;
		}
	}
	//===================================================================================================================
	void Start ()
	{
		// Both timers start at zero, so GetSpeedMod returns 1 and no power-up is active.
		_current = 0;
		_current2 = 0;
		if (animator == null) {
			animator = GetComponentInChildren<Animator> ();
		}
		_walk = GetComponent<PlayerWalk> ();

		//----

		id0 = new List<int>();
		// Each id list is paired by index with its count list: when the matching pickup counter
		// reaches count[i], item id[i] is offered. An entry is removed once it is reached, and the
		// lists are rebuilt on each Start.
		count0 = new List<int>();
		id0.Add (33058);	count0.Add (1);
		id0.Add (38642);	count0.Add (10);
		id0.Add (27379);	count0.Add (25);
		id0.Add (37647);	count0.Add (50);
		id0.Add (16061);	count0.Add (100);

		//----

		id1 = new List<int>();
		count1 = new List<int>();
		id1.Add (19692);	count1.Add (1);
		id1.Add (74585);	count1.Add (10);
		id1.Add (92383);	count1.Add (25);
		id1.Add (15705);	count1.Add (50);
		id1.Add (70329);	count1.Add (100);

		//----

		id2 = new List<int>();
		count2 = new List<int>();
		id2.Add (38777);	count2.Add (1);
		id2.Add (39346);	count2.Add (10);
		id2.Add (73602);	count2.Add (25);
		id2.Add (17415);	count2.Add (50);
		id2.Add (85340);	count2.Add (100);
	}
	//===================================================================================================================
	void OnTriggerEnter (Collider other)
	{
		// The pickup's object name picks the effect; tagged objects with any other name do
		// nothing.
		if (other.CompareTag ("Power Up")) {
			// power up 0
			if (other.name == "Power Up 1") {
				// The running countdown is stopped before a new one starts, so a second pickup
				// gives the full duration again.
				if (_countdown != null)
					StopCoroutine (_countdown);
				_countdown = UpdatePowerUp ();
				StartCoroutine (_countdown);
				// animation
				animator.SetTrigger("ACTION 1");
				// UpdateAnimation1 waits for the animator to enter and then leave the state this
				// trigger leads to.
				StartCoroutine (UpdateAnimation1());
				//====
			}

			// power up 1
			else if (other.name == "Power Up 2") {
				if (_countdown2 != null)
					StopCoroutine (_countdown2);
				_countdown2 = UpdatePowerUp2 ();
				StartCoroutine (_countdown2);
				// animation
				animator.SetTrigger("ACTION 2");
				StartCoroutine (UpdateAnimation2());
				//=====
			}

			// power up 2
			else if (other.name == "Power Up 3") {
				// Kept in a field because the mini-game coroutine needs the pickup after its wait,
				// to place the player and then remove the pickup.
				meditationPickup = other.gameObject;
				StartCoroutine (UpdateMeditationMiniGame());
			}
		}
		//tag 'Power Up'
	}
	//===================================================================================================================
	//===================================================================================================================
	private IEnumerator UpdateAnimation1 ()
	{
		// With timeScale at zero, Time.deltaTime is zero, so the power-up countdown started in
		// OnTriggerEnter does not run until time is restored below.
		Time.timeScale = 0;
		// Lets the animation keep playing while game time is frozen.
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		UI.Singleton.MainUI.GetComponent<CanvasGroup>().alpha = 0f;
		SetCam(0);
		actionCamera.enabled = true;

		ActivityTitleScript.Singleton.Open(0);

		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo (0);
		// The position is forced back every frame, so the player cannot move during the clip.
		Vector3 lock_position = transform.position;
		_walk.Pause ();

		// First wait until the animator reaches the Action01 state, then until it leaves it. Right
		// after the trigger the animator still reports its previous state, so without the first
		// loop the second one would end at once.
		while (state.shortNameHash != _action01_hash) {
			transform.position = lock_position;
			yield return null;
			state = animator.GetCurrentAnimatorStateInfo (0);
		}
			
		while (state.shortNameHash == _action01_hash) {
			transform.position = lock_position;
			yield return null;
			state = animator.GetCurrentAnimatorStateInfo (0);
		}

		ActivityTitleScript.Singleton.Close();

		UI.Singleton.MainUI.GetComponent<CanvasGroup>().alpha = 1f;
		actionCamera.enabled = false;
		_walk.Resume ();
		Time.timeScale = 1;
		animator.updateMode = AnimatorUpdateMode.Normal;
		//=====

		//COLLECTION==========================
		DogGame.Set ("power0_count", (DogGame.Get ("power0_count").DecInt () + 1).Enc ());
		// Example: on the 25th pickup the counter decodes to 25 and matches count0[2]. Its item is
		// queued in ACPopup if still locked, and the entry is dropped either way. The i-- undoes
		// the index step after the removal, so the next entry is not skipped.
		for (int i = 0; i < id0.Count; i++) {
			if (DogGame.Get ("power0_count").DecInt () == count0 [i]) {
				if (!CollectionDataBase.GetItem (id0 [i]).IsUnlocked) {
					ACPopup.Add (id0 [i]);
					id0.RemoveAt (i);
					count0.RemoveAt (i--);
				} else {
					id0.RemoveAt (i);
					count0.RemoveAt (i--);
				}
			}
		}
	}
	//===================================================================================================================
	private IEnumerator UpdateAnimation2 ()
	{
		// Same sequence as UpdateAnimation1 for the second power-up, waiting on Action02 and
		// counting into power1_count.
		Time.timeScale = 0;
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		SetCam(0);
		actionCamera.enabled = true;

		ActivityTitleScript.Singleton.Open(1);
		UI.Singleton.MainUI.GetComponent<CanvasGroup> ().alpha = 0f;

		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo (0);
		Vector3 lock_position = transform.position;
		_walk.Pause ();

		while (state.shortNameHash != _action02_hash) {
			transform.position = lock_position;
			yield return null;
			state = animator.GetCurrentAnimatorStateInfo (0);
		}

		while (state.shortNameHash == _action02_hash) {
			transform.position = lock_position;
			yield return null;
			state = animator.GetCurrentAnimatorStateInfo (0);
		}

		ActivityTitleScript.Singleton.Close();
		UI.Singleton.MainUI.GetComponent<CanvasGroup> ().alpha = 1f;
		actionCamera.enabled = false;

		_walk.Resume ();
		Time.timeScale = 1;
		animator.updateMode = AnimatorUpdateMode.Normal;
		//=====

		//COLLECTION==========================
		DogGame.Set ("power1_count", (DogGame.Get ("power1_count").DecInt () + 1).Enc ());
		// Same milestone check as for the first power-up, against id1 and count1.
		for (int i = 0; i < id1.Count; i++) {
			if (DogGame.Get ("power1_count").DecInt () == count1 [i]) {
				if (!CollectionDataBase.GetItem (id1 [i]).IsUnlocked) {
					ACPopup.Add (id1 [i]);
					id1.RemoveAt (i);
					count1.RemoveAt (i--);
				} else {
					id1.RemoveAt (i);
					count1.RemoveAt (i--);
				}
			}
		}
	}
	//===================================================================================================================
	private IEnumerator UpdatePowerUp ()
	{
		// Sets PowerUp even if the other timer is already running.
		state = State.PowerUp;
		_current = Duration * 0.75f;

		FX.Play();

		while (_current > 0) {
			_current -= Time.deltaTime;
			// FX stops in the last two seconds only when both timers are under two, so one
			// power-up running out does not cut the effect of the other.
			if(_current < 2 && _current2 < 2)
				FX.Stop();
			yield return null;
		}

		// Only the coroutine that finishes last sets state back to None and stops FX.
		if (_current <= 0 && _current2 <= 0) {
			state = State.None;
			FX.Stop();
		}
	}
	//===================================================================================================================
	private IEnumerator UpdatePowerUp2 ()
	{
		state = State.PowerUp;
		// This timer also drives the doubled speed reported by GetSpeedMod.
		_current2 = Duration;

		FX.Play();

		while (_current2 > 0) {
			_current2 -= Time.deltaTime;
			if(_current < 2 && _current2 < 2)
				FX.Stop();
			yield return null;
		}

		if (_current <= 0 && _current2 <= 0) {
			state = State.None;
			FX.Stop();
		}
	}
	//===================================================================================================================
	private IEnumerator UpdateMeditationMiniGame ()
	{
		_walk.Pause ();
		UI.Singleton.MainUI.GetComponent<CanvasGroup> ().alpha = 0f;
		// The player is moved onto the pickup's x and z and keeps its own height.
		transform.position = new Vector3 (meditationPickup.transform.position.x, transform.position.y, meditationPickup.transform.position.z);
		actionCamera.enabled = true;
		ActivityTitleScript.Singleton.Open(2);
		animator.updateMode = AnimatorUpdateMode.UnscaledTime;
		Time.timeScale = 0;
		// ACTION 3 is a bool parameter, held true for the whole mini-game and cleared after it.
		animator.SetBool (_action03_hash, true);

		UI.Singleton.miniGame.Play ();

		// Game time stays frozen until the mini-game reports it is done; there is no timeout.
		while (!UI.Singleton.miniGame.IsDone) {
			yield return null;
		}

		UI.Singleton.MainUI.GetComponent<CanvasGroup> ().alpha = 1f;
		actionCamera.enabled = false;
		ActivityTitleScript.Singleton.Close();

		animator.SetBool (_action03_hash, false);

		// Waits 0.75 seconds of real time, because scaled time is still zero here, before the game
		// resumes.
		for (float delay = 0.75f; delay > 0; delay -= Time.unscaledDeltaTime) {
			yield return null;
		}

		animator.updateMode = AnimatorUpdateMode.Normal;
		Time.timeScale = 1;

		_walk.Resume ();

		// The pickup is removed only after the mini-game ends, and then Bomb clears the enemies
		// around the player.
		meditationPickup.GetComponent<PlayFx> ().Play ();
		GroundDestroyer.Remove (meditationPickup);
		Pool.DestroyPoolObject (meditationPickup);
		Bomb ();

		//COLLECTION==========================
		DogGame.Set ("power2_count", (DogGame.Get ("power2_count").DecInt () + 1).Enc ());
		// Same milestone check against id2 and count2 for the meditation pickup.
		for (int i = 0; i < id2.Count; i++) {
			if (DogGame.Get ("power2_count").DecInt () == count2 [i]) {
				if (!CollectionDataBase.GetItem (id2 [i]).IsUnlocked) {
					ACPopup.Add (id2 [i]);
					id2.RemoveAt (i);
					count2.RemoveAt (i--);
				} else {
					id2.RemoveAt (i);
					count2.RemoveAt (i--);
				}
			}
		}
	}
	//===================================================================================================================
	void Bomb ()
	{
		CollectCoin collect_coin = GetComponent<CollectCoin> ();
		float radius = 30f;
		// Every collider on EnemyLayer within 30 units of the player counts. Each one is removed
		// from the AI list, returned to the pool, shows its death effect and scores 3 points at
		// its position. With no hits nothing happens, and the burst does not play.
		Collider[] hit_colliders = Physics.OverlapSphere (transform.position, radius, EnemyLayer);

		for (int i = 0; i < hit_colliders.Length; i++) {
			MasterGame.Singleton.AIs.Remove (hit_colliders[i].transform);
			Pool.DestroyPoolObject (hit_colliders [i].gameObject);

			mediBurst.Play (true);
			hit_colliders[i].GetComponent<PlayFxOnDead> ().Play (true);
			collect_coin.AddPoint (3, hit_colliders[i].transform.position, hit_colliders[i].GetComponent<PrefixData>().Prefix);
		}
	}

	/// <summary>
	/// Milestone ids and counts for the three pickups, filled in Start.
	/// </summary>
	private List<int> id0, count0;
	private List<int> id1, count1;
	private List<int> id2, count2;

	/// <summary>
	/// The meditation pickup in play; set on contact and used after the mini-game.
	/// </summary>
	GameObject meditationPickup;
	//===================================================================================================================
}
