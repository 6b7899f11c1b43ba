/*
 * Runs the core economy of an idle house game: it loads coins, gems, level, level progress and
 * booster levels from PlayerPrefs in Awake, then keeps them in sync with the UI and saves after
 * each change. Coins and gems are kept as decimal strings and changed through StringMath, so
 * totals are not limited by a numeric type. Earned coins also feed level progress, which drives a
 * timed level-up flow. Three boosters and two timed profit multipliers share cooldown timestamps
 * in PlayerPrefs and coroutines whose handles are kept so that a restart stops the old run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this component through it; if several exist, the
    /// last one to wake is used.
    /// </summary>
    public static GameManager Instance;

    /// <summary>
    /// Decimal digit string changed only through StringMath; leading zeros are stripped and a
    /// negative result is reset to "0".
    /// </summary>
    public string totalCoins;
    public string totalGems;

    public GameObject ShopObj, ManagerObj;
    public GameObject itemIAP;

    [Header("For next level")]
    public GameObject requireForNextLevel;

    /// <summary>
    /// Coins earned toward the current level; reset to 0 on each level-up and compared against
    /// ExperiencePoints(currentLevel).
    /// </summary>
    public ulong totalLevelProcess;
    private bool isWaitingLevelUP;
    private Coroutine coroutineWaitLevelUP;
    public GameObject x3Profit, x5Profit;
    private Coroutine coroutineWaitX3Profit;
    private Coroutine coroutineWaitX5Profit;

    public GameObject LevelProcess;
    private Text tLevelP;
    private Slider sLevelP;
    private Button uLevelP;
    private Image wLevelP;

    [HideInInspector]
    public long lastTimeEarn;
    [HideInInspector]
    public ulong lastCoinEarn;

    public Text valueGems;
    public Text valueCoins;

    public GameObject moveUI;

    public Animator lowerAnim;

    public GameObject[] bossters;
    public GameObject[] fxBossters;

    public ItemBosster[] itemBossters;
    public int[] LevelBosster;

    [HideInInspector]
    public bool isBossterUtilitiesBills;
    [HideInInspector]
    public bool isBossterTVAdvertisement;
    [HideInInspector]
    public bool isBossterManager;
    private Coroutine coroutineUtilitiesBills;
    private Coroutine coroutineManager;
    private Coroutine coroutineTVAdvertisement;

    public int currentLevel = 1;

    [HideInInspector]
    public bool canX5Profit = true;
    [HideInInspector]
    public float xxProfit = 1;
    [HideInInspector]
    public float bossterBill = 1;

    void Awake()
    {
        Instance = this;

        GetLastTimeEarn();

        // Missing keys fall back to level 1 and zero progress; a progress string that does not
        // parse leaves the value at 0.
        currentLevel = PlayerPrefs.GetInt("currentLevel", 1);
        ulong.TryParse(PlayerPrefs.GetString("totalLevelProcess", "0"), out totalLevelProcess);

        totalCoins = PlayerPrefs.GetString("totalCoins", "0");
        totalCoins = StringMath.clearZeros(totalCoins);
        // A stored negative total is treated as zero coins.
        if (totalCoins.Contains("-")) totalCoins = "0";

        totalGems = PlayerPrefs.GetString("totalGems", "0");

        UpdateCoins();
        UpdateGems();
        UpdateLevelProcess();

        itemIAP.SetActive(false);

        CheckSpecialButton();
    }

    public void CheckSpecialButton()
    {
        // The shop and manager entries stay hidden until level 2; UnlockLevel calls this again
        // after each level-up.
        ShopObj.SetActive(currentLevel >= 2);
        ManagerObj.SetActive(currentLevel >= 2);
    }

    public void CreateIAP()
    {
        // The hidden itemIAP object serves as a template: every other child of its parent is
        // destroyed, leaving it alone there.
        itemIAP.SetActive(false);
        foreach (Transform item in itemIAP.transform.parent)
        {
            if (item.gameObject != itemIAP)
            {
                Destroy(item.gameObject);
            }
        }
    }

    public void GetLastTimeEarn()
    {
        System.DateTime now = System.DateTime.Now;

        if (PlayerPrefs.HasKey("lastTimeEarn"))
        {
            // FromBinary turns the saved ToBinary value back into a DateTime, and GetSeconds turns
            // it into elapsed seconds; a missing key gives 0 instead.
            long.TryParse(PlayerPrefs.GetString("lastTimeEarn", now.ToString()), out lastTimeEarn);

            System.DateTime count = System.DateTime.FromBinary(lastTimeEarn);
            lastTimeEarn = GetSeconds(count, now);
        }
        else
        {
            lastTimeEarn = 0;
        }
    }

    void Start()
    {
        // Start comes after every Awake, so the state loaded there is ready; ReadSaveBosster must
        // come before Bosster because GetData reads LevelBosster.
        UpdateForNextLevel();
        ReadSaveBosster();
        Bosster();
        CreateIAP();

        if (Tutorials.Instance)
            Tutorials.Instance.Tutortial(0);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
    }

    public void UpdateForNextLevel()
    {
        // Each floor past the first needs 20 levels; for example floorCount 3 gives 40, so from
        // level 40 the panel offers to buy the next floor.
        int levelUnLocked = (HouseController.Instance.floorCount - 1) * 20;
        if (currentLevel >= levelUnLocked)
        {
            // The floor price grows with level: level 40 costs 40 * 50000 = 2000000 coins.
            ulong coinRequire = (ulong)currentLevel * 50000;
            requireForNextLevel.transform.Find("RequireLevel")
            .Find("Title").GetComponent<Text>().text = "解锁: \n" + StringToCurrentcy(coinRequire + "") + " coin(s)";

            requireForNextLevel.transform.Find("RequireLevel")
            .Find("Level").gameObject.SetActive(false);

            Button button = requireForNextLevel.transform.Find("RequireLevel")
                .GetComponent<Button>();
            // The listener is cleared before it is added, so repeated calls leave one handler
            // capturing the current price.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                if (StringMath.isBiggerEqual(totalCoins, coinRequire + ""))
                {
                    // isMinus true subtracts the price; calling UpdateForNextLevel again
                    // afterwards redraws the panel for the new floor count.
                    AddCoins(coinRequire + "", true);
                    UnlockNextLevel();
                    button.onClick.RemoveAllListeners();
                    UpdateForNextLevel();
                    SoundController.Instance.PlayFX("unlockfloor");
                }
            });
        }
        else
        {
            requireForNextLevel.transform.Find("RequireLevel")
            .Find("Title").GetComponent<Text>().text = "需要等级 ";

            requireForNextLevel.transform.Find("RequireLevel")
            .Find("Level").GetChild(0).GetChild(0).GetComponent<Text>().text = levelUnLocked + "";

            requireForNextLevel.transform.Find("RequireLevel")
            .Find("Level").gameObject.SetActive(true);
        }
    }

    public void UnlockNextLevel()
    {
        HouseController.Instance.UnlockNewFloor();
    }

    public void AddLevelProcess(ulong add)
    {
        totalLevelProcess += add;
        UpdateLevelProcess();
    }

    public void UpdateLevelProcess()
    {
        // The UI references are looked up once, on the first call; the cached Text doubles as the
        // "already wired" flag, so the listener below is added only once.
        if (!tLevelP)
        {
            tLevelP = LevelProcess.transform.Find("Levels").GetComponent<Text>();
            sLevelP = LevelProcess.transform.Find("Slider").GetComponent<Slider>();
            uLevelP = LevelProcess.transform.Find("LevelUp").GetComponent<Button>();
            wLevelP = uLevelP.transform.GetChild(0).GetComponent<Image>();

            uLevelP.onClick.RemoveAllListeners();
            uLevelP.onClick.AddListener(() =>
            {
                if (Tutorials.Instance)
                {
                    // During the tutorial the level-up happens at once, with no 60 s wait, and the
                    // handler ends there.
                    if (Tutorials.Instance.tutorial2)
                    {
                        // Any running wait is stopped first so that its own UnlockLevel cannot
                        // fire a second level-up later.
                        isWaitingLevelUP = false;
                        if (coroutineWaitLevelUP != null)
                            StopCoroutine(coroutineWaitLevelUP);
                        UnlockLevel();
                        Tutorials.Instance.Tutortial(-2);
                        return;
                    }

                    Tutorials.Instance.Tutortial(-2);
                }

                // Outside the tutorial, a press starts a 60 second wait; the flag ignores further
                // presses while the wait runs.
                if (!isWaitingLevelUP)
                {
                    isWaitingLevelUP = true;
                    if (coroutineWaitLevelUP != null)
                        StopCoroutine(coroutineWaitLevelUP);
                    coroutineWaitLevelUP = StartCoroutine(WaitLevelUp(60));
                }
            });
        }

        // Progress is saved on each update so earnings survive a restart.
        PlayerPrefs.SetString("totalLevelProcess", totalLevelProcess + "");
        PlayerPrefs.Save();

        tLevelP.text = "等级 " + currentLevel;

        // Ratio of progress to the level requirement, e.g. 1000 coins toward level 2 (2000 needed)
        // gives 0.5.
        float value = (float)totalLevelProcess / (float)ExperiencePoints(
            currentLevel);

        sLevelP.value = value;

        // At 1 or more the slider gives way to the level-up button; the two are never shown at the
        // same time.
        uLevelP.gameObject.SetActive(
            sLevelP.value >= 1);

        sLevelP.gameObject.SetActive(
            sLevelP.value < 1);

        if (value >= 1 && Tutorials.Instance)
        {
            Tutorials.Instance.Tutortial(3);
        }
    }

    /// <summary>
    /// Counts down inTime seconds while a radial image fills, then levels up; during the wait the
    /// button changes into a rewarded-ad speed-up.
    /// </summary>
    IEnumerator WaitLevelUp(float inTime)
    {
        uLevelP.transform.GetChild(1).GetComponent<Text>().text = "加速";
        uLevelP.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
        wLevelP.gameObject.SetActive(true);

        float time = inTime;

        uLevelP.onClick.RemoveAllListeners();
        uLevelP.onClick.AddListener(() =>
        {
            SoundController.Instance.PlayFX("click");
            AdsManager.Instance.GetReward(() =>
            {
                // The ad reward stops this coroutine, so the UnlockLevel after the loop does not
                // run and the level rises once.
                if (coroutineWaitLevelUP != null)
                    StopCoroutine(coroutineWaitLevelUP);
                UnlockLevel();
            });
        });

        // Steps of 0.1 s, so 60 seconds take about 600 frames of waiting; the loop also ends early
        // if isWaitingLevelUP is cleared elsewhere.
        while (time > 0 && isWaitingLevelUP)
        {
            // Fill goes from 0 toward 1 as time runs down, e.g. 30 s left of 60 gives 0.5.
            wLevelP.fillAmount = 1 - time / inTime;
            time -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        UnlockLevel();
    }

    void UnlockLevel()
    {
        uLevelP.transform.GetChild(1).GetComponent<Text>().text = "升级";
        uLevelP.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        wLevelP.gameObject.SetActive(false);
        uLevelP.gameObject.SetActive(false);

        // Clears the wait flag, raises the level and zeroes progress before saving and redrawing,
        // so the new, larger requirement is shown.
        isWaitingLevelUP = false;
        currentLevel++;
        totalLevelProcess = 0;
        PlayerPrefs.SetInt("currentLevel", currentLevel);
        PlayerPrefs.Save();
        UpdateLevelProcess();

        // The dialog shows a reward computed after the increment, e.g. reaching level 3 shows
        // 30000; the achievement update runs 1 s after the dialog's callback.
        DialogController.Instance.OpenDialog("升级奖励!", (currentLevel * 10000) + "", () =>
        {
            StartCoroutine(DelayAction(1, () =>
            {
                Achievements.Instance.UpdateAchievement(AchievesAction.ReachLevel, currentLevel);
            }));
        });

        // Raising the level can cross the floor threshold, so the next-floor panel is refreshed
        // here.
        UpdateForNextLevel();

        SoundController.Instance.PlayFX("levelup");

        CheckSpecialButton();

        // The tutorial or wait-time handler is replaced with one that starts a fresh 60 second
        // wait the next time the button is pressed.
        uLevelP.onClick.RemoveAllListeners();
        uLevelP.onClick.AddListener(() =>
        {
            isWaitingLevelUP = true;
            coroutineWaitLevelUP = StartCoroutine(WaitLevelUp(60));
        });
    }

    public void EnableXProfit()
    {
        AdsManager.Instance.GetReward(() =>
        {
            // A running 3x boost is stopped before its expiry code runs, so its 3 is taken back
            // here before WaitXProfit adds it again; this restarts the 300 s timer without
            // stacking.
            if (coroutineWaitX3Profit != null)
            {
                StopCoroutine(coroutineWaitX3Profit);
                xxProfit -= 3;
            }
            coroutineWaitX3Profit = StartCoroutine(WaitXProfit(300, 3));
        });
    }

    public void EnableX5Profit(GameObject gameObject)
    {
        AdsManager.Instance.GetReward(() =>
        {
            if (coroutineWaitX5Profit != null)
            {
                // Same restart rule as the 3x boost, and the pressed button is disabled once the
                // reward is granted.
                StopCoroutine(coroutineWaitX5Profit);
                xxProfit -= 5;
            }
            coroutineWaitX5Profit = StartCoroutine(WaitXProfit(300, 5));

            if (gameObject)
                gameObject.GetComponent<Button>().interactable = false;
        });
    }

    IEnumerator WaitXProfit(float inTime, float profit = 3)
    {
        // At or below the baseline of 1, the multiplier is zeroed before the boost is added, so a
        // lone 3x boost gives 3, not 4; with both running it reaches 3 + 5 = 8.
        if (xxProfit <= 1)
            xxProfit = 0;
        xxProfit += profit;

        Text time;
        if (profit == 3)
        {
            x3Profit.transform.GetChild(1).gameObject.SetActive(false);
            time = x3Profit.transform.GetChild(0).Find("Line2").GetComponent<Text>();
        }
        else
        {
            x5Profit.SetActive(true);
            time = x5Profit.transform.GetChild(0).Find("Line2").GetComponent<Text>();
        }

        while (inTime > 0)
        {
            // Shown as mm:ss, e.g. 300 s left shows "05:00" and 75 s shows "01:15".
            time.text = ((int)inTime / 60).ToString("00") + ":" + (inTime % 60).ToString("00");
            inTime -= 1;
            yield return new WaitForSeconds(1f);
        }

        // On expiry the boost is removed and the result clamped back to the baseline, e.g. 3 - 3 =
        // 0 becomes 1.
        xxProfit -= profit;

        if (xxProfit < 1)
            xxProfit = 1;

        if (profit == 3)
        {
            x3Profit.transform.GetChild(1).gameObject.SetActive(true);
            // Clearing the handle tells EnableXProfit that nothing remains to stop or subtract.
            coroutineWaitX3Profit = null;
        }
        else
        {
            x5Profit.SetActive(false);
            coroutineWaitX5Profit = null;
        }
    }

    /// <summary>
    /// isMinus subtracts and clamps at zero; isBonus adds coins that do not count toward level
    /// progress or the earn timestamp.
    /// </summary>
    public void AddCoins(string add, bool isMinus = false, bool isBonus = false)
    {
        if (isMinus)
        {
            totalCoins = StringMath.Sub(totalCoins, add);
            if (totalCoins.Contains("-"))
                totalCoins = "0";
        }
        else
        {
            totalCoins = StringMath.Add(totalCoins, add);
        }
        UpdateCoins();

        if (!isMinus && !isBonus)
        {
            // TryParse leaves 0 when the amount does not fit a ulong, so that income adds coins
            // but no level progress.
            ulong.TryParse(add, out ulong append);
            AddLevelProcess(append);
            PlayerPrefs.SetString("lastTimeEarn", System.DateTime.Now.ToBinary().ToString());
        }

        PlayerPrefs.SetString("totalCoins", totalCoins);
        PlayerPrefs.Save();

        // Costs in the house, manager and booster menus depend on the coin total, so they are
        // refreshed after each change.
        HouseController.Instance.RefreshMenuHouse();
        ManagersController.Instance.RefreshManager();
        RefreshBosster();

        totalCoins = StringMath.clearZeros(totalCoins);
    }

    public void UpdateCoins()
    {
        valueCoins.text = StringToCurrentcy(StringMath.clearZeros(totalCoins), false);
    }

    public void AddGems(ulong add)
    {
        totalGems = StringMath.Add(totalGems, add + "");
        UpdateGems();

        PlayerPrefs.SetString("totalGems", totalGems);
        PlayerPrefs.Save();
    }

    public void UpdateGems()
    {
        valueGems.text = totalGems;
    }

    public void ActiveMoveMode()
    {
        // Toggles the shared move flag; entering move mode also closes the lower menu and shows
        // the move UI.
        DragHandle.isActive = !DragHandle.isActive;
        HouseController.Instance.EnableMove(DragHandle.isActive);
        if (DragHandle.isActive)
        {
            EnableLowerMenu(false);
        }

        moveUI.SetActive(DragHandle.isActive);

    }

    public void LowerMenu(bool isOpen)
    {
        if (isOpen)
        {
            // The trigger is set only in the "Closed" state, so extra presses do not queue another
            // Open; this variant also advances tutorial step 1.
            if (lowerAnim.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            {
                lowerAnim.SetTrigger("Open");

                if (Tutorials.Instance)
                {
                    Tutorials.Instance.Tutortial(1);
                }
            }
        }
    }

    public void EnableLowerMenu(bool isOpen)
    {
        if (isOpen)
        {
            if (lowerAnim.GetCurrentAnimatorStateInfo(0).IsName("Closed"))
            {
                lowerAnim.SetTrigger("Open");
            }
        }
        else if (!isOpen)
        {
            // Close is triggered only from the "Opened" state, so mid-animation calls are ignored.
            if (lowerAnim.GetCurrentAnimatorStateInfo(0).IsName("Opened"))
            {
                lowerAnim.SetTrigger("Close");
            }
        }
    }

    public void RefreshBosster()
    {
        foreach (var item in itemBossters)
        {
            item.UpdateData();
        }
    }

    public void Bosster(string type = "")
    {
        // Missing timestamps are seeded 500 s in the past, which passes the cooldown checks below
        // (at most 330 s), so each booster is ready on first run.
        if (!PlayerPrefs.HasKey("lastUtilitiesBills"))
            PlayerPrefs.SetString("lastUtilitiesBills", System.DateTime.Now
            .AddSeconds(-500).ToBinary() + "");
        if (!PlayerPrefs.HasKey("lastManager"))
            PlayerPrefs.SetString("lastManager", System.DateTime.Now
            .AddSeconds(-500).ToBinary() + "");
        if (!PlayerPrefs.HasKey("lastTVAdvertisement"))
            PlayerPrefs.SetString("lastTVAdvertisement", System.DateTime.Now
            .AddSeconds(-500).ToBinary() + "");

        // An empty type only restores countdowns; a booster name tries to fire it, and "ReloadAll"
        // clears every cooldown through a rewarded ad.
        switch (type)
        {
            case "ReloadAll":
                // A rewarded ad backdates all three stamps so every booster is ready. The
                // recursive call with the default type then refreshes the countdown displays, and
                // a bill boost still running keeps its factor.
                AdsManager.Instance.GetReward(() =>
               {
                   PlayerPrefs.SetString("lastUtilitiesBills", System.DateTime.Now
                .AddSeconds(-500).ToBinary() + "");
                   PlayerPrefs.SetString("lastManager", System.DateTime.Now
                   .AddSeconds(-500).ToBinary() + "");
                   PlayerPrefs.SetString("lastTVAdvertisement", System.DateTime.Now
                   .AddSeconds(-500).ToBinary() + "");
                   float bill = bossterBill;
                   Bosster();
                   bossterBill = bill;
               });
                break;
            case "UtilitiesBills":
                {
                    // Fires only when the cooldown since the last use has passed; the new
                    // timestamp is saved first so a restart still sees the cooldown.
                    BossterData data = GetData(type);
                    float timeReload = data.TimeReload;

                    long.TryParse(PlayerPrefs.GetString("lastUtilitiesBills"), out long last);
                    System.DateTime date = System.DateTime.FromBinary(last);
                    if (GetSeconds(date, System.DateTime.Now) >= timeReload)
                    {
                        PlayerPrefs.SetString("lastUtilitiesBills", System.DateTime.Now.ToBinary() + "");
                        PlayerPrefs.Save();

                        Transform rem = bossters[1].transform.Find("TimeRemain");
                        rem.gameObject.SetActive(true);
                        Text text = rem.GetChild(0).GetComponent<Text>();
                        Slider slider = rem.GetChild(1).GetComponent<Slider>();
                        if (coroutineUtilitiesBills != null)
                            StopCoroutine(coroutineUtilitiesBills);
                        coroutineUtilitiesBills = StartCoroutine(CountDownBosster(text, slider, timeReload));

                        // Bills run at the Special multiplier (3) for InTime seconds, e.g. 11 s at
                        // level 1, then return to 1.
                        bossterBill = data.Special;

                        StartCoroutine(DelayAction(data.InTime, () =>
                        {
                            bossterBill = 1;
                            fxBossters[0].SetActive(false);
                        }));

                        SoundController.Instance.PlayFX(type);
                        fxBossters[0].SetActive(true);
                        VibrationsManager.Instance.TriggerSuccess();
                    }
                }
                break;
            case "Manager":
                {
                    BossterData data = GetData(type);
                    float timeReload = data.TimeReload;

                    long.TryParse(PlayerPrefs.GetString("lastManager"), out long last);
                    System.DateTime date = System.DateTime.FromBinary(last);

                    if (GetSeconds(date, System.DateTime.Now) >= timeReload)
                    {
                        PlayerPrefs.SetString("lastManager", System.DateTime.Now.ToBinary() + "");
                        PlayerPrefs.Save();

                        Transform rem = bossters[2].transform.Find("TimeRemain");
                        rem.gameObject.SetActive(true);
                        Text text = rem.GetChild(0).GetComponent<Text>();
                        Slider slider = rem.GetChild(1).GetComponent<Slider>();
                        if (coroutineManager != null)
                            StopCoroutine(coroutineManager);
                        coroutineManager = StartCoroutine(CountDownBosster(text, slider, timeReload));

                        GameObject go;
                        // Every grid cell that holds a child House is set to auto-tap for InTime
                        // seconds with the Special value, e.g. 6 s and 10 at level 1.
                        GameObject[,] pointerList = HouseController.Instance.pointers;
                        int row = pointerList.GetLength(0);
                        int col = pointerList.GetLength(1);
                        for (int i = 0; i < row; i++)
                        {
                            for (int j = 0; j < col; j++)
                            {
                                go = pointerList[i, j];
                                if (go.transform.childCount > 0)
                                {
                                    go.transform.GetChild(0).GetComponent<House>().AutoTap(data.InTime, (int)data.Special);
                                }
                            }
                        }

                        SoundController.Instance.PlayFX(type);
                        fxBossters[1].SetActive(true);
                        StartCoroutine(DelayAction(data.InTime, () =>
                        {
                            fxBossters[1].SetActive(false);
                        }));

                        VibrationsManager.Instance.TriggerSuccess();
                    }
                }
                break;
            case "TVAdvertisement":
                {
                    BossterData data = GetData(type);
                    float timeReload = data.TimeReload;

                    long.TryParse(PlayerPrefs.GetString("lastTVAdvertisement"), out long last);
                    System.DateTime date = System.DateTime.FromBinary(last);
                    if (GetSeconds(date, System.DateTime.Now) >= timeReload)
                    {
                        PlayerPrefs.SetString("lastTVAdvertisement", System.DateTime.Now.ToBinary() + "");
                        PlayerPrefs.Save();

                        Transform rem = bossters[3].transform.Find("TimeRemain");
                        rem.gameObject.SetActive(true);
                        Text text = rem.GetChild(0).GetComponent<Text>();
                        Slider slider = rem.GetChild(1).GetComponent<Slider>();
                        if (coroutineTVAdvertisement != null)
                            StopCoroutine(coroutineTVAdvertisement);
                        coroutineTVAdvertisement = StartCoroutine(CountDownBosster(text, slider, timeReload));

                        // Grants Price * 2 coins, e.g. 102500 at level 1; it goes through the
                        // normal earn path, so it also adds level progress.
                        AddCoins("" + data.Special);
                        SoundController.Instance.PlayFX(type);
                        fxBossters[2].SetActive(true);
                        StartCoroutine(DelayAction(data.InTime, () =>
                        {
                            fxBossters[2].SetActive(false);
                        }));

                        VibrationsManager.Instance.TriggerSuccess();
                    }
                }
                break;
            default:
                BossterData data1 = GetData("UtilitiesBills");
                // Bills are reset to 1 here, which is why "ReloadAll" saves and restores
                // bossterBill around this call.
                bossterBill = 1;
                float timeReload1 = data1.TimeReload;

                long.TryParse(PlayerPrefs.GetString("lastUtilitiesBills"), out long last1);
                System.DateTime date1 = System.DateTime.FromBinary(last1);
                long sec = GetSeconds(date1, System.DateTime.Now);
                // A countdown is restored only when the elapsed time lies in (0, reload], with
                // reload - elapsed seconds left, e.g. 100 s after use with a 330 s reload gives
                // 230 s.
                if (sec > 0 && sec <= timeReload1)
                {
                    Transform rem = bossters[1].transform.Find("TimeRemain");
                    rem.gameObject.SetActive(true);
                    Text text = rem.GetChild(0).GetComponent<Text>();
                    Slider slider = rem.GetChild(1).GetComponent<Slider>();
                    if (coroutineUtilitiesBills != null)
                        StopCoroutine(coroutineUtilitiesBills);
                    coroutineUtilitiesBills = StartCoroutine(CountDownBosster(text, slider, timeReload1 - sec));
                }
                else
                {
                    bossters[1].transform.Find("TimeRemain").gameObject.SetActive(false);
                }

                data1 = GetData("Manager");
                timeReload1 = data1.TimeReload;

                long.TryParse(PlayerPrefs.GetString("lastManager"), out last1);
                date1 = System.DateTime.FromBinary(last1);
                sec = GetSeconds(date1, System.DateTime.Now);
                if (sec > 0 && sec <= timeReload1)
                {
                    Transform rem = bossters[2].transform.Find("TimeRemain");
                    rem.gameObject.SetActive(true);
                    Text text = rem.GetChild(0).GetComponent<Text>();
                    Slider slider = rem.GetChild(1).GetComponent<Slider>();
                    if (coroutineManager != null)
                        StopCoroutine(coroutineManager);
                    coroutineManager = StartCoroutine(CountDownBosster(text, slider, timeReload1 - sec));
                }
                else
                {
                    bossters[2].transform.Find("TimeRemain").gameObject.SetActive(false);
                }

                data1 = GetData("TVAdvertisement");
                timeReload1 = data1.TimeReload;

                long.TryParse(PlayerPrefs.GetString("lastTVAdvertisement"), out last1);
                date1 = System.DateTime.FromBinary(last1);
                sec = GetSeconds(date1, System.DateTime.Now);
                if (sec > 0 && sec <= timeReload1)
                {
                    Transform rem = bossters[3].transform.Find("TimeRemain");
                    rem.gameObject.SetActive(true);
                    Text text = rem.GetChild(0).GetComponent<Text>();
                    Slider slider = rem.GetChild(1).GetComponent<Slider>();
                    if (coroutineTVAdvertisement != null)
                        StopCoroutine(coroutineTVAdvertisement);
                    coroutineTVAdvertisement = StartCoroutine(CountDownBosster(text, slider, timeReload1 - sec));
                }
                else
                {
                    bossters[3].transform.Find("TimeRemain").gameObject.SetActive(false);
                }
                break;
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows the remaining time and fills a slider from 0 to 1 once per second, then hides the
    /// parent "TimeRemain" object.
    /// </summary>
    IEnumerator CountDownBosster(Text text, Slider slider, float time)
    {
        float timeBackup = time;
        while (time > 0)
        {
            text.text = ((int)time / 3600).ToString("00") + ":" + ((int)time / 60).ToString("00") + ":" + ((int)(time % 60)).ToString("00");
            slider.value = 1 - time / timeBackup;
            time -= 1;
            yield return new WaitForSeconds(1);
        }

        text.transform.parent.gameObject.SetActive(false);
    }

    public BossterData GetData(string bosster)
    {
        // Fields stay at their defaults (zeros) for a name not matched below.
        BossterData data = new BossterData();
        switch (bosster)
        {
            case "UtilitiesBills":
                data.Level = LevelBosster[0];
                data.InTime = LevelBosster[0] + 10;
                // Reload shrinks very slowly with level, e.g. level 1 gives 330 s and level 5
                // gives 329.9 s, with a floor of 30 s.
                data.TimeReload = 330 + (1 - LevelBosster[0]) * 0.025f;
                if (data.TimeReload <= 30)
                    data.TimeReload = 30;
                // At level 1 the Price is 1000 * 1 * 11 = 11000.
                data.Price = (ulong)(1000 * LevelBosster[0] * data.InTime);
                data.Special = 3;
                break;
            case "Manager":
                data.Level = LevelBosster[1];
                data.InTime = LevelBosster[1] + 5;
                data.TimeReload = 240 + (1 - LevelBosster[1]) * 0.025f;
                if (data.TimeReload <= 30)
                    data.TimeReload = 30;
                data.Price = (ulong)(10000 * LevelBosster[1] * data.InTime);
                // Level 1 gives (ulong)(10 + 0.2) = 10, since the cast drops the fraction.
                data.Special = (ulong)(10 + data.Level * 0.2f);
                break;
            case "TVAdvertisement":
                data.Level = LevelBosster[2];
                // Level 1 lasts 5 * 1.025 = 5.125 s, which makes Price (ulong)(10000 * 5.125) =
                // 51250.
                data.InTime = LevelBosster[2] * 5 * 1.025f;
                data.TimeReload = 180 + (1 - LevelBosster[2]) * 0.005f;
                if (data.TimeReload <= 30)
                    data.TimeReload = 30;
                data.Price = (ulong)(10000 * LevelBosster[2] * data.InTime);
                data.Special = (ulong)((float)data.Price * 2);
                break;
        }

        return data;
    }

    public void UpgradeBosster(string bosster)
    {
        switch (bosster)
        {
            case "UtilitiesBills": LevelBosster[0]++; break;
            case "Manager": LevelBosster[1]++; break;
            case "TVAdvertisement": LevelBosster[2]++; break;
        }
        // Writes the raised levels straight back to PlayerPrefs.
        ReadSaveBosster(false);
    }

    public void ReadSaveBosster(bool isRead = true)
    {
        // On first run the inspector's LevelBosster array is saved as JSON, so the read below
        // always finds data.
        if (!PlayerPrefs.HasKey("levelBosster"))
        {
            var save = JsonHelper.ToJson<int>(LevelBosster);
            PlayerPrefs.SetString("levelBosster", save);
            PlayerPrefs.Save();
        }

        if (isRead)
        {
            string load = PlayerPrefs.GetString("levelBosster");
            // Reading replaces the whole array with the saved one; if the saved array is shorter
            // than three, the index reads in GetData will fail.
            LevelBosster = JsonHelper.FromJson<int>(load);
        }
        else
        {
            string load = JsonHelper.ToJson<int>(LevelBosster);
            PlayerPrefs.SetString("levelBosster", load);
            PlayerPrefs.Save();
        }
    }

    public ulong ExperiencePoints(int level)
    {
        // Requirement is 500 * level squared, e.g. level 2 needs 2000 and level 10 needs 50000.
        return (ulong)(50 * level * (10 * level));
    }
    public void RateApp()
    {
        // Opens the app's store page built from the application identifier and records that the
        // player was sent there.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        PlayerPrefs.SetInt("rated", 1);
        PlayerPrefs.Save();
    }
    public string NumberToString(ulong number, bool w = true)
    {
        // "#,##0" groups thousands, e.g. 1234567 gives "$1,234,567".
        if (w)
            return "$" + number.ToString("#,##0");
        return number.ToString("#,##0");
    }

    /// <summary>
    /// Abbreviates a digit string by trimming digits and adding a suffix, then inserts one comma,
    /// e.g. "1234567" gives "$1,234M" and "12345678901234" gives "$12,345T".
    /// </summary>
    public string StringToCurrentcy(string c, bool w = true)
    {
        c = StringMath.clearZeros(c);
        int len = c.Length;
        string cur = string.Empty;

        if (len >= 13)
        {
            cur = "T";
            c = c.Remove(len - 9, 9);
        }
        else
        if (len >= 10)
        {
            cur = "B";
            c = c.Remove(len - 6, 6);
        }
        else
        if (len >= 7)
        {
            cur = "M";
            c = c.Remove(len - 3, 3);
        }

        if (w)
        {
            if (c.Length >= 4)
                return "$" + c.Insert(c.Length - 3, ",") + cur;
            return "$" + c + cur;
        }
        else
        {
            if (c.Length >= 4)
                return (c.Insert(c.Length - 3, ",") + cur);
            return (c + cur);
        }
    }

    public long GetSeconds(System.DateTime from, System.DateTime to)
    {
        // The cast truncates toward zero, and the result is negative when to is earlier than from.
        return (long)(to - from).TotalSeconds;
    }

    /// <summary>
    /// Runs the action after the delay, skipping a null action.
    /// </summary>
    IEnumerator DelayAction(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
            action();
    }
}

[Serializable]
public class BossterData
{
    public int Level;
    public ulong Price;
    public float InTime;
    public float TimeReload;
    public ulong Special;
}
