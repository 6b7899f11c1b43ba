/*
 * Spawns walking customer figures every one to two seconds, but only while this object's
 * RectTransform is fully visible to the main camera. Each spawn clones a random prefab and picks
 * one of four routes between XLeft, this object's own position and XRight. It parents the clone
 * under an edge marker and tweens its local x linearly over 2–3 seconds. Half a second before
 * arriving, it calls Blur on the figure's GifImage. OnDisable cancels the pending spawn and any
 * blur coroutines still waiting.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Customer : MonoBehaviour
{
    public GameObject[] customers;
    public GameObject XLeft;
    public GameObject XRight;

    RectTransform rect;

    // Start is called before the first frame update
    void Start()
    {
        // Cached in Start; the first RandomCus runs at least one second after enabling, so rect is
        // set by then.
        rect = GetComponent<RectTransform>();
    }

    void OnEnable(){
        Invoke("RandomCus", UnityEngine.Random.Range(1f, 3f));
    }
    void OnDisable(){
        StopAllCoroutines();
        CancelInvoke();
    }
    void RandomCus(){
        // When the rect is not fully visible, nothing spawns, but the reschedule at the end still
        // runs, so spawning resumes once it is visible again.
        if(rect.IsFullyVisibleFrom(Camera.main)){
            var rndx = UnityEngine.Random.value;

            // Created without a parent; SetParent with worldPositionStays true keeps the world
            // placement before the start position is assigned.
            var temp = Instantiate(customers[UnityEngine.Random.Range(0, customers.Length)]);
            temp.SetActive(true);

            // Two coin flips give four routes at 25% each: this flip picks the parent marker and
            // facing (XRight with scale 1, or XLeft with scale -1), and the inner flip picks the
            // start and end points.
            if(rndx <= 0.5f){
                if(UnityEngine.Random.value >= 0.5f){ //Walk to right
                    temp.transform.SetParent(XRight.transform, true);
                    temp.transform.position = XLeft.transform.position;
                    temp.transform.localScale = new Vector3(1, 1, 1);
                    var rndTime = UnityEngine.Random.Range(2f,3f);
                    iTween.MoveTo(temp, iTween.Hash(
                        "x" , transform.localPosition.x, 
                        "islocal", true,
                        "time", rndTime,
                        "easetype", iTween.EaseType.linear
                    ));
                    // Blur fires 0.5 s before the walk ends; for example, a 2.4 s walk blurs at
                    // 1.9 s, and the 2–3 s range keeps this delay between 1.5 and 2.5 s.
                    StartCoroutine(DelayAction(rndTime - 0.5f, () => {
                        temp.GetComponent<GifImage>().Blur();
                    }));
                }
                else{ //Walk back left
                    // Starts at this object's position and walks toward XRight's local x.
                    temp.transform.SetParent(XRight.transform, true);
                    temp.transform.position = transform.position;
                    temp.transform.localScale = new Vector3(1, 1, 1);
                    var rndTime = UnityEngine.Random.Range(2f,3f);
                    iTween.MoveTo(temp, iTween.Hash(
                        "x" , XRight.transform.localPosition.x, 
                        "islocal", true,
                        "time", rndTime,
                        "easetype", iTween.EaseType.linear
                    ));
                    StartCoroutine(DelayAction(rndTime - 0.5f, () => {
                        temp.GetComponent<GifImage>().Blur();
                    }));
                }
            }
            else{
                if(UnityEngine.Random.value >= 0.5f){ //Walk to left
                    // Starts at this object's position, mirrored, and walks toward XLeft's local
                    // x.
                    temp.transform.SetParent(XLeft.transform, true);
                    temp.transform.position = transform.position;
                    temp.transform.localScale = new Vector3(-1, 1, 1);
                    var rndTime = UnityEngine.Random.Range(2f,3f);
                    iTween.MoveTo(temp, iTween.Hash(
                        "x" , XLeft.transform.localPosition.x, 
                        "islocal", true,
                        "time", rndTime,
                        "easetype", iTween.EaseType.linear
                    ));
                    StartCoroutine(DelayAction(rndTime - 0.5f, () => {
                        temp.GetComponent<GifImage>().Blur();
                    }));
                }
                else{ //Walk back right
                    // Starts at XRight's position, mirrored, and walks toward this object's local
                    // x.
                    temp.transform.SetParent(XLeft.transform, true);
                    temp.transform.position = XRight.transform.position;
                    temp.transform.localScale = new Vector3(-1, 1, 1);
                    var rndTime = UnityEngine.Random.Range(2f,3f);
                    iTween.MoveTo(temp, iTween.Hash(
                        "x" , transform.localPosition.x, 
                        "islocal", true,
                        "time", rndTime,
                        "easetype", iTween.EaseType.linear
                    ));
                    StartCoroutine(DelayAction(rndTime - 0.5f, () => {
                        temp.GetComponent<GifImage>().Blur();
                    }));
                }
            }
        }

        // The next attempt is scheduled 1–2 s later, whether or not a figure spawned.
        Invoke("RandomCus", UnityEngine.Random.Range(1f, 2f));
    }
    IEnumerator DelayAction(float time, Action action){
        yield return new WaitForSeconds(time);
        action?.Invoke();
    }
}
