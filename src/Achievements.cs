/*
 * Tracks progress toward a list of achievement entries and persists it as JSON in PlayerPrefs. On
 * Start the list is loaded from storage, or the inspector-configured list is written out if
 * nothing is stored yet. Game code calls UpdateAchievement with an action; the first unfinished
 * entry for that action gains progress and is saved. On completion it plays a sound, shows a
 * dialog with its reward, hands its progress to the next entry for the same action, and is removed
 * and saved again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Achieves
{
    public string Name;
    public AchievesAction Action;
    public int Amount;
    public int Achieved;
    public ulong Quantity;
    public bool IsCompleted;
}

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// List order matters: entries for one action are taken front to back, so tiers should be
    /// listed in the order they are meant to be reached.
    /// </summary>
    public List<Achieves> achieves;

    /// <summary>
    /// Set in Awake with no duplicate check, so the last Achievements to wake is the one other
    /// scripts reach.
    /// </summary>
    public static Achievements Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ReadData();
    }

    public void UpdateAchievement(AchievesAction action, int count = -1)
    {
        int updateId = -1;

        // An empty list has nothing to update and nothing to save.
        if (achieves.Count <= 0)
            return;

        for (int i = 0; i < achieves.Count; i++)
        {
            // Only the first unfinished match is updated, even if several entries share the
            // action.
            if (achieves[i].Action == action && !achieves[i].IsCompleted)
            {
                updateId = i;
                break;
            }
        }

        if (updateId == -1)
            return;

        achieves[updateId].Achieved++;
        // For ReachLevel the passed count replaces the increment (level 7 sets Achieved to 7); for
        // other actions count is ignored.
        if (action == AchievesAction.ReachLevel)
            achieves[updateId].Achieved = count;

        // Example: Taps with Amount 100 and Achieved 99 becomes 100 here and is marked complete.
        achieves[updateId].IsCompleted = achieves[updateId].Achieved >= achieves[updateId].Amount;

        // Saving here keeps partial progress even when the entry is not yet complete.
        SaveData();

        if (achieves[updateId].IsCompleted)
        {
            string tempString = "成就达成";
            switch (action)
            {
                case AchievesAction.BuildEstate:
                    tempString += "\n建造 " + achieves[updateId].Amount.ToString() + " 地产";
                    break;
                case AchievesAction.HireManager:
                    tempString += "\n雇佣 " + achieves[updateId].Amount.ToString() + " 管理";
                    break;
                case AchievesAction.ReachLevel:
                    tempString += "\n达到等级 " + achieves[updateId].Amount.ToString();
                    break;
                case AchievesAction.Taps:
                    tempString += "\n" + achieves[updateId].Amount.ToString() + " 次点击";
                    break;
                case AchievesAction.UpgradeEstate:
                    tempString += "\n升级 x" + achieves[updateId].Amount.ToString();
                    break;
                case AchievesAction.UpgradeManager:
                    tempString += "\n升级管理人员 " + achieves[updateId].Amount.ToString() + " 次";
                    break;
                default:
                    break;
            }

            SoundController.Instance.PlayFX("success");
            DialogController.Instance.OpenDialog(tempString, achieves[updateId].Quantity.ToString());

            // Progress is copied to the following entry when it tracks the same action, so the
            // next call finds it first and continues from this count.
            if ((updateId + 1) < achieves.Count && achieves[updateId + 1].Action == action)
            {
                achieves[updateId + 1].Achieved = achieves[updateId].Achieved;
            }

            // Completed entries are dropped, so storage only ever holds pending ones.
            achieves.RemoveAt(updateId);

            SaveData();
        }
    }

    public void ReadData()
    {
        if (!PlayerPrefs.HasKey("achievesDatas"))
        {
            // First run: the list set in the inspector becomes the stored starting data.
            SaveData();
        }
        else
        {
            string tempString = PlayerPrefs.GetString("achievesDatas");
            // The stored array replaces the inspector list entirely.
            Achieves[] tempArray = JsonHelper.FromJson<Achieves>(tempString);
            achieves = new List<Achieves>(tempArray);
        }
    }

    public void SaveData()
    {
        string tempString = JsonHelper.ToJson(achieves.ToArray());
        PlayerPrefs.SetString("achievesDatas", tempString);
        PlayerPrefs.Save();
    }
}
