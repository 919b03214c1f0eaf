/*
 * Awake applies the inspector resolution and fullscreen flag. The static ChangeResolution applies
 * a given resolution at runtime and stores it in GamePrefs.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public bool fullscreen;
    public Vector2Int resolution = new Vector2Int(1920, 1080);

    void Awake()
    {
        Screen.SetResolution(resolution.x, resolution.y, fullscreen);
    }

    private void Update()
    {

    }

    public static void ChangeResolution(int w, int h, bool setToFullscreen)
    {
        Screen.SetResolution(w, h, setToFullscreen);
        GamePrefs.GameResolution = new Vector2Int(w, h);
        GamePrefs.Fullscreen = setToFullscreen;
    }
}
