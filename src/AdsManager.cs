using System;
using UnityEngine;

/// <summary>
/// The rewarded ad: hands the reward to the ButtonAD on this same GameObject (SDKManager's), whose
/// callback SDKManager fires for the rewarded unit 101.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void GetReward(Action action)
    {
        GetComponent<ButtonAD>().OnClick(action);
    }
}
