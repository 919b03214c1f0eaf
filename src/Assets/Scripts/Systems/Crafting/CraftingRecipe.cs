/*
 * Recipe asset data: materials consumed and the result produced, each an ItemAmount pairing an
 * item with an Inspector-limited count of 1–99.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ItemAmount
{
    public Item itemInfo;
    [Range(1, 99)]
    public int amount = 1;
}

[System.Serializable]
[CreateAssetMenu(fileName = "New Item Recipe", menuName = "CraftingRecipe")]
public class CraftingRecipe : ScriptableObject
{
    [SerializeField]
    public List<ItemAmount> materials;

    public ItemAmount result;

    public void OnValidate()
    {
    }
}
