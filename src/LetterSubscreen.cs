/*
 * Displays one opened letter and stages what follows its text when the letter is unread.
 * SetupUnreadLetter types the text out and, for couple letters, adds the XP and reputation to
 * Player at once. OnTypewriterFinished then does one of three things: it stamps the grade and
 * waits for a tap, it starts a coin reward for Facebook letters, or it reveals the close button.
 * The XP and reputation display is a chain of calls bounced through LetterSubscreenAnimation, the
 * name badge and the public completion methods here. The chain ends in BadgeAnimateOutComplete,
 * which awards any gift through MailSubscreen. SetText is the read-letter path: it shows the full
 * text and starts no sequence.
 */
using UnityEngine;
using System.Collections;
using TypeOfLetter = LetterInformationBase.TypeOfLetter;

public class LetterSubscreen : MonoBehaviour
{
	public MailSubscreen mailSubscreen;
	public GiftLetterSubscreen giftSubscreen;
	public LetterSubscreenAnimation letterAnimation;
	public UILabel mainTextLabel;
	public GameObject closeButton;
	public GameObject[] letterDecorationObjects;
	public LetterPhoto letterPhoto;
	public DreamDate dreamDate;
	public GameObject kittyHead;
	public GameObject stampObject;
	public UILabel stampLabel;
	public UISprite stampSprite;
	public TweenAlpha stampTweenAlpha;
	public GameObject repXPOverlay;
	public GameObject tapIcon;
	public GameObject fullscreenColliderObject;

	public NameBadge nameBadge;
	public UILabel xpLevelLabel;
	public UILabel reputationLabel;
	public UILabel repXPInfoLabel;
	public TweenAlpha xpTweenAlpha;
	public TweenAlpha reputationTweenAlpha;

	public GameObject coinRewardObject;

	public AudioClip resultItem1AudioClip;
	public AudioClip resultItem2AudioClip;
	public AudioClip levelUpAudioClip;
	public AudioClip levelDownAudioClip;
	public AudioClip[] giftAudioClip;

	public int coins = 0;
	public AudioSource textAppearingAudioSource;
	public AudioClip gradeStampAudio;
	public AudioClip textAppearingAudio;
	
	/// <summary>
	/// Gift to award after the badge animates out, where -1 means none; MailSubscreen sets it from
	/// each couple letter it opens.
	/// </summary>
	public int giftID = -1;

	/// <summary>
	/// Rewards of the latest unread letter, kept for the animation chain; xp above zero decides
	/// whether the XP step runs before the reputation step.
	/// </summary>
	private uint xp = 30;
	private int reputation = 5;
	/// <summary>
	/// Holds Player.reputationLevel as it was before this letter's rewards were applied;
	/// OnReputationChanged compares it with the new level to choose up or down.
	/// </summary>
	private int previousPlayerLevel = 1;

	/// <summary>
	/// Non-null from SetupUnreadLetter until SkipTypewriter or SetText clears it; while it is
	/// non-null, a fullscreen tap skips the typing.
	/// </summary>
	private TypewriterEffect typewriterEffect;
	private LetterSubscreenCoinOverlay coinOverlay;

	/// <summary>
	/// Armed 0.7 s after the stamp lands and consumed by the first tap that opens the overlay.
	/// </summary>
	private bool canTapToShowRepXP = false;
	/// <summary>
	/// Marks a typewriter paused at setup because a kitty message was open.
	/// </summary>
	private bool typewriterStartedPaused = false;

	/// <summary>
	/// Set by MailSubscreen before SetupUnreadLetter or SetText is called, because both branch on
	/// it.
	/// </summary>
	public TypeOfLetter typeOfLetter;
	
