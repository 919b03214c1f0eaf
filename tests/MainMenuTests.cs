using UnityEngine;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void PlayShowsTheWorldSetupPanelAndQuitEndsTheRun()
    {
        Play.Start(0);
        Assert.DoesNotContain("WorldSetupPanel", Play.Do("show"));

        Assert.Contains("WorldSetupPanel", Play.Do("press PlayButton", "show"));

        Play.Do("press QuitButton");
        Assert.True(Engine.quit);
    }
}
