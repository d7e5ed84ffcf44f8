/*
 * On start, adds a child one unit above the cube carrying a trigger box collider on the ROAD
 * layer.
 */
using UnityEngine;

public class WalkableCube : MonoBehaviour {

    void Start() {
        var go = new GameObject("Road_" + name);
        go.transform.SetParent(transform, false);
        go.transform.localPosition = Vector3.up;
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.layer = LayerMask.NameToLayer("ROAD");
    }

}
