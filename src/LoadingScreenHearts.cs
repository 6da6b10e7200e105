/*
 * Drives one floating heart: it rises at 100 units per second, fades in at `fadeInRate`, stays
 * opaque for a random 0.8–1.25 seconds, then fades out at `fadeOutRate` and destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreenHearts : MonoBehaviour
{
    public UISprite sprite;
    public float fadeInRate = 2.0f;
    public float fadeOutRate = 1.0f;

    private float alpha = 0.0f;
    private bool fadingIn = true;
    private bool fadingOut = false;

    private void Update()
    {
        if (fadingIn == true)
        {
            // At the default rate of 2.0, the fade-in takes 0.5 seconds; the default fade-out of
            // 1.0 takes one second.
            alpha += fadeInRate * Time.deltaTime;
            if (alpha >= 1.0f)
            {
                alpha = 1.0f;
                fadingIn = false;
                // `fadingIn` is cleared here, so neither branch runs during the wait and alpha
                // holds at 1.
                StartCoroutine(StartFadeOut());
            }
        }
        else if (fadingOut == true)
        {
            alpha -= fadeOutRate * Time.deltaTime;
            if (alpha <= 0.0f)
            {
                Destroy(gameObject);
            }
        }

        sprite.alpha = alpha;

        Vector3 pos = transform.localPosition;
        pos.y += 100.0f * Time.deltaTime;
        transform.localPosition = pos;
    }

    private IEnumerator StartFadeOut()
    {
        yield return new WaitForSeconds(Random.Range(0.8f, 1.25f));
        fadingOut = true;
    }
}
