/*
 * Keeps the chosen resolution and fullscreen flag in PlayerPrefs. Until they are set, reading
 * returns the current screen's values. Fullscreen is stored as an int, 1 for true and 0 for false.
 */
using UnityEngine;

public static class GamePrefs
{
    private const string ResolutionWidthKey = "ResolutionWidth";
    private const string ResolutionHeightKey = "ResolutionHeight";
    private const string FullscreenKey = "Fullscreen";

    public static Vector2Int GameResolution
    {
        get
        {
            // Width and height fall back separately, each to the current screen resolution.
            return new Vector2Int(PlayerPrefs.GetInt(ResolutionWidthKey, Screen.currentResolution.width),
                PlayerPrefs.GetInt(ResolutionHeightKey, Screen.currentResolution.height));
        }
        set
        {
            PlayerPrefs.SetInt(ResolutionWidthKey, value.x);
            PlayerPrefs.SetInt(ResolutionHeightKey, value.y);
        }
    }

    public static bool Fullscreen
    {
        get
        {
            return PlayerPrefs.GetInt(FullscreenKey, Screen.fullScreen ? 1 : 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(FullscreenKey, value ? 1 : 0);
        }
    }
}
