/*
 * Plays the gift-box reveal inside a letter. Populate first hides every part and rewinds the
 * tweens, then stores the gift id and starts DoAnimation. DoAnimation is a timed sequence: the
 * closed box, the header, the opened box with its decoration, then the gift image and name, each
 * step with a sound from letterSubscreen.giftAudioClip. Close does nothing until EnableClose runs
 * at the end of the sequence. After that it hides this screen and asks letterSubscreen to show its
 * own close button.
 */
#region Using Directives

using UnityEngine;
using System.Collections;

#endregion //Using Directives

public class GiftLetterSubscreen : MonoBehaviour
{
	public LetterSubscreen letterSubscreen;

	public GameObject closedBoxObject;
	public GameObject openBoxObject;
	public GameObject tapObject;

	public TweenAlpha backgroundGlowTweenAlpha;
	public TweenScale decorationTweenScale;
	public TweenPosition giftImageTweenPosition;

	public UIGiftImageController giftImageController;
	public UILabel giftHeaderLabel;
	public UILabel giftNameLabel;
	
	private int giftID;
	private bool canClose;

	public void Populate(int giftNumber)
	{
		// Reset must come before the coroutine starts so each gift replays from hidden, rewound
		// parts with close turned off.
		Reset();
		NGUITools.SetActive(gameObject, true);
		giftID = giftNumber;
		StartCoroutine(DoAnimation());
	}

	public void Close()
	{
		if (canClose)
		{
			NGUITools.SetActive(gameObject, false);
			letterSubscreen.ShowCloseButton();
		}
	}

	private void RevealGift()
	{
        // gift_information rows are one ahead of giftID: gift 0 reads row 1, where column 4 holds
        // the sprite, 2 the name and 5 the rotation.
        int giftNumber = giftID + 1;
        giftImageController.giftSprite.spriteName = ConversationData.gift_information[giftNumber][4];   //Sprite name is in the 4th column
        giftImageController.ForceUpdate();

		float rotationValue = 0f;
		// Column 5 is read as degrees about z. A value that does not parse resets the rotation to
		// 0, so no tilt carries over from an earlier gift.
		if (float.TryParse(ConversationData.gift_information[giftNumber][5], out rotationValue))
		{
			// Rotate the gift by its specified [5]Rotation amount
			giftImageController.transform.rotation = Quaternion.Euler(0f, 0f, rotationValue);
		}
		else
		{
			giftImageController.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}

		giftNameLabel.text = ConversationData.gift_information[giftNumber][2];  //Gift name is stored in the 2nd column

		NGUITools.SetActive(giftImageController.gameObject, true);
		giftImageTweenPosition.PlayForward();
	}

	/// <summary>
	/// The waits add up to 0.3 + 1.5 + 0.5 + 1.0 + 1.25 = 4.55 seconds before a tap can close the
	/// screen. giftAudioClip needs entries 0 to 2.
	/// </summary>
	private IEnumerator DoAnimation()
	{
		NGUITools.SetActive(closedBoxObject, true);
		closedBoxObject.animation.Play("generalBounceIn");
		NGUITools.SetActive(backgroundGlowTweenAlpha.gameObject, true);
		backgroundGlowTweenAlpha.PlayForward();
		letterSubscreen.audio.PlayOneShot(letterSubscreen.giftAudioClip[1]);
		yield return new WaitForSeconds(0.3f);

		NGUITools.SetActive(giftHeaderLabel.gameObject, true);
		giftHeaderLabel.animation.Play("generalBounceIn");
		letterSubscreen.audio.PlayOneShot(letterSubscreen.giftAudioClip[0]);
		yield return new WaitForSeconds(1.5f);

		NGUITools.SetActive(closedBoxObject, false);
		NGUITools.SetActive(openBoxObject, true);
		NGUITools.SetActive(decorationTweenScale.gameObject, true);
		decorationTweenScale.PlayForward();
		yield return new WaitForSeconds(0.5f);

		RevealGift();
		letterSubscreen.audio.PlayOneShot(letterSubscreen.giftAudioClip[2]);
		yield return new WaitForSeconds(1.0f);

		NGUITools.SetActive(giftNameLabel.gameObject, true);
		giftNameLabel.animation.Play("generalBounceIn");
		letterSubscreen.audio.PlayOneShot(letterSubscreen.giftAudioClip[1]);
		yield return new WaitForSeconds(1.25f);

		EnableClose();
	}
	
	private void EnableClose()
	{
		NGUITools.SetActive(tapObject, true);
		canClose = true;
	}

	private void Reset()
	{
		NGUITools.SetActive(closedBoxObject, false);
		NGUITools.SetActive(openBoxObject, false);
		NGUITools.SetActive(decorationTweenScale.gameObject, false);
		NGUITools.SetActive(giftImageController.gameObject, false);
		NGUITools.SetActive(giftHeaderLabel.gameObject, false);
		NGUITools.SetActive(giftNameLabel.gameObject, false);
		NGUITools.SetActive(backgroundGlowTweenAlpha.gameObject, false);
		NGUITools.SetActive(tapObject, false);

		backgroundGlowTweenAlpha.ResetToBeginning();
		decorationTweenScale.ResetToBeginning();
		giftImageTweenPosition.ResetToBeginning();

		// Cleared so taps made while a new reveal is replaying are ignored.
		canClose = false;
	}
}
