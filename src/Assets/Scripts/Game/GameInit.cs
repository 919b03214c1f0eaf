/*
 * Applies the saved resolution and fullscreen flag on load. ChangeResolution also writes them back
 * to GamePrefs.
 */
using UnityEngine;

public class GameInit : MonoBehaviour
{
    private void Awake()
    {
        var gameResolution = GamePrefs.GameResolution;
        var fullscreen = GamePrefs.Fullscreen;
        GameSettings.ChangeResolution(gameResolution.x, gameResolution.y, fullscreen);
    }
}
