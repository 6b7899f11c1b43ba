/*
 * These tests cover startup: the loading scene, the first-play screen, the tutorial path to a
 * first house, save resume, and the back key. Some tests use Prepare and Engine directly to
 * control scene loading. The others use Launch, where the true or false argument decides whether
 * the first-play screen is skipped or shown.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void LoadingSceneWaitsThenLoadsTheGameAndKeepsTheSdkManager()
    {
        Prepare(false);
        Host.Start();
        Engine.Run(0.5f);
        // The loading scene is still active after 0.5 seconds. The game scene has taken over by
        // 1.5 seconds.
        Assert.Equal("Loading", Engine.activeScene);
        Engine.Run(1f);
        Assert.Equal("Game", Engine.activeScene);
        Assert.NotNull(Find("SDKManager"));
        // SDKManager survives the scene change, while the loading object does not.
        Assert.Null(Find("LoadScence"));

        // The game scene started alone, as from the editor, still gets an SDK manager for its ads.
        Prepare(false);
        Engine.LoadScene("Game");
        Engine.Run(0.5f);
        Assert.NotNull(Find("SDKManager"));
    }

    [Fact]
    public void FirstPlayScreenShowsOnceUntilBack()
    {
        Launch(false);
        Assert.True(Find("FirstPlayCanvas").activeSelf);
        Do("click FirstPlayCanvas/Back", "quit");
        Assert.False(Find("FirstPlayCanvas").activeSelf);
        Launch(true);
        // Pressing Back on the first-play screen is saved, so the screen does not come back on the
        // next launch.
        Assert.False(Find("FirstPlayCanvas").activeSelf);
    }

    [Fact]
    public void TutorialLeadsFromTheMenuToAFreeFirstHouse()
    {
        Launch(false, ("totalCoins", "500"));
        Do("click FirstPlayCanvas/Back");
        Assert.True(Find("Canvas/Tutorials/Step0").activeSelf);
        Do("click Canvas/Menu");
        Assert.True(Find("Canvas/Tutorials/Step1").activeSelf);
        Do("click " + Shop + "[0]/Upgrade");
        Assert.True(Find("Canvas/Tutorials/Step2").activeSelf);
        Do("click " + Cell);
        Assert.Equal(1, HouseController.Instance.buidings[0].buidingDatas[0].CurrentLevel);
        Assert.True(Find(HousePath + "/GFX").activeSelf);
        // The tutorial house is free. 500 coins plus about two seconds of income gives 502.
        Assert.Equal(502UL, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial1"));
        Assert.False(Find("Canvas/Tutorials/Step2").activeSelf);
    }

    [Fact]
    public void SaveResumesAfterAnotherLaunch()
    {
        Veteran("1000");
        Do("wait 3");
        ulong coins = Coins;
        // After three seconds of income the balance must be above the 1,000 set at the start.
        Assert.True(coins > 1000);
        Launch(true);
        // After the relaunch, the coin total and the house are restored from the save, with a few
        // coins of leeway.
        Assert.InRange(Coins, coins, coins + 4);
        Assert.NotNull(Find(HousePath));
    }

    [Fact]
    public void BackKeyQuits()
    {
        Launch(false);
        Do("key escape");
        Assert.True(Engine.quit);
    }
}
