/*
 * Runs a three-pick chocolate game: Populate resets state, marks 3 to 6 random pieces bad by
 * difficulty and plays the entry animation, and AnimateInFinished, after any tutorial, enables
 * picking. Each click reaches ChocolateSelected, which counts the pick, draws an unused flavour
 * other than the candidate's dislike for a good piece and starts ChocolateSelectedFeedback. That
 * coroutine reveals and bites the piece, launches a coin sprite that Update flies toward
 * targetCoinTransform when the favourite turns up, and has the candidate speak a line from
 * chocolate_box. canSelect blocks input throughout, and after the third pick the correct count and
 * favourite flag go to chocolateBox.GameResult.
 */
using System;
using UnityEngine;

public class ChocolateBoxGame : MonoBehaviour
{
	/// <summary>
	/// Good reaction lines are rows 7 to 15 of chocolate_box, and the favourite line is row 16 (9 +
	/// 7).
	/// </summary>
	private const int goodLineStartRow = 7;

	private const int badLineStartRow = 17;

	public ChocolateBox chocolateBox;

	public ChocolateBoxChocolate[] chocolateArray;

	public SpeechBubble uiSpeechBubble;

	public UILabel cheatButtonLabel;

	public UIButton cheatButton;

	public UISprite coinSprite;

	public Transform targetCoinTransform;

	public AudioClip[] chocolateSelectedAudio;

	public AudioClip[] chocolateEatenAudio;

	public AudioClip kittyAppearAudio;

	private bool canSelect = true;

	private bool usedCheat;

	private bool foundFavourite;

	private bool givenBonusCoins;

	private int chocolatesSelected;

	private int chocolatesCorrect;

	private int chocolatesWrong;

	private uint cheatCost;

	private float coinAnimationTimer;

	private int coinAnimationFrame = 1;

	/// <summary>
	/// One entry per pick, three per game, reset to -1 in Populate so no stored value matches a
	/// real row or flavour index.
	/// </summary>
	private int[] linesUsedArray = new int[3];

	private int[] flavoursUsedArray = new int[3];

	private int selectedFlavourNumber = -1;

	/// <summary>
	/// Default bonus; Populate replaces it from the scoring table when that row exists.
	/// </summary>
	private int coinsForFavourite = 5;

	private ChocolateBoxChocolate selectedChocolate;

	private void Update()
	{
		if (this.coinSprite.gameObject.activeSelf)
		{
			// Moves 1250 local units per second toward the target, then hides the sprite and pays
			// coinsForFavourite once it is within 0.15 world units; hiding it stops this block
			// from running again.
			Vector3 normalized = (this.targetCoinTransform.localPosition - this.coinSprite.transform.localPosition).normalized;
			this.coinSprite.transform.localPosition += normalized * 1250f * Time.deltaTime;
			this.AnimateCoinSprite();
			if (Vector3.Distance(this.coinSprite.transform.position, this.targetCoinTransform.position) < 0.15f)
			{
				NGUITools.SetActive(this.coinSprite.gameObject, false);
				Top.AddCoinsToPlayer((uint)this.coinsForFavourite);
				this.chocolateBox.restaurantFlow.PlayMoneySoundEffect();
			}
		}
	}

