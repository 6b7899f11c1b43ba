using UnityEngine;


public enum LootType {
    Money = 0,
    Health = 1,
    Ammo = 2,
    Experience = 3,
}


/// <summary>
/// 成就行为
/// </summary>
[System.Serializable]
public enum AchievesAction
{
    /// <summary>
    /// Explicit values keep serialized achievement actions stable if members are reordered.
    /// </summary>
    BuildEstate = 0,
    Taps = 1,
    HireManager = 2,
    UpgradeManager = 3,
    UpgradeEstate = 4,
    ReachLevel = 5,
}

/// <summary>
/// 不同情况下创建Life函数
/// </summary>
public enum LifeType
{
    /// <summary>
    /// Read by LifeShowAD; each member names the Unity callback in which the ad is requested.
    /// </summary>
    AWAKE,                //Awake
    ONENABLE,             //OnEnable
    START,                 //Start
    UPDATE,                 //Update
    ONDISABLE,              //OnDisable
    ONDESTROY               //OnDesrtoy
}
