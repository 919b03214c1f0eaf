/*
 * Checks the options menu of the main menu scene: applying saves the resolution and fullscreen,
 * which a restart reads back, and the resolution list and the dragged window keep to their bounds.
 */
using UnityEngine;
using Xunit;

public class GraphicsSettingsTests
{
    [Fact]
    public void AppliedSettingsAreSavedAndAppliedAtTheNextStart()
    {
        Play.Start(0);
        Play.Do("press OptionsButton", "press NextButton", "press FullscreenToggle", "press ApplyButton");

        Assert.False(Play.Find("GraphicsSettingsMenu").activeSelf);
        Assert.Equal((2560, 1440, true), (Screen.width, Screen.height, Screen.fullScreen));

        // freshSettings false keeps the prefs file, so the applied values come back after the
        // restart.
        Play.Start(0, freshSettings: false);
        string screen = Play.Do("press OptionsButton", "show");
        Assert.StartsWith("Screen 2560x1440 fullscreen\n", screen);
        Assert.Contains("ResolutionText \"2560x1440\"", screen);
        Assert.Contains("FullscreenToggle [x]", screen);
    }

    [Fact]
    public void ResolutionsWrapAroundAtBothEnds()
    {
        Play.Start(0);
        // From the default 1920x1080, Next twice goes through 2560x1440 and wraps to 1280x720;
        // Prev then wraps back to 2560x1440, the last mode.
        Play.Do("press OptionsButton", "press NextButton", "press NextButton");
        Assert.Contains("\"1280x720\"", Play.Do("show"));

        Play.Do("press PrevButton");
        Assert.Contains("\"2560x1440\"", Play.Do("show"));
    }

    [Fact]
    public void ASavedResolutionThatIsNoModeShowsTheFirstMode()
    {
        Play.Start(0);
        GamePrefs.GameResolution = new Vector2Int(1000, 500);

        Play.Start(0, freshSettings: false);

        Assert.Contains("ResolutionText \"1280x720\"", Play.Do("press OptionsButton", "show"));
    }

    [Fact]
    public void TheDraggedWindowStaysInsideTheScreen()
    {
        Play.Start(0);
        Play.Do("press OptionsButton", "drag GraphicsSettingsMenu 5000 -100");
        // Against 1920 by 1080, the two clamped positions lie 250 in from each side and 150 from
        // top and bottom.
        Assert.Equal(new Vector3(1670f, 150f, 0f), Play.Find("GraphicsSettingsMenu").transform.position);

        Play.Do("drag GraphicsSettingsMenu -100 5000");
        Assert.Equal(new Vector3(250f, 930f, 0f), Play.Find("GraphicsSettingsMenu").transform.position);
    }
}
