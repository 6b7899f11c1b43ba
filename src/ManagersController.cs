using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Manager
{
    public string Name;
    public ulong Price;
    /// <summary>
    /// Added to the revenue multiplier while hired, e.g. 0.5 pays 1.5 times.
    /// </summary>
    public float RevenueBonus;
    /// <summary>
    /// The share of the build time cut while hired, e.g. 0.2 builds in 80% of the time.
    /// </summary>
    public float BuildTimeCut;
    public Button Hire;
    public Text Info;
}

/// <summary>
/// The managers panel: hired managers raise every payout and shorten construction; the hired flags
/// are kept in PlayerPrefs.
/// </summary>
public class ManagersController : MonoBehaviour
{
    public static ManagersController Instance;

    public List<Manager> managers;

    bool[] hired;

    void Awake()
    {
        Instance = this;

        hired = new bool[managers.Count];
        if (PlayerPrefs.HasKey("managersHired"))
        {
            bool[] saved = JsonHelper.FromJson<bool>(PlayerPrefs.GetString("managersHired"));
            Array.Copy(saved, hired, Math.Min(saved.Length, hired.Length));
        }
    }

    void Start()
    {
        RefreshManager();
    }

    /// <summary>
    /// true: the share of the build time cut; false: the revenue multiplier.
    /// </summary>
    public float GetRevenueCoefficient(bool isTimeBuilding)
    {
        float coefficient = isTimeBuilding ? 0 : 1;
        for (int i = 0; i < managers.Count; i++)
        {
            if (hired[i])
                coefficient += isTimeBuilding ? managers[i].BuildTimeCut : managers[i].RevenueBonus;
        }
        return coefficient;
    }

    public void RefreshManager()
    {
        for (int i = 0; i < managers.Count; i++)
        {
            int index = i;
            Manager manager = managers[i];
            manager.Info.text = manager.Name + "\n" + (hired[i] ? "已雇佣" : "雇佣 " + GameManager.Instance.NumberToString(manager.Price));
            manager.Hire.interactable = !hired[i] && StringMath.isBiggerEqual(GameManager.Instance.totalCoins, manager.Price.ToString());

            manager.Hire.onClick.RemoveAllListeners();
            manager.Hire.onClick.AddListener(() =>
            {
                GameManager.Instance.AddCoins(manager.Price.ToString(), true);
                hired[index] = true;
                PlayerPrefs.SetString("managersHired", JsonHelper.ToJson(hired));
                PlayerPrefs.Save();
                Achievements.Instance.UpdateAchievement(AchievesAction.HireManager, 1);
                SoundController.Instance.PlayFX("upgrade");
                RefreshManager();
            });
        }
    }
}
