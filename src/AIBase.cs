/*
 * Moves an agent over a grid of road colliders by probing one unit ahead with raycasts against
 * roadLayer. Subclasses call OnStart when enabled and Walk every frame. Walk keeps the last road
 * transform it hit as the goal and asks RandomDirection for a new heading on a miss.
 * target_position creeps toward that goal at Speed per second, and the transform eases after it.
 * SetDestination calls PlanPath only when the target changes, and CornerTest sorts the neighbours
 * of one road piece.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using static SwipeController;

public class AIBase : MonoBehaviour {
	public float Speed ;
	public Direction current = Direction.Forward ;
	public LayerMask roadLayer ;
	protected Ray ray ;
	protected RaycastHit hit ;
	protected Transform last_ok_hit ;
	protected Vector3 target_position ;
	protected bool hitWall = false ;
	/// <summary>
	/// Indexed by (int)Direction: slot 0 is no movement and slots 1 to 4 are forward, right, back
	/// and left, which the 1-to-4 probe loops rely on.
	/// </summary>
	public static Vector3[] ConvertDirection = new Vector3[]{ 
		Vector3.zero , 
		Vector3.forward , 
		Vector3.right,
		Vector3.back, 
		Vector3.left}; 
	[System.Serializable]
	public class AstarNode
	{
		public Vector3 Position ;
		public List<AstarNode> Links ;
	}
	public Vector3 GetDirection
	{
		get
		{
			return ConvertDirection[(int)current] ;
		}
	}
	
	public Direction RandomDirection()
	{
		List<Direction> res = new List<Direction>();
		
		// The current heading is added twice, so it is favoured: with road forward and right while
		// heading forward, the list is Forward, Forward, Right, giving forward a two-in-three
		// chance.
		for(int i =1 ; i < 5 ; i++)
		{
			Ray temp = new Ray(transform.position,ConvertDirection[i]) ;
			RaycastHit outHit ;
			if(Physics.Raycast(temp,out outHit ,1,roadLayer))
			{
				res.Add((Direction)i) ;
				if(i == (int)current)
				{
					res.Add(current) ;
				}
			}
		}
		// No road within one unit on any axis yields Failed.
		if(res.Count == 0 )
		{
			return Direction.Failed ;
		}
		return res[Random.Range(0,res.Count)] ;
	}
	public void OnStart()
	{
		// Starting the target at the current position keeps the first Walk frames from pulling the
		// agent away from where it stands.
		target_position = transform.position ;
		current = RandomDirection() ;
	}
	public void Walk(float multiSpeed = 1)
	{
		
		
		ray = new Ray(transform.position,GetDirection) ;
		// A miss still lets this frame move toward the last good road piece while the new heading
		// takes effect on the next ray.
		if(Physics.Raycast(ray,out hit ,1, roadLayer))
		{
			hitWall = false ;
			last_ok_hit = hit.collider.transform ;
		}
		else
		{
			hitWall = true ;
			current = RandomDirection() ;
		}
		// Until the first road hit, last_ok_hit is null and the agent stays put.
		if(last_ok_hit != null)
		{	
			target_position = Vector3.MoveTowards(target_position,
			                                      last_ok_hit.position,
			                                      Speed*multiSpeed*Time.deltaTime);	
		}
		// Closes a tenth of the remaining gap each frame, so a gap of 1 becomes 0.9 and then 0.81;
		// the pace depends on frame rate.
		transform.position = Vector3.Lerp(transform.position ,target_position ,0.1f) ;
		// LookRotation needs a non-zero vector, so a zero heading keeps the current rotation.
		if(GetDirection != Vector3.zero)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation , Quaternion.LookRotation(GetDirection) , 8*Time.deltaTime) ;
		}
	}
	protected bool TestCrossRoad()
	{
		// Probes the agent's local sideways axes rather than world axes, so it reports side roads
		// relative to its facing.
		Ray temp = new Ray(transform.position,transform.right) ;
		RaycastHit outHit ;
		if(Physics.Raycast(temp,out outHit ,1,roadLayer))
		{
			return true ;
		}
		temp = new Ray(transform.position,-transform.right) ;
		if(Physics.Raycast(temp,out outHit ,1,roadLayer))
		{
			return true ;
		}
		return false ;
	}
	
	protected Vector3 destination ;
	public void SetDestination(Vector3 target)
	{
		if(destination != target)
		{
			PlanPath(target) ;
		}
		destination = target ;
	}
	public void PlanPath(Vector3 target)
	{
		// Search nodes
		plan = new List<Vector3>() ;
		Collider[] cols = Physics.OverlapSphere(transform.position,Vector3.Distance(transform.position,target) * 1.5f) ;
		foreach(Collider col in cols)
		{
			
			bool[] hit = new bool[4] ;
			for(int i = 1 ; i < 5 ; i++)
			{
				Ray temp = new Ray(col.transform.position,ConvertDirection[i]) ;
				if(Physics.Raycast(temp,1,roadLayer))
				{
					hit[i-1] = true ;
				}
			}
			bool isCorner = CornerTest(hit) ;
		}
	}
	public bool CornerTest(bool[] hit)
	{
		// hit holds forward, right, back and left. Any two adjacent sides, any three sides or all
		// four count as a corner; none, one, or a straight pair such as forward and back do not.
		if(hit[0] && hit[1] && !hit[2] && !hit[3])
		{
			return true ;
		}
		if( hit[0] && !hit[1] && !hit[2] && hit[3])
		{
			return true ;
		}
		if( !hit[0] && hit[1] && hit[2] && !hit[3])
		{
			return true ;
		}
		if(!hit[0] && !hit[1] && hit[2] && hit[3])
		{
			return true ;
		}
		if(hit[0] && hit[1] && !hit[2] && hit[3])
		{
			return true ;
		}
		if(hit[0] && hit[1] && hit[2] && !hit[3])
		{
			return true ;
		}
		if(!hit[0] && hit[1] && hit[2] && hit[3])
		{
			return true ;
		}
		if(hit[0] && !hit[1] && hit[2] && hit[3])
		{
			return true ;
		}
		if(hit[0] && hit[1] && hit[2] && hit[3])
		{
			return true ;
		}
		return false ;
	}
	protected List<Vector3> plan ;
	/// <summary>
	/// Draws each planned point as a small red cube while the object is selected in the editor.
	/// </summary>
	void OnDrawGizmosSelected()
	{
		if(plan == null)
		{
			return ;
		}
		Gizmos.color= Color.red ;
		for(int i = 0 ; i< plan.Count ; i++)
		{
			Gizmos.DrawCube(plan[i],Vector3.one*0.25f) ;
		}
	}
}
