/*
 * Drives one menu row for a building type, identified by its index into
 * HouseController.Instance.buidings, and acts on that type's newest instance. UpdateData shows the
 * icon, name, level and revenue, then UpgradeCheck chooses the button mode: locked by player
 * level, first build, another build once the newest instance reaches level 100, or an upgrade. An
 * instance still under construction overrides all of these with a rewarded acceleration. Prices
 * come from NextBuildPrice as decimal strings compared with totalCoins through StringMath;
 * UpgradeTo charges, raises the level, refreshes the House in the instance's slot, saves and
 * reruns UpdateData, which rebinds the listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemHouse : MonoBehaviour
{
    public Image Icon;
    public Text Name;
    public Text Level;
    public Text Description;
    public Text t_Upgrade;
    public Button Upgrade;

    public Button UpgradeX10;

    int index;

    public void UpdateData(int index)
    {
        this.index = index;

        Buiding build = HouseController.Instance.buidings[index];

        // The icon is always the last upgrade sprite, so the list must not be empty.
        Icon.sprite = build.buidingUpgrades[build.buidingUpgrades.Count - 1].Sprite;
        Name.text = build.Name;

        string x = string.Empty;

        int count = build.buidingDatas.Count;
        if (count > 1)
        {
            // Shown only when several instances exist, so 3 instances give "3/3 ".
            x = count + "/" + count + " ";
        }

        if (count > 0)
        {
            Level.text = x + "等级 " + build.buidingDatas[count - 1].CurrentLevel;
            // Revenue of the newest instance, with the same formula and truncation as
            // House.UpdateData.
            Description.text = "收益 " + GameManager.Instance.NumberToString((ulong)(build.Revenue + build.RevenueCoefficient
                    * build.buidingDatas[count - 1].CurrentLevel)) + " 每秒";
        }

        UpgradeCheck();
    }

    public void UpgradeCheck()
    {
        Buiding build = HouseController.Instance.buidings[index];
        if (GameManager.Instance.currentLevel >= build.RequireLevel)
        {
            int buildCount = build.buidingDatas.Count;

            if (buildCount == 0)
            {
                // Also enters the build branch for a level-0 building while the player has zero
                // coins.
                if (StringMath.isBiggerEqual(GameManager.Instance.totalCoins, build.Price.ToString()) || build.RequireLevel == 0 && StringMath.isZero(GameManager.Instance.totalCoins))
                {
                    Level.text = "计划";
                    Description.text = string.Empty;

                    //Change color
                    Upgrade.GetComponent<Image>().color = HouseController.Instance.buildColor;

                    //Calc the new Price
                    string price = NextBuildPrice();

                    t_Upgrade.text = "建造\n" + GameManager.Instance.StringToCurrentcy(price);
                    t_Upgrade.transform.GetChild(0).gameObject.SetActive(false);

                    if (StringMath.isBigger(price, GameManager.Instance.totalCoins))
                    {
                        Upgrade.interactable = false;
                    }
                    else
                    {
                        Upgrade.interactable = true;
                    }

                    // The first building type's first build is free: the button is forced on, the
                    // price is hidden and the click starts tutorial step 2 instead of charging.
                    if (index == 0 && buildCount == 0)
                    {
                        Upgrade.interactable = true;

                        t_Upgrade.text = "建造";
                        t_Upgrade.transform.GetChild(0).gameObject.SetActive(false);
                    }

                    AddListener(Upgrade, () =>
                    {
                        if (index == 0 && buildCount == 0)
                        {
                            if (Tutorials.Instance)
                            {
                                Tutorials.Instance.Tutortial(2);
                            }
                        }
                        else
                        {
                            GameManager.Instance.AddCoins(price, true);
                        }

                        // Enters construction mode with this index;
                        // HouseController.CreateHouses(Vector2) later reads it to place the
                        // instance.
                        HouseController.Instance.EnableContruct(true, index);
                        VibrationsManager.Instance.TriggerSuccess();
                    });
                }
                else
                {
                    // Not affordable: the price is still shown, but the button stays off and no
                    // listener is rebound.
                    Level.text = "计划";
                    Description.text = string.Empty;
                    Upgrade.interactable = false;

                    //Calc the new Price
                    string price = NextBuildPrice();

                    Upgrade.GetComponent<Image>().color = HouseController.Instance.buildColor;
                    t_Upgrade.text = "建造\n" + GameManager.Instance.StringToCurrentcy(price);
                    t_Upgrade.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                // At level 100 or more, the button switches to building another instance, at the
                // price NextBuildPrice gives for that level, about Price × 1.1^100.
                if (build.buidingDatas[buildCount - 1].CurrentLevel >= 100)
                {
                    //Change color
                    Upgrade.GetComponent<Image>().color = HouseController.Instance.buildColor;

                    //Calc the new Price
                    string price = NextBuildPrice();

                    t_Upgrade.text = "建造\n" + GameManager.Instance.StringToCurrentcy(price);
                    t_Upgrade.transform.GetChild(0).gameObject.SetActive(false);

                    if (StringMath.isBigger(price, GameManager.Instance.totalCoins))
                    {
                        Upgrade.interactable = false;
                    }
                    else
                    {
                        Upgrade.interactable = true;
                    }

                    AddListener(Upgrade, () =>
                    {
                        GameManager.Instance.AddCoins(price, true);
                        HouseController.Instance.EnableContruct(true, index);
                        VibrationsManager.Instance.TriggerSuccess();
                    });
                    UpgradeX10.gameObject.SetActive(false);
                }
                else
                {
                    Upgrade.GetComponent<Image>().color = HouseController.Instance.upgradeColor;

                    //Calc the new Price
                    string price = NextBuildPrice();

                    t_Upgrade.text = "升级\n" + GameManager.Instance.StringToCurrentcy(price);
                    t_Upgrade.transform.GetChild(0).gameObject.SetActive(false);

                    if (StringMath.isBigger(price, GameManager.Instance.totalCoins))
                    {
                        Upgrade.interactable = false;

                        UpgradeX10.gameObject.SetActive(false);
                        // The pending 5 s timer is stopped because the x10 button is already
                        // hidden.
                        if (coroutineWaitToDisableX10Upgrade != null)
                        {
                            StopCoroutine(coroutineWaitToDisableX10Upgrade);
                        }
                    }
                    else
                    {
                        Upgrade.interactable = true;
                    }

                    //Calc X10
                    string price10 = StringMath.Mult(price, "10");
                    if (!StringMath.isBiggerEqual(GameManager.Instance.totalCoins, price10))
                    {
                        UpgradeX10.gameObject.SetActive(false);

                        if (coroutineWaitToDisableX10Upgrade != null)
                        {
                            StopCoroutine(coroutineWaitToDisableX10Upgrade);
                        }
                    }

                    AddListener(Upgrade, () =>
                    {
                        // price is the value captured when this listener was bound.
                        UpgradeTo(1, price);

                        // After a single upgrade the x10 button appears for 5 s at ten times the
                        // new price, but only if the player can still afford it.
                        price10 = StringMath.Mult(NextBuildPrice(), "10");
                        if (StringMath.isBiggerEqual(GameManager.Instance.totalCoins, price10))
                        {
                            CheckX10Upgrade(price10);
                        }
                        VibrationsManager.Instance.TriggerLightImpact();
                    });
                }
            }
        }
        else
        {
            // Player level is below RequireLevel: the button is off and shows the level needed.
            Upgrade.interactable = false;
            t_Upgrade.text = "需要 \n等级 " + build.RequireLevel;
            t_Upgrade.transform.GetChild(0).gameObject.SetActive(false);

            Level.text = "计划";
            Description.text = string.Empty;
        }

        int count = build.buidingDatas.Count;
        // Runs after every branch above, so an unfinished newest instance always replaces them
        // with the acceleration button.
        if (count > 0 && build.buidingDatas[count - 1].CurrentLevel < 0)
        {
            Upgrade.GetComponent<Image>().color = HouseController.Instance.accelerationColor;
            t_Upgrade.text = "加速";
            t_Upgrade.transform.GetChild(0).gameObject.SetActive(true);

            AddListener(Upgrade, () =>
            {
                AdsManager.Instance.GetReward(() =>
                {
                    // count - 1 is captured at bind time, so the instance that was newest then is
                    // the one finished when the reward arrives.
                    HouseController.Instance.buidings[index].buidingDatas[count - 1].CurrentLevel = 1;
                    HouseController.Instance.SaveData();


                    //Update Menu
                    HouseController.Instance.RefreshMenuHouse();

                    //Update House
                    HouseController.Instance.RefreshHouse(build.buidingDatas[count - 1].Position);
                }
                );
            });

            Upgrade.interactable = true;
            Level.text = "建造中";
            Description.text = string.Empty;
        }
    }
    Coroutine coroutineWaitToDisableX10Upgrade;
    /// <summary>
    /// Binds the x10 button to a ten-level upgrade at the given price and restarts its 5 s
    /// visibility window.
    /// </summary>
    void CheckX10Upgrade(string price)
    {
        //Calc X10
        UpgradeX10.transform.GetChild(0).GetComponent<Text>().text = "x10\n" + GameManager.Instance.StringToCurrentcy(price);

        AddListener(UpgradeX10, () =>
        {
            UpgradeTo(10, price);

            VibrationsManager.Instance.TriggerLightImpact();
        });

        if (coroutineWaitToDisableX10Upgrade != null)
        {
            StopCoroutine(coroutineWaitToDisableX10Upgrade);
        }
        coroutineWaitToDisableX10Upgrade = StartCoroutine(WaitToDisableX10Upgrade());
    }

    IEnumerator WaitToDisableX10Upgrade()
    {
        UpgradeX10.gameObject.SetActive(true);
        // The button hides itself after 5 s unless a new CheckX10Upgrade restarts the timer.
        yield return new WaitForSeconds(5f);
        UpgradeX10.gameObject.SetActive(false);
    }

    void UpgradeTo(int addLevel, string price)
    {
        SoundController.Instance.PlayFX("upgrade");

        GameManager.Instance.AddCoins(price, true);

        List<BuidingData> tempD = HouseController.Instance.buidings[index].buidingDatas;

        int count = tempD.Count;
        // Adds to the newest instance, so level 7 with addLevel 10 becomes 17; the instance's
        // House is then found through its slot and rebound.
        tempD[count - 1].CurrentLevel += addLevel;

        HouseController.Instance.pointers[(int)tempD[count - 1].Position.x, (int)tempD[count - 1].Position.y].GetComponentInChildren<House>().UpdateData(index, count - 1);
        HouseController.Instance.SaveData();

        // The achievement counts levels gained, not clicks.
        Achievements.Instance.UpdateAchievement(AchievesAction.UpgradeEstate, addLevel);

        UpdateData(index);
    }

    /// <summary>
    /// Important function to delete all listerners befor assing a new one.
    /// </summary>
    void AddListener(Button butToAdd, System.Action action)
    {
        butToAdd.onClick.RemoveAllListeners();
        butToAdd.onClick.AddListener(() =>
        {
            action();
        });
    }

    /// <summary>
    /// The base Price rises 10% per level of the newest instance and is truncated at each step:
    /// Price 100 at level 3 gives 110, 121, then 133. With no instance, or at level 0 or -1, the
    /// loop does not run and the base Price is returned.
    /// </summary>
    string NextBuildPrice()
    {
        Buiding build = HouseController.Instance.buidings[index];

        ulong price = build.Price;
        if (build.buidingDatas.Count > 0)
        {
            for (int i = 0; i < build.buidingDatas[build.buidingDatas.Count - 1].CurrentLevel; i++)
            {
                price = (ulong)(price * 1.1f);
            }
        }
        return price.ToString();
    }

}
