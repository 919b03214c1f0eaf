/*
 * Shows the end-of-game panel with a message picked by how the game ended, and pauses the game by
 * setting the time scale to zero. Going back to the main menu sets the time scale back to 1 before
 * loading the menu scene by build index, so the menu does not open frozen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEndedPanel : MonoBehaviour
{
    public string textOnMainBuildingFallen = "The Main Building has Fallen";
    public string textOnPlayerDied = "You died";
    public string textOnPlayerWin = "You win!";

    [Space(5)]
    public TextMeshProUGUI gameResultText;
    public int mainMenuSceneIndex;

    public void ShowEndGamePanel(GameOverController.EndType endType)
    {
        // Stays empty if the end type matches none of the three cases.
        string text = "";
        if (endType == GameOverController.EndType.MainBuildingFallen)
        {
            text = textOnMainBuildingFallen;
        }
        else if (endType == GameOverController.EndType.PlayerDied)
        {
            text = textOnPlayerDied;
        }
        else if (endType == GameOverController.EndType.PlayerWin)
        {
            text = textOnPlayerWin;
        }

        gameResultText.text = text;

        gameObject.SetActive(true);
        Time.timeScale = 0f;
    }

    public void OnBackToMainMenu()
    {
        // Load the main menu scene
        Time.timeScale = 1f;
        SceneManager.LoadScene(mainMenuSceneIndex);
    }
}
