/*
 * On Start, places a randomly chosen coin pattern of pooled coins at this object's position, and
 * DestroyThis returns those coins to the pool. Two context-menu commands turn scene groups named
 * "0", "1" and so on into stored patterns and back again, so patterns can be edited in the editor.
 * Index only chooses which pattern the gizmos draw.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenCoin : MonoBehaviour {
    GameObject prefab;
    public int Index;
    [System.Serializable]
    
    public class CoinPattern
    {
        public List<Vector3> positions;

        public CoinPattern ()
        {
            positions = new List<Vector3>();
        }

        /// <summary>
        /// A null array gives an empty pattern. The stored positions are the coins' world positions
        /// at the moment of capture.
        /// </summary>
        public CoinPattern(GameObject[] coins)
        {
            positions = new List<Vector3>();
            for (int i = 0; coins != null && i < coins.Length; i++)
            {
                positions.Add(coins[i].transform.position);
            }
        }

        /// <summary>
        /// For each stored offset, takes a pooled "Coin", places it at root plus the offset at
        /// scale one, activates it and registers it with GroundDestroyer.
        /// </summary>
        public List<GameObject> Generate(Vector3 root)
        {
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < positions.Count; i++)
            {
                var go = Pool.GetItem("Coin", string.Empty);
                go.transform.position = positions[i] + root;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                GroundDestroyer.Add(go);
                list.Add(go);
            }
            return list;
        }
    }

    public List<CoinPattern> patterns;
	public List<Vector3> CurPos {
		get { return patterns[Index].positions; }
	}

    List<GameObject> instanced;
	// Use this for initialization
	void Start () {
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>("Collect Item/Coin");
        }
        // Start draws its own pattern index here and does not use Index.
        int index = Random.Range(0, patterns.Count);
        instanced = new List<GameObject>();
        instanced.AddRange(patterns[index].Generate(this.transform.position));
    }

    public void DestroyThis()
    {
        for (int i = 0; i < instanced.Count; i++)
        {
            Pool.DestroyPoolObject(instanced[i]);
        }
    }

    [ContextMenu("Set Coin Pattern")]
    public void SetCoinPattern()
    {
        // Replaces all stored patterns. Groups are read as "0", "1", "2" and so on, and the scan
        // stops at the first missing number, so a gap leaves out every later group.
        patterns = new List<CoinPattern>();
        int pick = 0;
        var group = GameObject.Find(pick.ToString());
        while (group != null)
        {
            int child = group.transform.childCount;
            var coins = new GameObject[child];
            for (int i = 0; i < child; i++)
            {
                coins[i] = group.transform.GetChild(i).gameObject;
            }
            var p = new CoinPattern(coins);
            patterns.Add(p);
            // Each captured group is removed from the scene; GetCoinPatterBack can rebuild the
            // groups from the stored patterns.
            DestroyImmediate(group);
            pick++;
            group = GameObject.Find(pick.ToString());
        }
    }

    [ContextMenu("Get Coin Pattern Back")]
    public void GetCoinPatterBack()
    {
        if (patterns == null || patterns.Count == 0)
            return;
        // Start has not run outside play mode.
        if (prefab == null)
        {
            prefab = Resources.Load<GameObject>("Collect Item/Coin");
        }
        for (int i = 0; i < patterns.Count; i++)
        {
            // Rebuilds one group per pattern, named by its index so that SetCoinPattern can read
            // it back.
            var go = new GameObject(i.ToString());
            for (int j = 0; j < patterns[i].positions.Count; j++)
            {
                var obj = Instantiate(prefab);
                obj.name = prefab.name;
                obj.transform.SetParent(go.transform, false);
                obj.transform.position = patterns[i].positions[j];
            }
        }
    }

    public void Clone(GenCoin source) {        
        prefab = source.prefab;
        patterns = new List<CoinPattern>();
        // The list is new, but the CoinPattern objects are shared with source, so changing a
        // pattern's positions changes both.
        patterns.AddRange(source.patterns);
    }

    void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		// Draws cubes at the stored positions, without adding this transform's offset.
		foreach (var item in CurPos) {
            Gizmos.DrawCube(item, Vector3.one * 0.5f);
        }
	}
}
