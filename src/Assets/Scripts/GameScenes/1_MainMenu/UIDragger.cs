/*
 * Makes a UI element draggable by the mouse while keeping it on screen. The offset recorded at
 * drag start stops the element from jumping to the cursor. Each drag step then clamps the position
 * so that half the size recorded at Start fits inside the screen on every side.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragger : EventTrigger
{
    private float offsetX;
    private float offsetY;
    private Vector2 windowSize;

    private void Start()
    {
        windowSize = GetComponent<RectTransform>().sizeDelta;
    }

    public override void OnBeginDrag(PointerEventData data)
    {
        offsetX = transform.position.x - Input.mousePosition.x;
        offsetY = transform.position.y - Input.mousePosition.y;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 newPosition = new Vector2(offsetX + Input.mousePosition.x, offsetY + Input.mousePosition.y);

        // clamp postion to screen
        if (newPosition.x - windowSize.x / 2 < 0)
        {
            // With a window 200 wide, any x below 100 is set to 100.
            newPosition.x = windowSize.x / 2;
        }
        else if (newPosition.x + windowSize.x / 2 > Screen.width)
        {
            newPosition.x = Screen.width - windowSize.x / 2;
        }
        
        if (newPosition.y - windowSize.y / 2 < 0)
        {
            newPosition.y = windowSize.y / 2;
        }
        else if (newPosition.y + windowSize.y / 2 > Screen.height)
        {
            newPosition.y = Screen.height - windowSize.y / 2;
        }

        transform.position = newPosition;
    }

}
