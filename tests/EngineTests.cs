/*
 * Tests scene flow, screen orientation handling and saved counters. The loading scene opens Home
 * at startup, or opens the scene set in currentLoadingScene and then resets it to -1. The GUI
 * waits a short time after the screen turns before it swaps layouts. Win, loss, launch and
 * best-time records survive Play.Restart with the same data path.
 */
using UnityEngine;
using Xunit;

public class EngineTests
{
    [Fact]
    public void LoadingLeadsHomeOrToThePendingSceneOnce()
    {
        Play.Start();
        Assert.Equal("Home", Engine.CurrentScene);
        Assert.NotNull(IOSLocalNotif.Instance);

        GlobalVariables.Instance.currentLoadingScene = 2;
        Application.LoadLevel("Loading");
        Host.Run(0.2f);
        Assert.Equal("Game", Engine.CurrentScene);
        Assert.Equal(-1, GlobalVariables.Instance.currentLoadingScene);
        // Loading Game must not add a second IOSLocalNotif.
        Assert.Single(Object.FindObjectsOfType(typeof(IOSLocalNotif)));
        Engine.Pause(true);
        Engine.Pause(false);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheGuiFollowsTheScreenALittleAfterItTurns()
    {
        Play.Start();
        MainScript main = Play.Game();
        GameObject landscape = GameObject.Find("GUIBaseLandscape");
        Screen.width = 480;
        Screen.height = 800;
        // A single frame after the turn, the landscape GUI is still active; by 0.1 s it has
        // switched to portrait.
        Host.Run(Host.Frame);
        Assert.True(landscape.activeSelf);
        Host.Run(0.1f);
        Assert.False(landscape.activeSelf);
        Assert.True(GameObject.Find("GUIBasePortrait").activeSelf);
        Screen.width = 800;
        Screen.height = 480;
    }

    [Fact]
    public void CountersAndBestTimesSurviveANewStart()
    {
        string data = Play.Start();
        Common.addGameWonCount();
        Common.addGameLostCount();
        Common.saveBestTimeTable("fortress", 65.5f);
        Assert.Equal(1, Common.getGameLaunchedCount());

        Play.Restart(data);
        Assert.Equal(1, Common.getGameWonCount());
        Assert.Equal(1, Common.getGameLostCount());
        Assert.Equal(65.5f, Common.getBestTimeTable("fortress"));
        // The launch count goes from 1 to 2 across the restart, so it counts every start.
        Assert.Equal(2, Common.getGameLaunchedCount());
        Assert.False(Common.firstLaunch());
    }
}
