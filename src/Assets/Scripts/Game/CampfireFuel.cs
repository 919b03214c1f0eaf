/*
 * Tracks campfire fuel as a float from 0 to fuelMax. It drains by one unit per fuelConsumeTime
 * seconds and is refilled by burning Fuel items from containerFuelToAdd, at most one per frame.
 * Fuel starts at 0.
 */
using System;
using UnityEngine;

[Serializable()]
public class CampfireFuel
{
    [Header("CampfireFuel")]
    [Range(1, 999)]
    public int fuelMax = 10;
    public float fuelConsumeTime = 1f;
    private float fuel;

    public ItemsContainer containerFuelToAdd;

    [HideInInspector]
    public CampfireUI campfireUI;

    private Item selectedFuelItem;
    private int selectedFuelItemIndex;

    public void UpdateFuel(bool campfireIsOpen)
    {
        fuel -= Time.deltaTime / fuelConsumeTime;
        if (fuel < 0f)
        {
            fuel = 0f;
        }

        if (fuel < fuelMax)
        {
            ConsumeFuelItem(campfireIsOpen);
        }
    }

    private void ConsumeFuelItem(bool campfireIsOpen)
    {
        if (!selectedFuelItem || containerFuelToAdd.items[selectedFuelItemIndex] != selectedFuelItem)
        {
            selectedFuelItem = containerFuelToAdd.FindFirstItemByType(ItemType.Fuel, out selectedFuelItemIndex);
        }

        if (selectedFuelItem)
        {
            var selectedFuel = selectedFuelItem.GetComponent<Fuel>();
            // An item is burned if it fits in the free space, or if the fire is under half full
            // even when the item overflows. With fuelMax 10 and fuel 3, an item of value 8 is
            // taken and fuel is clamped to 10. With fuel 7, an item of value 4 waits.
            if (selectedFuel.value <= fuelMax - fuel || FuelPercentage() < 0.5f)
            {
                fuel += selectedFuel.value;
                if (fuel > fuelMax)
                {
                    fuel = fuelMax;
                }
                selectedFuelItem.DecreaseItemCount();
                if (campfireIsOpen)
                {
                    containerFuelToAdd.UpdateItemSlot(selectedFuelItemIndex);
                }
            }
        }
    }

    public float FuelPercentage()
    {
        if (fuel == 0)
        {
            return 0;
        }
        return fuel / fuelMax;
    }

    public void SetFuelValueText()
    {
        campfireUI.SetFuelValueText(Mathf.CeilToInt(fuel), fuelMax);
    }

    public bool FuelExists()
    {
        return fuel > 0;
    }
}
