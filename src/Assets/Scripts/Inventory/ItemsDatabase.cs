/*
 * Holds the items array in one static instance kept across scene loads; duplicates destroy their
 * own object, and instance is cleared when the kept one goes.
 */
using UnityEngine;

public class ItemsDatabase : MonoBehaviour
{
    public static ItemsDatabase instance;

    public Item[] items;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
