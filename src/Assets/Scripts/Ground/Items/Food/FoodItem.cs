/*
 * Registers its Item as Food at Start. When used from the toolbar, it heals the player by
 * healValue and removes one of the selected inventory item.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public class FoodItem : MonoBehaviour
{
    public float healValue = 1f;

    void Awake()
    {
        GetComponent<Item>().OnUseWhileInToolbarEvent += OnUseWhileInToolbar;
    }

    void Start()
    {
        GetComponent<Item>().AddItemType(ItemType.Food);
    }

    public void OnUseWhileInToolbar(Player player)
    {
        player.playerStats.Heal(healValue);
        player.inventory.DecreaseSelectedItemCount();
    }
}
