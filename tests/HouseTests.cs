/*
 * These tests drive the game through Play's text commands ("click", "wait", "drag") and then check
 * houses, coins and saved data. Each test first sets up a save with Veteran. Results are read both
 * from the live HouseController state and from the UI objects found by path. Coin checks use small
 * ranges, because houses keep earning while the commands run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Play;

public class HouseTests
{
    [Fact]
    public void ShopRowBuildsOnAChosenCellAfterConstruction()
    {
        Veteran("10000");
        Do("click " + Shop + "[1]/Upgrade");
        // Buying from a 10,000 balance leaves about 5,000. The extra 4 covers income earned during
        // the click.
        Assert.InRange(Coins, 5000UL, 5004UL);
        Do("click " + NewCell);
        // A level of -1 marks a placed house that is still under construction. It only reaches
        // level 1 after the wait below.
        Assert.Equal(-1, HouseController.Instance.buidings[1].buidingDatas[0].CurrentLevel);
        Assert.True(Find(NewCell + "/House(Clone)/Acc").activeSelf);
        Assert.Equal("建造中", Text(Shop + "[1]/Level"));
        // Construction lasts about ten seconds. The extra half second lets the timer finish before
        // the asserts.
        Do("wait 10.5");
        Assert.Equal(1, HouseController.Instance.buidings[1].buidingDatas[0].CurrentLevel);
        Assert.True(Find(NewCell + "/House(Clone)/GFX").activeSelf);
    }

    [Fact]
    public void RewardedAdFinishesConstructionAtOnceWithAToast()
    {
        Veteran("10000");
        Do("click " + Shop + "[1]/Upgrade", "click " + NewCell, "click " + NewCell + "/House(Clone)/Acc/Acceleration");
        // The Acceleration button skips the ten-second wait. The level is 1 at once, with no wait
        // command in between.
        Assert.Equal(1, HouseController.Instance.buidings[1].buidingDatas[0].CurrentLevel);
        Assert.Equal("暂无资源", Text("Canvas/TIP(Clone)/Text"));
        // The tip object destroys itself within 1.6 seconds, so Find returns null afterwards.
        Do("wait 1.6");
        Assert.Null(Find("Canvas/TIP(Clone)"));

        // The older of two houses of one type under construction finishes with its own data.
        const string Ground = "Canvas/Content/Floor0(Clone)/Houses/Cell";
        // Both houses start under construction. Only the one in cell 0 is accelerated, so the one
        // in cell 1 must keep its -1 level and its Acc overlay.
        Veteran("0", 1, 0, Houses(new (int, int, int)[0], new[] { (-1, 0, 0), (-1, 0, 1) }));
        Do("click " + Ground + "0/House(Clone)/Acc/Acceleration");
        Assert.True(Find(Ground + "0/House(Clone)/GFX").activeSelf);
        Assert.True(Find(Ground + "1/House(Clone)/Acc").activeSelf);
        Assert.Equal(-1, HouseController.Instance.buidings[1].buidingDatas[1].CurrentLevel);
    }

    [Fact]
    public void HousesEarnEverySecondAndOnATap()
    {
        Veteran("0");
        Do("wait 5");
        // Five seconds at about two coins a second gives roughly 10. The range allows for frame
        // timing.
        Assert.InRange(Coins, 8UL, 12UL);
        ulong coins = Coins, progress = GameManager.Instance.totalLevelProcess;
        Do("click " + HousePath + "/GFX");
        Assert.Equal(coins + 2, Coins);
        // One tap adds exactly 2 coins and 3 level progress, so exact equality is checked here.
        Assert.Equal(progress + 3, GameManager.Instance.totalLevelProcess);
    }

    [Fact]
    public void UpgradeOnceThenTenTimes()
    {
        Veteran("10000");
        Do("click " + Shop + "[0]/Upgrade");
        Assert.Equal(2, HouseController.Instance.buidings[0].buidingDatas[0].CurrentLevel);
        // After the single upgrade to level 2, the x10 button shows the total price for ten more
        // levels.
        Assert.Equal("x10\n$1,210", Text(Shop + "[0]/UpgradeX10/Text"));
        Do("click " + Shop + "[0]/UpgradeX10");
        Assert.Equal(12, HouseController.Instance.buidings[0].buidingDatas[0].CurrentLevel);
        // 10,000 minus the 1,210 for ten levels leaves 8,790. The range also takes off the single
        // upgrade bought first.
        Assert.InRange(Coins, 8680UL, 8700UL);
        Do("wait 5");
        // The x10 button hides itself once the balance can no longer cover the next ten levels.
        Assert.False(Find(Shop + "[0]/UpgradeX10").activeSelf);
    }

    [Fact]
    public void DragInMoveModeMovesAHouseAndSavesItsCell()
    {
        Veteran("0");
        Do("click Canvas/Move", "drag " + Cell + " Canvas/Content/Floor0(Clone)/Houses/Cell1");
        Assert.NotNull(Find("Canvas/Content/Floor0(Clone)/Houses/Cell1/House(Clone)"));
        // The move is saved to PlayerPrefs at once, so the saved JSON already holds the new cell
        // position (0, 1).
        Buiding saved = JsonHelper.FromJson<Buiding>(PlayerPrefs.GetString("buildingDatas"))[0];
        Assert.Equal(new Vector2(0, 1), saved.buidingDatas[0].Position);
        Do("click Canvas/MoveUI/Done");
        Assert.False(DragHandle.isActive);

        // Passing over another house and letting go over no cell leaves both houses in their cells.
        Veteran("0", 1, 0, Houses(new[] { (1, 1, 0), (1, 1, 1) }));
        Do("click Canvas/Move");
        // The drag events are raised by hand so that the pointer can pass over an occupied cell
        // and then be released over no cell at all.
        DragHandle from = Find(Cell).GetComponent<DragHandle>(), over = Find(NewCell).GetComponent<DragHandle>();
        var pointer = new PointerEventData();
        from.OnBeginDrag(pointer);
        over.OnPointerEnter(pointer);
        over.OnPointerExit(pointer);
        from.OnEndDrag(pointer);
        Assert.NotNull(Find(HousePath));
        Assert.NotNull(Find(NewCell + "/House(Clone)"));
    }

    [Fact]
    public void UnlockingAFloorCostsCoinsAndAddsIt()
    {
        Veteran("1000000", 20, 0);
        Assert.Equal("解锁: \n$1,000M coin(s)", Text("Canvas/NextFloor/RequireLevel/Title"));
        Do("click Canvas/NextFloor/RequireLevel", "wait 0.1");
        // The unlock takes the whole 1,000,000 balance. The Content then holds three floors, and
        // the floor count is saved.
        Assert.Equal(0UL, Coins);
        Assert.Equal(3, Find("Canvas/Content").transform.childCount);
        Assert.Equal(3, PlayerPrefs.GetInt("floorCount"));
        // After unlocking, the badge shows the level that the next floor requires.
        Assert.Equal("40", Text("Canvas/NextFloor/RequireLevel/Level/Badge/Value"));
    }
}
