using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject worldSetupPanel;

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
    }

    public void OnQuitButton()
    {
        Application.Quit();
    }
}
