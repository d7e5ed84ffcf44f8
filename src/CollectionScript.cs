/*
 * Collection screen with two tabs. Open and ClickUnlock fill Root with a Prefab cell for each
 * unlocked item; ClickLock and ReloadLockedItem fill it with a LockPrefab cell for each locked
 * item. Both rebuilds first destroy the cells listed in instanced, so only one tab's cells exist
 * at a time. ClickClose hides the screen and clears every item's new flag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CollectionScript : MonoBehaviour {

	public Transform Root;
	public GameObject Prefab;
    public GameObject LockPrefab;
    public List<CollectionItem> instanced;
    public Image unlockedButton;
    public Image lockedButton;
    public Sprite selectedSprite;
    public Sprite unSelectedSprite;

    /// <summary>
    /// Records which tab is shown: Open sets UnlockedView and ClickLock sets LockedViews.
    /// </summary>
    public State state;

    public enum State
    {
        UnlockedView,
        LockedViews,
    }
    public Sprite lockImage;
    // Use this for initialization
    void Start()
    {
        
    }

	/// <summary>
	/// Opening always resets to the unlocked view and its tab, and rebuilds the grid from current
	/// unlock state.
	/// </summary>
	public void Open () {
        this.gameObject.SetActive(true);
        state = State.UnlockedView;
        unlockedButton.sprite = selectedSprite;
        lockedButton.sprite = unSelectedSprite;
        if (instanced == null)
        {
            instanced = new List<CollectionItem>();
        }
        for (int i = 0; i < instanced.Count; i++)
        {
            // Destroy takes effect at the end of the frame; clearing instanced right away leaves
            // the list holding only the new cells.
            Destroy(instanced[i].gameObject);
        }
        instanced.Clear();

        // Cells are added in the order of CollectionDataBase.data, whatever their Number values
        // are.
        foreach (var item in CollectionDataBase.Singleton.data)
        {
            if (!item.IsUnlocked)
                continue;

            var o = Instantiate(Prefab);
            var cell = o.GetComponent<CollectionItem>();
            // Set clears the item's new flag, so each badge shows only on the first open after its
            // unlock.
            cell.Set(item);
            o.transform.SetParent(Root, false);
            instanced.Add(cell);
        }
    }

    public void ReloadLockedItem()
    {
        if (instanced == null)
        {
            instanced = new List<CollectionItem>();
        }
        for (int i = 0; i < instanced.Count; i++)
        {
            Destroy(instanced[i].gameObject);
        }
        instanced.Clear();

        foreach (var item in CollectionDataBase.Singleton.data)
        {
            if (item.IsUnlocked)
                continue;

            var o = Instantiate(LockPrefab);
            var cell = o.GetComponent<CollectionItem>();
            cell.SetLock(item, lockImage);
            o.transform.SetParent(Root, false);
            instanced.Add(cell);
        }
    }

    public void ClickClose()
    {
        this.gameObject.SetActive(false);

        foreach (var item in CollectionDataBase.Singleton.data)
        {
            // Checking the flag first skips a storage write and flush for items whose flag is
            // already off.
            if (item.NewItem)
                item.NewItem = false;
        }
    }

    public void ClickUnlock()
    {
        unlockedButton.sprite = selectedSprite;
        lockedButton.sprite = unSelectedSprite;
        Open();
    }

    public void ClickLock()
    {
        lockedButton.sprite = selectedSprite;
        unlockedButton.sprite = unSelectedSprite;
        state = State.LockedViews;
        ReloadLockedItem();
    }
}