	// Use this for initialization
	void Start()
	{
		// EnableCoinOverlay relies on this component being on the same GameObject.
		coinOverlay = GetComponent<LetterSubscreenCoinOverlay>();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Polls every frame, so a paused typewriter and its looping sound start as soon as the
		// kitty message closes.
		if(typewriterStartedPaused && !Top.IsKittyMessageOpen())
		{
			typewriterEffect.Resume();
			typewriterStartedPaused = false;
			textAppearingAudioSource.loop = true;
			textAppearingAudioSource.clip = textAppearingAudio;
			textAppearingAudioSource.Play();
		}
	}
	
	public void SetupUnreadLetter(string text, uint xp, int reputation)
	{
		Opened ();

		// A letter opened earlier may still own a typewriter on the label; removing it leaves only
		// the new one.
		if(typewriterEffect != null)
		{
			Destroy(typewriterEffect);
			typewriterEffect = null;
		}


		this.xp = xp;
		this.reputation = reputation;

		// The full text is in the label when the typewriter is added and set up, and the label is
		// emptied only further down, after Setup.
		mainTextLabel.UnlockScale();
		mainTextLabel.text = text;
		mainTextLabel.LockScale();

		typewriterEffect = mainTextLabel.gameObject.AddComponent<TypewriterEffect>();
		typewriterEffect.Setup ();
		typewriterEffect.Finished = OnTypewriterFinished;
		typewriterEffect.charsPerSecond = 60;

		// Opening a letter while a kitty message is showing starts the typewriter paused and
		// silent; Update takes over from there.
		if(Top.IsKittyMessageOpen())
		{
			typewriterEffect.Pause();
			typewriterStartedPaused = true;
		}
		else
		{
			textAppearingAudioSource.loop = true;
			textAppearingAudioSource.clip = textAppearingAudio;
			textAppearingAudioSource.Play();
		}

		mainTextLabel.text = string.Empty;

		NGUITools.SetActive(stampObject, false);
		NGUITools.SetActive(closeButton, false);
		NGUITools.SetActive(tapIcon, false);
		NGUITools.SetActive(fullscreenColliderObject, true);

		if(typeOfLetter == TypeOfLetter.CoupleLetter)
		{
			NGUITools.SetActive(kittyHead, false);
			dreamDate.Hide ();
			nameBadge.Populate();
			// Captured before UpdateLevelAndReputation runs, so the later comparison sees the old
			// level against the new one; the rewards reach Player on the first open, before any
			// animation shows them.
			previousPlayerLevel = Player.reputationLevel;

			Player.xpTotal += xp;
			Player.reputationTotal += reputation;

			Player.UpdateLevelAndReputation();

			// Stats take magnitudes, so a reputation of -3 records 3 under Reputation Down, and
			// zero records nothing.
			if(reputation < 0)
			{
				Top.Stats.UpdateStat("Reputation Down", (float)Mathf.Abs (reputation));
			}
			else if(reputation > 0)
			{
				Top.Stats.UpdateStat("Reputation Up", (float)reputation);
			}

			xpLevelLabel.text = xp.ToString();
			reputationLabel.text = reputation.ToString();

			// Zero counts as a gain and shows in green.
			if(reputation >= 0)
			{
				reputationLabel.color = Color.green;
			}
			else
			{
				reputationLabel.color = Color.red;
			}

			// Restarts the stamp fade so that each unread couple letter plays it from the
			// beginning.
			stampTweenAlpha.ResetToBeginning();
			stampTweenAlpha.enabled = true;
		}
		else if(typeOfLetter ==  TypeOfLetter.AvatarLetter)
		{
			NGUITools.SetActive (kittyHead, false);
			letterPhoto.Hide ();
		}
		else
		{
			NGUITools.SetActive (kittyHead, true);
			letterPhoto.Hide ();
			dreamDate.Hide ();
		}
	}
	
