/*
 * Builds a route of WaypointCount road positions two seconds after enabling, by random steps along
 * the roads, then walks back and forth along it at Speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AIWaypoint : AIBase {
	List<Vector3> waypoints ;
	public int WaypointCount = 12 ;
	int direction = 1 ;
	int nextIndex ;
	// Use this for initialization
	void OnEnable () {
		
		// The coroutine assigns an empty list before its first yield, so Update sees no waypoints
		// and waits until the route is built.
		StartCoroutine(createWaypoint()) ;
		OnStart() ;
		
	}
	// Update is called once per frame
	void Update () {
		UpdateWalk() ;
	}
	void UpdateWalk()
	{
		if(waypoints.Count == 0)
		{
			return ;
		}
		if(Vector3.Distance(transform.position,waypoints[nextIndex]) < 0.1f)
		{
			// The index bounces between the ends: with 12 points it turns back at index 11 toward
			// 10, and at index 0 it turns toward 1.
			if(nextIndex+ direction >= waypoints.Count )
			{
				direction = -1 ;
			}
			else if(nextIndex + direction < 0 )
			{
				direction = 1 ;
			}
			nextIndex+=direction ;
		}
		// Moves straight at Speed toward the waypoint without using Walk's smoothing.
		transform.position = Vector3.MoveTowards(transform.position,waypoints[nextIndex], Speed*Time.deltaTime) ;
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(waypoints[nextIndex]-transform.position) , 8*Time.deltaTime) ;
	}
	IEnumerator createWaypoint()
	{
		waypoints = new List<Vector3>();
		// Waits two seconds before probing the roads from its position.
		yield return new WaitForSeconds(2 );
		waypoints.Add(transform.position) ;
		Vector3 point = transform.position ;
		Vector3 dir = Vector3.zero ;
		List<Vector3> hits = new List<Vector3>() ;
		for(int i = 1 ; i < 5 ; i++)
		{
			Ray temp = new Ray(point,ConvertDirection[i]) ;
			RaycastHit hit;
			if(Physics.Raycast(temp,out hit ,1,roadLayer))
			{
				hits.Add(hit.transform.position) ;
			}
		}
		// Add Initial Waypoint
		int rand  = Random.Range(0,hits.Count) ;
		dir = hits[rand] - point ;
		point = hits[rand] ;
		waypoints.Add(point) ;
		
		// Create rest of Waypoint
		while(waypoints.Count < WaypointCount)
		{
			hits.Clear() ;
			RaycastHit outHit ;
			//Test forward
			Ray temp = new Ray(point ,dir);
			if(Physics.Raycast(temp , out outHit , 1,roadLayer ))
			{
				hits.Add(outHit.transform.position) ;
			}
			//Test right
			temp = new Ray(point , Quaternion.Euler(0,90,0)*dir);
			if(Physics.Raycast(temp , out outHit , 1 ,roadLayer))
			{
				hits.Add(outHit.transform.position) ;
			}
			//Test left
			temp = new Ray(point , Quaternion.Euler(0,-90,0)*dir);
			if(Physics.Raycast(temp , out outHit , 1 , roadLayer))
			{
				hits.Add(outHit.transform.position) ;
			}
			// Turn or passing 
			if(hits.Count>0)
			{
				rand  = Random.Range(0,hits.Count) ;
				dir = hits[rand] - point ;
				point = hits[rand] ;
				waypoints.Add(point) ;
			}
			else
			{
				// At a dead end the heading flips and the current point is added again, so the
				// next pass probes back the way it came.
				dir*=-1 ;
				point = waypoints[waypoints.Count-1] ;
				waypoints.Add(point) ;
			}
		}
	}

}
