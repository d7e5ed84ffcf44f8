/*
 * Recycles inactive instances of prefabs, kept in a static dictionary keyed by prefab name and
 * parented under one shared object. GetItem builds a pool of five on first use of a key, and
 * GetGameObject walks the list round-robin for an inactive object, adding one when none is free.
 * DestroyPoolObject returns an object by deactivating it and moving it back under Parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour {
    [Serializable]
    public class PrePool {
        public GameObject Prefab;
        public int Count;
    }
    [Serializable]
    public class PoolStruct {
        public GameObject prefab;
        public List<GameObject> pools;
        public int current;

        public PoolStruct(GameObject prefab, int count = 5) {
            if (pools == null) {
                pools = new List<GameObject>();
            }

            current = 0;
            this.prefab = prefab;
            Add(count);
        }

        /// <summary>
        /// An object counts as free while inactive. The caller must activate it, or the next call
        /// may return the same one. When the scan of every object finds none free, a new instance
        /// is added and returned.
        /// </summary>
        public GameObject GetGameObject() {
            int scanned = 0;
            do {
                // Max(1, ...) avoids a zero divisor; with 3 objects and current 2, the next index
                // is (2+1)%3 = 0.
                current = (current + 1) % Math.Max(1, pools.Count);
                scanned++;
                // After Count steps every object has been checked once; with 3 all active, the
                // fourth step instantiates instead.
                if (scanned > pools.Count) {
                    var go = Instantiate(prefab);
                    go.name = prefab.name;
                    go.transform.SetParent(Pool.Parent, false);
                    go.SetActive(false);
                    pools.Add(go);
                    return go;
                }
            } while (pools[current].activeSelf);

            return pools[current];
        }

        public void Add(int count) {
            for (int i = 0; i < count; i++) {
                var go = Instantiate(prefab);
                go.name = prefab.name;
                go.transform.SetParent(Pool.Parent, false);
                go.SetActive(false);
                pools.Add(go);
            }
        }
    }

    public PrePool[] prePool;

    private static Transform _parent;
    /// <summary>
    /// Created on first use, and again if the group object has been destroyed.
    /// </summary>
    public static Transform Parent {
        get {
            if (_parent == null) {
                GameObject parent = new GameObject("POOL GROUP");
                _parent = parent.transform;
            }

            return _parent;
        }
    }

    public static Dictionary<string, PoolStruct> POOLs;

    void Start() {
        // Replaces the dictionary, so pools made by CreatePool or GetItem before Start runs are
        // dropped from lookup.
        POOLs = new Dictionary<string, PoolStruct>();
        foreach (var item in prePool) {
            CreatePool(item.Prefab, item.Count);
        }
    }

    public static void CreatePool(GameObject prefab, int count = 5) {
        if (POOLs == null) {
            POOLs = new Dictionary<string, PoolStruct>();
        }

        // Keyed by name only, so a different prefab with the same name adds to the existing pool.
        if (POOLs.ContainsKey(prefab.name)) {
            POOLs[prefab.name].Add(count);
        } else {
            PoolStruct ps = new PoolStruct(prefab, count);
            POOLs.Add(prefab.name, ps);
        }
    }

    /// <summary>
    /// An unknown key loads folder/key (key alone with no folder) from Resources, so key must equal
    /// the prefab's asset name.
    /// </summary>
    public static GameObject GetItem(string key, string folder = "") {
        if (POOLs == null) {
            POOLs = new Dictionary<string, PoolStruct>();
        }

        if (!POOLs.ContainsKey(key)) {
            CreatePool(Resources.Load<GameObject>(folder == string.Empty ? key : folder + "/" + key), 5);
        }

        return POOLs[key].GetGameObject();
    }

    public static void DestroyPoolObject(GameObject go) {
        // Reparenting under Parent takes the object out of any scene hierarchy it was placed in.
        go.SetActive(false);
        go.transform.SetParent(Pool.Parent, false);
    }
}
