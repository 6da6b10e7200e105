/*
 * Runs the rock-paper-scissors rounds of the flirting minigame. Populate resets state and calls
 * NextTurn, which sets Update cycling the player's move on the button every cycleTime seconds.
 * Pressing the button calls ChooseClientMove, which freezes the current clientChoice and starts
 * the ShowResult and Result coroutines. The candidate's move is random and is drawn either early,
 * when ShowCandidateMove is paid for, or one second after the choice. Result adds each round's -1,
 * 0 or 1 to gameResult and shows the next button, and FinishedGame hands the total to
 * flirtingGame.gameScore.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;





using UnityEngine.SocialPlatforms;


using System.Collections.Generic;


public class RockPaperScissors : MonoBehaviour {
	
	public FlirtingGame flirtingGame;
	
	/// <summary>
	/// Seconds between move changes, indexed by difficulty level minus one, so level 1 cycles every
	/// 0.4 s and level 3 every 0.2 s.
	/// </summary>
	public float[] cycleDifficulty = {.4f,.3f,.2f};
	
	
	
	
	private KittyMessageUI 
		kittyMessageNormalUI;
	
	public UISprite clientRPSIcon;
	public UISprite candidateRPSIcon;
	
	public UIButton rpsButton;
	public UILabel rpsButtonLabel;
	public UISprite rpsButtonSprite;
	
	public UIButton cheatButton;
	
	private int cheatCost = 10;
	public UILabel cheatCostLabel;
	
	
	public GameObject scoreBoard;
	public UILabel scoreTextLabel;
	/// <summary>
	/// Populate hides entries 0 to 2, and Result picks entry roundNumber-1, so round 1 uses entry
	/// 0.
	/// </summary>
	public UISprite[] scoreSprite; // Depends on num of rounds
	
	
	
	/// <summary>
	/// Running total of round scores; each round adds 1 for a win, 0 for a draw and -1 for a loss.
	/// </summary>
	public int gameResult;

	
	/// <summary>
	/// Counted from 1 by NextTurn; Result uses it to pick the score sprite.
	/// </summary>
	public int roundNumber;
	
	/// <summary>
	/// True while the button is cycling through moves; Update only advances clientMove while it is
	/// set.
	/// </summary>
	private bool cycleClientMoves;
	private int clientMove;
	private float timer;
	private float cycleTime = .4f;
	
	/// <summary>
	/// Set when the candidate's move was bought early, so ShowResult does not draw a second move.
	/// </summary>
	private bool candidateMoveShown;
	
	
	
	public AudioClip[] tickerAudio;
	public AudioClip flutterAudio;
	public AudioClip kissAudio;
	public AudioClip winkAudio;
	public AudioClip somethingInEyeAudio;
	
	
	//0=Rock, 1=Paper, 2=Scissors
	private enum RPS { Rock=0, Paper=1, Scissors=2 };
	
	private RPS clientChoice;
	private RPS candidateChoice;
	
	/// <summary>
	/// Both arrays are indexed by the RPS value, so index 0 is rock, 1 paper and 2 scissors.
	/// </summary>
	private string[] rpsAnimation = new string[] {"characterAnim_RPS_rock","characterAnim_RPS_paper","characterAnim_RPS_scissors"};
	private string[] rpsSpriteNames = new string[] {"rock","paper","scissors"};
	
	public void Populate(){
		kittyMessageNormalUI = KittyMessageUI.MakeDefault ();
		kittyMessageNormalUI = KittyMessageUI.MakeHUD ();
		kittyMessageNormalUI.position = KittyMessageScreenPosition.TopCenter;	
		
		cycleClientMoves = false;
		timer = 0;
		gameResult = 0;
		roundNumber = 0;
		clientMove = 0;
		
		
		// Assumes difficultyLevel is 1 to 3; level 2 gives a cycle time of 0.3 s.
		cycleTime = cycleDifficulty[flirtingGame.difficultyLevel-1];
		
		// The cheat price comes from the price table, replacing the field's initial value of 10.
		cheatCost = (int)PriceHelper.GetPriceFromHash("#price_flirting_see_candidate_move"); 
		cheatCostLabel.text = cheatCost.ToString();
		
		NGUITools.SetActive(this.gameObject,true);
		NGUITools.SetActive(scoreSprite[0].gameObject,false);
		NGUITools.SetActive(scoreSprite[1].gameObject,false);
		NGUITools.SetActive(scoreSprite[2].gameObject,false);
		
		// NextTurn raises roundNumber to 1 and starts cycling; ChangeButton then shows rock, since
		// clientMove was reset to 0.
		NextTurn();
		ChangeButton(clientMove);
		
		
		
		// On first play the tutorial is shown, and OnTutorialComplete brings the Kitty prompt back
		// once it closes.
		if (!Player.tutorial.HasSeenMessage("#tutorial53")){
			Top.ShowTutorialMessage("#tutorial53");
			Top.SetTutorialCallback(OnTutorialComplete);
		}
	}
	
	void Update(){
		
		if (cycleClientMoves){
			
		timer = timer + Time.deltaTime;
		// Steps once each time more than cycleTime has passed and wraps 2 back to 0, so at 0.3 s
		// the button shows rock, paper, scissors, rock at roughly 0.3 s intervals.
		if (timer > cycleTime){
		clientMove = clientMove + 1;
		if (clientMove > 2) clientMove = 0;
			
			ChangeButton (clientMove);
			timer = 0;
		}
	}
	}
	
	void ChangeButton(int moveNumber){
		switch ((RPS)moveNumber){
		case RPS.Rock: 		rpsButtonLabel.text = (string)ConversationData.englishText["#flirt01"]; break;
		case RPS.Paper: 	rpsButtonLabel.text = (string)ConversationData.englishText["#flirt02"]; break;
		case RPS.Scissors: 	rpsButtonLabel.text = (string)ConversationData.englishText["#flirt03"]; break;
		}
		
		// clientChoice always tracks what the button shows, so whatever is on screen when the
		// player presses is the move that gets scored.
		clientChoice = (RPS)moveNumber;
		
		
		rpsButtonSprite.spriteName = rpsSpriteNames[(int)clientChoice];
		
		
		// The tick sound is picked by the current move, one clip per move.
		flirtingGame.restaurantFlow.PlaySoundEffect(tickerAudio[clientMove]);
	}
	
	
	/// <summary>
	/// Resets the board for a new round: hides the last round's icons and result text, restores the
	/// move and cheat buttons and restarts cycling.
	/// </summary>
	public void NextTurn(){
		NGUITools.SetActive(scoreBoard,false);
		NGUITools.SetActive(clientRPSIcon.gameObject,false);
		NGUITools.SetActive(candidateRPSIcon.gameObject,false);
		NGUITools.SetActive(scoreTextLabel.gameObject,false);
		
		roundNumber = roundNumber + 1;
		
		cycleClientMoves = true;
		candidateMoveShown = false;
		
		NGUITools.SetActive(rpsButton.gameObject,true);
		NGUITools.SetActive(cheatButton.gameObject,true);
		ConversationTools.HideNextButton();
		ShowKitty();
	}
	
	/// <summary>
	/// Only a positive total counts as a win for analytics; a total of -3 or lower, which takes at
	/// least three losses, also marks entry 4 of the failed-minigame flags and checks the related
	/// achievement.
	/// </summary>
	public void FinishedGame(){
		NGUITools.SetActive(this.gameObject,false);
		
		flirtingGame.gameScore = gameResult;
		
		// Analyitcs
		if (gameResult > 0) {
			Top.Stats.Analytics.MiniGamePlayed ("Flirting", true);
		} else {
			Top.Stats.Analytics.MiniGamePlayed ("Flirting", false);
			if (gameResult <= -3) {
				Progression.miniGamesFailed [4] = true;
				Progression.CheckAndUnlockMiniGameFailedAchievement ();
			}
		}   
		
	}
	
	/// <summary>
	/// Stopping the cycle first freezes clientChoice, so a later Update tick cannot change the move
	/// after the press.
	/// </summary>
	public void ChooseClientMove(){
		
		cycleClientMoves = false;
		Top.Kitty.ForceHide();
		
		NGUITools.SetActive (scoreBoard, true);
		ConversationTools.AnimClient(rpsAnimation[(int)clientChoice]);
		ConversationTools.HideNextButton();
		clientRPSIcon.spriteName = rpsSpriteNames[(int)clientChoice];
		clientRPSIcon.transform.parent.animation.Play();
		
		NGUITools.SetActive(clientRPSIcon.gameObject,true);
		
		NGUITools.SetActive(rpsButton.gameObject,false);
		NGUITools.SetActive(cheatButton.gameObject,false);
		
		
		switch ((RPS)clientChoice){
		case RPS.Rock: 		flirtingGame.restaurantFlow.PlaySoundEffect(kissAudio); break;
		case RPS.Paper: 	flirtingGame.restaurantFlow.PlaySoundEffect(winkAudio); break;
		case RPS.Scissors: 	flirtingGame.restaurantFlow.PlaySoundEffect(flutterAudio); break;
		}
		flirtingGame.restaurantFlow.PlayGenericSelectSoundEffect();
		flirtingGame.restaurantFlow.earpiece.Play();
		
		// The result is shown through coroutines so the client's animation plays before the
		// candidate answers.
		StartCoroutine(ShowResult());
	}
	
	/// <summary>
	/// Charges cheatCost coins to reveal the candidate's move before the player commits; without
	/// enough coins a Kitty message is shown, and OnMessageFinished restores the prompt when it
	/// closes.
	/// </summary>
	public void ShowCandidateMove(){
		if (Player.HasEnoughCoins(cheatCost)) {
			Top.RemoveCoinsFromPlayer ((uint)cheatCost);
			CandidateMove ();
			NGUITools.SetActive(cheatButton.gameObject,false);
			
			flirtingGame.restaurantFlow.PlayMoneySoundEffect();

			// Analytics
			Top.Stats.Analytics.CheatUsed("Flirting");
			Top.Stats.UpdateStat ("Times Cheated");
			Top.Stats.UpdateStat ("Coins spent on Cheating", (float)cheatCost);
		} else {
			KittyMessageUI notEnoughCoinsUI = KittyMessageUI.MakeDefault();
			notEnoughCoinsUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", notEnoughCoinsUI);
		}
	}
	
	private void CandidateMove(){
		candidateMoveShown = true;
		Top.Kitty.ForceHide();
		
		// Range with integers excludes the upper bound, so the draw is 0, 1 or 2 with equal
		// chance.
		candidateChoice = (RPS)UnityEngine.Random.Range(0,3);
		ConversationTools.AnimCandidate(rpsAnimation[(int)candidateChoice]);
		ConversationTools.HideNextButton();
		candidateRPSIcon.spriteName = rpsSpriteNames[(int)candidateChoice];
		candidateRPSIcon.transform.parent.animation.Play();
		NGUITools.SetActive(candidateRPSIcon.gameObject,true);
		
	}
	
	
	
	
	
	/// <summary>
	/// Waits 1 s; if the move was already bought, scoring happens at once, otherwise the candidate
	/// move is drawn now and scoring waits another second, about 2 s after the press in total.
	/// </summary>
	private IEnumerator ShowResult(){
		yield return new WaitForSeconds(1f);
		
		
		if (candidateMoveShown){
			StartCoroutine(Result(0f));
		}else{
		
			
			CandidateMove(); 
			StartCoroutine(Result(1f));
			
		
		
		}
	}
	
	private IEnumerator Result(float waitTime){
	
	yield return new WaitForSeconds(waitTime);
	
	// Example: client paper against candidate rock scores 1, shows the win text in green and adds
	// 1 to gameResult.
	int score = Score(clientChoice,candidateChoice);
	UISprite sprite = scoreSprite[roundNumber-1];
	
	switch (score){
	case 1:		scoreTextLabel.text = (string)ConversationData.englishText["#flirt04"];
				scoreTextLabel.color = Color.green;
				
				sprite.spriteName = "happy_2";
				flirtingGame.restaurantFlow.PlayPositiveResultSoundEffect();
				
				
				break;
	case 0:		scoreTextLabel.text = (string)ConversationData.englishText["#flirt05"];
				scoreTextLabel.color = Color.yellow;
				
				sprite.spriteName = "neutral";
				
				break;
	case -1:	scoreTextLabel.text = (string)ConversationData.englishText["#flirt06"];
				scoreTextLabel.color = Color.red;
				
				sprite.spriteName = "angry_2";
				flirtingGame.restaurantFlow.PlayNegativeResultSoundEffect();
					
				break;
	default:	Debug.LogError("Error with score :"+score);
				break;
	}
	
	
	NGUITools.SetActive(sprite.gameObject,true);
	
		
	
	
	NGUITools.SetActive(scoreTextLabel.gameObject,true);
	
	gameResult = gameResult + score;
	
	// The next button, hidden while the moves play out, is shown again only here, after gameResult
	// has been updated.
	NGUITools.SetActive(flirtingGame.restaurantFlow.nextButton.gameObject,true);
		print("Next!!!");
		
	}
	
	/*
	Rock beats Scissors
	Scissors beats Paper
	Paper beats Rock
	
	result: -1=lose, 0=draw, 1=win
	*/
	
	private int Score(RPS client, RPS candidate){
	
	// The client wins when its move beats the candidate's per the table above; scissors against
	// paper returns 1 and scissors against rock returns -1.
	switch (client){
	case RPS.Rock: 
		switch (candidate){
		case RPS.Rock: return 0;
		case RPS.Paper: return -1;
		case RPS.Scissors: return 1;
		default: break;
		}
		break;
	case RPS.Paper: 
		switch (candidate){
		case RPS.Rock: return 1;
		case RPS.Paper: return 0;
		case RPS.Scissors: return -1;
		default: break;
		}
		break;
	case RPS.Scissors: 
		switch (candidate){
		case RPS.Rock: return -1;
		case RPS.Paper: return 1;
		case RPS.Scissors: return 0;
		default: break;
		}
		
		break;
	default: break;
		}
	
	
		// Reached only for a value outside the three moves; it logs and counts the round as a
		// draw.
		Debug.LogError("Error with RPS Scoring: "+client+":"+candidate);
		return 0;
	}
	
	
	
	
	
	
	
		
	/// <summary>
	/// Shows the round prompt at the top and clears MessageFinished so closing the prompt triggers
	/// no callback.
	/// </summary>
	private void ShowKitty(){
	string text = (string)ConversationData.englishText["#kittyflirt01"];
	string expression = Top.Kitty.GetHUDExpression("#kittyflirt01");
	Top.Kitty.ShowTitleMessage(text, expression, TopKittyMessage.TopCenterPosition);
	Top.Kitty.MakeCurrentMessageGlitzy();
	Top.Kitty.MessageFinished = null;
	}

	private void OnTutorialComplete(string hash)
	{
		ShowKitty();
	}

	/// <summary>
	/// Runs once, since it clears itself, and re-shows the prompt only after the not-enough-coins
	/// message.
	/// </summary>
	private void OnMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;

		if(hash == "#kitty_not_enough_coins")
		{
			ShowKitty();
		}
	}
	
	
}
