/*
 * Drives five personality trait icons, indexed 0 to 4: active/relaxed, control/free,
 * introvert/extrovert, oldschool/experimental and romantic/spicy. Fill picks each icon's sprite in
 * three steps. It shows a lock until conversation 8 to 12 (one per index) is unlocked, then a
 * question mark until that trait is revealed on the character, then the trait itself; forceShow
 * skips both gates. Reveal marks a trait as revealed, refills the icons and plays a pulse with a
 * happy or angry particle, depending on whether Top.client and Top.candidate share the trait.
 * ComparePersonality shows green or red backings behind the icons. Enter and Exit slide the panel
 * in and out, and Exit deactivates the object only after its clip ends.
 */
using System;
using System.Collections;
using UnityEngine;

public class PersonalityIcons : MonoBehaviour
{
	/// <summary>
	/// Indexed like personalityIcons, one tween per trait slot.
	/// </summary>
	public TweenScale[] tweenScales;
	public UISprite[] personalityIcons;
	public UISprite[] personalityBackings;
	public UIParticles revealEffect;
	public Animation anim;
	/// <summary>
	/// When true, Fill ignores both the unlock check and the revealed flags and shows every trait.
	/// </summary>
	public bool forceShow;

	public void Enter()
	{
		NGUITools.SetActive(gameObject, true);
		anim.Play("SlideIn");
	}

	public void Exit()
	{
		anim.Play("SlideOut");
		// Deactivating is delayed by the clip's own length so the slide-out can finish before the
		// object disappears.
		StartCoroutine(TurnOff(anim["SlideOut"].length));
	}

	IEnumerator TurnOff(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Pulses are reset before the object is deactivated, so icons do not reappear mid-pulse on
		// the next Enter.
		StopPulse();
		NGUITools.SetActive(gameObject, false);
	}

	public void Reveal(Character character, int category)
	{
		// category is 1-based and must be between 1 and 5; for example, category 1 reveals index
		// 0, the active/relaxed trait.
		int index = category - 1;
		// A trait that is already revealed does nothing, so the animation plays only once per
		// trait.
		if (!character.personalityRevealed[index])
		{
			UISprite iconRevealed = null;
			// The flag is set before Fill so the icon switches from the question mark to the
			// trait. An icon whose conversation is still locked stays locked.
			character.personalityRevealed[index] = true;
			iconRevealed = personalityIcons[index];

			Fill(character);

			if (iconRevealed != null)
			{
				bool isMatch = false;
				switch (index)
				{
				// The match is always judged between Top.client and Top.candidate, whichever
				// character was passed in.
				case 0: isMatch = Top.client.pActive == Top.candidate.pActive;
					break;
				case 1: isMatch = Top.client.pControl == Top.candidate.pControl;
					break;
				case 2: isMatch = Top.client.pIntro == Top.candidate.pIntro;
					break;
				case 3: isMatch = Top.client.pOld == Top.candidate.pOld;
					break;
				case 4: isMatch = Top.client.pRom == Top.candidate.pRom;
					break;
				}
				PlayRevealAnimation(iconRevealed, isMatch);
			}
		}
	}

	public void Fill(Character character)
	{
		// Each branch tests locked first, then unrevealed, then the trait value. Icon n is gated
		// by conversation 8 + n.
		if (!Progression.conversationsUnlocked.Contains(8) && !forceShow)
		{
			personalityIcons[0].spriteName = "locked_icon";
		}
		else if (!character.personalityRevealed[0] && !forceShow)
		{
			personalityIcons[0].spriteName = "Question";
		}
		else
		{
			if (character.pActive)
			{
				personalityIcons[0].spriteName = "active";
			}
			else
			{
				personalityIcons[0].spriteName = "relaxed";
			}
		}

		if (!Progression.conversationsUnlocked.Contains(9) && !forceShow)
		{
			personalityIcons[1].spriteName = "locked_icon";
		}
		else if (!character.personalityRevealed[1] && !forceShow)
		{
			personalityIcons[1].spriteName = "Question";
		}
		else
		{
			if (character.pControl)
			{
				personalityIcons[1].spriteName = "control";
			}
			else
			{
				personalityIcons[1].spriteName = "free";
			}
		}

		if (!Progression.conversationsUnlocked.Contains(10) && !forceShow)
		{
			personalityIcons[2].spriteName = "locked_icon";
		}
		else if (!character.personalityRevealed[2] && !forceShow)
		{
			personalityIcons[2].spriteName = "Question";
		}
		else
		{
			if (character.pIntro)
			{
				personalityIcons[2].spriteName = "introvert";
			}
			else
			{
				personalityIcons[2].spriteName = "extrovert";
			}
		}

		if (!Progression.conversationsUnlocked.Contains(11) && !forceShow)
		{
			personalityIcons[3].spriteName = "locked_icon";
		}
		else if (!character.personalityRevealed[3] && !forceShow)
		{
			personalityIcons[3].spriteName = "Question";
		}
		else
		{
			if (character.pOld)
			{
				personalityIcons[3].spriteName = "oldschool";
			}
			else
			{
				personalityIcons[3].spriteName = "experimental";
			}
		}

		if (!Progression.conversationsUnlocked.Contains(12) && !forceShow)
		{
			personalityIcons[4].spriteName = "locked_icon";
		}
		else if (!character.personalityRevealed[4] && !forceShow)
		{
			personalityIcons[4].spriteName = "Question";
		}
		else
		{
			if (character.pRom)
			{
				personalityIcons[4].spriteName = "romantic";
			}
			else
			{
				personalityIcons[4].spriteName = "spicy";
			}
		}

		// Each icon is resized to its new sprite's native size after its sprite name changes.
		personalityIcons[0].MakePixelPerfect();
		personalityIcons[1].MakePixelPerfect();
		personalityIcons[2].MakePixelPerfect();
		personalityIcons[3].MakePixelPerfect();
		personalityIcons[4].MakePixelPerfect();

		// Only icons left on the lock sprite are set to 0.8 scale; icons in other states keep
		// their current transform scale.
		for (int i = 0; i < 5; i++)
		{
			if (personalityIcons[i].spriteName == "locked_icon")
			{
				personalityIcons[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
		}
	}

	/// <summary>
	/// -1 shows all five backings, revealed or not. An index from 0 to 4 shows only that backing,
	/// and only if the candidate has that trait revealed; every other backing is hidden. For
	/// example, ComparePersonality(2) with trait 2 unrevealed hides all five. Green means the
	/// client and candidate share the trait; red means they differ.
	/// </summary>
	public void ComparePersonality(int indexToCompare)
	{
		if ((Top.candidate.personalityRevealed[0] && indexToCompare == 0) || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[0].gameObject, true);
			if (Top.client.pActive == Top.candidate.pActive)
			{
				personalityBackings[0].color = Color.green;
			}
			else
			{
				personalityBackings[0].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[0].gameObject, false);
		}

		if ((Top.candidate.personalityRevealed[1] && indexToCompare == 1) || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[1].gameObject, true);
			if (Top.client.pControl == Top.candidate.pControl)
			{
				personalityBackings[1].color = Color.green;
			}
			else
			{
				personalityBackings[1].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[1].gameObject, false);
		}


		if ((Top.candidate.personalityRevealed[2] && indexToCompare == 2) || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[2].gameObject, true);
			if (Top.client.pIntro == Top.candidate.pIntro)
			{
				personalityBackings[2].color = Color.green;
			}
			else
			{
				personalityBackings[2].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[2].gameObject, false);
		}


