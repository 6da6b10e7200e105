/*
 * Runs a pair-matching game of clouds: Reset builds 8, 12 or 16 clouds by difficultyLevel, gives
 * each chosen topic to exactly two of them in shuffled order and lays them on a four-column grid.
 * Each cloud calls CloudPressed when clicked; the first pick is held in firstCloudPressed, and the
 * second turns off every collider and starts AnimateResultLabelAndContinue, which reports the
 * outcome to memoryEvent once the result label fades. SetRemainingGuesses, ReplayOnFailure,
 * DisableGame and EnableGame are public hooks that act on the current clouds and labels. Populate
 * or Reset must run before any click or hook, since those iterate clouds, which Reset creates.
 */
using System;
using UnityEngine;

public class ChildhoodMemories : MonoBehaviour
{
	public ChildhoodMemoriesEvent memoryEvent;

	public GameObject cloudsParent;

	public ChildhoodMemoryCloud memoryCloudPrefab;

	public float cloudWidth = 120f;

	public float cloudHeight = 100f;

	private int numberX = 4;

	private int numberY = 4;

	public Vector3 startPosition8;

	public Vector3 startPosition12;

	public Vector3 startPosition16;

	public UILabel resultLabel;

	public UILabel guessesRemainingLabel;

	public UILabel cheatButtonLabel;

	public UIButton cheatButton;

	public int difficultyLevel;

	/// <summary>
	/// Cleared on the first cloud press of a round and set again by Reset; OnMessageFinished brings
	/// the title message back only while it is still set.
	/// </summary>
	private bool showKittyMakePairMessage = true;

	/// <summary>
	/// Ten topic ids; at most 8 pairs are used, so the first cloudCount/2 entries after the shuffle
	/// pick the topics for a round.
	/// </summary>
	private int[] topics = new int[]
	{
		0,
		1,
		2,
		3,
		4,
		5,
		6,
		7,
		8,
		9
	};

	private uint cheatCost;

	private Vector3 startPosition;

	private bool successfulMatch;

	/// <summary>
	/// Topic per cloud index: each chosen topic is written twice and the order is then shuffled, so
	/// topicGameArray[i] becomes the topic of clouds[i].
	/// </summary>
	private int[] topicGameArray;

	private int[] shufflePositionArray;

	private ChildhoodMemoryCloud[] clouds;

	/// <summary>
	/// First cloud of the current pair, or null while waiting for a first pick; cleared after every
	/// second pick and on Reset.
	/// </summary>
	private ChildhoodMemoryCloud firstCloudPressed;

	private Vector3 kittyPosition = new Vector3(0f, 225f, 0f);

	private float kittyScale = 1f;

	public void Populate()
	{
		NGUITools.SetActive(this.gameObject, true);
		this.Reset();
		if (!Player.tutorial.HasSeenMessage("#tutorial52"))
		{
			Top.ShowTutorialMessage("#tutorial52");
			Top.SetTutorialCallback(new TopKittyMessage.MessageEventHandler(this.OnTutorialComplete));
		}
		// The cheat price is fixed at 50 coins here and shown on the button; CheatButtonClicked
		// charges it and reports it to the stats.
		this.cheatCost = 50u;
		this.cheatButtonLabel.text = this.cheatCost.ToString();
	}

