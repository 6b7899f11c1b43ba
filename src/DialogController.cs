/*
 * Drives a reward dialog that shows a title and a formatted coin amount and wires its buttons
 * afresh on each opening. OpenDialog replaces all listeners, so only the latest amount and
 * callback apply. Collect and every close button request an image ad, add the base amount, close
 * the dialog and run the callback. CollectX3 does the same with triple the amount, but only from
 * inside the AdsManager reward callback. Opening and closing are both animator triggers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DialogController : MonoBehaviour
{
    public static DialogController Instance;

    public Animator animator;
    public Text Title;
    public Text TotalCoins;
    public Button Collect;
    public Button CollectX3;
    public Button[] closeDialog;

    void Awake()
    {
        // The most recently awakened dialog becomes the shared instance.
        Instance = this;
    }

    public void OpenDialog(string title, string totalcoins, Action actionAfterClose = null){
        Title.text = title;
        TotalCoins.text = GameManager.Instance.StringToCurrentcy(totalcoins, false);

        Collect.onClick.RemoveAllListeners();
        Collect.onClick.AddListener(() => {
            SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 1, string.Empty);
            GameManager.Instance.AddCoins(totalcoins, false, true);
            CloseDialog();
            actionAfterClose?.Invoke();
        });
        // Close buttons also grant the base amount, just like Collect.
        foreach(var btn in closeDialog){
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => {
                SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, 1, string.Empty);
                GameManager.Instance.AddCoins(totalcoins, false, true);
                CloseDialog();
                actionAfterClose?.Invoke();
            });
        }
        CollectX3.onClick.RemoveAllListeners();
        CollectX3.onClick.AddListener(() => {
            AdsManager.Instance.GetReward(() => {
                // The amount stays a string and is multiplied as one, so "150" becomes "450".
                GameManager.Instance.AddCoins(StringMath.Mult(totalcoins, "3"), false, true);
                CloseDialog();
                actionAfterClose?.Invoke();
            });
        });

        animator.SetTrigger("Open");
    }
    public void CloseDialog(){
        animator.SetTrigger("Close");
    }
}
