/*
 * Runs one round of a wheel-spin minigame during a date. Populate loads the coin rewards for the
 * current venue difficulty and the respin price, then Reset shuffles twelve outcomes onto the
 * segments and restores the wheel. The wheel component reports a release through SpinWheel. Update
 * then rotates the wheel while decaying its velocity and calls CheckWheelPosition, which turns the
 * wheel angle, corrected by the arrow's peg tilt, into the segment name held in wheelValue. Once
 * the wheel has stopped and the arrow has settled, the outcome is announced, and the large button
 * resolves it through GoodLie or BadLie, which notify target by message.
 */
using UnityEngine;
using System;
using System.Collections;

public class WheelOfFortune : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	public Animation wheelAnim;
	public GameObject target;
	public GameObject tapIcon;
	public AudioSource wheelAudio;
	public AudioClip backAudio;
	public AudioClip appearAudio;
	public AudioClip startRotationAudio;
	public AudioClip goodOutcomeAudio;
	public AudioClip badOutcomeAudio;

	public WheelOfFortuneWheel wheel;
	public WheelOfFortuneArrow wheelArrow;
	public UIButton tickButton;
	public UIButton crossButton;
	public UIButton backButton;
	public UIButton largeWheelButton;
	public UIButton cheatButton;
	public UILabel cheatCostLabel;
	public UISprite wheelIcon;
	public UISprite wheelCenter;
	public WheelOfFortuneSegment[] segment;
	public UISprite[] leftArrowSprites;
	public UISprite[] rightArrowSprites;
	public UISprite[] heartSprites;

	/// <summary>
	/// Outcome names indexed by segment id and rebuilt on every Reset; CheckWheelPosition reads
	/// them with the same 0–11 ids used for the segment array.
	/// </summary>
	private string[] segmentName;
	/// <summary>
	/// The outcome under the arrow: "Bad Lie", "Good Lie", "Coins" or "Jackpot". It keeps its old
	/// value across Reset until CheckWheelPosition assigns it again.
	/// </summary>
	private string wheelValue;

	private bool wheelSpun = false;
	private bool hasRespun = false;
	
	private float wheelVelocity = 0f;
	/// <summary>
	/// Cleared when the result is shown so that it is handled once per round; Reset sets it again.
	/// </summary>
	private bool start = true;
	private float segmentTimer = 0.0f;
	private WheelDirection wheelDirection;
	
	private const string goodLieMessage = "GoodLie";
	private const string badLieMessage = "BadLie";
	private const string cancelLieMessage = "CancelLie";
	// Timer limit before we're sure we are in a wheel segment. Only used when slow and swapping
	// segments, to help with latency issues.
	private const float segmentTimerThreshold = 0.05f;
	private const float slowVelocityLimit = 80f;
	
	private WheelArrowAnimation arrowAnimationType = WheelArrowAnimation.Off;
	private bool kittyOnscreen = true;
	private uint cheatCost = 0;
	private int previousSegmentIndex = -1;
	private int normalCoins = 1;
	private int jackpotCoins = 5;

	private Color arrowOffColor = new Color(0.5f, 0.35f, 0.42f);

	private int arrowAnimationStage = 0;
	private int arrowAnimationStage2 = -1;
	private int heartsAnimationStage = 0;
	private Color heartOffColor = new Color(0.44f, 0.45f, 0.25f);

	public float WheelVelocity {
		get { return wheelVelocity; }
	}

	public void Populate(GameObject targt) {
		if (!Player.tutorial.HasSeenMessage("#tutorial30")) {
			Top.ShowTutorialMessage("#tutorial30");
			Top.SetTutorialCallback(OnTutorialMessageFinished);
		}

		if (restaurantFlow != null)
			NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		
		target = targt;

		int diff = Top.dateVenueDifficulty;
		NGUITools.SetActive(backButton.gameObject, true);
		
		string[] coinNormalRow = ConversationData.GetRowFromID("#date_score_wof01", ConversationData.date_event_scoring);
		if (coinNormalRow != null) {
			// The column read is the difficulty itself: difficulty 1 reads column 1, and
			// difficulty 3 reads column 3.
			normalCoins = int.Parse(coinNormalRow[1 + (diff - 1)]);
		}
		
		string[] coinJackpotRow = ConversationData.GetRowFromID("#date_score_wof02", ConversationData.date_event_scoring);
		if (coinJackpotRow != null) {
			jackpotCoins = int.Parse(coinJackpotRow[1 + (diff - 1)]);
		}
		
		cheatCost = PriceHelper.GetPriceFromHash("#price_wof_respin");
		cheatCostLabel.text = cheatCost.ToString();
		// Cleared before Reset, so this opening shows the start message after a 0.5 second delay
		// and leaves one paid respin available.
		hasRespun = false;
		
		NGUITools.SetActive(tickButton.gameObject, false);
		NGUITools.SetActive(crossButton.gameObject, false);
		NGUITools.SetActive(gameObject, true);
		wheelArrow.Reset();
		
		Reset();
		wheelAnim.Play();
		wheelAudio.PlayOneShot(appearAudio);
	}

	/// <summary>
	/// Prepares a new spin: the angle goes to zero, the drag collider is turned on, velocity and
	/// round flags are cleared, and the segments are shuffled again. Both the opening and a paid
	/// respin use it; they differ only in how soon the start message appears.
	/// </summary>
	public void Reset() {
		NGUITools.SetActive(cheatButton.gameObject, false);

		wheel.collider.enabled = true;
		wheelVelocity = 0f;
		NGUITools.SetActive(tapIcon, false);
		SetLargeWheelButtonEnabled(false);
		wheel.transform.localEulerAngles = new Vector3 (0, 0, 0);
		wheelSpun = false;
		start = true;
		kittyOnscreen = true;
	
		FillWheelSegments();

		wheelArrow.Reset();
		arrowAnimationType = WheelArrowAnimation.Off;

		// Stops the hearts flash and the arrow chase from the previous round. Because
		// arrowAnimationType is now Off and wheelSpun is false, the next Update starts the arrow
		// chase again.
		StopAllCoroutines();
		TurnOffAllArrows();

		TurnOnAllHearts(true);

		if (!Top.IsKittyMessageOpen()) {
			if (!hasRespun) {
				StartCoroutine(ShowStartKitty(0.5f));
			} else {
				StartCoroutine(ShowStartKitty(0f));
			}
		}
	}

	private void Update() {
		// Check if we're spinning the wheel
		if (wheelVelocity > 5f || wheelVelocity < -5f) {
			// Each frame the wheel turns by half the velocity in degrees per second and loses that
			// same fraction of itself, so the speed decays exponentially. From 600 it takes about
			// 9.6 seconds to fall to 5, where the else branch snaps it to zero.
			NGUITools.SetActive(backButton.gameObject, false);

			// Spin the wheel!
			wheel.transform.Rotate(Vector3.forward, wheelVelocity / 2f * Time.smoothDeltaTime);
			// Slow down the wheel
			wheelVelocity -= (wheelVelocity / 2f * Time.smoothDeltaTime);
			CheckWheelPosition();
			wheelSpun = true;
		} else {
			// Speeds within ±5 count as stopped; this also holds the velocity at zero before any
			// spin.
			wheelVelocity = 0f;
		}
		
		// If the wheel has finished spinning
		if (wheelVelocity == 0f && wheelSpun) {
			// Checking continues after the wheel stops because the arrow may still rest on a peg,
			// and the peg correction can change wheelValue until the arrow settles.
			CheckWheelPosition();
			
			// Waits for the arrow to finish swinging back, so the result is read from its final
			// position.
			if (!wheelArrow.IsMoving && start) {
				start = false;
				
				if (wheelValue == "Bad Lie") {
					TurnOnAllHearts(false);
					// Only the first bad result after Populate offers the paid respin.
					if (!hasRespun) {
						NGUITools.SetActive(cheatButton.gameObject, true);
					}
					wheelAudio.PlayOneShot(badOutcomeAudio);
				} else {
					StartCoroutine(HeartsFlashAnimation(0.4f));
					wheelAudio.PlayOneShot(goodOutcomeAudio);
				}

				ShowKittyResultMessage();
				
				NGUITools.SetActive(tapIcon, true);
				SetLargeWheelButtonEnabled(true);
			}
		}

		UpdateArrowAnimations();

		// Hide the kitty when the wheel has been grabbed
		if (kittyOnscreen && wheel.IsDragging) {
			if (Top.Kitty != null) {
				Top.Kitty.ForceHide(true);
			}
			kittyOnscreen = false;
		}
	}

	/// <summary>
	/// OnMessageFinished also calls this to restore the result bubble after the not-enough-coins
	/// comment.
	/// </summary>
	public void ShowKittyResultMessage() {
		if (Top.Kitty != null) {
			string gameResult = GetWheelValueFromSpreadsheet();
			if (wheelValue == "Bad Lie") {
				Top.Kitty.ShowBubbleBelowMessage(gameResult, "negative", new Vector3(5f, -50f, 0f));
				Top.Kitty.SetScale(0.95f);
				Top.Kitty.SetBubbleBelowMessageToNegativeColour();
			} else {
				Top.Kitty.ShowBubbleBelowMessage(gameResult, "positive", new Vector3(5f, -50f, 0f));
				Top.Kitty.SetScale(0.95f);
			}
		}
	}

	/// <summary>
	/// Positive speed means counter-clockwise, which CheckWheelPosition uses for its peg
	/// correction. Disabling the collider keeps the wheel from being grabbed again until Reset.
	/// </summary>
	public void SpinWheel(float speed) {
		NGUITools.SetActive(backButton.gameObject, false);

		wheelVelocity = speed;
		wheel.collider.enabled = false;

		if (speed > 0f) {
			wheelDirection = WheelDirection.Counter_Clockwise;
		} else {
			wheelDirection = WheelDirection.Clockwise;
		}
		
		wheelAudio.PlayOneShot(startRotationAudio);
	}
	
	/// <summary>
	/// Good and bad outcomes both count a lie in the date scoring. They differ only in the stat
	/// recorded and the method name sent to target.
	/// </summary>
	public void GoodLie() {
		restaurantFlow.dateScoring.AddALie();
		Top.Stats.UpdateStat("Good Lies");
		NGUITools.SetActive(gameObject, false);
		
		if (Top.Kitty != null) {
			Top.Kitty.ForceHide();
		}
		
		target.SendMessage(goodLieMessage);
	}
	
	public void BadLie() {
		restaurantFlow.dateScoring.AddALie();
		Top.Stats.UpdateStat("Bad Lies");
		NGUITools.SetActive(gameObject, false);
		
		if (Top.Kitty != null) {
			Top.Kitty.ForceHide();
		}
		
		target.SendMessage(badLieMessage);
	}
	
	public void CancelLie() {
		NGUITools.SetActive(gameObject, false);
		
		if (Top.Kitty != null) {
			Top.Kitty.ForceHide();
		}
		
		target.SendMessage(cancelLieMessage);
		restaurantFlow.GetComponent<AudioSource>().PlayOneShot(backAudio);
	}

	/// <summary>
	/// Coins and Jackpot count as good lies and also pay the amounts read in Populate. Any other
	/// value, including an unset one, counts as a bad lie.
	/// </summary>
	public void LargeWheelButtonPressed() {
		if (wheelValue == "Good Lie") {
			GoodLie();
		} else if (wheelValue == "Coins") {
			GoodLie();
			Top.AddCoinsToPlayer((uint)normalCoins);
			restaurantFlow.PlayMoneySoundEffect();
		} else if (wheelValue == "Jackpot") {
			GoodLie();
			Top.AddCoinsToPlayer((uint)jackpotCoins);
			restaurantFlow.PlayMoneySoundEffect();
		} else {
			BadLie();
		}

		restaurantFlow.earpiece.Play();
	}

	/// <summary>
	/// On success, hasRespun is set before Reset so the start message shows at once and the respin
	/// is not offered again. Without enough coins a comment is shown, and OnMessageFinished puts
	/// the result bubble back.
	/// </summary>
	public void CheatButtonClicked() {
		if (Player.HasEnoughCoins((int)cheatCost)) {
			Top.RemoveCoinsFromPlayer(cheatCost);
			restaurantFlow.PlayMoneySoundEffect();
			Top.Kitty.ForceHide();
			hasRespun = true;
			Reset();

			NGUITools.SetActive(cheatButton.gameObject, false);

			Top.Stats.Analytics.CheatUsed("Wheel of Fortune");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", cheatCost);
		} else {
			KittyMessageUI m = KittyMessageUI.MakeDefault();
			m.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", m);
		}
	}

	/// <summary>
	/// Maps the wheel angle to one of twelve 30-degree segments; for example, z = 95 is below 120,
	/// which gives segment 3.
	/// </summary>
	private void CheckWheelPosition() {
		float z = wheel.transform.localEulerAngles.z;
		int segmentId = -1;
		
		// Check what segment the wheel is in
		if (z < 30f) {
			segmentId = 0;
		} else if (z < 60f) {
			segmentId = 1;
		} else if (z < 90f) {
			segmentId = 2;
		} else if (z < 120f) {
			segmentId = 3;
		} else if (z < 150f) {
			segmentId = 4;
		} else if (z < 180f) {
			segmentId = 5;
		} else if (z < 210f) {
			segmentId = 6;
		} else if (z < 240f) {
			segmentId = 7;
		} else if (z < 270f) {
			segmentId = 8;
		} else if (z < 300f) {
			segmentId = 9;
		} else if (z < 330f) {
			segmentId = 10;
		} else {
			segmentId = 11;
		}
		
		// Check if we're switching to a new segment (arrow is between gap)
		if (wheelArrow != null && Mathf.Abs(wheelVelocity) < slowVelocityLimit) {
			if (wheelDirection == WheelDirection.Clockwise) {
				if (wheelArrow.InClockwisePegPosition()) {
					segmentId++;
					if(segmentId > 11) { 
						segmentId = 0; 
					}
				}
			} else if (wheelDirection == WheelDirection.Counter_Clockwise) {
				if (wheelArrow.InCounterClockwisePegPosition()) {
					segmentId--;
					if (segmentId < 0) {
						segmentId = 11; 
					}
				}
			}

			// segmentTimer grows while consecutive calls give the same id and restarts on any
			// change; it is only updated at slow speed.
			if (segmentId == previousSegmentIndex) {
				segmentTimer += Time.deltaTime;
			} else {
				segmentTimer = 0f;
			}
		}
		
		// Set the wheel value if the wheel is moving fast enough or has crossed into a segment for
		// past the threshold
		if (Mathf.Abs(wheelVelocity) > slowVelocityLimit || segmentTimer > segmentTimerThreshold) {
			// At slow speed, an id that flickers between calls never stays for 0.05 seconds, so
			// wheelValue keeps its last stable segment.
			wheelValue = segmentName[segmentId];
		}

		previousSegmentIndex = segmentId;
		
		if (wheelValue == "Coins" || wheelValue == "Jackpot") {
			wheelIcon.spriteName = "coin";
			wheelCenter.spriteName = "good_lamp";
		} else if (wheelValue == "Good Lie") {
			wheelIcon.spriteName = "good_icon";
			wheelCenter.spriteName = "good_lamp";
		} else {
			wheelIcon.spriteName = "bad_icon";
			wheelCenter.spriteName = "bad_lamp";
		}
	}

	private string GetWheelValueFromSpreadsheet() {
		if (wheelValue == "Good Lie") {
			return (string)ConversationData.englishText["#wof01"];
		} else if (wheelValue == "Bad Lie") {
			return (string)ConversationData.englishText["#wof02"];
		} else if (wheelValue == "Coins") {
			string coinsValue = (string)ConversationData.englishText["#wof03"];
			coinsValue = coinsValue.Replace("@Coins", normalCoins.ToString());
			return coinsValue;
		} else if (wheelValue == "Jackpot") {
			string jackpotValue = (string)ConversationData.englishText["#wof04"];
			jackpotValue = jackpotValue.Replace("@Coins", jackpotCoins.ToString());
			return jackpotValue;
		} 
		return wheelValue;
	}

	private string GetKittyExpressionFromSpreadsheet() {
		const string defaultExpression = "neutral";

		if (wheelValue == "Good Lie") {
			return Top.Kitty.GetHUDExpression("#wof01");
		} else if (wheelValue == "Bad Lie") {
			return Top.Kitty.GetHUDExpression("#wof02");
		} else if (wheelValue == "Coins") {
			return Top.Kitty.GetHUDExpression("#wof03");
		} else if (wheelValue == "Jackpot") {
			return Top.Kitty.GetHUDExpression("#wof04");
		} 

		return defaultExpression;
	}

	/// <summary>
	/// Codes are 0 bad, 1 good, 2 coins and 3 jackpot. Set A has 4 bad, 5 good, 2 coins and 1
	/// jackpot. B, C and D raise the bad count to 5, 7 and 8, and D keeps only one coin segment.
	/// </summary>
	private void FillWheelSegments() {
		segmentName = new string[12];
		
		int[] types;
		
		int[] settingsA = new int[] {0, 0, 0, 0, 1, 1, 1, 1, 1, 2, 2, 3};
		int[] settingsB = new int[] {0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 3};
		int[] settingsC = new int[] {0, 0, 0, 0, 0, 0, 0, 1, 1, 2, 2, 3};
		int[] settingsD = new int[] {0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 2, 3};
		
		// With a candidate, the first completed date uses only good and coin segments, and success
		// levels 2, 3 and 4 pick B, C and D. Any other level, or no candidate, uses A.
		if (Top.candidate != null) {
			if (Player.DatesCompleted() == 0) {
				// The very first date should always have good results on the wheel.
				types = new int[] {1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 2};
			} else if (Top.candidate.successLevel == 2) {
				types = settingsB;
			} else if (Top.candidate.successLevel == 3) {
				types = settingsC;
			} else if (Top.candidate.successLevel == 4) {
				types = settingsD;
			} else {
				types = settingsA;
			}
		} else {
			types = settingsA;
		}

		// The array is shuffled in place, so segment[i] and segmentName[i] get the same outcome
		// for each index; segment needs at least twelve entries.
		ToolBox.ShuffleThisArray(ref types);

		for (int i = 0; i < 12; i++) {
			if (types[i] == 0) {
				segment[i].SetupAsBad();
				segmentName[i] = "Bad Lie";
			} else if (types[i] == 1) {
				segment[i].SetupAsGood();
				segmentName[i] = "Good Lie";
			} else if (types[i] == 2) {
				segment[i].SetupAsCoins(normalCoins, false);
				segmentName[i] = "Coins";
			} else if (types[i] == 3) {
				segment[i].SetupAsCoins(jackpotCoins, true);
				segmentName[i] = "Jackpot";
			}
		}
	}

	/// <summary>
	/// Besides toggling the button, disabling moves it 5000 units to the right and enabling puts it
	/// back at the local origin.
	/// </summary>
	private void SetLargeWheelButtonEnabled(bool enable) {
		NGUITools.SetActive(largeWheelButton.gameObject, enable);
		if (enable) {
			largeWheelButton.transform.localPosition = Vector3.zero;
		} else {
			largeWheelButton.transform.localPosition = new Vector3(5000f, 0f, 0f);
		}
	}

	/// <summary>
	/// Clears the tutorial callback so it runs only once, then shows the start message immediately.
	/// </summary>
	private void OnTutorialMessageFinished(string hash) {
		Top.SetTutorialCallback(null);
		StartCoroutine(ShowStartKitty(0f));
	}
	
	private IEnumerator ShowStartKitty(float delay) {
		yield return new WaitForSeconds(delay);
		
		if (Top.Kitty != null) {
			string line = (string)ConversationData.englishText["#kittygame03"];
			string expression = Top.Kitty.GetHUDExpression("#kittygame03");
			
			Top.Kitty.ShowTitleMessage(line, expression, new Vector3(0f, 245f, 0f));
			Top.Kitty.SetScale(0.95f);
			Top.Kitty.MakeCurrentMessageGlitzy();
		}
	}

	private void UpdateArrowAnimations() {
		// The arrow chase runs until the wheel has spun and a drag has hidden the start message.
		// Checking the type first makes each switch happen once rather than every frame.
		if (wheelSpun == false || kittyOnscreen == true) {
			if (arrowAnimationType != WheelArrowAnimation.Sequence) {
				arrowAnimationType = WheelArrowAnimation.Sequence;
				arrowAnimationStage = 0;
				arrowAnimationStage2 = -1;
				StartCoroutine(ArrowSequenceAnimation(0.3f));
			}
		} else {
			if (arrowAnimationType != WheelArrowAnimation.Off) {
				arrowAnimationType = WheelArrowAnimation.Off;
				StopAllCoroutines();
				TurnOffAllArrows();
			}
		}
	}

	/// <summary>
	/// Lights a chasing pair each interval. The first light steps up from index 0, and when it
	/// reaches index 3 a second light starts at 0 behind it. A light that runs off the end becomes
	/// -1 and skips a tick. The second light restarts only when the first is at 3 again.
	/// rightArrowSprites must be at least as long as leftArrowSprites.
	/// </summary>
	private IEnumerator ArrowSequenceAnimation(float interval) {
		while(true) {
			TurnOffAllArrows();
			
			if (arrowAnimationStage > -1) {
				leftArrowSprites[arrowAnimationStage].color = Color.white;
				rightArrowSprites[arrowAnimationStage].color = Color.white;
			}
			if (arrowAnimationStage2 == -1 && arrowAnimationStage == 3) {
				arrowAnimationStage2 = 0;
			}
			
			arrowAnimationStage++;
			
			if (arrowAnimationStage2 > -1) {
				leftArrowSprites[arrowAnimationStage2].color = Color.white;
				rightArrowSprites[arrowAnimationStage2].color = Color.white;
				arrowAnimationStage2++;
			}
			
			if (arrowAnimationStage == leftArrowSprites.Length) {
				arrowAnimationStage = -1;
			}
			if (arrowAnimationStage2 == leftArrowSprites.Length) {
				arrowAnimationStage2 = -1;
			}
			
			yield return new WaitForSeconds(interval);
		}
	}

	private void TurnOffAllArrows() {
		for (int i = 0; i < leftArrowSprites.Length; i++) {
			leftArrowSprites[i].color = arrowOffColor;
			rightArrowSprites[i].color = arrowOffColor;
		}
	}

	/// <summary>
	/// Alternates lighting the first and second halves of the hearts each interval; with five
	/// hearts, the halves are 0–1 and 2–4. It runs until Reset or another StopAllCoroutines.
	/// </summary>
	private IEnumerator HeartsFlashAnimation(float interval) {
		while(true) {
			TurnOnAllHearts(false);
			int halfHearts = heartSprites.Length / 2;
			
			if (heartsAnimationStage == 0) {
				for (int i = 0; i < halfHearts; i++) {
					heartSprites[i].color = Color.white;
				}
			} else {
				for (int i = halfHearts; i < heartSprites.Length; i++) {
					heartSprites[i].color = Color.white;
				}
			}
			heartsAnimationStage++;
			if (heartsAnimationStage > 1) {
				heartsAnimationStage = 0;
			}
			
			yield return new WaitForSeconds(interval);
		}
	}

	private void TurnOnAllHearts(bool on) {
		Color c = Color.white;
		if (!on) {
			c = heartOffColor;
		}
		for (int i = 0; i < heartSprites.Length; i++) {
			heartSprites[i].color = c;
		}
	}

	/// <summary>
	/// Clears the callback so later messages skip this handler; only the coins comment restores the
	/// result bubble.
	/// </summary>
	private void OnMessageFinished(string hash) {
		Top.Kitty.MessageFinished = null;
		
		if (hash == "#kitty_not_enough_coins") {
			ShowKittyResultMessage();
		}
	}
}
