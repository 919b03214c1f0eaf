/*
 * A stack of one item type lying in the world that a player can pick up. In Awake it subscribes to
 * its InteractiveObject; on interaction it adds itself to the player's inventory if the container
 * there has room, then turns further interaction off. DecreaseItemCount destroys the object at
 * zero, and DropItem undoes a pickup. The toolbar events let other components act when the item is
 * selected, deselected or used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(InteractiveObject))]
public class Item : MonoBehaviour
{
    [field: SerializeField]
    public int Id { get; set; }

    [field: SerializeField]
    public int ItemCountMax { get; set; } = 1;

    [field: SerializeField]
    public Sprite Icon { get; set; }

    public int itemCount = 1;
    public bool canPickUp = true;
    public List<ItemType> itemTypes = new List<ItemType>();

    public event Action DropItemEvent;
    public event Action<Player> OnSelectInToolbarEvent;
    public event Action<Player> OnDeselectInToolbarEvent;
    public event Action<Player> OnUseWhileInToolbarEvent;

    private void Awake()
    {
        // RequireComponent ensures the InteractiveObject is present, so this subscription has a
        // target.
        GetComponent<InteractiveObject>().OnInteractEvent += OnInteract;
    }

    private void OnInteract(Player player)
    {
        // Room is checked on the ItemsContainer of the player's inventory object before adding, so
        // a full inventory leaves the item on the ground and still interactive.
        if (canPickUp && player.inventory.GetComponent<ItemsContainer>().CanAddItem(Id, ItemCountMax, itemCount))
        {
            player.inventory.AddItem(this);
            GetComponent<InteractiveObject>().CanInteract = false;
        }
    }

    public void AddItemType(ItemType itemType)
    {
        if (!itemTypes.Contains(itemType))
        {
            itemTypes.Add(itemType);
        }
    }

    public void DecreaseItemCount()
    {
        itemCount--;
        if (itemCount <= 0)
        {
            // Unity destroys the object at the end of the frame, so callers can still read
            // itemCount after this call, as ItemsContainer does.
            Destroy(gameObject);
        }
    }

    public void DropItem()
    {
        // Unparents, shows and re-enables pickup, the reverse of what pickup and AddItem set.
        transform.parent = null;
        gameObject.SetActive(true);
        canPickUp = true;
        GetComponent<InteractiveObject>().CanInteract = true;
        DropItemEvent?.Invoke();
    }

    public void OnSelectInToolbar(Player player)
    {
        OnSelectInToolbarEvent?.Invoke(player);
    }

    public void OnDeselectInToolbar(Player player)
    {
        OnDeselectInToolbarEvent?.Invoke(player);
    }

    public void OnUseWhileInToolbar(Player player)
    {
        OnUseWhileInToolbarEvent?.Invoke(player);
    }
}
