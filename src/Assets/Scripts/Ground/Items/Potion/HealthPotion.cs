/*
 * Heals the using player by healValue and removes one of the selected inventory item. The handler
 * is attached only while this component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
public class HealthPotion : MonoBehaviour
{
    public float healValue;

    private void OnEnable()
    {
        GetComponent<Item>().OnUseWhileInToolbarEvent += OnUseWhileInToolbar;
    }

    private void OnDisable()
    {
        GetComponent<Item>().OnUseWhileInToolbarEvent -= OnUseWhileInToolbar;
    }

    public void OnUseWhileInToolbar(Player player)
    {
        player.playerStats.Heal(healValue);
        player.inventory.DecreaseSelectedItemCount();
    }
}
