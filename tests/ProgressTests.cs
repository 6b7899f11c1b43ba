/*
 * These tests check level-ups, boosters, profit multipliers, achievements and managers over
 * simulated time. Each test builds a save with Veteran, issues Play commands, then reads
 * GameManager or ManagersController fields and dialog text. Several checks depend on timers, so
 * the waits sit just before or just after a deadline.
 */
using UnityEngine;
using Xunit;
using static Play;

public class ProgressTests
{
    [Fact]
    public void LevelUpWaitsAMinuteThenRewards()
    {
        // A progress value of 500 fills the bar for level 1, so LevelUp becomes available.
        Veteran("0", 1, 1, ("totalLevelProcess", "500"));
        Do("click Canvas/LevelProcess/LevelUp");
        // Outside the tutorial, LevelUp starts a timer, and the button label changes to the
        // speed-up text.
        Assert.Equal("加速", Text("Canvas/LevelProcess/LevelUp/Label"));
        // At 59 seconds the one-minute timer has not yet run out, so the level is still 1.
        Do("wait 59");
        Assert.Equal(1, GameManager.Instance.currentLevel);
        Do("wait 1.5");
        Assert.Equal(2, GameManager.Instance.currentLevel);
        Assert.Equal("升级奖励!", Dialog);
        Assert.Equal("20,000", Text("Canvas/Dialog/TotalCoins"));
        // Reaching level 2 also shows the Managers entry in the lower menu.
        Assert.True(Find("Canvas/LowerMenu/Managers").activeSelf);
        ulong coins = Coins;
        Do("click Canvas/Dialog/Collect");
        // Collecting adds the 20,000 reward, plus up to 2 coins of income.
        Assert.InRange(Coins, coins + 20000, coins + 20002);
        Do("wait 1.1");
        // The level-2 achievement dialog follows the reward dialog about a second after it is
        // collected.
        Assert.Equal("成就达成\n达到等级 2", Dialog);

        // The next level-up in the same run waits too.
        GameManager.Instance.AddLevelProcess(GameManager.Instance.ExperiencePoints(2));
        Do("click Canvas/LevelProcess/LevelUp");
        Assert.Equal("加速", Text("Canvas/LevelProcess/LevelUp/Label"));
        Assert.Equal(2, GameManager.Instance.currentLevel);
        Do("wait 61");
        Assert.Equal(3, GameManager.Instance.currentLevel);
    }

    [Fact]
    public void TutorialLevelUpIsAtOnceAndOnlyOnce()
    {
        // Setting tutorial2 to 0 puts the player on the tutorial step that points at LevelUp.
        Veteran("0", 1, 1, ("totalLevelProcess", "500"), ("tutorial2", 0));
        Assert.True(Find("Canvas/Tutorials/Step3").activeSelf);
        Do("click Canvas/LevelProcess/LevelUp");
        Assert.Equal(2, GameManager.Instance.currentLevel);
        // The level-up happens immediately, and tutorial2 is set to 1. This is why the 61-second
        // wait below adds no second level.
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial2"));
        Do("wait 61");
        Assert.Equal(2, GameManager.Instance.currentLevel);
    }

    [Fact]
    public void BoostersApplyThenCoolDown()
    {
        Veteran("0");
        Do("click Canvas/Boosters/UtilitiesBills");
        // The bills booster raises bossterBill to 3 for about ten seconds. Then it drops back to 1
        // and starts a cooldown.
        Assert.Equal(3f, GameManager.Instance.bossterBill);
        Assert.True(Find("Canvas/Boosters/UtilitiesBills/TimeRemain").activeSelf);
        Do("wait 11.5");
        Assert.Equal(1f, GameManager.Instance.bossterBill);
        Do("click Canvas/Boosters/UtilitiesBills");
        // During the cooldown the click does nothing, so the factor stays 1.
        Assert.Equal(1f, GameManager.Instance.bossterBill);

        ulong coins = Coins;
        Do("click Canvas/Boosters/TVAdvertisement");
        // The TV advertisement booster pays a lump sum of 102,500.
        Assert.InRange(Coins, coins + 102500, coins + 102502);

        coins = Coins;
        Do("click Canvas/Boosters/Manager", "wait 6");
        // Over six seconds the manager booster brings 100 to 140 coins, well above the usual two a
        // second.
        Assert.InRange(Coins, coins + 100, coins + 140);
    }

