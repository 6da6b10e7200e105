/*
 * Plays the badge, XP and reputation clips on this object's Animation on behalf of
 * LetterSubscreen, and forwards each completion call back to it. These methods only relay, and the
 * order of the sequence is kept in LetterSubscreen.
 */
using UnityEngine;

public class LetterSubscreenAnimation : MonoBehaviour
{
	public LetterSubscreen letterScreen;
	public GameObject repXPOverlay;

	public void ShowRepXPOverlay()
	{
		NGUITools.SetActive(repXPOverlay, true);
		animation.Play ("letterAnimateInBadge");
	}

	public void AnimateBadgeOut()
	{
		animation.Play("letterAnimateOutBadge");
	}

	public void BadgeAnimateInComplete()
	{
		letterScreen.BadgeAnimateInComplete();
	}

	public void BadgeAnimateOutComplete()
	{
		letterScreen.BadgeAnimateOutComplete();
	}

	public void PlayXPAnimation()
	{
		animation.Play("letterAnimateXP");
	}

	public void XPAnimationFinished()
	{
		letterScreen.XPAnimationFinished();
	}

	public void PlayRepAnimation()
	{
		animation.Play("letterAnimateRep");
	}

	public void RepAnimationFinished()
	{
		letterScreen.RepAnimationFinished();
	}
}
