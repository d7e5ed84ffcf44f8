/*
 * A pop-up entry that ACPopup shows. Set shows the item's How text at zero scale; Animate grows
 * the entry, holds it for readTime, shrinks it and then calls ACPopup.RecheckPlease so the queue
 * moves on. The waits use unscaled time and the tweens ignore time scale, so the pop-up still
 * plays while the game is paused.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AcPopupItem : MonoBehaviour
{
    public Text text;
    public float animateTime = 0.33f;
    public float readTime = 3.0f;

    public void Set(CollectionItemData data)
    {
        this.transform.localScale = Vector3.zero;
        text.text = data.How;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Pressing A starts another run of Animate on this entry, and each run ends with its
            // own RecheckPlease call.
            StartCoroutine(Animate());
        }
    }

    public IEnumerator Animate()
    {
        this.transform.localScale = Vector3.zero;
        float delay = animateTime;
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one, "time", delay, "easetype", iTween.EaseType.easeOutBack, "ignoretimescale", true));
        while (delay > 0.0f)
        {
            delay -= Time.unscaledDeltaTime;
            yield return null;
        }

        // With the default values a whole run lasts about 0.33 + 3 + 0.33 = 3.66 seconds.
        delay = readTime;
        while (delay > 0)
        {
            delay -= Time.unscaledDeltaTime;
            yield return null;
        }

        delay = animateTime;
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.zero, "time", delay, "easetype", iTween.EaseType.easeInBack, "ignoretimescale", true));
        while (delay > 0.0f)
        {
            delay -= Time.unscaledDeltaTime;
            yield return null;
        }

        ACPopup.RecheckPlease();
    }
}
