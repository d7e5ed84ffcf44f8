/*
 * Wanders the roads, checks for a crossroad every 0.1 seconds, and picks a random heading there,
 * then waits a second before checking again.
 */
using UnityEngine;
using static SwipeController;
public class AIWander : AIBase {
	float nextRand ;
	float nextTest ;
	/// <summary>
	/// Seconds between the heading changes made by UpdateRandom.
	/// </summary>
	float delayDirection = 4 ;
	
	// Use this for initialization
	void OnEnable()
	{
		OnStart() ;
	}
	// Update is called once per frame
	void Update () {

		Walk() ;
		if(Time.time > nextTest )
		{
			nextTest = Time.time + 0.1f;
			if(TestCrossRoad())
			{
				nextTest = Time.time + 1;
				current = RandomDirection() ;
			}
		}
	}
	void UpdateRandom()
	{
		if(Time.time > nextRand)
		{
			nextRand = Time.time + delayDirection ;
			current = RandomDirection() ;
		}
	}
}
