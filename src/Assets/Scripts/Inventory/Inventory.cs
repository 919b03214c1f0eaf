using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

[RequireComponent(typeof(Player))]
[RequireComponent(typeof(ItemsContainer))]
public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Channels are given on a 0–255 scale and divided by 255 for Unity's 0–1 range.
    /// </summary>
    public Color selectedToolbarSlotColor = new Color(239 / 255f, 183 / 255f, 0f, 1f);

    public GameObject slotsHolder;
    public GameObject inventory;
    public GameObject toolbarSlotHolder;
    public int toolbarSize;

    private bool inventoryOpened;
    private ItemsContainer itemsContainer;
    public ItemsContainer itemsContainerEquipped;

    private List<ItemSlot> slots;
    private List<ItemSlot> toolbarSlots;

    //drag and drop icon
    private ItemSlot draggedSlot;
    [SerializeField]
    private Image draggedItem;

    Player player;
    int selectedItemSlot;
    Item selectedItemToolbar;

    Color slotColor;
    
    void Start()
    {
        transform.SetAsLastSibling();
        player = GetComponent<Player>(); 
        itemsContainer = GetComponent<ItemsContainer>();

        //toolbar
        if (toolbarSize > 10)
        {
            toolbarSize = 10;
        }
        else if (toolbarSize <= 2)
        {
            toolbarSize = 2;
        }

        slots = new List<ItemSlot>();
        toolbarSlots = new List<ItemSlot>();

        //Get inventory slots
        for (int i = 0; i < slotsHolder.transform.childCount; i++)
        {
            var slot = slotsHolder.transform.GetChild(i).GetComponent<ItemSlot>();
            slot.Id = i;
            slots.Add(slot);
        }

        //Copy slots(by prefab) to toolbar
        for (int i = 0; i < toolbarSize; i++)
        {
            // Each toolbar slot is a copy of the matching inventory slot object, with its item
            // icon hidden.
            GameObject obj = Instantiate(slots[i].gameObject, slots[i].gameObject.transform.position, slots[i].gameObject.transform.rotation);
            obj.transform.parent = toolbarSlotHolder.transform;

            obj.GetComponent<ItemSlot>().ObjectIconSetActive(false);
            toolbarSlots.Add(obj.GetComponent<ItemSlot>());
        }

        // The first slot's starting colour is kept as the unselected colour that SelectSlot
        // restores.
        slotColor = slots.First().mainImage.color;

        SelectSlot(0);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            // Opening the window deselects the toolbar item; closing re-runs SelectSlot, so the
            // current slot's item gets its select callback again.
            OpenInventory(!inventoryOpened);
            if(!inventoryOpened)
            {
                SelectSlot(selectedItemSlot);
            }
            else if (selectedItemToolbar)
            {
                selectedItemToolbar.OnDeselectInToolbar(player);
                selectedItemToolbar = null;
            }
            itemsContainer.OpenContainer(inventoryOpened);
            itemsContainerEquipped.OpenContainer(inventoryOpened);
        }

        toolbarSlotHolder.SetActive(!inventoryOpened);

        // Saved before UpdateToolbar, so a slot just picked by key press, which SelectSlot already
        // handled, is not handled again below.
        int lastSelectedItemSlot = selectedItemSlot;

        UpdateToolbar();

        if (!inventoryOpened)
        {
            Item item = itemsContainer.items[selectedItemSlot];
            // Same slot but a different item means the slot's contents changed, so the old item is
            // deselected and the new one selected.
            if(selectedItemSlot == lastSelectedItemSlot && selectedItemToolbar != item)
            {
                selectedItemToolbar?.OnDeselectInToolbar(player);
                item?.OnSelectInToolbar(player);
            }
            selectedItemToolbar = item;

            if(selectedItemToolbar)
            {
                var placeableItem = selectedItemToolbar.GetComponent<PlaceableItem>();
                // While the window is closed and the item is selected, PlaceableItem.Update is
                // called from here each frame.
                placeableItem?.Update();
            }
        }
    }

    public void AddItem(Item item)
    {
        itemsContainer.AddItem(item);

        UpdateToolbarSlots();
    }

    void UpdateToolbarSlot(ItemSlot slot)
    {
        toolbarSlots.Find(toolbarSlot => toolbarSlot.Id == slot.Id).CloneValues(slot);
    }

    public void UpdateToolbarSlots()
    {
        foreach (var toolbarSlot in toolbarSlots)
        {
            // The copy's Id is used as an index into the inventory slots, since slot Ids were set
            // to child indices in Start.
            toolbarSlot.CloneValues(slots.ElementAt(toolbarSlot.Id));
        }
    }

    public void OpenInventory(bool open)
    {
        inventoryOpened = open;
        draggedItem.enabled = false;

        //update toollbar on close inventory
        if(!inventoryOpened)
        {
            UpdateToolbarSlots();
        }
    }

    public void RemoveItem()
    {

    }

    public void BeginDragSlot(ItemSlot slot)
    {
        // Dragging starts only while the window is open, and only from a slot that holds an item
        // and belongs to a container.
        if (inventoryOpened && slot.item && slot.itemsContainer)
        {
            draggedSlot = slot;
            draggedItem.sprite = slot.item.Icon;
            draggedItem.enabled = true;
        }
    }

    public void DragSlot(Vector2 position)
    {
        draggedItem.transform.position = position;
    }

    public void EndDragSlot()
    {
        draggedSlot = null;
        draggedItem.enabled = false;
    }

    public void DropOnSlot(ItemSlot slot)
    {
        if (draggedSlot && slot.itemsContainer)
        {
            // Moves from the dragged slot's container and index to the target slot's container and
            // index, which may be a different container.
            draggedSlot.itemsContainer.MoveItem(draggedSlot.Id, slot.itemsContainer, slot.Id);
        }
    }

    public void DecreaseSelectedItemCount()
    {
        // After the container lowers the count, the toolbar copy is refreshed at once instead of
        // waiting for the window to close.
        itemsContainer.DecreaseSelectedItemCount(selectedItemSlot, true);
       
        toolbarSlots[selectedItemSlot].CloneValues(slots[selectedItemSlot]);
    }

    public bool SelectedItemExists()
    {
        return slots[selectedItemSlot].item ? true : false;
    }

    public Item SelectedItemInToolbar()
    {
        return slots[selectedItemSlot].item;
    }

    void UpdateToolbar()
    {
        if (!inventoryOpened)
        {
            //Special case for last key - '0'
            int currSlot = -1;
            for (int i = 0; i < toolbarSize; i++)
            {
                // Indices 0–8 map to keys 1–9 through KeyCode.Alpha1 + i, which relies on the
                // Alpha codes being consecutive; index 9 maps to 0. If several keys are pressed in
                // one frame, the highest index wins.
                if (i < 9)
                {
                    if (Input.GetKeyDown(KeyCode.Alpha1 + i))
                    {
                        currSlot = i;
                    }
                }
                else if(i == 9)
                {
                    if (Input.GetKeyDown(KeyCode.Alpha0))
                    {
                        currSlot = i;
                    }
                }
            }

            if(currSlot != -1)
            {
                SelectSlot(currSlot);
            }      

            // Left click uses the item in the selected slot while the window is closed.
            if (selectedItemSlot != -1 && toolbarSlots[selectedItemSlot].item != null && Input.GetMouseButtonDown(0))
            {
                slots[selectedItemSlot].item.GetComponent<Item>().OnUseWhileInToolbar(player);
            }
        }
    }

    void SelectSlot(int slotToSelect)
    {
        //deselect
        if (selectedItemSlot != -1)
        {
            toolbarSlots[selectedItemSlot].SetMainImageColor(slotColor);
        }
        // The container's items list is indexed by the same slot number, so this deselects the
        // item in the old slot before the highlight moves.
        itemsContainer.items[selectedItemSlot]?.OnDeselectInToolbar(player);

        //select
        toolbarSlots[slotToSelect].SetMainImageColor(selectedToolbarSlotColor);

        selectedItemSlot = slotToSelect;

        itemsContainer.items[slotToSelect]?.OnSelectInToolbar(player);
        // Stored so that Update can tell later whether the item in the selected slot has changed.
        selectedItemToolbar = itemsContainer.items[slotToSelect];
    }
}