		if ((Top.candidate.personalityRevealed[3] && indexToCompare == 3) || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[3].gameObject, true);
			if (Top.client.pOld == Top.candidate.pOld)
			{
				personalityBackings[3].color = Color.green;
			}
			else
			{
				personalityBackings[3].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[3].gameObject, false);
		}

		if ((Top.candidate.personalityRevealed[4] && indexToCompare == 4) || indexToCompare == -1)
		{
			NGUITools.SetActive(personalityBackings[4].gameObject, true);
			if (Top.client.pRom == Top.candidate.pRom)
			{
				personalityBackings[4].color = Color.green;
			}
			else
			{
				personalityBackings[4].color = Color.red;
			}
		}
		else
		{
			NGUITools.SetActive(personalityBackings[4].gameObject, false);
		}

	}

	public void TurnOffBackings()
	{
		for (int i = 0; i < personalityBackings.Length; i++)
		{
			NGUITools.SetActive(personalityBackings[i].gameObject, false);
		}
	}

	/// <summary>
	/// Restarts the chosen tween from its first frame, even if it is already playing.
	/// </summary>
	public void PulseIcon(int iconIndex)
	{
		if (tweenScales != null)
		{
			tweenScales[iconIndex].ResetToBeginning();
			tweenScales[iconIndex].PlayForward();
		}
	}

	/// <summary>
	/// Enabled tweens are first sampled at time 0 to snap back to their starting scale, then every
	/// tween is disabled.
	/// </summary>
	public void StopPulse()
	{
		if (tweenScales != null)
		{
			for (int i = 0; i < tweenScales.Length; i++)
			{
				if (tweenScales[i].enabled)
				{
					tweenScales [i].Sample (0f, false);
				}
				tweenScales [i].enabled = false;
			}
		}
	}

	/// <summary>
	/// Icons without a TweenScale get no animation and no particle effect.
	/// </summary>
	private void PlayRevealAnimation(UISprite personalityIcon, bool personalityMatch)
	{
		TweenScale tweenScale = personalityIcon.GetComponent<TweenScale>();

		if (tweenScale != null)
		{
			StartCoroutine(RevealAnimationCoroutine(personalityIcon, tweenScale, personalityMatch));
		}
	}

	private IEnumerator RevealAnimationCoroutine(UISprite personalityIcon, TweenScale tweenScale, bool personalityMatch)
	{
		// The icon is raised two depth levels so it draws over its neighbours while enlarged; its
		// original depth is restored at the end.
		int originalSpriteDepth = personalityIcon.depth;
		personalityIcon.depth = originalSpriteDepth + 2;

		tweenScale.PlayForward();
		// Resetting and then playing forward makes the tween start from its first frame, even if
		// it was partway through.
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();

		if (revealEffect != null)
		{
			if (personalityMatch)
			{
				revealEffect.ChangeSprite("happy_1");
			}
			else
			{
				revealEffect.ChangeSprite("angry_1");
			}

			// The single shared effect is re-parented under the icon's parent and centred there,
			// so a newer reveal moves it away from an older one.
			revealEffect.transform.parent = tweenScale.transform.parent;
			revealEffect.transform.localPosition = Vector3.zero;
			revealEffect.Play();
		}

		// The icon holds full scale 0.5 s past the tween, then shrinks back. For example, with a
		// 0.3 s duration it starts reversing at 0.8 s and its depth is restored at 1.1 s.
		yield return new WaitForSeconds(tweenScale.duration + 0.5f);

		tweenScale.PlayReverse();

		yield return new WaitForSeconds(tweenScale.duration);

		personalityIcon.depth = originalSpriteDepth;
	}
}
