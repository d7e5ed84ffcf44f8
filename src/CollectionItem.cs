/*
 * One cell of the collection grid. Set fills it from an unlocked item; SetLock fills it from a
 * locked item, showing the lock sprite and putting the How text in the name field.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItem : MonoBehaviour {
    public string prefix;
    public Text t1;
    public Text tName;
    public Text tWord;
    public Image image;
    public GameObject newItem;

    // Use this for initialization
    void Start()
    {

    }

    public void Set(CollectionItemData data)
    {
        t1.text = prefix + data.Number;
        image.sprite = data.image;

        tName.text = data.Name;
        tWord.text = data.Word;

        // The new badge shows only once: the flag is cleared in storage right after it is read, so
        // the next Set for this item hides the badge.
        newItem.SetActive(data.NewItem);
        if (data.NewItem)
            data.NewItem = false;
    }

    public void SetLock(CollectionItemData data, Sprite lock_image)
    {
        t1.text = prefix + data.Number;
        image.sprite = lock_image;

        tName.text = data.How;
    }
}
