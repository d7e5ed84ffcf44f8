/*
 * Lights one of four images for each successful swipe: it fades in over 0.1 s, holds for 0.1 s of
 * unscaled time, then fades out over 0.2 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FlashScript : MonoBehaviour {
    public Image[] images;

    float delay;

    void Start()
    {
        foreach (var img in images)
        {
            img.CrossFadeAlpha(0, 0.1f, true);
        }
    }

    public void Flash(SwipeController.Direction dir)
    {
        if (dir == SwipeController.Direction.Failed)
            return;
        // Failed is 0, so the indexes are Forward 0, Right 1, Backward 2 and Left 3; images needs
        // four entries in that order.
        StartCoroutine(update_flash((int) dir -1));
    }

    private IEnumerator update_flash(int index)
    {
        images[index].CrossFadeAlpha(1, 0.1f, true);
        delay = 0.1f;
        while(delay > 0)
        {
            delay -= Time.unscaledDeltaTime;
            yield return null;
        }
        images[index].CrossFadeAlpha(0, 0.2f, true);
    }
}
