using UnityEngine;
using UnityEngine.UI;

public class ShowFPS: MonoBehaviour
{
    Text text;
    float average;

    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Moves a tenth toward each frame's rate; starting at zero, the readout climbs over early
        // frames.
        average = Mathf.Lerp(average, 1f / Time.unscaledDeltaTime, 0.1f);

        text.text = average.ToString("0.0");
    }
}
