/*
 * Runs the split-the-bill coin drop. Populate resets the counts, shows one peg layout with three
 * random gold pegs for the venue difficulty, builds the client and candidate heads and primes the
 * bonus coins. Each drop releases a physics coin from the moving dropper, and the button counts
 * down before it enables again, until startingCoinAmount coins are used. Coins that enter a
 * SplitTheBillScale are counted left or right, removed from coinObjectList and destroyed, which
 * moves the pointer and lights. Once drops run out, Update waits for the list to empty and then
 * ends the game, or offers Nudge when every remaining coin's body is asleep. EndOfGame grades the
 * left share of dropped coins and reports 0, 1 or 2 to SplitTheBill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplitTheBillGame : MonoBehaviour
{
	public SplitTheBill splitTheBill;
	
	public CharacterBody[] heads;
	
	public GameObject[] pegConfigurations;
	
	public SplitTheBillCoin[] bonusCoins;
	
	public GameObject coinPrefab;
	
	public GameObject coinParent;
	
	public Camera gameCamera;
	
	public UISprite dropCoinButtonSprite;
	public UISprite extraCoinButtonSprite;
	
	public UILabel dropCoinButtonLabel;
	public UILabel coinsRemainingLabel;
	
	public UILabel resultLabel;
	public UILabel extraCoinCostLabel;
	
	public UISprite[] scaleLight;
	public UISprite[] portraitBackground;
	
	public GameObject basePointerObject;
	public GameObject scaleBarObject;

	public SplitTheBillScale leftScale;
	public SplitTheBillScale rightScale;

	public TweenPosition dropperTweenPosition;
	public Transform dropperCoinSpawnTransform;
	
	public AudioClip[] dropCoinAudio;
	public AudioClip[] coinInHoleAudio;
	public AudioClip gamePopupAudio;
	public AudioClip bonusPinAudio;
	
	public float barLerpSpeed = 2f;
	
	/// <summary>
	/// Coins still in play; a coin leaves the list when it lands in a scale, and an empty list ends
	/// the game.
	/// </summary>
	private List<GameObject> coinObjectList = new List<GameObject>();
	
	/// <summary>
	/// Drops allowed this round; each bought coin adds one.
	/// </summary>
	private int startingCoinAmount = 8;
	
	private GameObject currentCoinObject;
	
	private int totalCoinsDropped;
	private int coinsLeft;
	private int coinsRight;
	
	private uint extraCoinCost;
	
	private bool	canBuyExtraCoins = true;
	/// <summary>
	/// Set once no drops remain or after a nudge; Update clears it as soon as it acts on the
	/// result.
	/// </summary>
	private bool checkForEndOfGame;
	
	public Animation addCoinAnim;
	
	private Quaternion scaleBarTargetRotation;
	private Quaternion basePointerTargetRotation;

	private DropButtonState dropButtonState;
	
	public enum DropButtonState {
		Drop,
		Nudge,
		Disabled
	}
	
	public void Populate() {
		
		NGUITools.SetActive(gameObject, true);
		
		NGUITools.SetActive(resultLabel.gameObject, false);
		
		coinObjectList.Clear();
		startingCoinAmount = 8;
		totalCoinsDropped = 0;
		coinsLeft = 0;
		coinsRight = 0;
		checkForEndOfGame = false;
		canBuyExtraCoins = true;
		
		coinsRemainingLabel.text = startingCoinAmount.ToString();
		dropButtonState = DropButtonState.Drop;
		SetDropButtonToDrop();
		dropperTweenPosition.enabled = true;
		extraCoinButtonSprite.spriteName = "button_red";
		
		NGUITools.SetActive(scaleLight[0].gameObject, false);
		NGUITools.SetActive(scaleLight[1].gameObject, false);
		
		portraitBackground[0].spriteName = "face_back";
		portraitBackground[1].spriteName = "face_back";
		
		// Every layout is hidden first so only the one chosen by ConfigureForDifficulty shows.
		for (int i=0; i < pegConfigurations.Length; i++) {
			NGUITools.SetActive(pegConfigurations[i], false);
		}
				
		ConfigureForDifficulty();
		
		// ConfigureForDifficulty has already linked bonusCoins[0..2] to gold pegs; here each coin
		// gets its amount and back-reference and is hidden until its peg is hit.
		for (int i=0; i < bonusCoins.Length; i++) {
			bonusCoins[i].Populate();
			bonusCoins[i].game = this;
			NGUITools.SetActive(bonusCoins[i].gameObject, false);
		}
		
		extraCoinCost = PriceHelper.GetPriceFromHash("#price_splitbill_extra_coin");
		extraCoinCostLabel.text = extraCoinCost.ToString();
		
		heads[0].character = Top.client;
		heads[1].character = Top.candidate;
		
		heads[0].GenerateCharacter();
		heads[0].HeadOnly();
		heads[0].charAnim.SnapPlayer();
		heads[0].charAnim.DontBlink();
		
		heads[1].GenerateCharacter();
		heads[1].HeadOnly();
		heads[1].charAnim.SnapPlayer();
		heads[1].charAnim.DontBlink();

		SpawnCoinAtDropper();
		splitTheBill.restaurantFlow.PlaySoundEffect(gamePopupAudio);
	}
	
	void Update() {

		if (checkForEndOfGame) {
			// An empty list means every dropped coin has reached a scale.
			if (coinObjectList.Count == 0) {
				// game over, work out results
				checkForEndOfGame = false;
				StartCoroutine(EndOfGame());
			} else {
				// Any awake body means coins are still moving. When all bodies sleep but coins
				// remain, they are stuck on pegs, and the button becomes Nudge.
				bool allSleeping = true;
				
				for (int i=0; i < coinObjectList.Count; i++) {
					if (coinObjectList[i].rigidbody2D.IsAwake()) {
						allSleeping = false;
						break;
					}
				}
				
				if (allSleeping) {
					checkForEndOfGame = false;
					dropButtonState = DropButtonState.Nudge;
					SetDropButtonToNudge();
				}
			}
		}
		
		// Each frame covers a fraction deltaTime * barLerpSpeed of the remaining angle; at 2 and
		// 1/60 s, that is about 3.3%.
		basePointerObject.transform.rotation = Quaternion.Lerp(basePointerObject.transform.rotation, basePointerTargetRotation, Time.deltaTime * barLerpSpeed);
	}
	
	public void PerformButtonAction() {
		if (dropButtonState == DropButtonState.Drop) {
			totalCoinsDropped ++;
			DropCoin();
			dropButtonState = DropButtonState.Disabled;
			// Example: with 8 coins, 5 remain after the third drop. After the eighth drop 0
			// remain, so the end check starts and the dropper stops sweeping.
			int coinsRemaining = startingCoinAmount - totalCoinsDropped;
			if (coinsRemaining > 0) {
				StartCoroutine(EnableDropButton());
			}
			else {
				checkForEndOfGame = true;
				SetDropButtonToDisabled((string)ConversationData.englishText["#split06"]);
				dropperTweenPosition.enabled = false;
			}
			coinsRemainingLabel.text = coinsRemaining.ToString();
		}
		else if (dropButtonState == DropButtonState.Nudge) {
			// Each coin gets a random push of -80 to 80 sideways and 30 to 80 upward to free it
			// from the pegs.
			for (int i=0; i < coinObjectList.Count; i++) {
				coinObjectList[i].rigidbody2D.AddForce(new Vector2(Random.Range(-80f, 80f), Random.Range(30f, 80f)));
			}
			dropButtonState = DropButtonState.Disabled;
			SetDropButtonToDisabled((string)ConversationData.englishText["#split06"]);
			checkForEndOfGame = true;
		}
	}
	
	/// <summary>
	/// Ignored once EndOfGame has started, since that clears canBuyExtraCoins.
	/// </summary>
	public void BuyExtraCoin() {
		if (canBuyExtraCoins) {
			if (Player.HasEnoughCoins((int)extraCoinCost)) {
				// If every drop was already used, the dropper sweeps again and the button runs its
				// countdown; otherwise the purchase only raises the remaining count.
				if (totalCoinsDropped == startingCoinAmount) {
					dropperTweenPosition.enabled = true;
					StartCoroutine(EnableDropButton());
				}
				startingCoinAmount ++;

				Top.RemoveCoinsFromPlayer(extraCoinCost);
				addCoinAnim.PlayQueued("addACoin");
				splitTheBill.restaurantFlow.PlayMoneySoundEffect();
				Top.Stats.Analytics.CheatUsed("Split the Bill");
				Top.Stats.UpdateStat("Times Cheated");
				Top.Stats.UpdateStat("Coins spent on Cheating", (float)extraCoinCost);
				int coinsRemaining = startingCoinAmount - totalCoinsDropped;
				coinsRemainingLabel.text = coinsRemaining.ToString();
				// Stops Update from ending the game while the bought coin is still waiting to be
				// dropped.
				checkForEndOfGame = false;
				splitTheBill.restaurantFlow.PlayGenericSelectSoundEffect();
			}
			else {
				KittyMessageUI messageUI = KittyMessageUI.MakeDefault();
				messageUI.position = KittyMessageScreenPosition.MiddleCenter;
				Top.Kitty.ShowComment("#kitty_not_enough_coins", messageUI);
			}
		}
	}
	
	/// <summary>
	/// The left scale counts for the client and any other scale for the candidate. Example: 3 left
	/// and 1 right gives clientPercent 0.75 and candidatePercent 0.25, so the pointer targets
	/// Lerp(150, 30, 0.25) = 120 degrees and the client side lights because 0.75 &gt; 0.7.
	/// </summary>
	public void CoinLandedInScale(SplitTheBillScale scale, GameObject coinObject) {
		if (scale == leftScale) {
			coinsLeft ++;
		}
		else {
			coinsRight ++;
		}
		
		float clientPercent = ((float)coinsLeft / (float)(coinsLeft + coinsRight));
		float candidatePercent = (1f - clientPercent);
		
		float targetBarAngle = Mathf.Lerp(150f, 30f, candidatePercent);
		basePointerTargetRotation = Quaternion.Euler(0, 0, targetBarAngle);

		if (clientPercent > 0.7f) {
			NGUITools.SetActive(scaleLight[0].gameObject, true);
			NGUITools.SetActive(scaleLight[1].gameObject, false);
			portraitBackground[0].spriteName = "face_back_lit";
			portraitBackground[1].spriteName = "face_back";
		}
		else if (clientPercent < 0.3f) {
			NGUITools.SetActive(scaleLight[0].gameObject, false);
			NGUITools.SetActive(scaleLight[1].gameObject, true);
			portraitBackground[0].spriteName = "face_back";
			portraitBackground[1].spriteName = "face_back_lit";
		}
		else {
			NGUITools.SetActive(scaleLight[0].gameObject, false);
			NGUITools.SetActive(scaleLight[1].gameObject, false);
			portraitBackground[0].spriteName = "face_back";
			portraitBackground[1].spriteName = "face_back";
		}
		
		// The coin is removed before it is destroyed so the list never holds a destroyed object
		// for Update's sleep check.
		coinObjectList.Remove(coinObject);
		Destroy(coinObject);
		splitTheBill.restaurantFlow.PlaySoundEffect(coinInHoleAudio[Random.Range(0, coinInHoleAudio.Length)]);
	}
	
	/// <summary>
	/// Two 0.2 s steps that show 2 and then 1, so the button is disabled for about 0.4 s before a
	/// new drop is allowed.
	/// </summary>
	IEnumerator EnableDropButton() {
		
		int currentInterval = 0;
		
		while (currentInterval < 2) {
			string waitLine = (string)ConversationData.englishText["#split05"];
			SetDropButtonToDisabled(waitLine + "\n"+(2-currentInterval));
			yield return new WaitForSeconds(0.2f);
			currentInterval ++;
		}

		dropButtonState = DropButtonState.Drop;
		SetDropButtonToDrop();
		SpawnCoinAtDropper();
	}
	
	private void SpawnCoinAtDropper() {
	}
	
	/// <summary>
	/// The coin is created under the spawn point to take its position and then reparented to
	/// coinParent, which keeps its world position, so it stops following the tweening dropper.
	/// </summary>
	private void DropCoin() {
		
		GameObject coinObject = NGUITools.AddChild(dropperCoinSpawnTransform.gameObject, coinPrefab);
		
		coinObject.transform.position = dropperCoinSpawnTransform.position;
		NGUITools.SetActive(coinObject, true);
		
		coinObjectList.Add(coinObject);
		
		currentCoinObject = coinObject;
		
		currentCoinObject.rigidbody2D.isKinematic = false;
		
		currentCoinObject.transform.parent = coinParent.transform;
		
		currentCoinObject = null;
		
		splitTheBill.restaurantFlow.PlaySoundEffect(dropCoinAudio[Random.Range(0, dropCoinAudio.Length)]);
		
	}
	
	private void DropCoinAtMouse() {

		GameObject coinObject = NGUITools.AddChild(coinParent, coinPrefab);
		
		Vector3 position = gameCamera.ScreenToWorldPoint(Input.mousePosition);
		position.y = dropperCoinSpawnTransform.position.y;
		position.z = 0;
		
		coinObject.transform.position = position;
		NGUITools.SetActive(coinObject, true);
	}
	
	IEnumerator EndOfGame() {
		
		canBuyExtraCoins = false;
		extraCoinButtonSprite.spriteName = "button_grey";
		
		yield return new WaitForSeconds(0.7f);
		
		// The share is taken over all dropped coins. Example: 6 of 10 in the left scale gives 0.6,
		// which falls between 0.3 and 0.7 and gives the even result 2. The game only reaches this
		// point after drops have run out, so the divisor is at least 1.
		float clientPerc = (float)coinsLeft / (float)totalCoinsDropped;
		
		int gameResult = -1;
		
		if (clientPerc > 0.7f) {
			resultLabel.text = Top.client.firstName + (string)ConversationData.englishText["#split01"];
			gameResult = 0;
			splitTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else if (clientPerc < 0.3f) {
			resultLabel.text = Top.candidate.firstName + (string)ConversationData.englishText["#split01"];
			gameResult = 1;
			//Super old? No positive sound effect
			if (Top.candidate.pOld) {
				splitTheBill.restaurantFlow.PlayNegativeResultSoundEffect();
			} else {
				splitTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
			}
			
		}
		else {
			resultLabel.text = (string)ConversationData.englishText["#split02"];
			gameResult = 2;
			splitTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		
		NGUITools.SetActive(resultLabel.gameObject, true);
		
		TweenAlpha labelTweenAlpha = resultLabel.GetComponent<TweenAlpha>();
		
		if (labelTweenAlpha != null) {
			labelTweenAlpha.PlayForward();
			// The fade is rewound to its first value and played again, so the label fades in from
			// the start each round.
			labelTweenAlpha.ResetToBeginning();
			labelTweenAlpha.PlayForward();
		}
		
		TweenPosition labelTweenPosition = resultLabel.GetComponent<TweenPosition>();
		
		if (labelTweenPosition != null) {
			labelTweenPosition.ResetToBeginning();
			labelTweenPosition.PlayForward();
		}
		
		yield return new WaitForSeconds(1.25f);
		labelTweenAlpha.PlayReverse();
		
		yield return new WaitForSeconds(0.5f);
		
		// The result is reported and the game hidden only while a SplitTheBill owner is set.
		if (splitTheBill != null) {
			splitTheBill.GameResult(gameResult);
			NGUITools.SetActive(gameObject, false);
		}
	}
	
	private void SetDropButtonToDrop() {
		dropCoinButtonSprite.spriteName = "button_green";
		dropCoinButtonLabel.text = (string)ConversationData.englishText["#split03"];
	}
	
	private void SetDropButtonToNudge() {
		dropCoinButtonSprite.spriteName = "button_yellow";
		dropCoinButtonLabel.text = (string)ConversationData.englishText["#split04"];
	}
	
	private void SetDropButtonToDisabled(string text) {
		dropCoinButtonSprite.spriteName = "button_grey";
		dropCoinButtonLabel.text = text;
	}
	
	/// <summary>
	/// Difficulty 1, 2 and 3 pick layouts 0, 1 and 2 and a dropper sweep of 1.1, 0.85 and 0.7 s,
	/// where a shorter sweep means a faster dropper.
	/// </summary>
	private void ConfigureForDifficulty() {
		
		GameObject pegConfigurationObject = null;
		
		if (Top.dateVenueDifficulty == 1) {
			dropperTweenPosition.duration = 1.1f;
			pegConfigurationObject = pegConfigurations[0];
		}
		else if (Top.dateVenueDifficulty == 2) {
			dropperTweenPosition.duration = .85f;
			pegConfigurationObject = pegConfigurations[1];
		}
		else if (Top.dateVenueDifficulty == 3) {
			
			dropperTweenPosition.duration = 0.7f;
			
			pegConfigurationObject = pegConfigurations[2];
		}
		
		NGUITools.SetActive(pegConfigurationObject, true);
		
		// Gold pegs from an earlier round are turned back into plain pegs. DestroyImmediate
		// removes the component at once, so the GetComponent check below no longer finds it.
		SplitTheBillGoldPeg[] oldGoldPegs = pegConfigurationObject.GetComponentsInChildren<SplitTheBillGoldPeg>(true);
		for (int i=0; i < oldGoldPegs.Length; i++) {
			oldGoldPegs[i].GetComponent<UISprite>().spriteName = "peg";
			DestroyImmediate(oldGoldPegs[i]);
		}
		
		// Random pegs are tried until three without a gold peg are found, each paired with
		// bonusCoins[i]. This needs at least three active pegs with a Collider2D, or the loop
		// never ends.
		Collider2D[] allColliders = pegConfigurationObject.GetComponentsInChildren<Collider2D>();
		for (int i=0; i < 3; ) {
			int randomIndex = UnityEngine.Random.Range(0, allColliders.Length);
			if (allColliders[randomIndex].GetComponent<SplitTheBillGoldPeg>() == null) {
				SplitTheBillGoldPeg goldPeg = allColliders[randomIndex].gameObject.AddComponent(typeof(SplitTheBillGoldPeg)) as SplitTheBillGoldPeg;
				goldPeg.bonusCoin = bonusCoins[i];
				goldPeg.Populate();
				i++;
			}
		}
	}
}
