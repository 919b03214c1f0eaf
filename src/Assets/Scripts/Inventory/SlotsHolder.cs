/*
 * Treats child order as slot order: slot i is the i-th child's ItemSlot.
 */
using UnityEngine;

public class SlotsHolder : MonoBehaviour
{
    public ItemSlot GetSlot(int index)
    {
        return transform.GetChild(index).GetComponent<ItemSlot>();
    }
}
