/*
 * At start, if a Button is present, each click requests an interstitial (IMAGE) ad with the
 * inspector-set CurID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonADItem : MonoBehaviour {
    public int CurID;
	// Use this for initialization
	void Start () {
		if(GetComponent<Button>())
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {

                SDKManager.Instance.AdShowRequest_Unity(ADSort.IMAGE, CurID);
            });
        }
	}
}
