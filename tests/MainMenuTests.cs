/*
 * Walks through the main menu: Play opens the world setup panel, Options shows the default
 * 1920x1080 windowed settings, applying the next resolution with fullscreen closes the menu and
 * reopening shows them saved, and Quit sets the engine's quit flag.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void PlayShowsTheWorldSetupPanelOptionsOpensTheSavedSettingsAndQuitEndsTheRun()
    {
        Play.Start(0);
        string menu = Play.Do("show");
        Assert.DoesNotContain("WorldSetupPanel", menu);
        Assert.DoesNotContain("GraphicsSettingsMenu", menu);

        Assert.Contains("WorldSetupPanel", Play.Do("press PlayButton", "show"));

        string options = Play.Do("press OptionsButton", "show");
        Assert.Contains("ResolutionText \"1920x1080\"", options);
        Assert.Contains("FullscreenToggle [ ]", options);
        Play.Do("press NextButton", "press FullscreenToggle", "press ApplyButton");
        Assert.DoesNotContain("GraphicsSettingsMenu", Play.Do("show"));
        options = Play.Do("press OptionsButton", "show");
        Assert.Contains("ResolutionText \"2560x1440\"", options);
        Assert.Contains("FullscreenToggle [x]", options);

        Play.Do("press QuitButton");
        Assert.True(Engine.quit);
    }
}
