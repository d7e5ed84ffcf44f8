/*
 * Draws a red sphere gizmo at each stored world position while Draw is set, and offers a
 * context-menu command that snaps every position to a 0.25 grid.
 */
using UnityEngine;

public class DrawGuideLine : MonoBehaviour {
    public bool ShowHandle;
    public bool Draw = true;
    public Vector3[] Positions = null;
    public float Size = .25f;

    void OnDrawGizmos() {
        if (!Draw) return;

        Gizmos.color = Color.red;
        foreach (var item in Positions) {
            Gizmos.DrawSphere(item, Size);
        }
    }

    [ContextMenu("Round Value")]
    public void RoundValue() {
        for (int i = 0; i < Positions.Length; i++) {
            Positions[i] = SnapVector(Positions[i]);
        }
    }
    float SnapFloat(float value) {
        float snap = 0.5f;
        // snap/2 is 0.25, so 0.37 gives round(1.48)=1, i.e. 0.25, and 0.4 gives round(1.6)=2, i.e.
        // 0.5.
        return (Mathf.Round(value / (snap / 2.0f)) * (snap / 2.0f));
    }
    Vector3 SnapVector(Vector3 value) {
        return new Vector3(
             SnapFloat(value.x),
             SnapFloat(value.y),
             SnapFloat(value.z));
    }
}
