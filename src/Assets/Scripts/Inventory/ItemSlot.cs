/*
 * One inventory slot on screen. SetItem and CloneValues set its icon and count text. The drag and
 * drop pointer callbacks it receives as an EventTrigger are passed to the local player's
 * inventory, which carries out the drag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSlot : EventTrigger
{
    [field: SerializeField]
    public int Id { get; set; }

    public Item item;
    public Image mainImage;
    public Image objectIcon;
    public Text countText;

    [NonSerialized]
    public ItemsContainer itemsContainer;

    public void SetItem(Item item)
    {
        // An item with a count of zero or less is shown as empty. The count text appears only
        // above one: a count of 1 shows "" and 5 shows "5".
        this.item = item && item.itemCount > 0 ? item : null;
        objectIcon.sprite = this.item ? this.item.Icon : null;
        ObjectIconSetActive(this.item);
        countText.text = this.item && this.item.itemCount > 1 ? this.item.itemCount.ToString() : "";
    }

    public void ObjectIconSetActive(bool active)
    {
        objectIcon.enabled = active;
    }

    public void CloneValues(ItemSlot other)
    {
        item = other.item;
        objectIcon.sprite = other.objectIcon.sprite;
        // Copies what the other slot displays rather than recomputing it from the item.
        ObjectIconSetActive(other.objectIcon.enabled);
        countText.text = other.countText.text;
    }

    public void SetMainImageColor(Color color)
    {
        mainImage.color = color;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Relies on GameSystem.instance, so the GameSystem's Awake must have run before any drag
        // starts.
        GameSystem.instance.localPlayer.inventory.BeginDragSlot(this);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        GameSystem.instance.localPlayer.inventory.DragSlot(eventData.position);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        GameSystem.instance.localPlayer.inventory.EndDragSlot();
    }

    public override void OnDrop(PointerEventData eventData)
    {
        GameSystem.instance.localPlayer.inventory.DropOnSlot(this);
    }
}
