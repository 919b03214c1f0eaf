/*
 * Cooks items from one container into another while the campfire has fuel. It picks the first
 * cookable item and accumulates time. Each time the accumulated time passes that item's cookTime,
 * it places a new cookResult instance in the cooked container and takes one from the source slot.
 * campfireUI and campfireFuel must be assigned before UpdateCooking runs.
 */
using System;
using UnityEngine;

[Serializable()]
public class CampfireCooking
{
    public ItemsContainer containerToCook;
    public ItemsContainer containerCooked;

    [HideInInspector]
    public CampfireUI campfireUI;
    // assigned in Campfire
    public CampfireFuel campfireFuel;

    private Item selectedCookableItem;
    private Cookable selectedCookable;
    private int selectedCookableItemIndex;

    private float currentCookTime;
    private float cookTime;

    public void UpdateCooking(bool campfireIsOpen)
    {
        if (campfireFuel.FuelExists())
        {
            currentCookTime += Time.deltaTime;
        }
        ProcessCooking(campfireIsOpen);
    }

    private void ProcessCooking(bool campfireIsOpen)
    {
        if (SelectedItemExists())
        {
            if (currentCookTime > cookTime)
            {
                if (MoveCookedItem(campfireIsOpen))
                {
                    // Subtracting instead of zeroing keeps leftover time. With cookTime 5 and 12
                    // seconds built up while the output was full, one result is made and 7 remain,
                    // so the next frame makes another.
                    currentCookTime -= cookTime;
                }
            }
        }
        else
        {
            selectedCookableItem = containerToCook.FindFirstItemByType(ItemType.Cookable, out selectedCookableItemIndex);
            if (selectedCookableItem)
            {
                selectedCookable = selectedCookableItem.GetComponent<Cookable>();
                // Choosing a new item restarts the timer, and this frame does no cooking check.
                currentCookTime = 0;
                cookTime = selectedCookable.cookTime;
            }
        }
    }

    private bool MoveCookedItem(bool campfireIsOpen)
    {
        if (containerCooked.CanAddItem(selectedCookable.cookResult.Id, selectedCookable.cookResult.ItemCountMax, 1))
        {
            var cookResult = GameObject.Instantiate(selectedCookable.cookResult);
            containerCooked.AddItem(cookResult, campfireIsOpen);
            containerToCook.DecreaseSelectedItemCount(selectedCookableItemIndex, campfireIsOpen);
            return true;
        }

        return false;
    }

    private bool SelectedItemExists()
    {
        return selectedCookableItem && containerToCook.items[selectedCookableItemIndex] == selectedCookableItem;
    }
}