	public void Populate()
	{
		NGUITools.SetActive(this.gameObject, true);
		NGUITools.SetActive(this.cheatButton.gameObject, false);
		NGUITools.SetActive(this.coinSprite.gameObject, false);
		this.chocolatesSelected = 0;
		this.chocolatesCorrect = 0;
		this.chocolatesWrong = 0;
		// Picking stays off until AnimateInFinished, after the entry animation and any tutorial.
		this.canSelect = false;
		this.usedCheat = false;
		this.foundFavourite = false;
		this.givenBonusCoins = false;
		this.selectedChocolate = null;
		for (int i = 0; i < this.linesUsedArray.Length; i++)
		{
			this.linesUsedArray[i] = -1;
			this.flavoursUsedArray[i] = -1;
		}
		for (int j = 0; j < this.chocolateArray.Length; j++)
		{
			this.chocolateArray[j].Reset();
		}
		this.MakeBadChocolates();
		this.cheatCost = PriceHelper.GetPriceFromHash("#price_chocbox_cheat");
		this.cheatButtonLabel.text = this.cheatCost.ToString();
		string[] rowFromID = ConversationData.GetRowFromID("#date_jackpot_choc_box", ConversationData.date_event_scoring);
		if (rowFromID != null)
		{
			// Column 1 holds difficulty 1, so e.g. dateVenueDifficulty 2 reads column 2.
			this.coinsForFavourite = int.Parse(rowFromID[1 + (Top.dateVenueDifficulty - 1)]);
		}
		this.uiSpeechBubble.Hide();
		base.animation.Play("enterChocolateBox");
		this.chocolateBox.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}

	public void ChocolateSelected(ChocolateBoxChocolate chocolate)
	{
		if (this.canSelect)
		{
			this.selectedChocolate = chocolate;
			// Starting at the disliked flavour makes the loop below draw at least once; a bad
			// chocolate keeps this value, so it reveals the disliked flavour.
			this.selectedFlavourNumber = this.chocolateBox.candidateDislikeNumber;
			// Indexed with the count before it is incremented, so the three picks use clips 0, 1
			// and 2.
			this.chocolateBox.restaurantFlow.PlaySoundEffect(this.chocolateSelectedAudio[this.chocolatesSelected]);
			this.chocolatesSelected++;
			if (!chocolate.isBad)
			{
				this.chocolatesCorrect++;
				Top.Stats.UpdateStat("nice chocolates eaten");
				// Redraws from 0 to 11 until the result is neither the dislike nor used earlier,
				// since a repeat is set back to the dislike to loop again. E.g. dislike 4, used
				// {2}: a draw of 2 becomes 4 and loops; a draw of 7 is kept.
				while (this.selectedFlavourNumber == this.chocolateBox.candidateDislikeNumber)
				{
					this.selectedFlavourNumber = UnityEngine.Random.Range(0, 12);
					for (int i = 0; i < this.flavoursUsedArray.Length; i++)
					{
						if (this.flavoursUsedArray[i] == this.selectedFlavourNumber)
						{
							this.selectedFlavourNumber = this.chocolateBox.candidateDislikeNumber;
							break;
						}
					}
				}
				if (this.selectedFlavourNumber == this.chocolateBox.candidateFavouriteNumber)
				{
					this.foundFavourite = true;
				}
				// chocolatesSelected was already incremented, so this writes the slot for the
				// current pick.
				this.flavoursUsedArray[this.chocolatesSelected - 1] = this.selectedFlavourNumber;
			}
			else
			{
				this.chocolatesWrong++;
			}
			// Input stays off until ContinueGame re-enables it after the feedback.
			this.canSelect = false;
			base.StartCoroutine(this.ChocolateSelectedFeedback());
		}
	}

