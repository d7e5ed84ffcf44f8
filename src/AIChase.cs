/*
 * Wanders the roads like AIBase and charges when its child AISense holds a tagged target that
 * passes a ray check. While charging it walks at ChargeMultiply speed until a ray finds no road.
 * Otherwise it turns at crossroads and checks the sensed target every 0.1 seconds.
 */
using UnityEngine;
using static SwipeController;
public class AIChase : AIBase {
	AISense sense ;
	float nextTest ;
	float nextRay ;
	bool isDetecting = false ;
	int CHASE_HASH = Animator.StringToHash("CHASE");
	Animator anim ;
	public float ChargeMultiply = 3 ;
	public float ChargeDistance = 10 ;
	public LayerMask detectLayer ;
	// Use this for initialization
	void OnEnable()
	{
		// OnStart runs before the child components are looked up; the lookups are kept across
		// re-enables.
		OnStart() ;
		
		if(sense == null)
		{
			sense = GetComponentInChildren<AISense>() ;
		}
		if(anim == null)
		{
			anim = GetComponentInChildren<Animator>() ;
		}
	}
	// Update is called once per frame
	void Update () {
		
		if(isDetecting)
		{
			anim.SetBool(CHASE_HASH,true) ;
			Walk(ChargeMultiply);
			// A missing road ahead ends the charge, and the agent returns to normal wandering.
			if(hitWall)
			{
				isDetecting = false ;
			}
		}
		else
		{
			anim.SetBool(CHASE_HASH,false) ;
			Walk() ;
			if(Time.time > nextTest )
			{
				nextTest = Time.time + 0.1f;
				if(TestCrossRoad())
				{
					// After a turn, crossroad checks pause for a second so the same junction does
					// not trigger another turn.
					nextTest = Time.time + 1;
					current = RandomDirection() ;
				}
			}
			if(sense.Count > 0 )
			{
				UpdateRay() ;
			}
		}
	}
	void UpdateRay()
	{
		if(Time.time > nextRay)
		{
			nextRay = Time.time + 0.1f ;
			RaycastHit [] hits =Physics.RaycastAll(new Ray(transform.position,sense.GetDirection),
			                                     sense.GetDistance,
			                                     detectLayer) ;
			// Detection needs exactly one more hit than the whole part of the distance: at 3.6
			// units, (int)3.6 is 3, so four detectLayer hits are required.
			isDetecting = hits.Length == (int)sense.GetDistance + 1;
			if(isDetecting)
			{
				// toPlayer is not normalised, so the limit is in world units: (-3, 0, 0.5) gives
				// Left, while a diagonal such as (2, 0, 2) fits no branch and the heading stays
				// unchanged.
				float limit = 0.75f ;
				Vector3 toPlayer = sense.GetDirection ;
				if( toPlayer.x < -limit && Mathf.Abs(toPlayer.z) < limit )
				{
					current = Direction.Left ;
				}
				else if(toPlayer.x > limit && Mathf.Abs(toPlayer.z) < limit )
				{
					current = Direction.Right ;
				}
				else if(toPlayer.z >  limit && Mathf.Abs(toPlayer.x) < limit )
				{
					current = Direction.Forward ;
				}
				else if(toPlayer.z < -limit && Mathf.Abs(toPlayer.x) < limit)
				{
					current = Direction.Backward;
				}
			}
		}
	}
}
