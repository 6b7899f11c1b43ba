/*
 * Spawns decorative cloud images that drift horizontally across their UI parent at random
 * intervals. While enabled, RandomCloud keeps rescheduling itself with Invoke. Each run clones the
 * hidden template, gives the clone a random sprite and a random starting edge, and tweens it with
 * iTween to the opposite edge. It destroys the clone through DelayAction once that travel time has
 * passed. Disabling cancels the pending spawn and the destroy coroutines.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Clouds : MonoBehaviour
{
    public Sprite[] sprites;
    public GameObject XLeft;
    public GameObject XRight;
    public GameObject cloudObject;
    // Start is called before the first frame update
    void Start()
    {
        // The template stays hidden so only its clones are seen; clones copy this inactive state,
        // which is why each one is activated after spawning.
        cloudObject.SetActive(false);
    }

    void OnEnable(){
        Invoke("RandomCloud", UnityEngine.Random.Range(1f, 3f));
    }
    void OnDisable(){
        StopAllCoroutines();
        CancelInvoke();
    }
    void RandomCloud(){
        var rndx = UnityEngine.Random.value;

        var temp = Instantiate(cloudObject, cloudObject.transform.parent, false);
        temp.GetComponent<Image>().sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
        temp.SetActive(true);

        // Even odds for either edge; clouds starting on the left are mirrored with an x scale of
        // -1.
        if(rndx <= 0.5f){
            temp.transform.position = XLeft.transform.position;
            temp.transform.localScale = new Vector3(-1, 1, 1);
            var rndTime = UnityEngine.Random.Range(15f, 25f);
            iTween.MoveTo(temp, iTween.Hash(
                "x" , XRight.transform.localPosition.x, 
                "islocal", true,
                "time", rndTime,
                "easetype", iTween.EaseType.linear
            ));
            // Destruction uses the same duration as the tween, so a cloud with rndTime 18 is
            // removed just as it reaches the far edge.
            StartCoroutine(DelayAction(rndTime, () => {
                Destroy(temp);
            }));
        }
        else{
            temp.transform.position = XRight.transform.position;
            temp.transform.localScale = new Vector3(1, 1, 1);
            var rndTime = UnityEngine.Random.Range(15f, 25f);
            iTween.MoveTo(temp, iTween.Hash(
                "x" , XLeft.transform.localPosition.x, 
                "islocal", true,
                "time", rndTime,
                "easetype", iTween.EaseType.linear
            ));
            StartCoroutine(DelayAction(rndTime, () => {
                Destroy(temp);
            }));
        }

        // The first cloud appears 1–3 s after enabling, and each later one 5–10 s after the
        // previous.
        Invoke("RandomCloud", UnityEngine.Random.Range(5f, 10f));
    }
    IEnumerator DelayAction(float time, Action action){
        yield return new WaitForSeconds(time);
        action?.Invoke();
    }
}