	public void Reset()
	{
		// Clouds from a previous round are destroyed before new ones are made; on the first call
		// the array is still null.
		if (this.clouds != null)
		{
			int i = 0;
			while (i < this.clouds.Length)
			{
				UnityEngine.Object.Destroy(this.clouds[i].gameObject);
				i++;
			}
		}
		this.successfulMatch = false;
		this.showKittyMakePairMessage = true;
		this.firstCloudPressed = null;
		ToolBox.ShuffleThisArray(ref this.topics);
		// Any difficultyLevel other than 2 or 3 falls back to 8 clouds, which matches the 2-row
		// layout SetupPositions uses for that case.
		int cloudCount = 8;
		if (this.difficultyLevel == 2)
		{
			cloudCount = 12;
		}
		else if (this.difficultyLevel == 3)
		{
			cloudCount = 16;
		}
		this.clouds = new ChildhoodMemoryCloud[cloudCount];
		this.topicGameArray = new int[cloudCount];
		// Takes the first cloudCount/2 shuffled topics and writes each twice; e.g. topics shuffled
		// to 6,2,9,0,... with 8 clouds gives 6,6,2,2,9,9,0,0 before the next shuffle spreads the
		// pairs.
		for (int j = 0; j < cloudCount / 2; j++)
		{
			this.topicGameArray[j * 2] = this.topics[j];
			this.topicGameArray[j * 2 + 1] = this.topics[j];
		}
		ToolBox.ShuffleThisArray(ref this.topicGameArray);
		for (int k = 0; k < cloudCount; k++)
		{
			GameObject gameObject = NGUITools.AddChild(this.cloudsParent, this.memoryCloudPrefab.gameObject);
			this.clouds[k] = gameObject.GetComponent<ChildhoodMemoryCloud>();
			// UpdateDepth adds k*3 to the prefab's sprite depths, so each later cloud draws above
			// the earlier ones.
			this.clouds[k].UpdateDepth(k * 3);
			this.clouds[k].Reset();
		}
		// SetupPositions and AssignMemories both index clouds, so they must come after the
		// creation loop.
		this.SetupPositions();
		this.shufflePositionArray = new int[cloudCount];
		for (int l = 0; l < cloudCount; l++)
		{
			this.shufflePositionArray[l] = l;
		}
		ToolBox.ShuffleThisArray(ref this.shufflePositionArray);
		this.AssignMemories();
		this.SetCollidersEnabled(true);
		NGUITools.SetActive(this.cheatButton.gameObject, true);
		this.ShowKitty();
		NGUITools.SetActive(this.guessesRemainingLabel.gameObject, true);
		this.guessesRemainingLabel.animation.Play("generalBounceIn");
	}

	public void CloudPressed(ChildhoodMemoryCloud cloud)
	{
		Top.Kitty.ForceHide();
		if (this.showKittyMakePairMessage)
		{
			this.showKittyMakePairMessage = false;
		}
		// Clicking the cloud already held as the first pick does nothing, so a pair always takes
		// two different clouds.
		if (cloud != this.firstCloudPressed)
		{
			this.memoryEvent.restaurantFlow.PlayGenericSelectSoundEffect();
			if (this.firstCloudPressed == null)
			{
				this.firstCloudPressed = cloud;
				if (this.memoryEvent != null)
				{
					this.memoryEvent.SetTopicAndPlayFirstLine(this.firstCloudPressed.topic);
					this.memoryEvent.restaurantFlow.earpiece.Play();
				}
			}
			else
			{
				// Colliders stay off until ReplayOnFailure or EnableGame turns them back on, so no
				// third cloud can be picked during the result animation.
				this.SetCollidersEnabled(false);
				if (cloud.topic == this.firstCloudPressed.topic)
				{
					this.successfulMatch = true;
					this.resultLabel.text = "Correct!";
					this.resultLabel.color = Color.green;
				}
				else
				{
					this.successfulMatch = false;
					this.resultLabel.text = "Incorrect!";
					this.resultLabel.color = Color.red;
					// GuessesRemaining is read here, before IncorrectOutcome runs in the
					// coroutine; at 1 the cheat button is hidden.
					if (this.memoryEvent.GuessesRemaining == 1)
					{
						NGUITools.SetActive(this.cheatButton.gameObject, false);
					}
				}
				base.StartCoroutine(this.AnimateResultLabelAndContinue());
				// Cleared at once while the coroutine is still running; the coroutine only reads
				// successfulMatch.
				this.firstCloudPressed = null;
			}
		}
	}

	public void ReplayOnFailure()
	{
		// Hides every icon, including those of a matched pair, and re-enables picking for another
		// try.
		int i = 0;
		while (i < this.clouds.Length)
		{
			this.clouds[i].HideIcon();
			i++;
		}
		this.SetCollidersEnabled(true);
		this.guessesRemainingLabel.animation.Play("generalBounceIn");
	}

	public void DisableGame()
	{
		this.SetCollidersEnabled(false);
		int i = 0;
		while (i < this.clouds.Length)
		{
			this.clouds[i].SetAlpha(0.5f);
			i++;
		}
	}

	public void EnableGame()
	{
		this.SetCollidersEnabled(true);
		int i = 0;
		while (i < this.clouds.Length)
		{
			this.clouds[i].SetAlpha(1f);
			i++;
		}
	}

	public void SetRemainingGuesses(int number)
	{
		this.guessesRemainingLabel.text = "Guesses Remaining = " + number;
	}

