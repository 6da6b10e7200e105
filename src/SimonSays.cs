/*
 * Runs a memory-sequence minigame for the compliments-to-chef scene. Populate labels the nine
 * buttons from the compliments table, builds a sequence of 5, 6 or 7 distinct button numbers by
 * difficulty, picks the client's voice suffix and shows the opening prompt once any tutorial is
 * done. FlashSequence lights the buttons one per second and then enables input. PressButton checks
 * each press against buttonSequence[numberInSequence], plays the matching client line, and ends
 * the game on the first wrong press or after the last correct one. EndOfGame reports the outcome
 * to complimentsToChef.winGame and analytics.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;





using UnityEngine.SocialPlatforms;


using System.Collections.Generic;


public class SimonSays : MonoBehaviour {
	public ComplimentsToChef complimentsToChef;
	
	private KittyMessageUI kittyMessageNormalUI;
	public UIButton[] button;
	public UIButton cheatButton;
	public UILabel answerLabel;
	public UILabel cheatCostLabel;

	/// <summary>
	/// Rows of the compliments table, one per button; a button's correct line sits at its row and
	/// its wrong line at the row after it.
	/// </summary>
	private int[] lineNumbers = new int[] { 9, 11, 13, 15, 17, 19, 21, 23, 25 };
	private string clientLineHash = string.Empty;
	private string clientAnim = string.Empty;
	/// <summary>
	/// Suffix a to d appended to a line hash to pick the client's voice variant.
	/// </summary>
	private string voiceHash = string.Empty;
	
	private int[] buttonSequence;
	private int numberInSequence;
    private uint cheatCost;

	private bool correctSequence = true;

	public AudioClip chefEnterAudio;
	public AudioClip[] highlightSubjectAudio;
	/// <summary>
	/// Starts false, so the first highlight plays clip 1 and later ones alternate with clip 0.
	/// </summary>
	private bool useHighlightAudio1 = false;
	
	public void Populate(){
		kittyMessageNormalUI = KittyMessageUI.MakeDefault ();
		kittyMessageNormalUI = KittyMessageUI.MakeHUD ();
		kittyMessageNormalUI.position = KittyMessageScreenPosition.TopCenter;
		
		NGUITools.SetActive(this.gameObject,true);
		NGUITools.SetActive(cheatButton.gameObject,false);
		
		
		numberInSequence = 0;
		
		ResetButtons();
		
		for (int x=0;x<button.Length;x++){
			// Buttons stay unclickable until EndFlashing has shown the full sequence.
			button[x].collider.enabled = false;
			
			button[x].GetComponentInChildren<UILabel>().text = ConversationData.compliments_to_chef[lineNumbers[x]][5];
			
		}
		
		switch (complimentsToChef.difficultyLevel){
			case 1: buttonSequence = new int[5]; //5 items for level 1
				break;
			case 2: buttonSequence = new int[6]; //6 items for level 2
				break;
			case 3: buttonSequence = new int[7]; //7 items for level 3
				break;
			default:
				Debug.LogError("Error with Difficulty Level: "+complimentsToChef.difficultyLevel);
				break;
		}
		
		// Filled with -1 first so that the default zeros do not make NewButtonNumber treat button
		// 0 as already used.
		for (int x=0;x<buttonSequence.Length;x++){
			buttonSequence[x] = -1;
		}
		
		for (int x=0;x<buttonSequence.Length;x++){
			
			buttonSequence[x] = NewButtonNumber(buttonSequence);
			
		}
		
        cheatCost = PriceHelper.GetPriceFromHash("#price_compliment_chef_cheat"); 
        cheatCostLabel.text = cheatCost.ToString();
		
		// A speechVoice outside 0 to 3 leaves voiceHash unchanged.
		if (Top.client.speechVoice == 0) voiceHash = "a";
		
		if (Top.client.speechVoice == 1) voiceHash = "b";
		
		if (Top.client.speechVoice == 2) voiceHash = "c";
		
		if (Top.client.speechVoice == 3) voiceHash = "d";
		
		
		if (!Player.tutorial.HasSeenMessage("#tutorial59")){
			Top.ShowTutorialMessage("#tutorial59");
			Top.SetTutorialCallback(OnTutorialComplete);
		}else{
			StartGame();
		}
		
		
		this.animation.Play("enterButtons");
		complimentsToChef.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}
	
	/// <summary>
	/// Paying replays the whole sequence and hides the cheat button; EndFlashing shows it again, so
	/// the cheat can be bought after each replay until a button is pressed.
	/// </summary>
	public void CheatButtonClicked(){
		if (Player.HasEnoughCoins((int)cheatCost)) {
			Top.RemoveCoinsFromPlayer (cheatCost);
			complimentsToChef.restaurantFlow.PlayMoneySoundEffect();
			
			// Analytics
			Top.Stats.Analytics.CheatUsed("Compliment Chef");
			Top.Stats.UpdateStat ("Times Cheated");
			Top.Stats.UpdateStat ("Coins spent on Cheating", (float)cheatCost);
			
			Top.Kitty.ForceHide();
			NGUITools.SetActive(cheatButton.gameObject,false);
			FlashSequence ();
		} else {
			KittyMessageUI notEnoughCoinsUI = KittyMessageUI.MakeDefault();
			notEnoughCoinsUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", notEnoughCoinsUI);
		}
	}
	
	/// <summary>
	/// Draws 0 to 8 and redraws on a clash, so every entry is distinct; with at most seven entries
	/// filled, free numbers remain for every draw.
	/// </summary>
	private	int NewButtonNumber(int[] sequence){
		int buttonNumber = UnityEngine.Random.Range(0,9);
		for (int x=0;x<sequence.Length;x++){
			if (buttonNumber == sequence[x]){return NewButtonNumber(sequence);}
		}
		
		return buttonNumber;
	}
	
	/// <summary>
	/// Starts one coroutine per entry, each delayed by its index in seconds, so a 5-item sequence
	/// flashes at 0 to 4 s and input opens at 5.25 s.
	/// </summary>
	public void FlashSequence(){
		ConversationTools.HideNextButton();
		
		for (int x=0;x<buttonSequence.Length;x++){
			StartCoroutine(FlashButton(x,buttonSequence[x]));
		}
		StartCoroutine(EndFlashing(buttonSequence.Length+.25f));
		
			
		
	}
		private IEnumerator FlashButton(float waitTime, int buttonNumber){
		yield return new WaitForSeconds(waitTime);
		ColourButton(buttonNumber, true);
		button[buttonNumber].animation.Play();
		
		PlayHighlightAudio();
	}
		private IEnumerator EndFlashing(float waitTime){
		yield return new WaitForSeconds(waitTime);
		ShowKittyRepeatMessage();
		ResetButtons();
		for (int x = 0; x < button.Length; x++) {
			button[x].collider.enabled = true;
		}
		NGUITools.SetActive(cheatButton.gameObject,true);
		
		
	}
	
	private void ColourButton(int buttonNumber, bool correct){
		// Resetting first leaves only the latest button coloured, so consecutive flashes show one
		// button at a time.
		ResetButtons();
		
		if (correct) {
			button[buttonNumber].GetComponentInChildren<UISprite>().spriteName = "button_green";
		}else{
			button[buttonNumber].GetComponentInChildren<UISprite>().spriteName = "button_red";
		}
	}
	

	private void ResetButtons(){
		foreach (UIButton btn in button){
			btn.GetComponentInChildren<UISprite>().spriteName = "button_pink";
		}
		NGUITools.SetActive(answerLabel.gameObject,false);
	}
	public void PressButton(GameObject go){
		Top.Kitty.ForceHide();
		NGUITools.SetActive(cheatButton.gameObject,false);
		
		// Expects names of the form ButtonN with N counted from 1; Button3 maps to index 2.
		int buttonNumber = int.Parse(go.name.Replace("Button", string.Empty))-1;
		bool correct = buttonNumber == buttonSequence[numberInSequence];
		
		ColourButton(buttonNumber, correct);
		
		if (correct){
			
			correctSequence = true;
			
			clientLineHash = ConversationData.compliments_to_chef[lineNumbers[buttonNumber]][0];
			clientAnim = ConversationData.compliments_to_chef[lineNumbers[buttonNumber]][2];
			
			answerLabel.text = (string)ConversationData.englishText["#restaurant02"];
			answerLabel.color = Color.green;
		}else{
			correctSequence = false;
			
			// A wrong press plays the row after the button's correct line, so the client voices
			// the miss.
			clientLineHash = ConversationData.compliments_to_chef[lineNumbers[buttonNumber]+1][0];
			clientAnim = ConversationData.compliments_to_chef[lineNumbers[buttonNumber]+1][2];
			answerLabel.text = (string)ConversationData.englishText["#restaurant03"];
			answerLabel.color = Color.red;
		}
		NGUITools.SetActive(answerLabel.gameObject,false);
		// Looks up the line with the voice suffix, such as the line hash plus "b" for voice 1.
		string text = (string)ConversationData.englishText[clientLineHash+voiceHash];
		complimentsToChef.restaurantFlow.clientBubble.NextLine(text);
		ConversationTools.AnimClient("characterAnim_"+clientAnim);
		ConversationTools.HideNextButton();
		
		complimentsToChef.restaurantFlow.PlayGenericSelectSoundEffect();
		complimentsToChef.restaurantFlow.earpiece.Play();
		
		numberInSequence = numberInSequence + 1;
	
		// Ends on the first wrong press or once every entry is matched; disabling colliders stops
		// further presses during the 1.5 s wait.
		if (numberInSequence >= buttonSequence.Length || !correct) {
			foreach (UIButton btn in button){
				btn.collider.enabled = false;
			}
			StartCoroutine(EndOfGame());
		}
	}
	private IEnumerator EndOfGame(){
		yield return new WaitForSeconds(1.5f);
		if (correctSequence) {
			complimentsToChef.restaurantFlow.PlayPositiveResultSoundEffect();
		} else {
			complimentsToChef.restaurantFlow.PlayNegativeResultSoundEffect();
		}
		Top.Kitty.MessageFinished = null;
		NGUITools.SetActive(answerLabel.gameObject,false);
		
		this.animation.Play("exitButtons");
		// True only if the final press was correct, which means every press was, since a wrong one
		// ends the game.
		complimentsToChef.winGame = correctSequence;
		
		
		
		//Analytics
		Top.Stats.Analytics.MiniGamePlayed("Compliment Chef", correctSequence);
		
		if (!correctSequence) {
			// Entry 13 of the failed-minigame flags belongs to this game.
			Progression.miniGamesFailed[13] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement ();
		}
		
		NGUITools.SetActive(complimentsToChef.restaurantFlow.nextButton.gameObject,true);
	}
	
	private void StartGame(){
	string text = (string)ConversationData.englishText["#kittychef01"];
	string expression = Top.Kitty.GetHUDExpression("#kittychef01");
	Top.Kitty.ShowTitleMessage(text, expression, TopKittyMessage.TopCenterPosition);
	Top.Kitty.MakeCurrentMessageGlitzy();
	
	NGUITools.SetActive(complimentsToChef.restaurantFlow.nextButton.gameObject,true);
	}
	private void ShowKittyRepeatMessage(){
		string text = (string)ConversationData.englishText["#kittychef02"];
		string expression = Top.Kitty.GetHUDExpression("#kittychef02");
		Top.Kitty.ShowTitleMessage(text, expression, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();
	}
	
	private void OnTutorialComplete(string hash)
	{
		// Clears the callback before starting the game so it runs only once.
		Top.SetTutorialCallback(null);
		StartGame();
	}

	private void OnMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;

		if(hash == "#kitty_not_enough_coins")
		{
			ShowKittyRepeatMessage();
		}
	}

	public void PlayHighlightAudio ()
	{
		if (useHighlightAudio1) {
			complimentsToChef.restaurantFlow.PlaySoundEffect(highlightSubjectAudio[0]);
		} else {
			complimentsToChef.restaurantFlow.PlaySoundEffect(highlightSubjectAudio[1]);
		}
		useHighlightAudio1 = ! useHighlightAudio1;
	}
	
}
