/*
 * On Start, spawns pooled power-ups at random offsets from this transform, each offset used at
 * most once. It registers them with GroundDestroyer, and DestroyThis returns them to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenPowerUp : MonoBehaviour {
	public List<Vector3> points;
    List<GameObject> instanced;

    public Vector3 lastPoint {
		get { return points.Count == 0 ? new Vector3 (1, 0, 1) : points [points.Count - 1]; }
	}

    public int Count
    {
        get {
            if(points == null)
            {
                points = new List<Vector3>();
            }
            return points.Count;
        }
    }

	void Start () {
        instanced = new List<GameObject>();
        // Gen Power Up
        int powerUpCount = Random.Range(MasterGame.GetPowerUpCount / 2, MasterGame.GetPowerUpCount + 1);
        if (points.Count <= 0)
        {
            Debug.LogWarning(name + ": Don't have power up setup");
            return;
        }
        // Each power-up consumes a point; spawning stops when no point is left.
        for (int i = 0; i < powerUpCount && points.Count > 0; i++)
        {
            // Picks one of "Power Up 1" to "Power Up 3".
            var go = Pool.GetItem("Power Up " + Random.Range(1, 4), string.Empty);
            int pick = Random.Range(0, points.Count);
            go.transform.position = points[pick] + this.transform.position;
            points.RemoveAt(pick);
            go.SetActive(true);
            GroundDestroyer.Add(go);
            instanced.Add(go);
        }
    }

	/// <summary>
	/// Copies the offsets into a new list, so spawning here leaves the source's points unchanged.
	/// </summary>
	public void Clone(GenPowerUp source){
		points = new List<Vector3> ();
		points.AddRange (source.points);
	}

    public void DestroyThis()
    {
        for (int i = 0; i < instanced.Count; i++)
        {
            Pool.DestroyPoolObject(instanced[i]);
        }
    }

}