    [Fact]
    public void BoosterUpgradeAndReloadAll()
    {
        Veteran("20000");
        Do("click Canvas/LowerMenu/Boosters/UtilitiesBills/Upgrade");
        Assert.Equal("等级 2", Text("Canvas/LowerMenu/Boosters/UtilitiesBills/Level"));
        // Booster levels are saved as a JSON array. After one upgrade the first entry is 2.
        Assert.Contains("[2,1,1]", PlayerPrefs.GetString("levelBosster"));
        Do("click Canvas/Boosters/UtilitiesBills", "wait 13", "click Canvas/Boosters/ReloadAll");
        // ReloadAll clears the cooldown, so the booster can be used again at once.
        Assert.False(Find("Canvas/Boosters/UtilitiesBills/TimeRemain").activeSelf);
        Do("click Canvas/Boosters/UtilitiesBills");
        Assert.Equal(3f, GameManager.Instance.bossterBill);
    }

    [Fact]
    public void ProfitOffersMultiplyPayoutsForFiveMinutes()
    {
        Veteran("0");
        Do("wait 3", "click Canvas/X3Profit");
        Assert.Equal(3f, GameManager.Instance.xxProfit);
        // The x3 offer runs for five minutes, and its timer starts at the full 05:00.
        Assert.Equal("05:00", Text("Canvas/X3Profit/Timer/Line2"));
        Do("click Canvas/River/XLeft/GoldBoat(Clone)");
        // The gold boat adds its x5 to the running x3, so the factor is 3 + 5 = 8.
        Assert.Equal(8f, GameManager.Instance.xxProfit);
        Assert.True(Find("Canvas/X5Profit").activeSelf);
        ulong coins = Coins;
        Do("click " + HousePath + "/GFX");
        // A tap normally worth 2 coins gives 2 × 8 = 16 while both offers run.
        Assert.Equal(coins + 16, Coins);
        Do("wait 301");
        Assert.Equal(1f, GameManager.Instance.xxProfit);
        Assert.False(Find("Canvas/X5Profit").activeSelf);
        // Once both offers expire, the factor returns to 1, and the x3 offer can be taken again.
        Assert.True(Find("Canvas/X3Profit/Offer").activeSelf);
    }

    [Fact]
    public void TenTapsCompleteAnAchievement()
    {
        Veteran("5000");
        // Building completes the next entry, which leaves the tap count alone.
        Do("click " + Shop + "[1]/Upgrade", "click " + NewCell);
        // Building the first house completes the build achievement and shows its dialog.
        Assert.Equal("成就达成\n建造 1 地产", Dialog);
        for (int i = 0; i < 9; i++)
            Do("click " + HousePath + "/GFX");
        // Nine taps fall short of ten, so the dialog still shows the build achievement.
        Assert.Equal("成就达成\n建造 1 地产", Dialog);
        Do("click " + HousePath + "/GFX");
        Assert.Equal("成就达成\n10 次点击", Dialog);
        // The tap achievement pays 500. Its entry is not in the saved achievement data afterwards.
        Assert.Equal("500", Text("Canvas/Dialog/TotalCoins"));
        Assert.DoesNotContain("点击新手", PlayerPrefs.GetString("achievesDatas"));
    }

    [Fact]
    public void HiringAManagerNeedsTheCoinsThenRaisesPayouts()
    {
        Veteran("30000", 2);
        Do("click Canvas/LowerMenu/Managers/工头");
        // The first click leaves the revenue coefficient at 1.
        Assert.Equal(1f, ManagersController.Instance.GetRevenueCoefficient(false));
        Do("click Canvas/LowerMenu/Managers/会计");
        Assert.Equal(1.5f, ManagersController.Instance.GetRevenueCoefficient(false));
        Assert.Equal(0.2f, ManagersController.Instance.GetRevenueCoefficient(true));
        // Hiring the second manager takes 20,000 of the 30,000. Revenue rises to 1.5, and the
        // other coefficient is 0.2.
        Assert.InRange(Coins, 10000UL, 10004UL);
        Assert.Equal("会计\n已雇佣", Text("Canvas/LowerMenu/Managers/会计/Info"));
        Assert.Equal("成就达成\n雇佣 1 管理", Dialog);
        Do("quit");
        // After a quit and relaunch the hire is still in effect, so it must be saved.
        Launch(true);
        Assert.Equal(1.5f, ManagersController.Instance.GetRevenueCoefficient(false));
    }
}
