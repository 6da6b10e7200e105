/*
 * Pulses a set of large hearts between 95% and 100% of their scene scale and fades them all
 * together. `Reset` zeroes alpha, staggers the pulse directions and picks random starting scales.
 * `StartLoad` then fades in at 1 per second, and `EndLoad` fades out at 4 per second and
 * deactivates the object once the hearts are transparent. `Init` records each heart's scale only
 * once, from `Awake` or from whichever `Reset` comes first.
 */
using UnityEngine;

public class PulseHeartsLoadingScreen : MonoBehaviour
{
    /// <summary>
    /// The lower pulse bound, as a fraction of each heart's recorded scale.
    /// </summary>
    const float minScale = 0.95f;

    public LargeUIHeart[] hearts;

    private float[] defaultHeartScale;
    private bool[] scaleDown;
    private float scaleRate = 0.4f;
    private bool initialised = false;

    private bool fadingIn = false;
    private bool fadingOut = false;
    private float fadeInRate = 0.0f;
    private float fadeOutRate = 0.0f;

    private void Awake()
    {
        if (initialised == false) Init();
    }

    private void Update()
    {
        //fade in/out
        if (fadingIn == true)
        {
            // The first heart's alpha serves as the shared fade value; every heart is written the
            // same value, so they stay in step. At least one heart is needed.
            float alpha = hearts[0].alpha;
            alpha += fadeInRate * Time.deltaTime;
            if (alpha >= 1.0f)
            {
                alpha = 1.0f;
                fadingIn = false;
            }

            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i].alpha = alpha;
            }
        }
        else if (fadingOut == true)
        {
            float alpha = hearts[0].alpha;
            alpha -= fadeOutRate * Time.deltaTime;
            if (alpha <= 0.0f)
            {
                alpha = 0.0f;
                fadingOut = false;
                // Deactivating the object stops `Update`, so pulsing ends with the fade-out.
                NGUITools.SetActive(gameObject, false);
            }

            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i].alpha = alpha;
            }
        }


        // Scale moves 0.4 per second, so a heart of default scale 1 shrinks to 0.95 in 0.125
        // seconds. Direction flips only after a bound is crossed, so a heart can overshoot by one
        // frame's step.
        for (int i = 0; i < hearts.Length; i++)
        {
            float scale = hearts[i].transform.localScale.x;
            if (scaleDown[i])
            {
                scale -= scaleRate * Time.deltaTime;

                if (scale < defaultHeartScale[i] * minScale)
                {
                    scaleDown[i] = false;
                }
            }
            else
            {
                scale += scaleRate * Time.deltaTime;

                if (scale > defaultHeartScale[i])
                {
                    scaleDown[i] = true;
                }
            }

            hearts[i].transform.localScale = new Vector3(scale, scale, 1.0f);
        }
    }

    public void Reset()
    {
        if (initialised == false) Init();
        for (int i = 0; i < hearts.Length; i ++)
        {
            hearts[i].alpha = 0.0f;
            // Even and odd hearts start in opposite directions, so neighbours pulse out of phase.
            scaleDown[i] = (i % 2 == 0);
            float scale = defaultHeartScale[i] * Random.Range(minScale, 1.0f);
            hearts[i].transform.localScale = new Vector3(scale, scale, 1.0f);
        }

        // From zero, the fade-in lasts one second and the fade-out 0.25 seconds.
        fadeInRate = 1.0f;
        fadeOutRate = 4.0f;
        fadingIn = false;
        fadingOut = false;
    }

    public void StartLoad()
    {
        fadingIn = true;
    }

    public void EndLoad()
    {
        fadingOut = true;
    }

    private void Init()
    {
        defaultHeartScale = new float[hearts.Length];
        scaleDown = new bool[hearts.Length];

        for (int i = 0; i < hearts.Length; i++)
        {
            defaultHeartScale[i] = hearts[i].transform.localScale.x;
        }

        initialised = true;
    }
}
