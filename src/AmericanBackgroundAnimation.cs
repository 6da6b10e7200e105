/*
 * Loops two neon animations for as long as the object runs. The jukebox alternates between its
 * blue and top lights every jukeboxSwitchDelay seconds, while the two signs blink on and off
 * together every signSwitchDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmericanBackgroundAnimation : MonoBehaviour
{
    public UISprite jukeboxNeonBlueSprite;
    public UISprite jukeboxNeonTopSprite;

    public UISprite neonRnRSprite;
    public UISprite neonOpenSprite;

    public float jukeboxSwitchDelay = 1.1f;
    public float signSwitchDelay = 1.5f;

    void Start()
    {
        // Both coroutines start here and run independently, so the jukebox and the signs fall out
        // of step when their delays differ.
        StartCoroutine(JukeboxAnimation());
        StartCoroutine(SignAnimation());

    }

    IEnumerator JukeboxAnimation()
    {
        while (true)
        {
            NGUITools.SetActive(jukeboxNeonBlueSprite.gameObject, false);
            NGUITools.SetActive(jukeboxNeonTopSprite.gameObject, true);
            yield return new WaitForSeconds(jukeboxSwitchDelay);
            NGUITools.SetActive(jukeboxNeonBlueSprite.gameObject, true);
            NGUITools.SetActive(jukeboxNeonTopSprite.gameObject, false);
            yield return new WaitForSeconds(jukeboxSwitchDelay);
        }
    }

    IEnumerator SignAnimation()
    {
        while (true)
        {
            NGUITools.SetActive(neonRnRSprite.gameObject, true);
            NGUITools.SetActive(neonOpenSprite.gameObject, true);
            yield return new WaitForSeconds(signSwitchDelay);
            NGUITools.SetActive(neonRnRSprite.gameObject, false);
            NGUITools.SetActive(neonOpenSprite.gameObject, false);
            yield return new WaitForSeconds(signSwitchDelay);
        }
    }
}
