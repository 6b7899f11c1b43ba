/*
 * Builds in code the two scenes the scripts load. Register hands Loading and Game to Engine, which
 * runs them inside BuildScene while its building count is raised, so no Awake, OnEnable or Start
 * runs until the whole tree and every wired field exist. Loading sets up the SDK object and a
 * LoadScence aimed at "Game". Game builds the canvas hierarchy and fills the game components'
 * fields as an inspector would. The helpers at the end make objects, labels and buttons. Templates
 * are built whole and then handed to Engine.Prefab, which takes them out of the scene. Object
 * names are what Host.Find matches, so renaming one changes the paths a script must use.
 */
using System.Collections.Generic;
using System.Reflection;
using Ellaro.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes the scripts expect, built as the editor would have saved them: objects, names and
/// inspector fields; art and sounds are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names are what Engine.LoadScene and LoadScence's ScenceName must match; the scene
        // is looked up only in the frame that builds it.
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Game", Game);
    }

    static void Loading()
    {
        GameObject sdk = Go("SDKManager");
        SDKManager manager = sdk.AddComponent<SDKManager>();
        manager.m_SDKType = SDKType.NORMAL;
        Set(manager, "UpdateToQuit", true);
        sdk.AddComponent<ButtonAD>();
        sdk.AddComponent<AdsManager>();
        sdk.AddComponent<VibrationsManager>();

        LoadScence load = Go("LoadScence").AddComponent<LoadScence>();
        Set(load, "WaitTime", 1f);
        // ScenceName points at the Game builder registered above.
        Set(load, "ScenceName", "Game");
    }

    static void Game()
    {
        GameObject camera = Go("Main Camera", null, 540, 960);
        camera.AddComponent<Camera>();

        GameObject tip = Go("TIP");
        Label("Text", tip);
        // TIP is built as a scene object, then turned into a prefab and registered under the name
        // "TIP". Vedio follows the same pattern but starts inactive.
        Resources.Register("TIP", Engine.Prefab(tip));
        GameObject vedio = Go("Vedio", null, 0, 0, false);
        vedio.AddComponent<Image>().sprite = Art("vedio");
        Resources.Register("Vedio", Engine.Prefab(vedio));

        // Each manager is a root object of its own. The references kept here are filled in further
        // down, once the objects they point at exist.
        HouseController houses = Go("HouseController").AddComponent<HouseController>();
        GameManager game = Go("GameManager").AddComponent<GameManager>();
        ManagersController managers = Go("ManagersController").AddComponent<ManagersController>();
        Achievements achievements = Go("Achievements").AddComponent<Achievements>();
        GameObject sound = Go("SoundController");
        sound.AddComponent<AudioSource>();
        SoundController soundController = sound.AddComponent<SoundController>();
        Tutorials tutorials = Go("Tutorials").AddComponent<Tutorials>();

        GameObject canvas = Go("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<TIP>();

        // Top bar, level and the next floor.
        GameObject top = Go("Top", canvas, 540, 1850);
        // GameManager's UI fields point straight at the labels and objects built here, as
        // inspector references would.
        game.valueCoins = Label("Coins", top);
        game.valueGems = Label("Gems", top);
        game.LevelProcess = Go("LevelProcess", canvas, 540, 1750);
        Label("Levels", game.LevelProcess);
        Go("Slider", game.LevelProcess).AddComponent<Slider>();
        Button levelUp = Btn("LevelUp", game.LevelProcess);
        // LevelUp starts hidden. Its Wait image starts inactive and empty (fillAmount 0), and the
        // Video marker under its label is inactive too.
        levelUp.gameObject.SetActive(false);
        Go("Wait", levelUp.gameObject, 0, 0, false).AddComponent<Image>().fillAmount = 0;
        Text levelUpLabel = Label("Label", levelUp.gameObject, "升级");
        Go("Video", levelUpLabel.gameObject, 0, 0, false);
        game.requireForNextLevel = Go("NextFloor", canvas, 540, 1650);
        Button require = Btn("RequireLevel", game.requireForNextLevel);
        Label("Title", require.gameObject);
        GameObject level = Go("Level", require.gameObject);
        Label("Value", Go("Badge", level));

        // The city: floors of houses.
        GameObject content = Go("Content", canvas, 540, 1000);
        content.AddComponent<ContentSizeFitter>();
        houses.ContentGame = content;
        houses.parentFloors = content;
        // Each floor is built live and then made a prefab. HouseController keeps the three
        // templates, and only their clones appear in the scene.
        houses.Floors = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject floor = Go("Floor" + i);
            floor.AddComponent<Floor>();
            GameObject cells = Go("Houses", floor);
            for (int j = 0; j < 4; j++)
            {
                // Four cells per floor sit at x = j*250 - 375: -375, -125, 125 and 375. That puts
                // them 250 apart and centred on the floor. Their images are fully transparent and
                // are not raycast targets.
                Image cell = Go("Cell" + j, cells, j * 250 - 375, 0).AddComponent<Image>();
                cell.color = new Color(0, 0, 0, 0);
                cell.raycastTarget = false;
                cell.gameObject.AddComponent<DragHandle>();
            }
            houses.Floors[i] = Engine.Prefab(floor);
        }
        houses.House = Engine.Prefab(HousePrefab());
        houses.upgradeColor = new Color(0, 0.6f, 1);
        houses.buildColor = new Color(0, 0.8f, 0);
        houses.accelerationColor = new Color(1, 0.6f, 0);
        // Building's arguments are name, required level, revenue, revenue coefficient, build time
        // and price. For example, 商店 needs level 1, earns 10 with coefficient 2.5, has build time
        // 10 and costs 5000.
        houses.buidings = new List<Buiding>
        {
            Building("小屋", 0, 1, 1, 5, 100),
            Building("商店", 1, 10, 2.5f, 10, 5000),
            Building("公寓", 3, 50, 5, 20, 100000),
        };

        // Boosters, profit offers and the effects they show.
        GameObject boosters = Go("Boosters", canvas, 980, 1300);
        // Slot 0 is ReloadAll, which has no timer. Slots 1 to 3 follow names, and each has a
        // hidden TimeRemain holding a Text and a Slider. Every booster button calls
        // GameManager.Bosster with its own name as the argument.
        game.bossters = new GameObject[4];
        game.bossters[0] = Btn("ReloadAll", boosters, game, "Bosster", "ReloadAll").gameObject;
        string[] names = { "UtilitiesBills", "Manager", "TVAdvertisement" };
        for (int i = 1; i < 4; i++)
        {
            GameObject booster = Btn(names[i - 1], boosters, game, "Bosster", names[i - 1]).gameObject;
            GameObject remain = Go("TimeRemain", booster, 0, 0, false);
            Label("Text", remain);
            Go("Slider", remain).AddComponent<Slider>();
            game.bossters[i] = booster;
        }
        GameObject effects = Go("Effects", canvas);
        // fxBossters and LevelBosster line up with names, not with bossters: index 0 is
        // UtilitiesBills, which sits in bossters[1].
        game.fxBossters = new[] { Go("BillsFx", effects, 0, 0, false), Go("ManagerFx", effects, 0, 0, false), Go("TVFx", effects, 0, 0, false) };
        game.LevelBosster = new[] { 1, 1, 1 };
        // x3Profit is a button that calls EnableXProfit with no argument. x5Profit below is only
        // an inactive object with a timer label and no button.
        game.x3Profit = Btn("X3Profit", canvas, game, "EnableXProfit", null, 100, 1300).gameObject;
        Label("Line2", Go("Timer", game.x3Profit));
        Label("Offer", game.x3Profit, "x3 收益");
        game.x5Profit = Go("X5Profit", canvas, 100, 1200, false);
        Label("Line2", Go("Timer", game.x5Profit));

        // The lower menu: the shop's houses, the boosters' upgrades, managers and the store.
        GameObject lower = Go("LowerMenu", canvas, 540, 400);
        // The menu starts Closed, and its two transitions take it from Closed to Opened through
        // Open and back through Close.
        game.lowerAnim = lower.AddComponent<Animator>();
        game.lowerAnim.state = "Closed";
        game.lowerAnim.transitions.AddRange(new[] { "Closed/Open/Opened", "Opened/Close/Closed" });
        // Menu calls LowerMenu(true), while Close calls a different method,
        // EnableLowerMenu(false).
        Btn("Menu", canvas, game, "LowerMenu", true, 540, 100);
        Btn("Close", lower, game, "EnableLowerMenu", false);
        houses.itemHouse = ItemHouseRow(Go("Houses", lower));
        GameObject boosterRows = Go("Boosters", lower);
        game.itemBossters = new ItemBosster[3];
        // The rows reuse names from index 0, so itemBossters[i] and row.index i belong to the
        // booster in bossters[i + 1]. For example, row 0 is UtilitiesBills.
        for (int i = 0; i < 3; i++)
        {
            ItemBosster row = Go(names[i], boosterRows).AddComponent<ItemBosster>();
            row.index = i;
            row.Level = Label("Level", row.gameObject);
            row.Description = Label("Description", row.gameObject);
            row.Upgrade = Btn("Upgrade", row.gameObject);
            row.t_Upgrade = Label("Text", row.Upgrade.gameObject);
            game.itemBossters[i] = row;
        }
        game.ManagerObj = Go("Managers", lower);
        // ManagerRow's arguments are name, price, revenue bonus and build time cut. The 会计 row
        // costs 20000, with bonus 0.5 and cut 0.2.
        managers.managers = new List<Manager>
        {
            ManagerRow(game.ManagerObj, "会计", 20000, 0.5f, 0.2f),
            ManagerRow(game.ManagerObj, "工头", 200000, 1f, 0.3f),
        };
        game.ShopObj = Go("Shop", lower);
        game.itemIAP = Go("ItemIAP", Go("IAP", game.ShopObj));
        Label("Text", game.itemIAP);

        // Move mode, rating, ads.
        Btn("Move", canvas, game, "ActiveMoveMode", null, 980, 100);
        // Move and Done both call ActiveMoveMode with no argument, and MoveUI starts hidden.
        game.moveUI = Go("MoveUI", canvas, 540, 1500, false);
        Btn("Done", game.moveUI, game, "ActiveMoveMode");
        Btn("Rate", canvas, game, "RateApp", null, 100, 1850);
        // The SDKManager is looked up while this scene is built. If none survives from Loading,
        // the target is null and Btn adds no listener to Banner.
        Btn("Banner", canvas, Object.FindObjectOfType<SDKManager>(), "ActiveBanner", true, 980, 1850);
        // AdButton gets no onClick listener of its own. CurID 2 is set on the ButtonADItem added
        // to it.
        Btn("AdButton", canvas, null, null, null, 100, 1100).gameObject.AddComponent<ButtonADItem>().CurID = 2;
        LifeShowAD lifeAd = Go("LifeAd", canvas).AddComponent<LifeShowAD>();
        lifeAd.m_type = LifeType.START;
        lifeAd.m_ADIndex = 1;

        // Settings: effects, music, vibration.
        GameObject settings = Go("Settings", canvas, 540, 1500);
        // The toggles keep this order: effects, music, vibration. Each one is wired to the
        // SoundController method named beside it.
        soundController.toggles = new Toggle[]
        {
            Setting("Effects", settings, soundController, "ChangeFXSetting"),
            Setting("Music", settings, soundController, "ChangeMusicSetting"),
            Setting("Vibration", settings, soundController, "ChangeVibrateSetting"),
        };
        string[] clips = { "click", "knock", "levelup", "wereaway", "upgrade", "collect", "success", "unlockfloor", "booster" };
        soundController.audioClips = new AudioClip[clips.Length];
        for (int i = 0; i < clips.Length; i++)
            soundController.audioClips[i] = new AudioClip { name = clips[i] };

        // The reward dialog.
        DialogController dialog = Go("Dialog", canvas, 540, 960).AddComponent<DialogController>();
        // The dialog uses the same Closed and Opened states and transitions as the lower menu.
        dialog.animator = dialog.gameObject.AddComponent<Animator>();
        dialog.animator.state = "Closed";
        dialog.animator.transitions.AddRange(new[] { "Closed/Open/Opened", "Opened/Close/Closed" });
        dialog.Title = Label("Title", dialog.gameObject);
        dialog.TotalCoins = Label("TotalCoins", dialog.gameObject);
        dialog.Collect = Btn("Collect", dialog.gameObject);
        dialog.CollectX3 = Btn("CollectX3", dialog.gameObject);
        dialog.closeDialog = new[] { Btn("Close", dialog.gameObject) };

        // Tutorial steps and the first-play screen.
        GameObject steps = Go("Tutorials", canvas);
        string[] hints = { "打开菜单", "建造一栋房子", "选择一块空地", "升级!" };
        // tutorials[i] is the Step i label, with hints[i] as its text.
        tutorials.tutorials = new GameObject[4];
        for (int i = 0; i < 4; i++)
            tutorials.tutorials[i] = Label("Step" + i, steps, hints[i]).gameObject;
        GameObject firstCanvas = Go("FirstPlayCanvas");
        // FirstPlayCanvas is a root of its own, apart from Canvas. FirstPlay keeps that root's
        // Canvas component, and Back calls FirstPlay.OnClickBack.
        FirstPlay firstPlay = firstCanvas.AddComponent<FirstPlay>();
        firstPlay.firstPlayCanvas = firstCanvas.AddComponent<Canvas>();
        Label("Welcome", firstCanvas, "欢迎来到你的城市!");
        Btn("Back", firstCanvas, firstPlay, "OnClickBack");

        // The street: cars, boats, clouds and passers-by.
        Cars road = Lane<Cars>("Road", canvas, 300);
        // Road gets two car prefabs and an empty special array. River gets one boat prefab and has
        // the gold boat as its only special.
        road.cars = new[] { Vehicle("Car1"), Vehicle("Car2") };
        road.special = new GameObject[0];
        Cars river = Lane<Cars>("River", canvas, 150);
        river.isBoats = true;
        river.cars = new[] { Vehicle("Boat") };
        // GoldBoat stays live, so its Button and SpecialBoat can be added and wired to OnClick
        // before it becomes a prefab.
        GameObject goldBoat = Vehicle("GoldBoat", false);
        goldBoat.AddComponent<Button>().onClick.AddPersistentListener(goldBoat.AddComponent<SpecialBoat>(), "OnClick");
        river.special = new[] { Engine.Prefab(goldBoat) };
        Clouds sky = Lane<Clouds>("Sky", canvas, 1550);
        sky.sprites = new[] { Art("cloud1"), Art("cloud2") };
        // Unlike the vehicles, the cloud template stays a scene child of Sky and is never made a
        // prefab.
        sky.cloudObject = Go("Cloud", sky.gameObject);
        sky.cloudObject.AddComponent<Image>();
        Customer street = Lane<Customer>("Street", canvas, 450);
        street.customers = new[] { Walker("Walker1"), Walker("Walker2") };

        // Odds and ends: an ambient sound, spinning coin, a sign facing the camera, a spark.
        GameObject ambience = Go("Ambience");
        ambience.AddComponent<AudioSource>();
        ambience.AddComponent<AudioMute>();
        Go("Coin", canvas, 540, 1400).AddComponent<SpinAndBounce>().spinRate = 90;
        Go("Sign", null, 540, 700).AddComponent<LookAtCamera>().alwaysLookAt = true;
        GameObject spark = Go("Spark", canvas, 540, 960);
        spark.AddComponent<ParticleSystem>().duration = 2;
        spark.AddComponent<DestroyParticleSystem>();

        // Achieve's arguments are name, action, amount and quantity. For example, 点击达人 counts Taps
        // up to 100, with quantity 5000.
        achievements.achieves = new List<Achieves>
        {
            Achieve("第一栋地产", AchievesAction.BuildEstate, 1, 1000),
            Achieve("点击新手", AchievesAction.Taps, 10, 500),
            Achieve("点击达人", AchievesAction.Taps, 100, 5000),
            Achieve("装修工", AchievesAction.UpgradeEstate, 10, 2000),
            Achieve("老板", AchievesAction.HireManager, 1, 10000),
            Achieve("成长", AchievesAction.ReachLevel, 2, 5000),
        };
    }

    static GameObject HousePrefab()
    {
        // Builds the house template. It has a GFX image whose Button calls House.OnClick with
        // true, an fxEarn label 80 above the house, and an Acc group with a Slider and an
        // Acceleration button. Game turns the result into a prefab.
        GameObject house = Go("House");
        House script = house.AddComponent<House>();
        house.AddComponent<CanvasGroup>();
        script.GFX = Go("GFX", house).AddComponent<Image>();
        script.GFX.gameObject.AddComponent<Button>().onClick.AddPersistentListener(script, "OnClick", true);
        script.fxEarn = Go("fxEarn", house, 0, 80);
        script.textEarn = Label("textEarn", script.fxEarn);
        script.AccBuidling = Go("Acc", house);
        Go("Slider", script.AccBuidling).AddComponent<Slider>();
        Button acceleration = Btn("Acceleration", script.AccBuidling, script, "Acceleration");
        Label("Text", acceleration.gameObject);
        return house;
    }

    static GameObject ItemHouseRow(GameObject parent)
    {
        // Builds the single ItemHouse row. The Video marker under its upgrade text starts
        // inactive, and UpgradeX10 starts hidden.
        ItemHouse row = Go("ItemHouse", parent).AddComponent<ItemHouse>();
        row.Icon = Go("Icon", row.gameObject).AddComponent<Image>();
        row.Name = Label("Name", row.gameObject);
        row.Level = Label("Level", row.gameObject);
        row.Description = Label("Description", row.gameObject);
        row.Upgrade = Btn("Upgrade", row.gameObject);
        row.t_Upgrade = Label("Text", row.Upgrade.gameObject);
        Go("Video", row.t_Upgrade.gameObject, 0, 0, false);
        row.UpgradeX10 = Btn("UpgradeX10", row.gameObject);
        Label("Text", row.UpgradeX10.gameObject);
        row.UpgradeX10.gameObject.SetActive(false);
        return row.gameObject;
    }

    static Buiding Building(string name, int requireLevel, ulong revenue, float coefficient, float time, ulong price)
    {
        // Each building starts with an empty buidingDatas list and two upgrade sprites named after
        // it. For 小屋, "小屋1" applies from upgrade level 1 and "小屋2" from level 10.
        return new Buiding
        {
            Name = name, RequireLevel = requireLevel, Revenue = revenue, RevenueCoefficient = coefficient,
            TimeBuilding = time, Price = price, buidingDatas = new List<BuidingData>(),
            buidingUpgrades = new List<BuidingUpgrade>
            {
                new BuidingUpgrade { Sprite = Art(name + "1"), UpgradeLevel = 1 },
                new BuidingUpgrade { Sprite = Art(name + "2"), UpgradeLevel = 10 },
            },
        };
    }

    static Manager ManagerRow(GameObject parent, string name, ulong price, float bonus, float cut)
    {
        Button hire = Btn(name, parent);
        // The Hire button carries the manager's name, and its Info label is a child of that
        // button.
        return new Manager { Name = name, Price = price, RevenueBonus = bonus, BuildTimeCut = cut, Hire = hire, Info = Label("Info", hire.gameObject) };
    }

    static Achieves Achieve(string name, AchievesAction action, int amount, ulong quantity)
    {
        return new Achieves { Name = name, Action = action, Amount = amount, Quantity = quantity };
    }

    static Toggle Setting(string name, GameObject parent, SoundController target, string method)
    {
        GameObject go = Go(name, parent);
        ToggleTab toggle = go.AddComponent<ToggleTab>();
        // The ToggleTab's own Image is its target graphic, and the child Checkmark image is the
        // graphic shown when it is on.
        toggle.targetGraphic = go.AddComponent<Image>();
        toggle.graphic = Go("Checkmark", go).AddComponent<Image>();
        toggle.onValueChanged.AddPersistentListener(target, method, null, true);
        return toggle;
    }

    static T Lane<T>(string name, GameObject canvas, float y) where T : MonoBehaviour
    {
        // Each lane is 1080 wide and 100 high, centred at x 540, and XLeft and XRight sit at local
        // x -640 and 640, which is 100 past each edge. T must have public fields named XLeft and
        // XRight. Otherwise GetField returns null and SetValue throws NullReferenceException.
        GameObject lane = Go(name, canvas, 540, y);
        ((RectTransform)lane.transform).sizeDelta = new Vector2(1080, 100);
        T script = lane.AddComponent<T>();
        typeof(T).GetField("XLeft").SetValue(script, Go("XLeft", lane, -640, 0));
        typeof(T).GetField("XRight").SetValue(script, Go("XRight", lane, 640, 0));
        return script;
    }

    static GameObject Vehicle(string name, bool prefab = true)
    {
        // Templates are built inactive. When prefab is false, the live object comes back so more
        // components can be added before Prefab is called.
        GameObject go = Go(name, null, 0, 0, false);
        go.AddComponent<Image>().sprite = Art(name);
        return prefab ? Engine.Prefab(go) : go;
    }

    static GameObject Walker(string name)
    {
        GameObject walker = Vehicle(name, false);
        // GifImage is added before Prefab, so every clone carries it.
        walker.AddComponent<GifImage>();
        return Engine.Prefab(walker);
    }

    static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps local values, and localPosition is set after parenting. So x
        // and y are relative to the parent, or to the world for a root.
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Go(name, parent).AddComponent<Text>();
        label.text = text;
        // Labels are not raycast targets, so they do not catch clicks meant for the buttons they
        // sit on.
        label.raycastTarget = false;
        return label;
    }

    static Button Btn(string name, GameObject parent, Object target = null, string method = null, object argument = null, float x = 0, float y = 0)
    {
        GameObject go = Go(name, parent, x, y);
        Button button = go.AddComponent<Button>();
        button.targetGraphic = go.AddComponent<Image>();
        // A listener is added only when there is a target, so a null target leaves the button with
        // none. The argument is stored with that listener.
        if (target != null)
            button.onClick.AddPersistentListener(target, method, argument);
        return button;
    }

    static Sprite Art(string name)
    {
        // Placeholder art is a Sprite that carries only a name, which is what Host.Show prints.
        return new Sprite { name = name };
    }

    // An inspector sets private [SerializeField] fields too.
    static void Set(object target, string field, object value)
    {
        // With these flags, GetField finds public fields on the type and its bases, but private
        // fields only on the runtime type itself. When nothing matches it returns null, and
        // SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
