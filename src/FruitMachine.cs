using System;
using System.Collections;
using UnityEngine;

// Token: 0x0200018A RID: 394
public class FruitMachine : MonoBehaviour
{
	// Token: 0x06000A84 RID: 2692 RVA: 0x00074F13 File Offset: 0x00073113
	public void Start()
	{
		// Assumes exactly three wheels; every per-wheel array in this class is indexed 0 to 2.
		this.wheelClass[0].FirstRun();
		this.wheelClass[1].FirstRun();
		this.wheelClass[2].FirstRun();
		this.SetupWheelFrictionMultipliers();
	}

	// Token: 0x06000A85 RID: 2693 RVA: 0x00074F48 File Offset: 0x00073148
	public void Populate()
	{
		NGUITools.SetActive(base.gameObject, true);
		this.fruitMachineAnim.Play("fruitMachineEnter");
		for (int i = 0; i < 3; i++)
		{
			// Puts every reel back at y = 0. A zero end position means "not yet computed" in
			// Update.
			this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, 0f, 0f);
			this.wheelEndPosition[i] = 0;
		}
		this.wheelTimer = 0f;
		// Reels stop one after another: only the wheel whose index equals wheelTimerIndex runs its
		// timer and slows down.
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
			// Difficulty 1 reads column 1. If the row is missing, the jackpot stays at its last
			// value.
			this.jackpotCoins = int.Parse(rowFromID[1 + (Top.dateVenueDifficulty - 1)]);
		}
		this.fruitMachineSounds.PlayOneShot(this.appearAudio);
	}

	// Token: 0x06000A86 RID: 2694 RVA: 0x0007509C File Offset: 0x0007329C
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
		// Reset after the loop, but Update only counts reels that have snapped back, so no stop
		// can be lost.
		this.finishedSpinning = 0;
		if (Top.Kitty != null)
		{
			Top.Kitty.ForceHide(true);
		}
	}

	// Token: 0x06000A87 RID: 2695 RVA: 0x00075130 File Offset: 0x00073330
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
						this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, (float)(-(float)this.wheelEndPosition[i]), this.wheel[i].localPosition.z);
						this.buttonSelected[i] = this.wheelClass[i].GetSelectedButtonOnWheelStop();
						if (this.buttonSelected[i] == -1)
						{
							Debug.LogError("Could not find index for wheel " + i);
						}
						this.finishedSpinning++;
						this.wheelSpun[i] = false;
						this.wheelTimer = 0f;
						this.wheelTimerIndex++;
						this.fruitMachineSounds.PlayOneShot(this.reelStop[i]);
					}
					else
					{
						// num goes from 1 to 0. Lerping from the current y each frame eases the
						// reel toward its slot, and the final frame sets it exactly.
						float num = this.wheelSnapbackTimer[i] / this.wheelSnapbackTime;
						float y = Mathf.Lerp(this.wheel[i].localPosition.y, (float)(-(float)this.wheelEndPosition[i]), 1f - num);
						this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, y, this.wheel[i].localPosition.z);
					}
				}
				else
				{
					if (this.wheelTimerIndex == i)
					{
						this.wheelTimer += Time.deltaTime;
					}
					// Moves the reel down by velocity × 100 units per second. Min with -4 means it
					// always moves at least 4 units each frame.
					float num2 = -(this.wheelVelocity[i] * 100f * Time.deltaTime);
					num2 = Mathf.Min(num2, -4f);
					// A wheel slows only after the earlier wheels have stopped and its own stop
					// interval has passed. Friction 20 takes velocity 24 down to 4 in one second.
					if (this.wheelVelocity[i] > 4f)
					{
						if (this.wheelTimerIndex == i && this.wheelTimer > this.wheelStopInterval[i])
						{
							this.wheelVelocity[i] -= this.wheelFrictionMultiplier[i] * Time.deltaTime;
						}
					}
					else
					{
						// 0 is used as "unset", so a reel whose nearest slot is the top cell is
						// computed again each frame.
						if ((float)this.wheelEndPosition[i] == 0f)
						{
							// Rounds the distance travelled to the nearest cell. For example, y =
							// -530 with cellHeight 100 gives an end position of 500.
							this.wheelEndPosition[i] = (int)(Mathf.Round(Mathf.Abs(this.wheel[i].localPosition.y) / (float)this.wheelClass[i].cellHeight) * (float)this.wheelClass[i].cellHeight);
						}
						// The reel runs past its slot by wheelStopPositionOffset units before
						// snapping back, which gives it an overshoot.
						if (Mathf.Abs(Mathf.RoundToInt(this.wheel[i].localPosition.y)) > this.wheelEndPosition[i] + this.wheelStopPositionOffset)
						{
							num2 = 0f;
							this.wheelSnapbackTimer[i] = this.wheelSnapbackTime;
							this.wheelSnapback[i] = true;
						}
					}
					this.wheel[i].localPosition = new Vector3(this.wheel[i].localPosition.x, this.wheel[i].localPosition.y + num2, this.wheel[i].localPosition.z);
				}
			}
		}
		// Runs once, after the third reel stops. Resetting the counter stops the topic choice from
		// starting again.
		if (this.finishedSpinning == 3)
		{
			this.finishedSpinning = 0;
			this.FinishedSpinning();
			this.fruitMachineAudio.Stop();
		}
	}

	// Token: 0x06000A88 RID: 2696 RVA: 0x00075530 File Offset: 0x00073730
	public int CheckMatch()
	{
		// 3 means all three subjects match and 2 means exactly one pair. Only 3 pays the jackpot.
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

	// Token: 0x06000A89 RID: 2697 RVA: 0x000755D0 File Offset: 0x000737D0
	public void ChooseConversation(GameObject buttonPressed)
	{
		FruitMachineItem component = buttonPressed.GetComponent<FruitMachineItem>();
		this.conversationTopic = component.buttonTopic;
		// The topic must be read before the machine is hidden, because the flow reads
		// conversationTopic afterwards.
		NGUITools.SetActive(base.gameObject, false);
		if (Top.Kitty != null)
		{
			Top.Kitty.ForceHide();
		}
		this.restaurantFlow.PlayGenericSelectSoundEffect();
		this.restaurantFlow.ConversationChoice();
	}

	// Token: 0x06000A8A RID: 2698 RVA: 0x00075638 File Offset: 0x00073838
	public void ShowPostGameKitty()
	{
		string title = (string)ConversationData.englishText["#kittygame05"];
		string hUDExpression = Top.Kitty.GetHUDExpression("#kittygame05");
		Top.Kitty.ShowTitleMessage(title, hUDExpression, this.kittyPositionEnd);
		Top.Kitty.SetScale(0.9f);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}

	// Token: 0x06000A8B RID: 2699 RVA: 0x00075694 File Offset: 0x00073894
	private void StartWheelSpinning(int wheelIndex)
	{
		this.wheelVelocity[wheelIndex] = this.wheelStartVelocity;
		this.wheelSpun[wheelIndex] = true;
	}

	// Token: 0x06000A8C RID: 2700 RVA: 0x000756B0 File Offset: 0x000738B0
	private void FinishedSpinning()
	{
		for (int i = 0; i < 3; i++)
		{
			this.wheelClass[i].SetSelectedItem(this.buttonSelected[i]);
		}
		int num = this.CheckMatch();
		if (num == 3)
		{
			base.StartCoroutine(this.MatchCoroutine());
		}
		else
		{
			base.StartCoroutine(this.PostGameWithDelay(0.25f));
		}
	}

	// Token: 0x06000A8D RID: 2701 RVA: 0x0007570C File Offset: 0x0007390C
	private IEnumerator MatchCoroutine()
	{
		this.fruitMachineSounds.PlayOneShot(this.jackpot);
		string coinString = (string)ConversationData.englishText["#kittygame06"];
		// The "@Coins" placeholder in the text is replaced with the payout.
		coinString = coinString.Replace("@Coins", this.jackpotCoins.ToString());
		// Coins are granted at once, before the 2.5 seconds of celebration.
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

	// Token: 0x06000A8E RID: 2702 RVA: 0x00075727 File Offset: 0x00073927
	private IEnumerator PostGameWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		this.PostGameInteraction();
		yield break;
	}

	// Token: 0x06000A8F RID: 2703 RVA: 0x00075740 File Offset: 0x00073940
	private void PostGameInteraction()
	{
		// The first time, the tutorial message is shown and this method runs again from its
		// callback, so the buttons open only after it closes.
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

	// Token: 0x06000A90 RID: 2704 RVA: 0x000757D9 File Offset: 0x000739D9
	private void OnTutorialMessageFinished(string hash)
	{
		// The callback is cleared first, so later tutorial messages do not call back into the
		// machine.
		Top.SetTutorialCallback(null);
		this.PostGameInteraction();
	}

	// Token: 0x06000A91 RID: 2705 RVA: 0x000757E7 File Offset: 0x000739E7
	private void SetupWheelFrictionMultipliers()
	{
		this.wheelFrictionMultiplier[0] = 20f;
		this.wheelFrictionMultiplier[1] = 20f;
		this.wheelFrictionMultiplier[2] = 20f;
	}

	// Token: 0x06000A92 RID: 2706 RVA: 0x00075813 File Offset: 0x00073A13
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

	// Token: 0x04000F68 RID: 3944
	public RestaurantFlow restaurantFlow;

	// Token: 0x04000F69 RID: 3945
	public Animation fruitMachineAnim;

	// Token: 0x04000F6A RID: 3946
	public AudioSource fruitMachineAudio;

	// Token: 0x04000F6B RID: 3947
	public AudioSource fruitMachineSounds;

	// Token: 0x04000F6C RID: 3948
	public AudioClip appearAudio;

	// Token: 0x04000F6D RID: 3949
	public AudioClip drumRoll;

	// Token: 0x04000F6E RID: 3950
	public AudioClip[] reelStop;

	// Token: 0x04000F6F RID: 3951
	public AudioClip jackpot;

	// Token: 0x04000F70 RID: 3952
	public AudioClip chooseATopicAudio;

	// Token: 0x04000F71 RID: 3953
	public Transform[] wheel;

	// Token: 0x04000F72 RID: 3954
	public FruitMachineWheel[] wheelClass;

	// Token: 0x04000F73 RID: 3955
	public FruitMachineLever lever;

	// Token: 0x04000F74 RID: 3956
	public float wheelStartDelay = 0.25f;

	// Token: 0x04000F75 RID: 3957
	public float[] wheelStopInterval;

	// Token: 0x04000F76 RID: 3958
	public int wheelStopPositionOffset = 10;

	// Token: 0x04000F77 RID: 3959
	public float wheelStartVelocity;

	// Token: 0x04000F78 RID: 3960
	public float wheelSnapbackTime = 0.2f;

	// Token: 0x04000F79 RID: 3961
	public bool[] wheelSpun;

	// Token: 0x04000F7A RID: 3962
	public int[] buttonSelected;

	// Token: 0x04000F7B RID: 3963
	public string conversationTopic;

	// Token: 0x04000F7C RID: 3964
	private float[] wheelVelocity = new float[3];

	// Token: 0x04000F7D RID: 3965
	private float[] wheelFrictionMultiplier = new float[3];

	// Token: 0x04000F7E RID: 3966
	private float wheelTimer;

	// Token: 0x04000F7F RID: 3967
	private int[] wheelEndPosition = new int[3];

	// Token: 0x04000F80 RID: 3968
	private int finishedSpinning;

	// Token: 0x04000F81 RID: 3969
	private float[] wheelSnapbackTimer = new float[3];

	// Token: 0x04000F82 RID: 3970
	private int wheelTimerIndex;

	// Token: 0x04000F83 RID: 3971
	private bool[] wheelSnapback = new bool[3];

	// Token: 0x04000F84 RID: 3972
	private int jackpotCoins = 5;

	// Token: 0x04000F85 RID: 3973
	private Vector3 kittyPositionStart = new Vector3(-20f, 200f, 0f);

	// Token: 0x04000F86 RID: 3974
	private Vector3 kittyPositionEnd = new Vector3(-20f, 260f, 0f);
}
