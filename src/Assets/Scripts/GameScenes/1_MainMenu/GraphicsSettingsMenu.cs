/*
 * Lets the player step through the screen resolutions the display reports, wrapping in both
 * directions, and apply the chosen one with the fullscreen flag. Awake builds the list once. Each
 * time the menu is enabled, the selection is reset to the stored resolution, or to the first entry
 * if that resolution is not listed. Applying passes the choice to GameSettings and hides the menu.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GraphicsSettingsMenu : MonoBehaviour
{
    public TextMeshProUGUI textMeshProUGUI;
    public GameObject applyButton;
    public Toggle fullscreenToggle;
    
    private List<Vector2Int> availableResolutions;
    private int selectedResolution;

    private void Awake()
    {
        availableResolutions = new List<Vector2Int>();
        foreach (Resolution res in Screen.resolutions)
        {
            availableResolutions.Add(new Vector2Int(res.width, res.height));
        }
        UpdateResolutionText();
    }

    private void OnEnable()
    {
        Vector2Int currResolution = GamePrefs.GameResolution; // resolution stored
        // FindIndex returns -1 when the stored width and height match no listed resolution, and
        // the next step maps that to index 0.
        selectedResolution = availableResolutions.FindIndex(res => res.x == currResolution.x && res.y == currResolution.y);
        if (selectedResolution < 0)
        {
            selectedResolution = 0;
        }
        fullscreenToggle.isOn = GamePrefs.Fullscreen;
        UpdateResolutionText();
    }

    private void OnDisable()
    {

    }

    public void OnPrevResolutionButton()
    {
        selectedResolution--;
        if(selectedResolution < 0)
        {
            // Wraps to the last entry, so stepping back from index 0 in a list of 5 lands on index
            // 4.
            selectedResolution = availableResolutions.Count - 1;
        }
        UpdateResolutionText();
    }

    public void OnNextResolutionButton()
    {
        selectedResolution++;
        if (selectedResolution >= availableResolutions.Count)
        {
            selectedResolution = 0;
        }
        UpdateResolutionText();
    }

    public void OnApplyButton()
    {
        Vector2Int res = availableResolutions[selectedResolution];
        GameSettings.ChangeResolution(res.x, res.y, fullscreenToggle.isOn);

        gameObject.SetActive(false);
    }

    private void UpdateResolutionText()
    {
        // In Awake this runs before OnEnable has set the selection, so it shows entry 0.
        Vector2Int res = availableResolutions[selectedResolution];
        textMeshProUGUI.text = $"{res.x}x{res.y}";
    }
}