	public void CheatButtonClicked()
	{
		if (Player.HasEnoughCoins((int)this.cheatCost))
		{
			Top.RemoveCoinsFromPlayer(this.cheatCost);
			int badChocolate = -1;
			// Draws random indices until one lands on a bad chocolate still showing, then hides
			// it; usedCheat keeps ContinueGame from showing the button again.
			while (badChocolate < 0)
			{
				badChocolate = UnityEngine.Random.Range(0, this.chocolateArray.Length);
				if (!this.chocolateArray[badChocolate].isBad || !this.chocolateArray[badChocolate].gameObject.activeSelf)
				{
					badChocolate = -1;
				}
			}
			NGUITools.SetActive(this.chocolateArray[badChocolate].gameObject, false);
			NGUITools.SetActive(this.cheatButton.gameObject, false);
			this.usedCheat = true;
			this.chocolateBox.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Chocolate Box");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", (float)this.cheatCost);
		}
		else
		{
			KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
			kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = new TopKittyMessage.MessageEventHandler(this.OnMessageFinished);
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
		}
	}

	public void AnimateInFinished()
	{
		if (Player.tutorial.HasSeenMessage("#tutorial60"))
		{
			this.ShowKitty();
			NGUITools.SetActive(this.cheatButton.gameObject, true);
			this.canSelect = true;
		}
		else
		{
			Top.ShowTutorialMessage("#tutorial60");
			// When the tutorial message ends, OnTutorialComplete calls this method again.
			Top.SetTutorialCallback(new TopKittyMessage.MessageEventHandler(this.OnTutorialComplete));
		}
	}

	private void DoCandidateLine(bool isBad)
	{
		int voiceColumn = 6;
		voiceColumn += Top.candidate.speechVoice;
		int lineRow = -1;
		string flavourName = null;
		if (isBad)
		{
			// Bad lines use rows 17, 18 and 19 for the first, second and third wrong pick.
			// voiceColumn selects a column by voice, offset from 6.
			lineRow = badLineStartRow + (this.chocolatesWrong - 1);
		}
		else
		{
			if (this.selectedFlavourNumber == this.chocolateBox.candidateFavouriteNumber)
			{
				lineRow = 9;
			}
			else
			{
				// Draws from 0 to 8 until it finds a line not yet used this game; the favourite's
				// stored 9 lies outside that range and never blocks a draw.
				while (lineRow < 0)
				{
					lineRow = UnityEngine.Random.Range(0, 9);
					for (int i = 0; i < this.linesUsedArray.Length; i++)
					{
						if (this.linesUsedArray[i] == lineRow)
						{
							lineRow = -1;
							break;
						}
					}
				}
			}
			// Stores the row before the offset, which matches the 0 to 9 range checked above; e.g.
			// a favourite stores 9 and speaks row 16.
			this.linesUsedArray[this.chocolatesSelected - 1] = lineRow;
			lineRow += goodLineStartRow;
		}
		string animationName = "characterAnim_" + ConversationData.chocolate_box[lineRow][2];
		this.chocolateBox.restaurantFlow.candidateBody.charAnim.anim.Play(animationName);
		// Adding 1 matches chocolate.flavourNumber, so the spoken name and the bite sprite come
		// from the same chocolate_names row.
		flavourName = ConversationData.chocolate_names[this.selectedFlavourNumber + 1][1];
		string text = ConversationData.chocolate_box[lineRow][voiceColumn];
		text = text.Replace("@DefaultString", flavourName);
		this.uiSpeechBubble.NextLine(text);
	}

	private void ShowKitty()
	{
		Vector3 kittyPositionInZone = new Vector3(-20f, 236f, 0f);
		string text = (string)ConversationData.englishText["#kittychocgame01"];
		string hUDExpression = Top.Kitty.GetHUDExpression("#kittychocgame01");
		Top.Kitty.ShowTitleMessage(text, hUDExpression, kittyPositionInZone);
		Top.Kitty.SetScale(0.95f);
		Top.Kitty.MakeCurrentMessageGlitzy();
		this.chocolateBox.restaurantFlow.PlaySoundEffect(this.kittyAppearAudio);
	}

	private void MakeBadChocolates()
	{
		// 3, 4 or 6 bad pieces for difficulty 1, 2 or 3, and 3 for any other value; only newly
		// marked pieces count, so the total is exact.
		int badChocolateCount = 3;
		if (Top.dateVenueDifficulty == 2)
		{
			badChocolateCount = 4;
		}
		else if (Top.dateVenueDifficulty == 3)
		{
			badChocolateCount = 6;
		}
		int i = 0;
		while (i < badChocolateCount)
		{
			int chocolate = UnityEngine.Random.Range(0, this.chocolateArray.Length);
			if (!this.chocolateArray[chocolate].isBad)
			{
				i++;
				this.chocolateArray[chocolate].isBad = true;
			}
		}
	}

	private void EndGame()
	{
		this.chocolateBox.GameResult(this.chocolatesCorrect, this.foundFavourite);
	}

	private void StartBonusCoins()
	{
		NGUITools.SetActive(this.coinSprite.gameObject, true);
		this.coinSprite.transform.position = this.selectedChocolate.transform.position;
		this.givenBonusCoins = true;
	}

	private void AnimateCoinSprite()
	{
		this.coinAnimationTimer += Time.deltaTime;
		// The timer resets to zero rather than subtracting, so a frame advances on the first
		// update past 0.02 s; at 60 fps (about 0.0167 s) that is every second update, cycling
		// frames 1 to 24.
		if (this.coinAnimationTimer > 0.02f)
		{
			this.coinAnimationFrame++;
			if (this.coinAnimationFrame > 24)
			{
				this.coinAnimationFrame = 1;
			}
			this.SetCoinSprite(this.coinAnimationFrame);
			this.coinAnimationTimer = 0f;
		}
	}

	private void SetCoinSprite(int spriteNumber)
	{
		// Two-digit format, e.g. frame 7 gives Frame-07.
		this.coinSprite.spriteName = "Frame-" + spriteNumber.ToString("00");
	}

	private void OnTutorialComplete(string hash)
	{
		Top.SetTutorialCallback(null);
		this.AnimateInFinished();
	}

	private void OnMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;
		if (hash == "#kitty_not_enough_coins")
		{
			this.ShowKitty();
		}
	}

	private System.Collections.IEnumerator ChocolateSelectedFeedback()
	{
		// Timeline per pick: reveal tween, 1.25 s, bite and flavour, 0.5 s, the candidate line
		// plus a result sound on the third pick, 1.5 s, then the piece is hidden. The third pick
		// ends the game; earlier picks wait 0.5 s more and resume through ContinueGame.
		NGUITools.SetActive(this.cheatButton.gameObject, false);
		Top.Kitty.ForceHide(false);
		this.selectedChocolate.MoveToRevealPosition();
		yield return new WaitForSeconds(1.25f);
		// Stored with the +1 row offset that TakeBite reads.
		this.selectedChocolate.flavourNumber = this.selectedFlavourNumber + 1;
		this.selectedChocolate.TakeBite();
		// givenBonusCoins limits the coin flight to one per game.
		if (this.foundFavourite && !this.givenBonusCoins)
		{
			this.StartBonusCoins();
		}
		this.chocolateBox.restaurantFlow.PlaySoundEffect(this.chocolateEatenAudio[this.chocolatesSelected - 1]);
		yield return new WaitForSeconds(0.5f);
		this.DoCandidateLine(this.selectedChocolate.isBad);
		if (this.chocolatesSelected == 3)
		{
			// A single correct pick out of three is enough for the positive result sound.
			if (this.chocolatesCorrect > 0)
			{
				this.chocolateBox.restaurantFlow.PlayPositiveResultSoundEffect();
			}
			else
			{
				this.chocolateBox.restaurantFlow.PlayNegativeResultSoundEffect();
			}
		}
		yield return new WaitForSeconds(1.5f);
		NGUITools.SetActive(this.selectedChocolate.gameObject, false);
		if (this.chocolatesSelected == 3)
		{
			this.EndGame();
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			base.StartCoroutine(this.ContinueGame());
		}
		yield break;
	}

	private System.Collections.IEnumerator ContinueGame()
	{
		this.uiSpeechBubble.Hide();
		this.ShowKitty();
		yield return new WaitForSeconds(0.5f);
		this.canSelect = true;
		if (!this.usedCheat)
		{
			NGUITools.SetActive(this.cheatButton.gameObject, true);
		}
		yield break;
	}
}
