/*
 * One serializable entry of the collection list. Its NewItem and IsUnlocked flags are stored
 * through DogGame under the keys ID + "_newitem" and ID + "_unlocked", and each write is flushed.
 */
using UnityEngine;

[System.Serializable]
public class CollectionItemData
{
    public int ID;
    public int Number;
    public Sprite image;
    public string Name;
    public string Word;
    public string How;

    public bool NewItem
    {
        get
        {
            return DogGame.Get(ID + "_newitem").DecBool();
        }
        set
        {
            DogGame.Set(ID + "_newitem", value.Enc());
            DogGame.Flush();
        }
    }
    public bool IsUnlocked
    {
        get
        {
            return DogGame.Get(ID + "_unlocked").DecBool();
        }
        set
        {
            DogGame.Set(ID + "_unlocked", value.Enc());
            DogGame.Flush();
            // Every write to IsUnlocked, whether true or false, runs the 50-item reward check
            // again.
            CollectionDataBase.Singleton.TestCollection();
        }
    }
}