	public void CheatButtonClicked()
	{
		// With too few coins nothing is charged; a kitty comment is shown and OnMessageFinished
		// handles its end.
		if (Player.HasEnoughCoins((int)this.cheatCost))
		{
			Top.RemoveCoinsFromPlayer(this.cheatCost);
			this.memoryEvent.AddAnotherGuess();
			this.memoryEvent.restaurantFlow.PlayMoneySoundEffect();
			this.guessesRemainingLabel.animation.Play("generalBounceIn");
			Top.Stats.Analytics.CheatUsed("Childhood Memories");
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

	private void SetupPositions()
	{
		// Rows hold numberX = 4 clouds; row i, column j goes to startPosition plus (j*cloudWidth,
		// i*cloudHeight). E.g. with 12 clouds and the default 120 by 100 size, clouds[6] (row 1,
		// column 2) sits at startPosition12 plus (240, 100).
		this.numberX = 4;
		this.numberY = 2;
		this.startPosition = this.startPosition8;
		if (this.difficultyLevel == 2)
		{
			this.numberY = 3;
			this.startPosition = this.startPosition12;
		}
		else if (this.difficultyLevel == 3)
		{
			this.numberY = 4;
			this.startPosition = this.startPosition16;
		}
		for (int i = 0; i < this.numberY; i++)
		{
			for (int j = 0; j < this.numberX; j++)
			{
				this.clouds[i * this.numberX + j].transform.localPosition = new Vector3(this.startPosition.x + (float)j * this.cloudWidth, this.startPosition.y + (float)i * this.cloudHeight, 0f);
			}
		}
	}

	private void AssignMemories()
	{
		int i = 0;
		while (i < this.clouds.Length)
		{
			this.clouds[i].SetTopic((ChildhoodMemoriesTopic)this.topicGameArray[i]);
			i++;
		}
	}

	private void SetCollidersEnabled(bool enabled)
	{
		int i = 0;
		while (i < this.clouds.Length)
		{
			this.clouds[i].collider.enabled = enabled;
			i++;
		}
	}

	private void ShowKitty()
	{
		string text = "#kittychildhood01";
		// The text comes from the English table only and is cast to string; the same key also
		// picks the kitty's expression.
		string textInLanguage = (string)ConversationData.englishText[text];
		Top.Kitty.ShowTitleMessage(textInLanguage, Top.Kitty.GetHUDExpression(text), this.kittyPosition);
		Top.Kitty.SetScale(this.kittyScale);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}

	private void OnTutorialComplete(string hash)
	{
		// The callback is cleared first so it fires once for this tutorial.
		Top.SetTutorialCallback(null);
		this.ShowKitty();
	}

	private System.Collections.IEnumerator AnimateResultLabelAndContinue()
	{
		// Shows the result for about 1.75 seconds: a sound chosen by successfulMatch, the tweens
		// restarted, the fade reversed after 1.25 s and the label hidden 0.5 s later. Only then is
		// the outcome sent to memoryEvent, or without one ReplayOnFailure resets the board
		// directly.
		NGUITools.SetActive(this.resultLabel.gameObject, true);
		if (this.successfulMatch)
		{
			this.memoryEvent.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else
		{
			this.memoryEvent.restaurantFlow.PlayNegativeResultSoundEffect();
		}
		TweenAlpha alpha = this.resultLabel.GetComponent<TweenAlpha>();
		if (alpha != null)
		{
			// The forward, reset, forward sequence restarts the fade from its start.
			alpha.PlayForward();
			alpha.ResetToBeginning();
			alpha.PlayForward();
		}
		TweenPosition pos = this.resultLabel.GetComponent<TweenPosition>();
		if (pos != null)
		{
			pos.ResetToBeginning();
			pos.PlayForward();
		}
		yield return new WaitForSeconds(1.25f);
		alpha.PlayReverse();
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(this.resultLabel.gameObject, false);
		if (this.memoryEvent != null)
		{
			if (this.successfulMatch)
			{
				this.memoryEvent.CorrectOutcome();
				this.memoryEvent.restaurantFlow.earpiece.Play();
			}
			else
			{
				this.memoryEvent.IncorrectOutcome();
			}
		}
		else
		{
			this.ReplayOnFailure();
		}
		yield break;
	}

	private void OnMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;
		// The title message returns only after the not-enough-coins comment and only before the
		// first cloud press of the round.
		if (hash == "#kitty_not_enough_coins" && this.showKittyMakePairMessage)
		{
			this.ShowKitty();
		}
	}
}
