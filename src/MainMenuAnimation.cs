/*
 * Places the menu HUD by sampling each element's intro animation at its first or last frame, or
 * plays those intros live. The kitty button is handled by Top.kittyButton, and PlayAllUI leaves
 * out the mailbox, which MainMenu1 brings in separately.
 */
using UnityEngine;

public class MainMenuAnimation : MonoBehaviour
{
	public GameObject playButtonGO;
	public GameObject shopButtonGO;
	public GameObject nameBadgeGO;
	public GameObject gameLogoGO;
	public GameObject mailboxGO;
	
	public void SetAllOffscreen()
	{
		SetToAnimationStart(playButtonGO, "playButtonIn");
		SetToAnimationStart(shopButtonGO, "shopButtonIn");
		SetToAnimationStart(nameBadgeGO, "nameBadgeIn");
		SetToAnimationStart(gameLogoGO, "gameLogoIn");
		Top.kittyButton.SetOffscreen();
		SetToAnimationStart(mailboxGO, "mailboxIn");
	}
	
	public void SetAllOnscreen()
	{
		SetToAnimationEnd(playButtonGO, "playButtonIn");
		SetToAnimationEnd(shopButtonGO, "shopButtonIn");
		SetToAnimationEnd(nameBadgeGO, "nameBadgeIn");
		SetToAnimationEnd(gameLogoGO, "gameLogoIn");
		Top.kittyButton.SetOnscreen();
		SetToAnimationEnd(mailboxGO, "mailboxIn");
	}
	
	public void PlayAllUI()
	{
		PlayButtonIn();
		ShopButtonIn();
		NameBadgeIn();
		GameLogoIn();
		KittyButtonIn();
	}
	
	public void PlayButtonIn()
	{
		playButtonGO.animation.Play("playButtonIn");
	}
	
	public void ShopButtonIn()
	{
        shopButtonGO.animation.Play("shopButtonIn");
	}
	
	public void NameBadgeIn()
	{
		nameBadgeGO.animation.Play("nameBadgeIn");
	}

	public void GameLogoIn()
	{
		gameLogoGO.animation.Play("gameLogoIn");
	}

	public void KittyButtonIn()
	{
		Top.kittyButton.PlayAnimateIn();
	}
	
	public void MailboxIn()
	{
		mailboxGO.animation.Play("mailboxIn");
	}

	public void PlayButtonPulsate()
	{
		playButtonGO.animation.Play("playButton");
	}
	
	/// <summary>
	/// Play selects the state, Sample applies the pose at time zero at once, and disabling the
	/// state stops it from then running forward. Objects without an Animation component are
	/// skipped.
	/// </summary>
	public void SetToAnimationStart(GameObject go, string animationName)
	{
		if (go.animation != null)
		{
			go.animation.Play(animationName);
			AnimationState state = go.animation[animationName];
			state.time = 0f;
			go.animation.Sample();
			state.enabled = false;
		}
	}
	
	/// <summary>
	/// The same as SetToAnimationStart, but it samples at the clip's length, leaving the element in
	/// its final position.
	/// </summary>
	public void SetToAnimationEnd(GameObject go, string animationName)
	{
		if (go.animation != null)
		{
			go.animation.Play(animationName);
			AnimationState state = go.animation[animationName];
			state.time = state.clip.length;
			go.animation.Sample();
			state.enabled = false;
		}
	}
}
