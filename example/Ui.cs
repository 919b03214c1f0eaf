/*
 * Builds UI objects in code. Panel creates an object with a RectTransform of the given size,
 * parents it, and then places it at a screen-pixel position. Text, TextPro, Image and Button each
 * start from a Panel of a fixed size and add one component to it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Lays out UI objects as a designer would in the editor; positions are screen pixels.
public static class Ui
{
    public static GameObject Panel(string name, Transform parent, float x, float y, float width = 100f, float height = 100f)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        if (parent != null)
        {
            // Parenting with false keeps the local values. The world position is set only
            // afterwards, so x and y are screen coordinates whatever the parent's position.
            go.transform.SetParent(parent, false);
        }
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    public static Text Text(string name, Transform parent, float x, float y, string text = "")
    {
        var label = Panel(name, parent, x, y, 160f, 30f).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static TextMeshProUGUI TextPro(string name, Transform parent, float x, float y, string text = "")
    {
        var label = Panel(name, parent, x, y, 160f, 30f).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    public static Image Image(string name, Transform parent, float x, float y, Sprite sprite = null, float size = 60f)
    {
        var image = Panel(name, parent, x, y, size, size).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    public static Button Button(string name, Transform parent, float x, float y, string label, Action onClick)
    {
        var button = Panel(name, parent, x, y, 160f, 40f).AddComponent<Button>();
        // The label is a Text on the same object as the button, not on a child, so Show prints it
        // on the button's own line.
        button.gameObject.AddComponent<Text>().text = label;
        button.onClick.AddPersistentListener(onClick);
        return button;
    }
}
