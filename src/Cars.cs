/*
 * Spawns vehicles that cross between the XLeft and XRight anchors on a self-repeating random
 * timer, but only while this RectTransform is fully visible to the main camera. In boat mode, when
 * GameManager.canX5Profit is set and special prefabs exist, a special boat crosses right to left
 * and the flag is cleared for 300 seconds. Otherwise a random prefab crosses in either direction
 * with equal odds. Each spawned object is tweened linearly and destroyed once its travel time has
 * elapsed.
 */
using System.Collections;
using UnityEngine;

public class Cars : MonoBehaviour
{
    public GameObject[] cars;
    public GameObject XLeft, XRight;
    RectTransform rect;
    public GameObject[] special;
    public bool isBoats;

    void Start()
    {
        // OnEnable's first spawn is at least one second away, so rect is set before RandomCar
        // first reads it.
        rect = transform.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        // Each enable starts a fresh spawn chain; OnDisable cancels it.
        Invoke("RandomCar", Random.Range(1f, 3f));
    }

    void OnDisable()
    {
        // This also stops pending destroy waits, so vehicles already crossing are not removed by
        // this script.
        StopAllCoroutines();
        CancelInvoke();
    }

    void RandomCar()
    {
        if (rect.IsFullyVisibleFrom(Camera.main))
        {
            if (isBoats && GameManager.Instance.canX5Profit && special.Length > 0)
            {
                GameObject temp = Instantiate(special[Random.Range(0, special.Length)]);
                temp.SetActive(true);
                temp.transform.SetParent(XLeft.transform, true);
                temp.transform.position = XRight.transform.position;
                temp.transform.localScale = new Vector3(1, 1, 1);

                // This branch runs only when isBoats is true, so the 40–60 s range always replaces
                // the first one.
                float time = Random.Range(4f, 7f);
                if (isBoats)
                    time = Random.Range(40f, 60f);

                // The tween moves local x to the anchor's local x value, with linear easing over
                // the chosen time.
                iTween.MoveTo(temp, iTween.Hash("x", XLeft.transform.localPosition.x, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));

                StartCoroutine(DelayAction(time, () =>
                {
                    Destroy(temp);
                }));

                GameManager.Instance.canX5Profit = false;

                // Runs on GameManager, so disabling this object does not cancel it.
                GameManager.Instance.StartCoroutine(DelayAction(300, () =>
                {
                    GameManager.Instance.canX5Profit = true;
                }));
            }
            else
            {
                // Random.value lies in 0 to 1, so a value of 0.5 or below (about half the time)
                // sends the vehicle left to right.
                float temp0 = Random.value;
                GameObject temp = Instantiate(cars[Random.Range(0, cars.Length)]);
                temp.SetActive(true);

                if (temp0 <= 0.5f)
                {
                    temp.transform.SetParent(XRight.transform, true);
                    temp.transform.position = XLeft.transform.position;
                    // A negative x scale mirrors the vehicle so it faces the way it travels.
                    temp.transform.localScale = new Vector3(-1, 1, 1);
                    float time = Random.Range(4f, 10f);

                    if (isBoats)
                        time = Random.Range(35f, 45f);

                    iTween.MoveTo(temp, iTween.Hash("x", XRight.transform.localPosition.x, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));

                    StartCoroutine(DelayAction(time, () =>
                    {
                        Destroy(temp);
                    }));

                }
                else
                {
                    temp.transform.SetParent(XLeft.transform, true);
                    temp.transform.position = XRight.transform.position;
                    temp.transform.localScale = new Vector3(1, 1, 1);

                    float time = Random.Range(4f, 7f);
                    if (isBoats)
                        time = Random.Range(40f, 60f);

                    iTween.MoveTo(temp, iTween.Hash("x", XLeft.transform.localPosition.x, "islocal", true, "time", time, "easetype", iTween.EaseType.linear));

                    StartCoroutine(DelayAction(time, () =>
                    {
                        Destroy(temp);
                    }));
                }
            }
        }

        // Rescheduling happens whether or not anything spawned, so visibility keeps being
        // rechecked while off screen.
        if (!isBoats)
            Invoke("RandomCar", Random.Range(3f, 5f));
        else
            Invoke("RandomCar", Random.Range(25f, 35f));
    }

    /// <summary>
    /// Waits in scaled game time, then runs the action if one was given.
    /// </summary>
    IEnumerator DelayAction(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        if (action != null)
        {
            action();
        }
    }
}
