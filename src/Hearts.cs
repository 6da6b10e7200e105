/*
 * Shows a row of three heart icons and lights the first noOfHearts of them, either all at once or
 * one at a time with a sound. Fill dims all three icons, queues one post-game animation per heart
 * up to three, then lights the first heart and plays its sound. Each later CheckAnimationFinished
 * call lights the next heart. Once heartsShown reaches noOfHearts, that call raises
 * FillAnimationFinished. InBrokenHeartMode swaps both the sprite and the audio clip used.
 */
using System;
using UnityEngine;

/// <summary>
/// Displays the heart UI - shared by hearts & hearts broken.
/// </summary>
public class Hearts : MonoBehaviour
{
	public delegate void EventHandler();

    public UISprite[] heartIcons;
    public int noOfHearts;

    public Animation heartAnim;

    public AudioClip goodHeartAudioClip;
    public AudioClip badHeartAudioClip;

	public EventHandler FillAnimationFinished;

    /// <summary>
    /// Index of the heart most recently lit during Fill; CheckAnimationFinished moves it on by one
    /// per call.
    /// </summary>
    private int heartsShown;
    private bool inBrokenHeartMode = false;

	#region Public properties 

	public bool InBrokenHeartMode
	{
		get { return inBrokenHeartMode; }
		set { inBrokenHeartMode = value; }
	}

	#endregion

	#region Public methods

	public void Fill()
	{
		FillWithoutAnimation();

        // FillWithoutAnimation has just turned the earned hearts white, so they are dimmed again
        // here and relit one by one; heartIcons must hold at least three icons.
        heartIcons[0].color = new Color(1, 1, 1, 0.25f);
        heartIcons[1].color = new Color(1, 1, 1, 0.25f);
        heartIcons[2].color = new Color(1, 1, 1, 0.25f);

        if (noOfHearts >= 3)
        {

            heartAnim.Play("postGameHeart1");
            heartAnim.PlayQueued("postGameHeart2");
            heartAnim.PlayQueued("postGameHeart3");
        }
        else if (noOfHearts >= 2)
        {
            heartAnim.Play("postGameHeart1");
            heartAnim.PlayQueued("postGameHeart2");
        }
        else if (noOfHearts >= 1)
        {
            heartAnim.Play("postGameHeart1");
        }

        // With no hearts there is nothing to animate, so the finish is reported at once:
        // heartsShown is incremented past 0, which meets the >= check and raises the event if a
        // handler is set.
        if (noOfHearts == 0)
        {
            CheckAnimationFinished();
            NGUITools.SetActive(heartIcons[0].gameObject, false);
            NGUITools.SetActive(heartIcons[1].gameObject, false);
            NGUITools.SetActive(heartIcons[2].gameObject, false);
        }
        else
        {
            // heartsShown is reset here so that lighting starts at the first heart.
            heartsShown = 0;
            heartIcons[heartsShown].color = Color.white;
            PlayHeartAudio();
        }
	}

	public void FillWithoutAnimation()
	{
		heartAnim.Stop();

		heartIcons[0].transform.transform.parent.localScale = new Vector3(1,1,1);
        heartIcons[1].transform.transform.parent.localScale = new Vector3(1, 1, 1);
        heartIcons[2].transform.transform.parent.localScale = new Vector3(1, 1, 1);
		
		if (inBrokenHeartMode)
		{
            heartIcons[0].spriteName = "heart_broken";
            heartIcons[0].MakePixelPerfect();
            heartIcons[1].spriteName = "heart_broken";
            heartIcons[1].MakePixelPerfect();
            heartIcons[2].spriteName = "heart_broken";
            heartIcons[2].MakePixelPerfect();
		}

		for (int i = 0; i < 3; ++i)
		{
			if (i < noOfHearts)
			{
				heartIcons[i].color = Color.white;
			}
		}
	}

	public void CheckAnimationFinished()
	{
		// Example with noOfHearts 2: Fill lit icon 0; the first call makes heartsShown 1 and
		// lights icon 1, the second makes it 2 and raises FillAnimationFinished.
		heartsShown++;
		
		if (heartsShown < noOfHearts)
		{
			heartIcons[heartsShown].color = new Color(1, 1, 1, 1);

			PlayHeartAudio();
		}
		else if (heartsShown >= noOfHearts && FillAnimationFinished != null)
		{
			FillAnimationFinished.Invoke();
		}
	}

	#endregion

	#region Private methods

	private void PlayHeartAudio()
	{
		if (inBrokenHeartMode) {
			audio.PlayOneShot(badHeartAudioClip);
		}
		else {
			audio.PlayOneShot(goodHeartAudioClip);
		}
	}

	#endregion
}
