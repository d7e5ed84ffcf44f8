/*
 * Drives the animator's SPEED parameter from how far the transform moved during each physics step,
 * damped over 0.15 seconds.
 */
using UnityEngine;

public class AutoAnimator : MonoBehaviour {
	public Animator anim ;
	private Vector3 prev_position ;
	// Use this for initialization
	void Start () {
		if(anim == null)
		{
			anim = GetComponentInChildren<Animator>() ;
		}
		prev_position = transform.position ;
	}
	void FixedUpdate()
	{
		// Uses squared distance over the step, not true speed: moving 0.1 in 0.02 seconds gives
		// 0.01 / 0.02 = 0.5, while the real speed is 5.
		float speed = (transform.position - prev_position).sqrMagnitude/Time.fixedDeltaTime ;
		anim.SetFloat("SPEED",speed,0.15f,Time.fixedDeltaTime);
		prev_position = transform.position ;
	}
}
