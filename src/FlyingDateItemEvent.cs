using System;
using System.Collections;
using UnityEngine;

// Token: 0x02000184 RID: 388
public class FlyingDateItemEvent : MonoBehaviour
{
	// Token: 0x06000A4A RID: 2634 RVA: 0x000737B4 File Offset: 0x000719B4
	public void Populate()
	{
		// Chooses a coin (0) or a cherub (1). Each can spawn at most once per event object,
		// because the counters below are never reset.
		NGUITools.SetActive(base.gameObject, true);
		int num = 0;
		if (!this.CanSpawnCherub())
		{
			// The cherub has already been used, so a coin is forced. If both are used, a coin is
			// still shown; callers should check CanSpawn first.
			num = 0;
		}
		else if (!this.CanSpawnCoin())
		{
			num = 1;
		}
		else
		{
			// The int overload of Random.Range excludes the upper bound, so this gives 0 or 1 with
			// equal odds.
			num = UnityEngine.Random.Range(0, 2);
		}
		if (num == 0)
		{
			NGUITools.SetActiveSelf(this.flyingDateItemCherub.gameObject, false);
			NGUITools.SetActiveSelf(this.flyingDateItemCoin.gameObject, true);
			this.flyingDateItemCoin.Populate();
			this.numberOfCoins++;
		}
		else
		{
			NGUITools.SetActiveSelf(this.flyingDateItemCherub.gameObject, true);
			NGUITools.SetActiveSelf(this.flyingDateItemCoin.gameObject, false);
			this.flyingDateItemCherub.Populate();
			this.numberOfCherubs++;
			string[] rowFromID = ConversationData.GetRowFromID("#date_score_flyby_cherub", ConversationData.date_event_scoring);
			if (rowFromID != null)
			{
				// Same difficulty column rule as the coin: difficulty 1 reads column 1. If the row
				// is missing, the last value stays.
				this.cherubScoreToGive = int.Parse(rowFromID[1 + (Top.dateVenueDifficulty - 1)]);
			}
		}
		// The next button is shown again only on the comment path in EndOfEvent.
		NGUITools.SetActive(this.nextButtonGameObject, false);
		this.kittyMessageUI = KittyMessageUI.MakeHUD();
		this.kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_distracted");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_distracted");
		this.flyLoopAudioSource.Play();
	}

	// Token: 0x06000A4B RID: 2635 RVA: 0x0007390A File Offset: 0x00071B0A
	public bool CanSpawn()
	{
		return this.CanSpawnCherub() || this.CanSpawnCoin();
	}

	// Token: 0x06000A4D RID: 2637 RVA: 0x0007391F File Offset: 0x00071B1F
	public void SelectCandidate()
	{
		// Taps are ignored until ShowKittyCherubMessage opens the choice, and after the cherub has
		// been fired.
		if (this.canChooseCharacter)
		{
			this.flyingDateItemCherub.ShootAtCharacter(false);
			this.HideKittyCherubMessage();
		}
	}

	// Token: 0x06000A4E RID: 2638 RVA: 0x0007393C File Offset: 0x00071B3C
	public void SelectClient()
	{
		if (this.canChooseCharacter)
		{
			this.flyingDateItemCherub.ShootAtCharacter(true);
			this.HideKittyCherubMessage();
		}
	}

	// Token: 0x06000A4F RID: 2639 RVA: 0x00073958 File Offset: 0x00071B58
	public void ShowKittyCherubMessage()
	{
		this.canChooseCharacter = true;
		string title = (string)ConversationData.englishText["#kittycherub01"];
		string hUDExpression = Top.Kitty.GetHUDExpression("#kittycherub01");
		Top.Kitty.ShowTitleMessage(title, hUDExpression, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();
		this.CharactersLookAtPlayer();
	}

	// Token: 0x06000A50 RID: 2640 RVA: 0x000739B4 File Offset: 0x00071BB4
	public void CharactersLookAtPlayer()
	{
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happyPlayer01");
		this.restaurantFlow.clientBody.charAnim.HeadForward();
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happyPlayer01");
		this.restaurantFlow.candidateBody.charAnim.HeadForward();
	}

	// Token: 0x06000A51 RID: 2641 RVA: 0x00073A35 File Offset: 0x00071C35
	public void HideKittyCherubMessage()
	{
		this.canChooseCharacter = false;
		Top.Kitty.ForceHide(true);
	}

	// Token: 0x06000A52 RID: 2642 RVA: 0x00073A49 File Offset: 0x00071C49
	public void CherubHitClient()
	{
		this.restaurantFlow.dateScoring.AddClientScore(this.cherubScoreToGive);
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy03");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy01");
	}

	// Token: 0x06000A53 RID: 2643 RVA: 0x00073A89 File Offset: 0x00071C89
	public void CherubHitCandidate()
	{
		this.restaurantFlow.dateScoring.AddCandidateScore(this.cherubScoreToGive);
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy01");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy03");
	}

	// Token: 0x06000A54 RID: 2644 RVA: 0x00073AC9 File Offset: 0x00071CC9
	public void PlayMissedAnimation()
	{
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_indifferent");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_indifferent");
	}

	// Token: 0x06000A55 RID: 2645 RVA: 0x00073B01 File Offset: 0x00071D01
	public void PlayGrabbedAnimation()
	{
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy02");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy02");
	}

	// Token: 0x06000A56 RID: 2646 RVA: 0x00073B3C File Offset: 0x00071D3C
	public void EndOfEvent(bool didCollect)
	{
		// A missed item always ends after 0.5 seconds. A collected one shows the commentary 25
		// percent of the time, unless kitty powers are on.
		if (didCollect)
		{
			if (Top.client.IsKittyPowers())
			{
				base.StartCoroutine(this.EndOfEventCoroutine());
			}
			else
			{
				float num = UnityEngine.Random.Range(0f, 1f);
				if (num <= 0.25f)
				{
					Top.Kitty.ShowComment("#kitty_date_flyby", this.kittyMessageUI);
					// On this path nothing ends the event until the player presses the next
					// button.
					NGUITools.SetActive(this.nextButtonGameObject, true);
				}
				else
				{
					base.StartCoroutine(this.EndOfEventCoroutine());
				}
			}
		}
		else
		{
			this.PlayMissedAnimation();
			base.StartCoroutine(this.EndOfEventCoroutine());
		}
	}

	// Token: 0x06000A57 RID: 2647 RVA: 0x0007392F File Offset: 0x00071B2F
	public void NextButtonClicked()
	{
		this.EndEvent();
	}

	// Token: 0x06000A58 RID: 2648 RVA: 0x00073BC6 File Offset: 0x00071DC6
	public void PlaySoundEffect(AudioClip clip)
	{
		this.restaurantFlow.audio.PlayOneShot(clip);
	}

	// Token: 0x06000A59 RID: 2649 RVA: 0x00073BDE File Offset: 0x00071DDE
	private void EndEvent()
	{
		// Must run before the stage moves on, so the kitty message does not carry into the next
		// stage.
		Top.Kitty.ForceHide();
		NGUITools.SetActive(base.gameObject, false);
		this.restaurantFlow.MoveFlowOnToNextStage();
	}

	// Token: 0x06000A5A RID: 2650 RVA: 0x00073C02 File Offset: 0x00071E02
	private IEnumerator EndOfEventCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		this.EndEvent();
		yield break;
	}

	// Token: 0x06000A5B RID: 2651 RVA: 0x00073C0D File Offset: 0x00071E0D
	private bool CanSpawnCherub()
	{
		return this.numberOfCherubs == 0;
	}

	// Token: 0x06000A5C RID: 2652 RVA: 0x00073C18 File Offset: 0x00071E18
	private bool CanSpawnCoin()
	{
		return this.numberOfCoins == 0;
	}

	// Token: 0x04000F2E RID: 3886
	public RestaurantFlow restaurantFlow;

	// Token: 0x04000F2F RID: 3887
	public FlyingDateItemCoin flyingDateItemCoin;

	// Token: 0x04000F30 RID: 3888
	public FlyingDateItemCherub flyingDateItemCherub;

	// Token: 0x04000F31 RID: 3889
	public GameObject nextButtonGameObject;

	// Token: 0x04000F32 RID: 3890
	public AudioSource flyLoopAudioSource;

	// Token: 0x04000F33 RID: 3891
	private int cherubScoreToGive = 5;

	// Token: 0x04000F34 RID: 3892
	private int numberOfCherubs;

	// Token: 0x04000F35 RID: 3893
	private int numberOfCoins;

	// Token: 0x04000F36 RID: 3894
	private KittyMessageUI kittyMessageUI;

	// Token: 0x04000F37 RID: 3895
	private bool canChooseCharacter;
}
