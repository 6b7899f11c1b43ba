/*
 * Waits WaitTime seconds after Start, then loads the scene named ScenceName in place of the
 * current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// 自动加载场景
/// </summary>
public class LoadScence : MonoBehaviour {
    [SerializeField]
    private float WaitTime;
    [SerializeField]
    private string ScenceName;
    // Use this for initialization
    void Start () {
        StartCoroutine(Load());
	}

    IEnumerator Load()
    {
        // WaitForSeconds counts scaled time, so a timeScale of 0 holds the load indefinitely.
        yield return new WaitForSeconds(WaitTime);
        SceneManager.LoadScene(ScenceName);
    }
}
