/*
 * Builds the main menu scene: settings and init objects, then a canvas with three menu buttons and
 * two panels that start hidden and are handed to MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

// Scene 0: the main menu with its graphics settings window.
public static class MainMenuScene
{
    public static void Build()
    {
        new GameObject("GameSettings").AddComponent<GameSettings>();
        new GameObject("GameInit").AddComponent<GameInit>();

        Transform canvas = Ui.Panel("Canvas", null, 960f, 540f, 1920f, 1080f).transform;

        var mainMenu = Ui.Panel("MainMenu", canvas, 960f, 540f, 400f, 500f).AddComponent<MainMenu>();
        // The buttons sit 60 apart, from y 660 down to 540, and each is passed the matching
        // MainMenu handler.
        Ui.Button("PlayButton", mainMenu.transform, 960f, 660f, "Play", mainMenu.OnPlayButton);
        Ui.Button("OptionsButton", mainMenu.transform, 960f, 600f, "Options", mainMenu.OnOptionsButton);
        Ui.Button("QuitButton", mainMenu.transform, 960f, 540f, "Quit", mainMenu.OnQuitButton);

        GameObject worldSetup = Ui.Panel("WorldSetupPanel", canvas, 960f, 540f, 600f, 400f);
        Ui.Text("WorldSetupTitle", worldSetup.transform, 960f, 700f, "World setup");
        worldSetup.SetActive(false);
        mainMenu.worldSetupPanel = worldSetup;

        // The graphics window gets a UIDragger, and its resolution arrows, fullscreen toggle and
        // Apply button are wired to GraphicsSettingsMenu before it is hidden.
        GameObject window = Ui.Panel("GraphicsSettingsMenu", canvas, 960f, 540f, 500f, 300f);
        window.AddComponent<UIDragger>();
        var settings = window.AddComponent<GraphicsSettingsMenu>();
        settings.textMeshProUGUI = Ui.TextPro("ResolutionText", window.transform, 960f, 580f);
        Ui.Button("PrevButton", window.transform, 800f, 580f, "<", settings.OnPrevResolutionButton);
        Ui.Button("NextButton", window.transform, 1120f, 580f, ">", settings.OnNextResolutionButton);
        settings.fullscreenToggle = Ui.Panel("FullscreenToggle", window.transform, 960f, 520f, 40f, 40f).AddComponent<Toggle>();
        settings.applyButton = Ui.Button("ApplyButton", window.transform, 960f, 440f, "Apply", settings.OnApplyButton).gameObject;
        window.SetActive(false);
        mainMenu.graphicsSettingsMenu = window;
    }
}
