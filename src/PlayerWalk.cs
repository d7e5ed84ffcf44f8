using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the player along road tiles found by a one-unit raycast in the facing direction, and turns
/// on a queued swipe.
/// </summary>
public class PlayerWalk : MonoBehaviour
{
	public LayerMask roadLayer;
	public float Speed = 2f;

	private SwipeController swipe;
	private SwipeController.Direction curSwipe, prevSwipe;
	private SwipeController.Direction current_direction = SwipeController.Direction.Forward;
	/// <summary>
	/// Indexed by the Direction enum cast to int, so its order must match that enum, with index 0
	/// as the Failed entry.
	/// </summary>
	private Vector3[] convert_dir = new Vector3[] {
		Vector3.zero,
		Vector3.forward,
		Vector3.right,
		Vector3.back,
		Vector3.left
	};
	private Ray ray;
	private RaycastHit hit;
	private Transform last_ok_hit;
	private Vector3 target_position;

	public float SwipeQueueTime = 0.3f;
	private IEnumerator swipe_routine;

	private CollectPowerUp power;

	void Start ()
	{
		swipe = GetComponent<SwipeController> ();
		// Removing before adding keeps the handler registered only once if Start runs again.
		swipe.onSwipeEvent -= OnSwipeEvent;
		swipe.onSwipeEvent += OnSwipeEvent;
		target_position = transform.position;
		power = GetComponent<CollectPowerUp> ();
	}

	void OnSwipeEvent ()
	{
		curSwipe = swipe.GetLastSwipe;
		if (curSwipe == SwipeController.Direction.Failed)
			return;
		// The running queue is stopped before a new one starts.
		if (swipe_routine != null)
			StopCoroutine (swipe_routine);
		swipe_routine = swipe_update ();
		StartCoroutine (swipe_routine);
	}

	void Update ()
	{
		// Rendering eases toward target_position, which FixedUpdate advances; the two are kept
		// separate so movement speed is set only by the physics step.
		transform.position = Vector3.Lerp (transform.position, target_position, 0.1f);
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (convert_dir [(int)current_direction]), 16 * Time.deltaTime);
	}


	void FixedUpdate ()
	{
		/*
	 * This part is responsible for both movement and giving player the ability to choose
	 * another direction if the next part is a crossroad.
	 * */
		ray = new Ray (transform.position, convert_dir [(int)current_direction]);
		if (Physics.Raycast (ray, out hit, 1f, roadLayer)) {
			// The last tile hit is kept so the player keeps heading toward it after the ray stops
			// finding road ahead.
			last_ok_hit = hit.collider.transform;
		}
		if (last_ok_hit != null) {
			target_position = Vector3.MoveTowards (target_position, last_ok_hit.position, power.GetSpeedMod * Speed * Time.fixedDeltaTime);
		}
	}

	/*
	 * This coroutine allows the player to queue the next wanted direction in a certain amount
	 * of time to avoid frustration.
	 * */
	IEnumerator swipe_update ()
	{
		float start_time = Time.time;
		// A swipe stays valid for SwipeQueueTime seconds, so a turn made just before a crossroad
		// is applied once road appears in that direction.
		while (Time.time - start_time < SwipeQueueTime) {
			Ray r = new Ray (transform.position, convert_dir [(int)swipe.GetLastSwipe]);
			RaycastHit rh;
			if (Physics.Raycast (r, out rh, 1f, roadLayer)) {
				current_direction = swipe.GetLastSwipe;
				swipe.ClearSwipeQueue ();
				break;
			}
			yield return null;
		}
	}

	public void Resume(){
		enabled = true;
	}

	public void Pause(){
		// Resets the target so the player does not jump ahead when resumed.
		target_position = transform.position;
		enabled = false;
	}

}
