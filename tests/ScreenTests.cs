/*
 * These tests cover offline earnings, sound and vibration settings, the lower menu and the moving
 * street scenery. AwaySince creates a lastTimeEarn value in the past, in the same ToBinary format
 * the game reads, so the test controls how long the player was away. Output captures the log lines
 * produced by a command, which lets the test see audio and haptic calls.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ScreenTests
{
    const string LastEarn = "lastTimeEarn";
    /// <summary>
    /// For example, AwaySince(1000) gives the binary form of the time 1,000 seconds ago.
    /// </summary>
    static string AwaySince(int seconds) => DateTime.Now.AddSeconds(-seconds).ToBinary().ToString();

    [Theory]
    [InlineData("Collect", 1)]
    [InlineData("CollectX3", 3)]
    public void OfflineEarningsAtLaunchAreCollectedOrTripled(string button, ulong times)
    {
        Veteran("0", 1, 1, (LastEarn, AwaySince(1000)));
        Assert.Equal("离线收益", Dialog);
        // Being away 1,000 seconds is worth 280 coins offline.
        Assert.Equal("280", Text("Canvas/Dialog/TotalCoins"));
        ulong coins = Coins;
        Do("click Canvas/Dialog/" + button);
        // CollectX3 triples the payout, to 840. The range allows up to 2 coins of live income
        // during the click.
        Assert.InRange(Coins, coins + 280 * times, coins + 280 * times + 2);
        Assert.Null(Dialog);
    }

    [Fact]
    public void ReturningAfterFiveMinutesShowsOfflineEarningsOnce()
    {
        Veteran("0");
        // The five-minute wait comes first. Focus only shows offline earnings once this time has
        // passed.
        Do("wait 301");
        PlayerPrefs.SetString(LastEarn, AwaySince(1000));
        Do("focus", "wait 0.6");
        Assert.Equal("离线收益", Dialog);
        Assert.NotEqual("0", Text("Canvas/Dialog/TotalCoins"));
        Do("click Canvas/Dialog/Collect", "wait 10");
        PlayerPrefs.SetString(LastEarn, AwaySince(1000));
        Do("focus", "wait 0.6");
        // The same 1,000-second absence right after a collect shows no dialog, so the earnings are
        // offered only once.
        Assert.Null(Dialog);
    }

    [Fact]
    public void EffectsPlayTheirClipUntilTurnedOff()
    {
        Veteran("10000");
        Assert.Contains("PlayClipAtPoint knock volume 1", Output("click " + HousePath + "/GFX"));
        Assert.Contains("PlayClipAtPoint upgrade volume 1", Output("click " + Shop + "[0]/Upgrade"));
        Do("click Canvas/Settings/Effects");
        // The one-second wait gives the Effects toggle time to take effect, so the tap after it
        // plays no clip.
        Assert.DoesNotContain("PlayClipAtPoint", Output("wait 1", "click " + HousePath + "/GFX"));
    }

    [Fact]
    public void SoundAndVibrationSettingsAreKept()
    {
        Veteran("0");
        Do("click Canvas/Settings/Effects", "click Canvas/Settings/Music");
        Assert.False(Find("Canvas/Settings/Effects/Checkmark").activeSelf);
        Assert.Equal(0f, SoundController.Instance.volumeMusic);
        // Setting music volume to 0 does not stop the source, which keeps playing silently.
        Assert.True(Find("SoundController").GetComponent<AudioSource>().isPlaying);
        Assert.DoesNotContain("Haptic", Output("click Canvas/Settings/Vibration"));
        // The first Vibration click turns vibration off, so it plays no haptic. The second turns
        // it back on and plays a light impact.
        Assert.Contains("Haptic LightImpact", Output("click Canvas/Settings/Vibration"));
        Do("click Canvas/Settings/Vibration", "quit");
        Launch(true);
        Assert.False(Find("Canvas/Settings/Effects").GetComponent<Toggle>().isOn);
        Assert.False(Find("Canvas/Settings/Vibration").GetComponent<Toggle>().isOn);
        // After the relaunch, the saved off settings are restored, and the Ambience source is
        // muted.
        Assert.True(Find("Ambience").GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void LowerMenuOpensAndCloses()
    {
        Veteran("0");
        Do("click Canvas/Menu");
        Assert.True(GameManager.Instance.lowerAnim.GetCurrentAnimatorStateInfo(0).IsName("Opened"));
        Do("click Canvas/LowerMenu/Close");
        Assert.True(GameManager.Instance.lowerAnim.GetCurrentAnimatorStateInfo(0).IsName("Closed"));
    }

    [Fact]
    public void CarsBoatsCloudsAndPassersByComeAndGo()
    {
        Veteran("0");
        Do("wait 4");
        GameObject[] street = new[] { "Car", "GoldBoat", "Cloud", "Walker" }
            .Select(name => Engine.Objects.First(g => g.name.StartsWith(name) && g.name.EndsWith("(Clone)"))).ToArray();
        Vector3 car = street[0].transform.position;
        Do("wait 1");
        Assert.NotEqual(car.x, street[0].transform.position.x);
        Do("wait 60");
        // After 60 more seconds, each spawned object has been destroyed. A destroyed Unity object
        // converts to false.
        Assert.All(street, g => Assert.False(g));
    }
}
