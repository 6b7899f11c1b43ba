/*
 * Shows short-lived text messages on this object's Canvas using the TIP prefab loaded from
 * Resources in Start, so ShowMessage relies on Start having run first. Each call creates its own
 * copy, sets the Text on the copy's first child, draws it on top, and destroys it after 1.5
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TIP : MonoBehaviour
{
    public GameObject Msg;

    public Transform _Canvas;

    private void Start ()
    {
        Msg = Resources.Load ("TIP", typeof(GameObject)) as GameObject;
        _Canvas = GetComponent<Canvas> ().transform;
    }

    public void ShowMessage (string msg)
    {
        GameObject _Msg = Instantiate (Msg, _Canvas);
        _Msg.transform.GetChild (0).GetComponent<Text> ().text = msg;
        // Becoming the last sibling draws the new message above the other canvas children.
        _Msg.transform.SetAsLastSibling ();
        if (!_Msg.activeInHierarchy) {
            _Msg.SetActive (true);
        }
        StartCoroutine (_OnDestroy (_Msg));
    }

    public IEnumerator _OnDestroy (GameObject obj)
    {
        yield return new WaitForSeconds (1.5f);
        DestroyImmediate (obj);
    }
}
