/*
 * Unlocks collection items and shows a pop-up for each one, in order. Add marks the item unlocked
 * and new, queues its id, and calls Animate when nothing is showing. Animate builds one
 * AcPopupItem under a shared root, gives it the head of the queue and removes that id. The item's
 * coroutine calls RecheckPlease when it finishes, and RecheckPlease shows the next id.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Queues unlock pop-ups and shows them one at a time; isAnimating stays true until the shown item
/// calls RecheckPlease, or until its root goes with a scene change.
/// </summary>
public class ACPopup {
    static List<int> _list;
    static GameObject root;
    static GameObject prefab;
    static bool isAnimating;

    public static void Add(int id)
    {
        var item = CollectionDataBase.GetItem(id);
        // An id that is already unlocked is ignored, so calling Add again for the same id queues
        // nothing.
        if (item.IsUnlocked)
            return;
        // Setting IsUnlocked runs CollectionDataBase.TestCollection, which may call Add for the
        // reward item before this id is queued; in that case the reward pop-up shows first.
        item.IsUnlocked = true;
        item.NewItem = true;

        if (_list == null)
        {
            _list = new List<int>();
        }
        _list.Add(id);

        if (!isAnimating || root == null)
            Animate();
    }

    static void Animate()
    {
        isAnimating = true;
        if (prefab == null)
            prefab = Resources.Load<GameObject>("Achievement Popup Item");
        if (root == null)
        {
            root = GameObject.Find("Achievement Popup Root");
            if (root == null)
                root = GameObject.Instantiate(Resources.Load<GameObject>("Achievement Popup Root"));
        }

        var o = GameObject.Instantiate(prefab);
        o.transform.SetParent(root.transform, false);
        var item = o.GetComponent<AcPopupItem>();
        // Set reads _list[0] before RemoveAt drops it, so these two lines must stay in this order.
        item.Set(CollectionDataBase.GetItem(_list[0]));
        item.StartCoroutine(item.Animate());
        _list.RemoveAt(0);
    }

    public static void RecheckPlease()
    {
        isAnimating = false;
        if (_list == null)
            _list = new List<int>();
        if (_list.Count > 0)
        {
            Animate();
        }
    }
}
