using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the host, on a save file of the tests' own, and reads what it shows.
/// </summary>
static class Play
{
    static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json");

    public const string Shop = "Canvas/LowerMenu/Houses/ItemHouse(Clone)";
    public const string Cell = "Canvas/Content/Floor1(Clone)/Houses/Cell0";
    public const string NewCell = "Canvas/Content/Floor1(Clone)/Houses/Cell1";
    public const string HousePath = Cell + "/House(Clone)";

    /// <summary>
    /// A launch from the save as it is (resume), or from a new save holding only the given keys.
    /// </summary>
    public static void Launch(bool resume, params (string key, object value)[] save)
    {
        Prepare(resume, save);
        Host.Start();
        Engine.Run(1.5f);
    }

    public static void Prepare(bool resume, params (string key, object value)[] save)
    {
        Engine.Reset();
        DragHandle.isActive = false;
        PlayerPrefs.path = SaveFile;
        if (!resume)
            File.Delete(SaveFile);
        PlayerPrefs.Reload();
        foreach (var (key, value) in save)
        {
            if (value is int i) PlayerPrefs.SetInt(key, i);
            else PlayerPrefs.SetString(key, value.ToString());
        }
    }

    /// <summary>
    /// A player past the first-play screen and both tutorials, with these coins and level and
    /// one built house of the first type on the top floor's first cell when houseLevel > 0.
    /// </summary>
    public static void Veteran(string coins, int level = 1, int houseLevel = 1, params (string key, object value)[] more)
    {
        var save = new List<(string, object)>
        {
            ("firstPlayKey", 1), ("tutorial1", 1), ("tutorial2", 1), ("totalCoins", coins), ("currentLevel", level),
        };
        if (houseLevel > 0)
            save.Add(Houses(new[] { (houseLevel, 1, 0) }));
        save.AddRange(more);
        Launch(false, save.ToArray());
    }

    /// <summary>
    /// The saved houses, one array a building type: each house's level, floor and cell.
    /// </summary>
    public static (string, object) Houses(params (int level, int floor, int cell)[][] types) =>
        ("buildingDatas", JsonHelper.ToJson(types.Select(houses => new Buiding
        {
            buidingDatas = houses.Select(h => new BuidingData { CurrentLevel = h.level, Position = new Vector2(h.floor, h.cell) }).ToList(),
        }).ToArray()));

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Execute(line);
    }

    public static GameObject Find(string path) => Host.Find(path);
    public static string Text(string path) => Find(path).GetComponent<Text>().text;
    public static ulong Coins => ulong.Parse(GameManager.Instance.totalCoins);
    public static string Dialog => DialogController.Instance.animator.GetCurrentAnimatorStateInfo(0).IsName("Opened") ? DialogController.Instance.Title.text : null;

    /// <summary>
    /// What the game prints while the lines run.
    /// </summary>
    public static string Output(params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Do(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
