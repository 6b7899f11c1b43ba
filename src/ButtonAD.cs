/*
 * Holds one pending action and requests a rewarded ad with ID 101. If the manager's type is not
 * AD, it shows a tip and runs the action at once instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonAD : MonoBehaviour {
    public Action curAction;

    public void OnClick(Action action)
    {
        if (curAction != null)
            curAction = null;

        curAction = action;

        if (SDKManager.Instance.m_SDKType != SDKType.AD)
        {
            FindObjectOfType<TIP>().ShowMessage("暂无资源");
            CallBack();
            return;
        }
        // ID 101 matches the case in SDKManager.onAdClick that calls CallBack on the ButtonAD of
        // the manager's GameObject.
        SDKManager.Instance.AdShowRequest_Unity(ADSort.REWARD,101);
    }

	/// <summary>
	/// 请求完成回调
	/// </summary>
	public void CallBack()
    {
        if (curAction != null)
            curAction();
        else
            Debug.LogError("this.curAction is null");
    }
}
