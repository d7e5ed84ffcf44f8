/*
 * Loads the collection asset once and indexes its items by ID. TestCollection unlocks item 98584
 * when exactly 50 items are unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionDataBase : ScriptableObject
{
    static CollectionDataBase _singleton;
    public static CollectionDataBase Singleton
    {
        get
        {
            if (_singleton == null)
            {
                _singleton = Resources.Load<CollectionDataBase>("Collection Data");

                // Dictionary.Add throws on a duplicate ID, so each ID in data must be unique.
                // GetItem throws KeyNotFoundException for an ID that is not in data.
                _singleton.Entries = new Dictionary<int, CollectionItemData>();
                foreach (var item in _singleton.data)
                {
                    _singleton.Entries.Add(item.ID, item);
                }
            }
            return _singleton;
        }
    }

    public static CollectionItemData GetItem(int id) { return Singleton.Entries[id]; }

    public List<CollectionItemData> data;
    public Dictionary<int, CollectionItemData> Entries;

    public void TestCollection()
    {
        int unlocked = 0;
        foreach (var item in data)
        {
            if (item.IsUnlocked)
                unlocked++;
        }
        // Trace: at 50 unlocked, ACPopup.Add(98584) sets that item's IsUnlocked, which runs this
        // check again. The count is then 51, so it stops there.
        if (unlocked == 50 && !GetItem(98584).IsUnlocked)
        {
            ACPopup.Add(98584);
        }
    }
}
