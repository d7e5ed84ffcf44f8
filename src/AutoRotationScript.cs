/*
 * When enabled, casts a 1-unit ray in each of four world directions against roadLayer to find
 * which sides touch road. It then sets a Y rotation from that pattern, using the Horizontal or
 * Verticle angle.
 */
using UnityEngine;

public class AutoRotationScript : MonoBehaviour {
	public float Verticle;
	public float Horizontal;
	public LayerMask roadLayer;

    /// <summary>
    /// Index order in road[]: 0 is forward (+z), 1 is left (-x), 2 is back (-z), 3 is right (+x).
    /// </summary>
    static Vector3[] direction = { Vector3.forward, Vector3.left, Vector3.back, Vector3.right};
    private void OnEnable()
    {
        bool[] road = new bool[4];
        for (int i = 0; i < direction.Length; i++)
        {
            var ray = new Ray(transform.position, direction[i]);
            if (Physics.Raycast(ray, 1, roadLayer))
            {
                road[i] = true;
            }
        }
        // How patterns map to a yaw: all four sides, left and right only, or every side except
        // back give Horizontal. Forward and back only, or every side except left, give Verticle.
        // Every side except right gives -Verticle, and every side except forward gives
        // -Horizontal. Any other pattern, such as a corner, a dead end or no road, leaves the
        // rotation unchanged.
        if (road[0] && road[1] && road[2] && road[3])
        {
            transform.rotation = Quaternion.Euler(0, Horizontal, 0);
        }
        else if (road[0] && !road[1] && road[2] && !road[3])
        {
            transform.rotation = Quaternion.Euler(0, Verticle, 0);
        }
        else if (!road[0] && road[1] && !road[2] && road[3])
        {
            transform.rotation = Quaternion.Euler(0, Horizontal, 0);
        }
        else if (road[0] && road[1] && road[2] && !road[3])
        {
            transform.rotation = Quaternion.Euler(0, -Verticle, 0);
        }
        else if (road[0] && !road[1] && road[2] && road[3])
        {
            transform.rotation = Quaternion.Euler(0, Verticle, 0);
        }
        else if (road[0] && road[1] && !road[2] && road[3])
        {
            transform.rotation = Quaternion.Euler(0, Horizontal, 0);
        }
        else if (!road[0] && road[1] && road[2] && road[3])
        {
            transform.rotation = Quaternion.Euler(0, -Horizontal, 0);
        }
    }

}
