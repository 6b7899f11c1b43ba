/*
 * Shows a canvas on first launch until OnClickBack dismisses it, and remembers the dismissal in
 * PlayerPrefs across sessions.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstPlay : MonoBehaviour
{
    const string firstPlayKey = "firstPlayKey";

    /// <summary>
    /// The stored value is inverted: a missing key defaults to 0 and reads as first play, and
    /// dismissing writes 1, which reads as false from then on.
    /// </summary>
    bool firstPlay
    {
        set
        {
            if (value)
                PlayerPrefs.SetInt(firstPlayKey, 0);
            else
                PlayerPrefs.SetInt(firstPlayKey, 1);
        }
        get
        {
            return PlayerPrefs.GetInt(firstPlayKey,0) == 0;
        }
    }
    public Canvas firstPlayCanvas;

    // Use this for initialization
    void Start()
    {
        firstPlayCanvas.gameObject.SetActive(firstPlay);
    }

    public void OnClickBack()
    {
        firstPlay = false;
        firstPlayCanvas.gameObject.SetActive(firstPlay);
    }
}
