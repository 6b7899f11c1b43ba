using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A passer-by's picture; Blur fades it out over half a second and then removes the passer-by.
/// </summary>
public class GifImage : MonoBehaviour
{
    public void Blur()
    {
        StartCoroutine(Fade(0.5f));
    }

    IEnumerator Fade(float inTime)
    {
        Image image = GetComponent<Image>();
        Color color = image.color;
        float alpha = color.a;
        for (float time = 0; time < inTime; time += Time.deltaTime)
        {
            color.a = alpha * (1 - time / inTime);
            image.color = color;
            yield return null;
        }
        Destroy(gameObject);
    }
}