	/// <summary>
	/// Drops any typewriter and its sound, shows the whole text, turns the fullscreen collider off
	/// and shows the close button, so neither the stamp tap nor the reward chain ever starts.
	/// </summary>
	public void SetText(string text)
	{
		Opened ();

		if(typewriterEffect != null)
		{
			Destroy(typewriterEffect);
			typewriterEffect = null;
		}

		textAppearingAudioSource.Stop();
		typewriterStartedPaused = false;

		mainTextLabel.text = text;
		if(typeOfLetter == TypeOfLetter.CoupleLetter)
		{
			NGUITools.SetActive (stampObject, true);
			NGUITools.SetActive (kittyHead, false);
			dreamDate.Hide ();
		}
		else if(typeOfLetter ==  TypeOfLetter.AvatarLetter)
		{
			NGUITools.SetActive(stampObject, false);
			NGUITools.SetActive (kittyHead, false);
			letterPhoto.Hide ();
		}
		else
		{
			NGUITools.SetActive(stampObject, false);
			letterPhoto.Hide();
			NGUITools.SetActive(kittyHead, true);
			dreamDate.Hide ();
		}

		NGUITools.SetActive(closeButton, true);
		NGUITools.SetActive(fullscreenColliderObject, false);
		NGUITools.SetActive(tapIcon, false);

		stampTweenAlpha.enabled = false;
	}
	
	/// <summary>
	/// Hides every object first. A level of -1 leaves them all hidden; a level from 1 to Length - 1
	/// shows that object; any other value, including 0, shows object 0. For example, with three
	/// objects, 2 shows the third and 7 shows the first.
	/// </summary>
	public void SetLetterDecorationLevel(int level)
	{
		if (letterDecorationObjects != null)
		{
			for (int i = 0; i < letterDecorationObjects.Length; i++)
			{
				NGUITools.SetActive(letterDecorationObjects[i], false);
			}
	
			if (level != -1)
			{
				if (level > 0 && level < letterDecorationObjects.Length)
				{
					NGUITools.SetActive(letterDecorationObjects[level], true);
				}
				else
				{
					NGUITools.SetActive(letterDecorationObjects[0], true);
				}
			}
		}
	}
	
	/// <summary>
	/// Each distinct grade string is recorded as its own Letter Grade stat; goodColor tints both
	/// the label and the sprite.
	/// </summary>
	public void SetStampGrade(string grade, bool goodColor)
	{
		stampLabel.text = grade;
		Top.Stats.UpdateStat("Letter Grade " + grade);

		if (goodColor)
		{
			stampLabel.color = Color.green;
			stampSprite.color = Color.green;
		}
		else
		{
			stampLabel.color = Color.red;
			stampSprite.color = Color.red;
		}
	}


	/// <summary>
	/// While a typewriter reference is held, a tap only skips the typing. Once the reference is
	/// cleared, a tap opens the XP and reputation overlay, but only if EnableTapToRepXP has armed
	/// it; the flag is then cleared, so later taps do nothing.
	/// </summary>
	public void FullscreenColliderPressed()
	{
		if(typewriterEffect != null)
		{
			SkipTypewriter();
		}
		else if(canTapToShowRepXP)
		{
			NGUITools.SetActive(tapIcon, false);
			ShowRepXPOverlay ();
			canTapToShowRepXP = false;
		}
	}

	private void Opened()
	{
		// Hides any coin reward left over from the previous letter.
		NGUITools.SetActiveSelf(coinRewardObject, false);
	}


	void SkipTypewriter()
	{
		if(typewriterEffect != null)
		{
			typewriterEffect.ForceEnd ();
			// Clearing the reference is what lets the next fullscreen tap reach the overlay
			// branch.
			typewriterEffect = null;
			typewriterStartedPaused = false;
		}
	}
	
	void SetCharacter(CharacterBody characterBody, Character character)
	{
		characterBody.character = character;
		characterBody.GenerateCharacter();
	}
	
