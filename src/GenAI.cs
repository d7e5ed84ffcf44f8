/*
 * When it starts, spawns pooled AI objects at random offsets from this transform. Each offset is
 * used at most once, and each placed AI is added to MasterGame's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenAI : MonoBehaviour {
	public List<Vector3> points;

	public Vector3 lastPoint {
		// Returns (1, 0, 1) when there are no points.
		get { return points.Count == 0 ? new Vector3 (1, 0, 1) : points [points.Count - 1]; }
	}

    public int Count
    {
        get {
            if (points == null)
            {
                points = new List<Vector3>();
            }
            return points.Count;
        }
    }

	void Start () {
		// Gen
        if (points.Count <= 0)
        {
            Debug.LogWarning(name + ": Don't have AI setup");
            return;
        }

        // Because the bound is a float, the loop can run past it: with an AI count of 6 the range
        // is 3 to 6, and a draw of 4.2 gives five spawns (i = 0 to 4).
        float aiCount = Random.Range(Mathf.Max(1, MasterGame.GetAICount * 0.5f), MasterGame.GetAICount);
        for (int i = 0; i < aiCount && points.Count > 0; i++)
        {
            // Picks a pool name from "AI 0" to "AI 2", since integer Random.Range leaves out its
            // maximum.
            var go = Pool.GetItem("AI " + Random.Range(0, 3), string.Empty);
            int pick = Random.Range(0, points.Count);
            go.transform.position = points[pick] + this.transform.position;
            points.RemoveAt(pick);
            // Spots within 12 units of the player are discarded and another is drawn; spawning
            // stops when no point is left.
            while (Vector3.Distance(go.transform.position, MasterGame.Singleton.player.position) < 12)
            {
                if (points.Count == 0)
                    return;
                pick = Random.Range(0, points.Count);
                go.transform.position = points[pick] + this.transform.position;
                points.RemoveAt(pick);
            }
            go.SetActive(true);
            MasterGame.Singleton.AIs.Add(go.transform);
        }
    }

	/// <summary>
	/// Copies the offsets into a new list, so using them up in Start leaves the source's list as it
	/// was.
	/// </summary>
	public void Clone(GenAI source){
		points = new List<Vector3> ();
		points.AddRange (source.points);
	}
}
