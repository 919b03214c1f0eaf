/*
 * Main menu buttons: Play and Options each activate a panel set in the inspector, and Quit exits
 * the application. Awake activates the menu itself.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject worldSetupPanel;
    public GameObject graphicsSettingsMenu;

    void Awake()
    {
        //make sure this is the current menu
        gameObject.SetActive(true);
    }

    public void OnPlayButton()
    {    
        worldSetupPanel.active = true;
    }



    public void OnOptionsButton()
    {
        graphicsSettingsMenu.active = true;
    }

    public void OnQuitButton()
    {
        Application.Quit();
    }
}
