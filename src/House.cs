/*
 * Shows one placed building instance, chosen by a building index and an instance index into
 * HouseController.Instance.buidings, and pays out its coins. UpdateData looks up the record, picks
 * the sprite, computes the per-tick rate and restarts the EarnCoins coroutine. For an instance at
 * level -1 or below, that coroutine first runs a timed construction countdown on the acceleration
 * panel, then sets the level to 1, saves and calls UpdateData again; a built instance gets one
 * silent OnClick per second. Taps, AutoTap and the acceleration calls all work through the same
 * index pair, so UpdateData must run before any of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class House : MonoBehaviour
{
    /// <summary>
    /// Building sprite, hidden while the instance is under construction and chosen in UpdateData
    /// from the upgrade thresholds.
    /// </summary>
    public Image GFX;
    public GameObject fxEarn;
    /// <summary>
    /// Shows the per-tick payout, and its GameObject is also the template that OnClick clones for
    /// the floating text.
    /// </summary>
    public Text textEarn;

    /// <summary>
    /// Construction panel, shown while CurrentLevel is at or below -1; EarnCoins drives the Slider
    /// found in its children.
    /// </summary>
    public GameObject AccBuidling;

    Buiding buiding;
    BuidingData data;
    List<BuidingUpgrade> upgrade;

    /// <summary>
    /// homeIndex selects the building in HouseController.Instance.buidings and dataIndex selects
    /// the instance within its buidingDatas; every save, refresh and acceleration path uses this
    /// pair.
    /// </summary>
    int homeIndex;
    int dataIndex;

    float lastTimeSound;

    /// <summary>
    /// Base coins per tick before the booster and manager multipliers; only UpdateData sets it.
    /// </summary>
    ulong earnPerSeconds;

    Coroutine coroutineEarn;
    Coroutine coroutineAutoTap;

    private void Awake()
    {
        if(transform.Find("Acc/Acceleration/Text"))
        {
            transform.Find("Acc/Acceleration/Text").GetComponent<Text>().text = "加速";
        }

        // Clones the Resources prefab under the acceleration button, 62 units right of centre, and
        // moves it last among its siblings so it draws above the other children.
        GameObject tobj = Instantiate(Resources.Load("Vedio", typeof(GameObject)) as GameObject, transform.Find("Acc/Acceleration"));
        tobj.transform.localPosition = new Vector3(62, 0f, 0f);
        tobj.transform.SetAsLastSibling();
        tobj.SetActive(true);
    }

    public void UpdateData(int homeIndex, int dataIndex = -1)
    {
        // A homeIndex of -1 keeps the current building; a dataIndex of -1 picks the newest
        // instance, so three instances give index 2.
        if (homeIndex == -1)
        {
            homeIndex = this.homeIndex;
        }

        this.homeIndex = homeIndex;

        buiding = HouseController.Instance.buidings[homeIndex];

        if (dataIndex == -1)
        {
            dataIndex = buiding.buidingDatas.Count - 1;
        }

        this.dataIndex = dataIndex;
        data = buiding.buidingDatas[dataIndex];
        
        upgrade = buiding.buidingUpgrades;

        Sprite newSprite = null;
        int count = upgrade.Count;
        if (count > 0)
        {
            // Walks the upgrades from the end and takes the first one whose UpgradeLevel the
            // instance has reached; with thresholds 1, 10, 25 and level 12 it stops at the second
            // entry. If no threshold is reached, the sprite is set to null.
            for (int i = count - 1; i >= 0; i--)
            {
                if (data.CurrentLevel >= upgrade[i].UpgradeLevel)
                {
                    newSprite = upgrade[i].Sprite;
                    break;
                }
            }
        }

        GFX.sprite = newSprite;


        // Float arithmetic truncated to ulong: Revenue 10, RevenueCoefficient 2.5 and level 4 give
        // 20.
        earnPerSeconds = (ulong)(buiding.Revenue + buiding.RevenueCoefficient * data.CurrentLevel);
        textEarn.text = "+" + earnPerSeconds.ToString("#,##0");
        // Each call adds this rate to GameManager.lastCoinEarn, which HouseController multiplies
        // by the away time to pay offline earnings.
        GameManager.Instance.lastCoinEarn += earnPerSeconds;

        float inTime = -1f;
        if (data.CurrentLevel <= -1)
        {
            GFX.gameObject.SetActive(false);
            fxEarn.gameObject.SetActive(false);
            AccBuidling.SetActive(true);

            // Build time shortened by the manager coefficient: 5 s with a coefficient of 0.2 gives
            // 4 s. A positive value makes EarnCoins run the countdown first.
            float temp = buiding.TimeBuilding * (1f - ManagersController.Instance.GetRevenueCoefficient(true));

            inTime = temp;
        }
        else
        {
            GFX.gameObject.SetActive(true);
            fxEarn.gameObject.SetActive(true);
            AccBuidling.SetActive(false);

            inTime = -1f;
        }

        HouseController.Instance.RefreshMenuHouse();

        // Only one earning loop runs per house: the previous coroutine is stopped before the new
        // one starts with the fresh inTime.
        if (coroutineEarn != null)
        {
            StopCoroutine(coroutineEarn);
        }
        coroutineEarn = StartCoroutine(EarnCoins(inTime));
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // When focus returns, one more tick is added to lastCoinEarn, unless the instance is
            // still at level -1.
            if (HouseController.Instance.buidings[homeIndex].buidingDatas[dataIndex].CurrentLevel != -1)
            {
                GameManager.Instance.lastCoinEarn += earnPerSeconds;
            }
        }
    }

    IEnumerator EarnCoins(float inTime = -1f)
    {
        while(true)
        {
            if (inTime > 0f)
            {
                float maxTime = inTime;
                Slider slider = AccBuidling.GetComponentInChildren<Slider>();

                
                // Counts down in 0.1 s steps, so the slider falls from 1 toward 0; the building
                // sound plays at most every 3.5 s and stops once less than 3 s remain.
                while (inTime > 0f)
                {
                    slider.value = inTime / maxTime;

                    inTime -= 0.1f;
                    if (Time.time - lastTimeSound > 3.5f && inTime >= 3f)
                    {
                        SoundController.Instance.PlayFX("building");
                        lastTimeSound = Time.time;
                    }
                    yield return new WaitForSeconds(0.1f);
                }

                SoundController.Instance.PlayFX("success");
                // Finishing construction sets the level to 1 and saves before UpdateData, which
                // recomputes the rate and replaces this coroutine with one started at -1.
                HouseController.Instance.buidings[homeIndex].buidingDatas[dataIndex].CurrentLevel = 1;
                HouseController.Instance.SaveData();

                GFX.gameObject.SetActive(true);
                fxEarn.gameObject.SetActive(true);
                AccBuidling.SetActive(false);

                UpdateData(homeIndex, dataIndex);
            }

            // Silent tick: pays the current rate once per second without sound, level progress or
            // tap achievements.
            OnClick(false);

            yield return new WaitForSeconds(1f);
        }
    }

    public void AutoTap(float inTime, int counter)
    {
        if (coroutineAutoTap != null)
        {
            StopCoroutine(coroutineAutoTap);
        }
        coroutineAutoTap = StartCoroutine(WaitAutoTap(inTime, counter));
    }

    IEnumerator WaitAutoTap(float inTime, int counter)
    {
        // counter is taps per second: inTime 5 and counter 4 give a step of 0.25 s and 20 taps.
        float t = 1f / counter;
        while (inTime > 0f)
        {
            inTime -= t;
            OnClick(false);
            yield return new WaitForSeconds(t);
        }
    }

    public void Acceleration()
    {
        // Construction completes only inside the reward callback; -1 keeps the current building
        // index.
        AdsManager.Instance.GetReward(() =>
        {
            SoundController.Instance.PlayFX("success");
            HouseController.Instance.buidings[homeIndex].buidingDatas[dataIndex].CurrentLevel = 1;
            HouseController.Instance.SaveData();

            HouseController.Instance.RefreshMenuHouse();

            UpdateData(-1, dataIndex);
        }
        );
    }

    public void Acceleration(bool free)
    {
        print("AccelerationHouse++++++++++++++++++++++++++++++");

        // With free set to false, nothing happens beyond the log line.
        if (free)
        {
            SoundController.Instance.PlayFX("success");
            HouseController.Instance.buidings[homeIndex].buidingDatas[dataIndex].CurrentLevel = 1;
            HouseController.Instance.SaveData();

            HouseController.Instance.RefreshMenuHouse();

            UpdateData(-1, dataIndex);
        }
    }

    float lastTimeTapSound;
    public void OnClick(bool wSound = true)
    {
        if(wSound)
        {
            // The knock sound plays at most once per half second, but level progress and the tap
            // achievement count every manual tap.
            if (Time.time - lastTimeTapSound >= .5f)
            {
                SoundController.Instance.PlayFX("knock");
                lastTimeTapSound = Time.time;
            }

            GameManager.Instance.AddLevelProcess(1);
            Achievements.Instance.UpdateAchievement(AchievesAction.Taps, 1);
        }
        
        // Payout is earnPerSeconds times the booster, profit and manager factors, truncated: 20 ×
        // 2 × 1 × 1.5 gives 60. The same product is computed twice, once for the label and once
        // for AddCoins.
        textEarn.text = "+" + ((ulong)(earnPerSeconds * GameManager.Instance.bossterBill * GameManager.Instance.xxProfit * ManagersController.Instance.GetRevenueCoefficient(false))).ToString("#,##0");
        GameManager.Instance.AddCoins(((ulong)(earnPerSeconds * GameManager.Instance.bossterBill * GameManager.Instance.xxProfit * ManagersController.Instance.GetRevenueCoefficient(false))).ToString(), false);

        // The clone floats 100 local units up over t seconds and DelayAction destroys it after the
        // same t, so taps leave no objects behind.
        GameObject temp = Instantiate(textEarn.gameObject, textEarn.transform.parent, false);
        temp.SetActive(true);
        float t = 1f;
        iTween.MoveTo(temp, iTween.Hash(
            "y", 100f,
            "islocal", true,
            "time", t,
            "easetype", iTween.EaseType.linear));

        StartCoroutine(DelayAction(t, () =>
        {
            Destroy(temp);
        }));
    }

    
    public void UpdatePosition()
    {
        // Copies the slot coordinates from the parent's DragHandle into the saved record, so the
        // house must sit under a slot that has one.
        DragHandle dragHandle = transform.parent.GetComponent<DragHandle>();
        HouseController.Instance.buidings[homeIndex].buidingDatas[dataIndex].Position = dragHandle.Position;
        HouseController.Instance.SaveData();
    }

    /// <summary>
    /// Runs the action after the delay; a null action is skipped.
    /// </summary>
    IEnumerator DelayAction(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
        {
            action();
        }
    }
}
