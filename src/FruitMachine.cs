/*
 * A three-reel fruit machine used to pick a conversation topic during a date. Populate resets the
 * reels, the stopping turn and the jackpot value, and then the lever calls SpinWheels. Update
 * scrolls each reel down, slows only the reel whose turn it is, snaps it to a cell boundary and
 * passes the turn on, so reels stop in order 0, 1, 2. Once all three stop, three matching subjects
 * pay the jackpot, and PostGameInteraction enables the reel buttons so ChooseConversation can
 * store the topic and hand control back to the restaurant flow.
 */
using System;
using System.Collections;
using UnityEngine;

public class FruitMachine : MonoBehaviour
{
	public void Start()
	{
		this.wheelClass[0].FirstRun();
		this.wheelClass[1].FirstRun();
		this.wheelClass[2].FirstRun();
		this.SetupWheelFrictionMultipliers();
	}

	public void Populate()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.fruitMachineAnim.Play("fruitMachineEnter");
		for (int i = 0; i < 3; i++)
		{
			this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, 0f, 0f);
			// An end position of 0 means none has been chosen yet; Update picks one only while the
			// entry is 0.
			this.wheelEndPosition[i] = 0;
		}
		// The turn counter and its timer are reset here and not in SpinWheels, so each spin needs
		// a fresh Populate for the reels to stop one after another.
		this.wheelTimer = 0f;
		this.wheelTimerIndex = 0;
		this.SetupWheelFrictionMultipliers();
		this.wheelClass[0].Populate();
		this.wheelClass[1].Populate();
		this.wheelClass[2].Populate();
		if (this.restaurantFlow != null)
		{
			NGUITools.SetActive(this.restaurantFlow.nextButton.gameObject, false);
		}
		if (this.lever != null)
		{
			this.lever.Reset();
		}
		base.StartCoroutine(this.ShowStartKitty());
		string[] rowFromID = ConversationData.GetRowFromID("#date_score_fruit_machine01", ConversationData.date_event_scoring);
		if (rowFromID != null)
		{
			// This reads the per-difficulty column of the scoring row; without a row the previous
			// jackpot stays, 5 by default.
			this.jackpotCoins = int.Parse(rowFromID[1 + (Top.dateVenueDifficulty - 1)]);
		}
		this.fruitMachineSounds.PlayOneShot(this.appearAudio);
	}

	public void SpinWheels()
	{
		this.fruitMachineAudio.clip = this.drumRoll;
		this.fruitMachineAudio.Play();
		for (int i = 0; i < 3; i++)
		{
			this.wheelClass[i].TurnOffButtons();
			this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, 0f, 0f);
			this.StartWheelSpinning(i);
		}
		// Update counts stopped reels into this counter and reacts when it reaches 3.
		this.finishedSpinning = 0;
		if (Top.Kitty != null)
		{
			Top.Kitty.ForceHide(true);
		}
	}

	private void Update()
	{
		for (int i = 0; i < 3; i++)
		{
			if (this.wheelSpun[i])
			{
				if (this.wheelSnapback[i])
				{
					this.wheelSnapbackTimer[i] -= Time.deltaTime;
					if (this.wheelSnapbackTimer[i] <= 0f)
					{
						this.wheelSnapbackTimer[i] = 0f;
						this.wheelSnapback[i] = false;
						this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, -this.wheelEndPosition[i], this.wheel[i].localPosition.z);
						this.buttonSelected[i] = this.wheelClass[i].GetSelectedButtonOnWheelStop();
						// A -1 index is logged but the reel is still counted as stopped, so the
						// spin finishes anyway.
						if (this.buttonSelected[i] == -1)
						{
							Debug.LogError("Could not find index for wheel " + i);
						}
						this.finishedSpinning++;
						this.wheelSpun[i] = false;
						// Restarting the timer and advancing the turn makes the next reel wait its
						// own stop interval from this moment.
						this.wheelTimer = 0f;
						this.wheelTimerIndex++;
						this.fruitMachineSounds.PlayOneShot(this.reelStop[i]);
					}
					else
					{
						// snapbackLeft goes from 1 to 0. Lerping from the current y each frame eases
						// the reel toward its slot, and the final frame sets it exactly.
						float snapbackLeft = this.wheelSnapbackTimer[i] / this.wheelSnapbackTime;
						float y = Mathf.Lerp(this.wheel[i].localPosition.y, -this.wheelEndPosition[i], 1f - snapbackLeft);
						this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, y, this.wheel[i].localPosition.z);
					}
				}
				else
				{
					if (this.wheelTimerIndex == i)
					{
						this.wheelTimer += Time.deltaTime;
					}
					// Reels move down (negative y) by velocity*100 units per second, but at least
					// 4 units a frame. At a 0.016 s frame, velocity 10 gives -16, while velocity 2
					// gives -3.2, which Mathf.Min turns into -4.
					float moveY = -(this.wheelVelocity[i] * 100f * Time.deltaTime);
					moveY = Mathf.Min(moveY, -4f);
					if (this.wheelVelocity[i] > 4f)
					{
						// Only the reel whose turn it is decelerates, and only once wheelTimer
						// passes that reel's stop interval.
						if (this.wheelTimerIndex == i && this.wheelTimer > this.wheelStopInterval[i])
						{
							this.wheelVelocity[i] -= this.wheelFrictionMultiplier[i] * Time.deltaTime;
						}
					}
					else
					{
						if ((float)this.wheelEndPosition[i] == 0f)
						{
							// The end is the travelled distance rounded to the nearest whole cell:
							// with a cell height of 100, a y of -1234 gives 1200. A result of 0
							// leaves the entry unchosen, so it is computed again on later frames.
							this.wheelEndPosition[i] = (int)(Mathf.Round(Mathf.Abs(this.wheel[i].localPosition.y) / (float)this.wheelClass[i].cellHeight) * (float)this.wheelClass[i].cellHeight);
						}
						// The reel keeps moving until it overshoots the end by more than
						// wheelStopPositionOffset, past 1210 in the example, then stops and eases
						// back over wheelSnapbackTime.
						if (Mathf.Abs(Mathf.RoundToInt(this.wheel[i].localPosition.y)) > this.wheelEndPosition[i] + this.wheelStopPositionOffset)
						{
							moveY = 0f;
							this.wheelSnapbackTimer[i] = this.wheelSnapbackTime;
							this.wheelSnapback[i] = true;
						}
					}
					this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, this.wheel[i].localPosition.y + moveY, this.wheel[i].localPosition.z);
				}
			}
		}
		// Resetting the counter first means FinishedSpinning runs once per spin.
		if (this.finishedSpinning == 3)
		{
			this.finishedSpinning = 0;
			this.FinishedSpinning();
			this.fruitMachineAudio.Stop();
		}
	}

	/// <summary>
	/// Returns 3 for three equal subjects, 2 for any pair and 0 otherwise; FinishedSpinning treats
	/// only 3 as a win.
	/// </summary>
	public int CheckMatch()
	{
		if (this.wheelClass[0].buttonSubject == this.wheelClass[1].buttonSubject && this.wheelClass[1].buttonSubject == this.wheelClass[2].buttonSubject)
		{
			return 3;
		}
		if (this.wheelClass[0].buttonSubject == this.wheelClass[1].buttonSubject || this.wheelClass[0].buttonSubject == this.wheelClass[2].buttonSubject || this.wheelClass[1].buttonSubject == this.wheelClass[2].buttonSubject)
		{
			return 2;
		}
		return 0;
	}

	public void ChooseConversation(GameObject buttonPressed)
	{
		FruitMachineItem component = buttonPressed.GetComponent<FruitMachineItem>();
		this.conversationTopic = component.buttonTopic;
		NGUITools.SetActive(base.gameObject, false);
		if (Top.Kitty != null)
		{
			Top.Kitty.ForceHide();
		}
		this.restaurantFlow.PlayGenericSelectSoundEffect();
		this.restaurantFlow.ConversationChoice();
	}

	public void ShowPostGameKitty()
	{
		string title = (string)ConversationData.englishText["#kittygame05"];
		string hUDExpression = Top.Kitty.GetHUDExpression("#kittygame05");
		Top.Kitty.ShowTitleMessage(title, hUDExpression, this.kittyPositionEnd);
		Top.Kitty.SetScale(0.9f);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}

	private void StartWheelSpinning(int wheelIndex)
	{
		this.wheelVelocity[wheelIndex] = this.wheelStartVelocity;
		this.wheelSpun[wheelIndex] = true;
	}

	private void FinishedSpinning()
	{
		for (int i = 0; i < 3; i++)
		{
			this.wheelClass[i].SetSelectedItem(this.buttonSelected[i]);
		}
		int matches = this.CheckMatch();
		if (matches == 3)
		{
			base.StartCoroutine(this.MatchCoroutine());
		}
		else
		{
			base.StartCoroutine(this.PostGameWithDelay(0.25f));
		}
	}

	private IEnumerator MatchCoroutine()
	{
		this.fruitMachineSounds.PlayOneShot(this.jackpot);
		string coinString = (string)ConversationData.englishText["#kittygame06"];
		// The @Coins placeholder in the kitty's line is replaced by the jackpot value, and the
		// coins are paid before the message shows.
		coinString = coinString.Replace("@Coins", this.jackpotCoins.ToString());
		Top.AddCoinsToPlayer((uint)this.jackpotCoins);
		if (Top.Kitty != null)
		{
			string expression = Top.Kitty.GetHUDExpression("#kittygame06");
			Top.Kitty.ShowTitleMessage(coinString, expression, this.kittyPositionStart);
		}
		yield return new WaitForSeconds(2.5f);
		if (Top.Kitty != null)
		{
			Top.Kitty.ForceHide();
		}
		yield return new WaitForSeconds(0.2f);
		this.PostGameInteraction();
		yield break;
	}

	private IEnumerator PostGameWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		this.PostGameInteraction();
		yield break;
	}

	private void PostGameInteraction()
	{
		// Until the tutorial message has been seen the buttons stay off, and the tutorial's
		// callback reruns this method when the message closes.
		if (!Player.tutorial.HasSeenMessage("#tutorial28"))
		{
			Top.ShowTutorialMessage("#tutorial28");
			Top.SetTutorialCallback(new TopKittyMessage.MessageEventHandler(this.OnTutorialMessageFinished));
		}
		else
		{
			for (int i = 0; i < 3; i++)
			{
				this.wheelClass[i].TurnOnButtons();
				this.wheelClass[i].ActivateButton();
			}
			if (Top.Kitty != null)
			{
				this.ShowPostGameKitty();
			}
			this.fruitMachineSounds.PlayOneShot(this.chooseATopicAudio);
		}
	}

	private void OnTutorialMessageFinished(string hash)
	{
		Top.SetTutorialCallback(null);
		this.PostGameInteraction();
	}

	private void SetupWheelFrictionMultipliers()
	{
		// Friction 20 removes 20 velocity units per second, so a reel starting at velocity v
		// reaches the stopping speed of 4 in (v - 4) / 20 seconds once its interval has passed: v
		// of 24 takes 1 second.
		this.wheelFrictionMultiplier[0] = 20f;
		this.wheelFrictionMultiplier[1] = 20f;
		this.wheelFrictionMultiplier[2] = 20f;
	}

	private IEnumerator ShowStartKitty()
	{
		yield return new WaitForSeconds(0.5f);
		if (Top.Kitty != null)
		{
			string line = (string)ConversationData.englishText["#kittygame01"];
			string expression = Top.Kitty.GetHUDExpression("#kittygame01");
			Top.Kitty.ShowTitleMessage(line, expression, this.kittyPositionStart);
			Top.Kitty.MakeCurrentMessageGlitzy();
		}
		yield break;
	}

	public RestaurantFlow restaurantFlow;

	public Animation fruitMachineAnim;

	public AudioSource fruitMachineAudio;

	public AudioSource fruitMachineSounds;

	public AudioClip appearAudio;

	public AudioClip drumRoll;

	public AudioClip[] reelStop;

	public AudioClip jackpot;

	public AudioClip chooseATopicAudio;

	public Transform[] wheel;

	public FruitMachineWheel[] wheelClass;

	public FruitMachineLever lever;

	public float wheelStartDelay = 0.25f;

	public float[] wheelStopInterval;

	public int wheelStopPositionOffset = 10;

	public float wheelStartVelocity;

	public float wheelSnapbackTime = 0.2f;

	public bool[] wheelSpun;

	public int[] buttonSelected;

	public string conversationTopic;

	private float[] wheelVelocity = new float[3];

	private float[] wheelFrictionMultiplier = new float[3];

	private float wheelTimer;

	private int[] wheelEndPosition = new int[3];

	private int finishedSpinning;

	private float[] wheelSnapbackTimer = new float[3];

	private int wheelTimerIndex;

	private bool[] wheelSnapback = new bool[3];

	private int jackpotCoins = 5;

	private Vector3 kittyPositionStart = new Vector3(-20f, 200f, 0f);

	private Vector3 kittyPositionEnd = new Vector3(-20f, 260f, 0f);
}