	/// <summary>
	/// Reached through the typewriter's Finished callback, which is detached first. Couple letters
	/// stamp the grade and arm the tap after a delay. Facebook letters with more than zero coins
	/// get the coin overlay after 0.5 s. Every other case shows the close button.
	/// </summary>
	void OnTypewriterFinished()
	{
		typewriterEffect.Finished = null;
		textAppearingAudioSource.Stop();

		if(typeOfLetter == TypeOfLetter.CoupleLetter)
		{
			NGUITools.SetActive(stampObject, true);
			stampObject.animation.Play("letterStamp");
			textAppearingAudioSource.PlayOneShot(gradeStampAudio);
			StartCoroutine (EnableTapToRepXP());
		}
		else if(typeOfLetter == TypeOfLetter.FacebookLetter)
		{
			if(coins > 0)
			{
				StartCoroutine (EnableCoinOverlay());
			}
			else
			{
				ShowCloseButton();
			}
		}
		else
		{
			ShowCloseButton();
		}
	}

	private IEnumerator EnableCoinOverlay()
	{
		yield return new WaitForSeconds(0.5f);

		NGUITools.SetActiveSelf(coinRewardObject, true);
		// The coins are the amount MailSubscreen set for an unread Facebook letter; the overlay's
		// own calls later credit them and show the close button.
		coinOverlay.Populate(coins);
	}

	private IEnumerator EnableTapToRepXP()
	{
		yield return new WaitForSeconds(0.7f);

		NGUITools.SetActive(tapIcon, true);
		canTapToShowRepXP = true;
	}

	private void ShowRepXPOverlay()
	{
		letterAnimation.ShowRepXPOverlay ();
	}

	/// <summary>
	/// Runs once the badge has animated in: a letter with xp above zero runs XP and then
	/// reputation, otherwise reputation alone.
	/// </summary>
	public void BadgeAnimateInComplete()
	{
		if(xp > 0)
		{
			AnimateXPIn();
		}
		else
		{
			AnimateRepIn();
		}
	}

	/// <summary>
	/// Last step of the chain: with a giftID of 0 or more, the gift subscreen takes over and
	/// MailSubscreen records the gift; otherwise the close button appears.
	/// </summary>
	public void BadgeAnimateOutComplete()
	{
		NGUITools.SetActive(repXPOverlay, false);

		if(giftID > -1)
		{
			giftSubscreen.Populate(giftID);
			mailSubscreen.GiftAwarded(giftID);
		}
		else
		{
			ShowCloseButton ();
		}
	}

	public void ShowCloseButton()
	{
		NGUITools.SetActive(fullscreenColliderObject, false);
		NGUITools.SetActive (closeButton.gameObject, true);
	}

	#region XP & Reputation animations

	void AnimateXPIn()
	{
		// Position, scale and tween are reset each time, so every run starts from the same state.
		NGUITools.SetActive (xpTweenAlpha.gameObject, true);
		xpTweenAlpha.transform.localPosition = new Vector3(0,80,0);
		xpTweenAlpha.transform.localScale = Vector3.one;

		xpTweenAlpha.ResetToBeginning();
		xpTweenAlpha.PlayForward();
	}

	/// <summary>
	/// The XP step fades in, waits 0.75 s, plays the XP clip and hands off to the name badge, whose
	/// ScoreAnimationFinished leads to AnimateXPOut and then the reputation step.
	/// </summary>
	public void XPFadeComplete()
	{
		StartCoroutine(XPFadeCompleteCoroutine());
	}
	
	private IEnumerator XPFadeCompleteCoroutine()
	{
		yield return new WaitForSeconds(0.75f);

		letterAnimation.PlayXPAnimation ();
	}

	public void XPAnimationFinished()
	{
		nameBadge.FillScores(false,true);
		// With these hooks, a level change pauses for the info text, and the end of scoring moves
		// on to reputation.
		nameBadge.LevelChanged = OnLevelChanged;
		nameBadge.ScoreAnimationFinished = AnimateXPOut;

		NGUITools.SetActive (xpTweenAlpha.gameObject, false);
	}
	
