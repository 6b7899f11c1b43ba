/*
 * Shows one booster row whose GameObject name selects its data and description layout; UpdateData
 * fills the texts, rebinds the upgrade button and calls itself again after each purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBosster : MonoBehaviour {

    public Text Level;
    public Text Description;
    public Text t_Upgrade;
    public Button Upgrade;

    public int index;

    // Use this for initialization
    void Start () {
        UpdateData();
    }
	
	public void UpdateData()
    {
        // The object's name is the lookup key and must also match a switch case, or the
        // description is left unchanged.
        BossterData data = GameManager.Instance.GetData(transform.name);
        Level.text = "等级 " + data.Level;

        switch (transform.name)
        {
            case "UtilitiesBills":
                // InTime is shown as minutes:seconds, so 90 gives 01:30.
                Description.text = "收益 x" + data.Special + " : " + ((int)data.InTime / 60).ToString("00") + ":" + ((int)data.InTime % 60).ToString("00") + "秒";
                break;

            case "Manager":
                Description.text = data.Special + "次/秒 ：" + ((int)data.InTime / 60).ToString("00") + ":" + ((int)data.InTime % 60).ToString("00") + " 秒";
                break;

            case "TVAdvertisement":
                Description.text = "直接获得" + GameManager.Instance.NumberToString(data.Special) + "金币";
                break;
        }
        t_Upgrade.text = "升级\n" + GameManager.Instance.NumberToString(data.Price);

        AddListener(Upgrade, () =>
        {
            // Affordability is checked again on click, since coins may have changed after this
            // refresh.
            if (StringMath.isBiggerEqual(GameManager.Instance.totalCoins, data.Price.ToString()))
            {
                SoundController.Instance.PlayFX("upgrade");

                GameManager.Instance.AddCoins(data.Price.ToString(), true);

                GameManager.Instance.UpgradeBosster(transform.name);
                UpdateData();

                VibrationsManager.Instance.TriggerLightImpact();
            }
        });
        Upgrade.interactable = StringMath.isBiggerEqual(GameManager.Instance.totalCoins, data.Price.ToString());

        // Level 100 is the cap: the button is disabled and the price text replaced even when the
        // player can afford it.
        if(data.Level >= 100)
        {
            Upgrade.interactable = false;
            t_Upgrade.text = "最高";
        }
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
    
}
