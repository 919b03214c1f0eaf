/*
 * Stores items in a fixed array of places and mirrors them to the slots of a SlotsHolder, where
 * slot i shows items[i]. AddItem first tops up stacks with the same Id, then puts the rest in the
 * first empty place; CanAddItem counts the room beforehand. MoveItem stacks onto, or swaps with, a
 * place in this or another container. When equipmentTypes is set, each place takes only items of
 * its type, and swaps raise equip and unequip. RemoveItem and ItemCount work by Id across every
 * place.
 */
using UnityEngine;

public class ItemsContainer : MonoBehaviour
{
    /// <summary>
    /// The array length is the capacity; a null entry is an empty place.
    /// </summary>
    public Item[] items;
    /// <summary>
    /// GetSlot is indexed like items, so the holder needs at least one child slot per place.
    /// </summary>
    public SlotsHolder itemSlotsHolder;
    // equipment: the type each place takes; an item in such a place is worn
    public ItemType[] equipmentTypes = new ItemType[0];

    public void OpenContainer(bool open)
    {
        itemSlotsHolder.gameObject.SetActive(open);
        if (open)
        {
            // Each open rebinds every slot's Id and container, so a slot always refers to the
            // place with its own index.
            for (int i = 0; i < items.Length; i++)
            {
                ItemSlot slot = itemSlotsHolder.GetSlot(i);
                slot.Id = i;
                slot.itemsContainer = this;
                slot.SetItem(items[i]);
            }
        }
    }

    public bool AddItem(Item item, bool updateSlots = true)
    {
        if (!CanAddItem(item.Id, item.ItemCountMax, item.itemCount))
        {
            return false;
        }

        // Tops up partial stacks in order. With a max of 5, a stack of 3 and 4 incoming, 2 move
        // across and 2 remain for an empty place.
        for (int i = 0; i < items.Length && item.itemCount > 0; i++)
        {
            if (items[i] && items[i].Id == item.Id && items[i].itemCount < item.ItemCountMax)
            {
                StackOnto(item, items[i]);
                if (updateSlots)
                {
                    UpdateItemSlot(i);
                }
            }
        }

        // Fully absorbed into existing stacks, so the incoming object is no longer needed.
        if (item.itemCount == 0)
        {
            Destroy(item.gameObject);
            return true;
        }

        int index = System.Array.FindIndex(items, stored => !stored);
        items[index] = item;
        // The stored item keeps its object but is hidden while it sits in the container.
        item.gameObject.SetActive(false);
        if (updateSlots)
        {
            UpdateItemSlot(index);
        }
        return true;
    }

    public bool CanAddItem(int id, int countMax, int count)
    {
        // Empty places give a full stack of room and same-Id stacks give their gap. For [empty, 3
        // of this Id] with countMax 5 the room is 5 + 2 = 7. Max keeps an over-full stack from
        // lowering the total.
        int room = 0;
        foreach (Item stored in items)
        {
            if (!stored)
            {
                room += countMax;
            }
            else if (stored.Id == id)
            {
                room += Mathf.Max(countMax - stored.itemCount, 0);
            }
        }
        return room >= count;
    }

    public Item FindFirstItemByType(ItemType type, out int index)
    {
        // Returns the first place whose item lists the type; when there is none, index is -1 and
        // the result is null.
        index = System.Array.FindIndex(items, stored => stored && stored.itemTypes.Contains(type));
        return index < 0 ? null : items[index];
    }

    public void DecreaseSelectedItemCount(int index, bool updateSlot)
    {
        // The item destroys itself at zero, but the count is still readable here, and the place is
        // then cleared.
        items[index].DecreaseItemCount();
        if (items[index].itemCount <= 0)
        {
            items[index] = null;
        }
        if (updateSlot)
        {
            UpdateItemSlot(index);
        }
    }

    // Moves the item at index onto the place targetIndex of target: stacks on the same Id up to the max, else swaps.
    public void MoveItem(int index, ItemsContainer target, int targetIndex)
    {
        Item item = items[index];
        Item other = target.items[targetIndex];
        // Nothing happens for the same item on both ends. The target must accept the moved item
        // and this place must accept what may come back in a swap; an empty place is always
        // accepted.
        if (item == other || !target.Accepts(targetIndex, item) || !Accepts(index, other))
        {
            return;
        }

        // Same Id: stack as far as room allows. Any leftover stays in the original place, and a
        // fully emptied source is destroyed.
        if (other && other.Id == item.Id)
        {
            StackOnto(item, other);
            if (item.itemCount == 0)
            {
                Destroy(item.gameObject);
                items[index] = null;
            }
        }
        else
        {
            // Swapping through SetItem lets an equipment container on either side unequip what
            // leaves and equip what arrives.
            SetItem(index, other);
            target.SetItem(targetIndex, item);
        }
        UpdateItemSlot(index);
        target.UpdateItemSlot(targetIndex);
    }

    // Moves as much of item as the stack of the same Id has room for.
    private static void StackOnto(Item item, Item stack)
    {
        // With a max of 10, a stack of 7 and 5 incoming: 3 move, the stack reaches 10 and 2 stay
        // behind.
        int moved = Mathf.Min(stack.ItemCountMax - stack.itemCount, item.itemCount);
        stack.itemCount += moved;
        item.itemCount -= moved;
    }

    private bool Accepts(int index, Item item)
    {
        // Plain containers accept anything. An equipment place accepts only items listing that
        // place's type, so equipmentTypes needs an entry for each index.
        return !item || equipmentTypes.Length == 0 || item.itemTypes.Contains(equipmentTypes[index]);
    }

    private void SetItem(int index, Item item)
    {
        if (equipmentTypes.Length > 0)
        {
            (items[index] as EquippableItem)?.OnUnequip();
            (item as EquippableItem)?.OnEquip();
        }
        items[index] = item;
    }

    public void UpdateItemSlot(int index)
    {
        itemSlotsHolder.GetSlot(index).SetItem(items[index]);
    }

    public int ItemCount(int id)
    {
        int count = 0;
        foreach (Item stored in items)
        {
            if (stored && stored.Id == id)
            {
                count += stored.itemCount;
            }
        }
        return count;
    }

    /// <summary>
    /// Takes from places in order and destroys stacks it empties. Removing 5 from stacks of 3 and 4
    /// clears the first and leaves 2 in the second; asking for more than exists removes all there
    /// is.
    /// </summary>
    public void RemoveItem(int id, int amount)
    {
        for (int i = 0; i < items.Length && amount > 0; i++)
        {
            if (items[i] && items[i].Id == id)
            {
                int taken = Mathf.Min(items[i].itemCount, amount);
                items[i].itemCount -= taken;
                amount -= taken;
                if (items[i].itemCount == 0)
                {
                    Destroy(items[i].gameObject);
                    items[i] = null;
                }
                UpdateItemSlot(i);
            }
        }
    }
}
