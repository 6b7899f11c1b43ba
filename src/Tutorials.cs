/*
 * Shows one tutorial panel at a time and records two completion flags in PlayerPrefs. Awake keeps
 * the component as Instance only while either flag is unset. Tutortial hides every panel first.
 * Then -1 or -2 marks a flag done, while other indices show that panel unless its flag is already
 * set.
 */
using UnityEngine;

public class Tutorials : MonoBehaviour
{
    public static Tutorials Instance;

    public GameObject[] tutorials;

    private void Awake()
    {
        if (PlayerPrefs.GetInt("tutorial1", 0) != 1 || PlayerPrefs.GetInt("tutorial2", 0) != 1)
            Instance = this;
        else
            DestroyImmediate(gameObject);
    }

    public bool tutorial1
    {
        get
        {
            return PlayerPrefs.GetInt("tutorial1", 0) != 1;
        }
    }
    public bool tutorial2
    {
        get
        {
            return PlayerPrefs.GetInt("tutorial2", 0) != 1;
        }
    }

    /// <summary>
    /// Показать туториал
    /// </summary>
    public void Tutortial(int index = -1)
	{
        foreach(var t in tutorials)
            t.gameObject.SetActive(false);

        if (index == -1)
        {
            PlayerPrefs.SetInt("tutorial1", 1);
            PlayerPrefs.Save();
            return;
        }

        if (index == -2)
        {
            PlayerPrefs.SetInt("tutorial2", 1);
            PlayerPrefs.Save();
            return;
        }
        // Indices up to 2 belong to the first flag and index 3 to the second. For example, index 3
        // after tutorial2 is set leaves every panel hidden.
        if (index <= 2)
        {
            if (PlayerPrefs.GetInt("tutorial1") == 1 )
                return;
        }
        if (index == 3)
        {
            if (PlayerPrefs.GetInt("tutorial2") == 1)
                return;
        }
        if (index >= tutorials.Length)
            return;

        tutorials[index].SetActive(true);
    }
}
