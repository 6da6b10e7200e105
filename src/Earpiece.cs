/*
 * Plays a radio-wave flash: Play restarts a coroutine that shows the wave, fades it in and out
 * amountOfTimesToPlay times at a fresh random angle each time, then hides it. With the default 2
 * repeats and a tween duration d, the effect lasts 2 × (2d + 0.25) seconds.
 */
using System.Collections;

public class Earpiece : UnityEngine.MonoBehaviour
{
    public TweenAlpha radioWaveTweenAlpha;
    public float fullAlphaDelay = 0.25f;
    public int amountOfTimesToPlay = 2;

    private int timesPlayed;

    public void Play()
    {
        // Stopping first makes a second Play restart the count instead of running two loops on one
        // tween.
        this.StopAllCoroutines();
        this.StartCoroutine(PlayAnimation());
    }

    private IEnumerator PlayAnimation()
    {
        this.timesPlayed = 0;

        NGUITools.SetActive(radioWaveTweenAlpha.gameObject, true);

        while (this.timesPlayed < amountOfTimesToPlay)
        {
            RandomOrientation();

            PlayTweenForward();
            yield return new UnityEngine.WaitForSeconds(this.radioWaveTweenAlpha.duration + fullAlphaDelay);

            PlayTweenReverse();
            yield return new UnityEngine.WaitForSeconds(this.radioWaveTweenAlpha.duration);

            this.timesPlayed++;
        }

        NGUITools.SetActive(radioWaveTweenAlpha.gameObject, false);
    }

    private void RandomOrientation()
    {
        this.radioWaveTweenAlpha.transform.rotation = UnityEngine.Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360f));
    }

    private void PlayTweenForward()
    {
        // The first call sets the tween's direction so ResetToBeginning rewinds to that
        // direction's start; the second call plays it from there.
        this.radioWaveTweenAlpha.PlayForward();
        this.radioWaveTweenAlpha.ResetToBeginning();
        this.radioWaveTweenAlpha.PlayForward();
    }

    private void PlayTweenReverse()
    {
        this.radioWaveTweenAlpha.PlayReverse();
        this.radioWaveTweenAlpha.ResetToBeginning();
        this.radioWaveTweenAlpha.PlayReverse();
    }
}
