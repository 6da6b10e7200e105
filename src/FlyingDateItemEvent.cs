/*
 * Runs one fly-by during a date. Populate shows either the coin or the cherub, sets both
 * characters to a distracted pose and starts the flying loop sound. The coin and cherub report
 * back through the public methods here, which handle grabbed, missed and hit reactions, score
 * awards and the cherub's target choice. EndOfEvent decides whether the event closes itself after
 * half a second or waits for the next button. Closing hides the kitty, disables this object and
 * moves the restaurant flow on.
 */
using System;
using System.Collections;
using UnityEngine;

public class FlyingDateItemEvent : MonoBehaviour
{
	public void Populate()
	{
		NGUITools.SetActive(base.gameObject, true);
		int item = 0;
		// Item 0 is the coin and 1 the cherub. A cherub that has already appeared forces a coin,
		// and a coin that has appeared forces a cherub. With neither seen yet, Random.Range(0, 2)
		// picks 0 or 1, since its upper bound is exclusive. When both have appeared, the first
		// branch still picks the coin.
		if (!this.CanSpawnCherub())
		{
			item = 0;
		}
		else if (!this.CanSpawnCoin())
		{
			item = 1;
		}
		else
		{
			item = UnityEngine.Random.Range(0, 2);
		}
		if (item == 0)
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
				// This uses the same per-difficulty column as the coin value; without a row the
				// cherub keeps its previous score, 5 by default.
				this.cherubScoreToGive = int.Parse(rowFromID[1 + (Top.dateVenueDifficulty - 1)]);
			}
		}
		NGUITools.SetActive(this.nextButtonGameObject, false);
		this.kittyMessageUI = KittyMessageUI.MakeHUD();
		this.kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_distracted");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_distracted");
		this.flyLoopAudioSource.Play();
	}

	public bool CanSpawn()
	{
		return this.CanSpawnCherub() || this.CanSpawnCoin();
	}

	public void SelectCandidate()
	{
		// canChooseCharacter is set only by the kitty's cherub prompt and cleared by hiding it, so
		// only the first choice shoots.
		if (this.canChooseCharacter)
		{
			this.flyingDateItemCherub.ShootAtCharacter(false);
			this.HideKittyCherubMessage();
		}
	}

	public void SelectClient()
	{
		if (this.canChooseCharacter)
		{
			this.flyingDateItemCherub.ShootAtCharacter(true);
			this.HideKittyCherubMessage();
		}
	}

	public void ShowKittyCherubMessage()
	{
		this.canChooseCharacter = true;
		string title = (string)ConversationData.englishText["#kittycherub01"];
		string hUDExpression = Top.Kitty.GetHUDExpression("#kittycherub01");
		Top.Kitty.ShowTitleMessage(title, hUDExpression, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();
		this.CharactersLookAtPlayer();
	}

	public void CharactersLookAtPlayer()
	{
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happyPlayer01");
		this.restaurantFlow.clientBody.charAnim.HeadForward();
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happyPlayer01");
		this.restaurantFlow.candidateBody.charAnim.HeadForward();
	}

	public void HideKittyCherubMessage()
	{
		this.canChooseCharacter = false;
		Top.Kitty.ForceHide(true);
	}

	public void CherubHitClient()
	{
		this.restaurantFlow.dateScoring.AddClientScore(this.cherubScoreToGive);
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy03");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy01");
	}

	public void CherubHitCandidate()
	{
		this.restaurantFlow.dateScoring.AddCandidateScore(this.cherubScoreToGive);
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy01");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy03");
	}

	public void PlayMissedAnimation()
	{
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_indifferent");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_indifferent");
	}

	public void PlayGrabbedAnimation()
	{
		this.restaurantFlow.clientBody.charAnim.anim.Play("characterAnim_happy02");
		this.restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_happy02");
	}

	public void EndOfEvent(bool didCollect)
	{
		if (didCollect)
		{
			// With kitty powers the comment is skipped and the event always ends after the delay.
			if (Top.client.IsKittyPowers())
			{
				base.StartCoroutine(this.EndOfEventCoroutine());
			}
			else
			{
				// Random.Range with floats includes both ends, so roughly one collection in four
				// shows the kitty comment and the next button; the event then stays open until
				// NextButtonClicked.
				float roll = UnityEngine.Random.Range(0f, 1f);
				if (roll <= 0.25f)
				{
					Top.Kitty.ShowComment("#kitty_date_flyby", this.kittyMessageUI);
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

	public void NextButtonClicked()
	{
		this.EndEvent();
	}

	public void PlaySoundEffect(AudioClip clip)
	{
		this.restaurantFlow.audio.PlayOneShot(clip);
	}

	private void EndEvent()
	{
		Top.Kitty.ForceHide();
		NGUITools.SetActive(base.gameObject, false);
		this.restaurantFlow.MoveFlowOnToNextStage();
	}

	private IEnumerator EndOfEventCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		this.EndEvent();
		yield break;
	}

	private bool CanSpawnCherub()
	{
		// Each item type can appear once. The counters grow in Populate, so after one coin and one
		// cherub CanSpawn returns false.
		return this.numberOfCherubs == 0;
	}

	private bool CanSpawnCoin()
	{
		return this.numberOfCoins == 0;
	}

	public RestaurantFlow restaurantFlow;

	public FlyingDateItemCoin flyingDateItemCoin;

	public FlyingDateItemCherub flyingDateItemCherub;

	public GameObject nextButtonGameObject;

	public AudioSource flyLoopAudioSource;

	private int cherubScoreToGive = 5;

	private int numberOfCherubs;

	private int numberOfCoins;

	private KittyMessageUI kittyMessageUI;

	private bool canChooseCharacter;
}
