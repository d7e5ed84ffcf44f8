/*
 * Tracks every transform with the Tag that is inside this object's trigger, in order of entry.
 * GetDirection and GetDistance use the first entry, so callers must check that Count is above zero
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AISense : MonoBehaviour {
	public List<Transform> triggerList ;
	public string Tag = "Player" ;
	public int Count
	{
		get
		{
			return triggerList.Count ;
		}
	}
	public Vector3 GetDirection
	{
		get
		{
			return triggerList[0].position-transform.position ;
		}
	}
	public float GetDistance
	{
		get
		{
			return Vector3.Distance(transform.position,triggerList[0].position) ;
		}
	}
	// Use this for initialization
	void OnEnable () {
		// Each enable starts with an empty list.
		triggerList = new List<Transform>();
	}
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(Tag))
		{
			triggerList.Add(other.transform) ;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag(Tag) && triggerList.Contains(other.transform))
		{
			triggerList.Remove(other.transform) ;
		}
	}
}