	private void OnLevelChanged()
	{
		NGUITools.SetActive(repXPInfoLabel.gameObject, true);
		FadeOutWidget fadeOutWidget = repXPInfoLabel.GetComponent<FadeOutWidget>();
		fadeOutWidget.gameObject.GetComponentInChildren<UILabel>().text = (string)ConversationData.englishText["#analysisscreen07"];
		// When the info text fades out, the badge resumes its score animation.
		fadeOutWidget.FadeOutFinished = nameBadge.ResumeAnimation;
		
		fadeOutWidget.animation.Play("letterAnimateInfoText");
	}

	void AnimateXPOut()
	{
		StartCoroutine(XPHoldAndAnimateOut ());
	}

	private IEnumerator XPHoldAndAnimateOut()
	{
		yield return new WaitForSeconds (0.35f);

		AnimateRepIn ();
	}

	public void AnimateRepIn()
	{
		NGUITools.SetActive (reputationTweenAlpha.gameObject, true);
		reputationTweenAlpha.transform.localPosition = new Vector3(0,80,0);
		reputationTweenAlpha.transform.localScale = Vector3.one;
		
		reputationTweenAlpha.ResetToBeginning();
		reputationTweenAlpha.PlayForward();

		audio.PlayOneShot(resultItem1AudioClip);
	}
	
	public void RepFadeComplete()
	{
		StartCoroutine(RepFadeCompleteCoroutine());
	}
	
	/// <summary>
	/// The sound is scheduled 0.4 s ahead, so it lands after the reputation clip has begun.
	/// </summary>
	private IEnumerator RepFadeCompleteCoroutine()
	{
		yield return new WaitForSeconds(0.75f);

		audio.clip = resultItem2AudioClip;
		audio.loop = false;
		audio.PlayDelayed(0.4f);

		letterAnimation.PlayRepAnimation ();
	}

	/// <summary>
	/// Two routes lead to AnimateRepOut: the badge finishing its meter, or the info text fading out
	/// when the reputation level changed.
	/// </summary>
	public void RepAnimationFinished()
	{
		nameBadge.FillRepMeter(true);
		nameBadge.ReputationAnimationFinished = AnimateRepOut;

		nameBadge.ReputationChanged = OnReputationChanged;
		
		NGUITools.SetActive (reputationTweenAlpha.gameObject, false);
	}

	/// <summary>
	/// Label text and sound follow how Player.reputationLevel moved from the captured value; equal
	/// levels set no text and play no sound. Both badge callbacks are cleared, leaving the fade-out
	/// as the route to AnimateRepOut.
	/// </summary>
	private void OnReputationChanged()
	{
		NGUITools.SetActive(repXPInfoLabel.gameObject, true);
		FadeOutWidget fadeOutWidget = repXPInfoLabel.GetComponent<FadeOutWidget>();
		fadeOutWidget.FadeOutFinished = AnimateRepOut;

		fadeOutWidget.animation.Play("letterAnimateInfoText");

		if(previousPlayerLevel < Player.reputationLevel)
		{
			repXPInfoLabel.text = "Reputation Up";
			repXPInfoLabel.color = Color.green;
			audio.PlayOneShot(levelUpAudioClip);
		}
		else if(previousPlayerLevel > Player.reputationLevel)
		{
			repXPInfoLabel.text = "Reputation Down";
			repXPInfoLabel.color = Color.red;
			audio.PlayOneShot(levelDownAudioClip);
		}

		Top.Stats.UpdateStat("Reputation", (float)reputation);

		nameBadge.ReputationAnimationFinished = null;
		nameBadge.ReputationChanged = null;
	}

	void AnimateRepOut()
	{
		StartCoroutine(RepHoldAndAnimateOut ());
	}

	/// <summary>
	/// Hides the reputation widgets at once, then waits 0.2 s before the badge animates out.
	/// </summary>
	private IEnumerator RepHoldAndAnimateOut()
	{
		NGUITools.SetActive (reputationTweenAlpha.gameObject, false);
		NGUITools.SetActive (repXPInfoLabel.gameObject, false);
		yield return new WaitForSeconds (0.2f);

		letterAnimation.AnimateBadgeOut ();
	}

	#endregion
}
