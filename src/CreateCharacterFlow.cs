/*
 * Runs a step-by-step character creation wizard. An integer step index picks which child screen is
 * shown, and every move goes through ScreenFlow, which hides all screens, sets up the one for the
 * index and then copies the screens' current values into this component's player fields. Buttons
 * and child screens change the index with NextScreen, NextScreenNoSFX, LastScreen or the JumpTo
 * methods. Some indices only redirect to others, so stepping forward or back skips between
 * sections. The personality quiz draws three distinct random questions per category up front and
 * scores each category by majority as the quiz advances, while clipboard dialogue chains move the
 * flow on when they run out of rows.
 */
using UnityEngine;
using System;

public class CreateCharacterFlow : MonoBehaviour
{
	
	public 	MainMenu1				mainMenu;
	
	public 	GameObject				background;
	public 	AudioSource				audioSource;
	public 	AudioClip[]				selectionAudio;
	
	public 	UIButton				nextButton;
	public 	UIButton				backButton;
	public 	UIButton				tapButton;
	
	public	CreateScreenName		screenName;
	public	CreateScreenGenderSex	screenGenderSex;
	public	CreateScreenStereotype	screenStereotype;
			
	public	CreateScreenPersonalityStart	screenPersonalityStart;
	public	CreateScreenPersonality			createPersonality;
	
	public	CreateScreenChoice		screenChoice;
	
	public	CreateScreenFace		screenFace;
	public	CreateScreenHair		screenHair;
	public	CreateScreenEyes		screenEyes;
	public	CreateScreenHeadDecor	screenHeadDecor;
	public	CreateScreenClothes		screenClothes;
	public	AppearanceProgressBar	appearanceProgressBar;
	
	public	CreateScreenAreYouSure	screenAreYouSure;
	
	public	CreateScreenIDCard		createIDCard;
	public	CreateScreenKittyPhone	createKittyPhone;
	public 	CreateScreenOnline 		createOnline;
	
			/// <summary>
			/// Flipped on each GenerateCharacterSFX call so its two sounds alternate.
			/// </summary>
			bool					generateAudioSFX;
			
			/// <summary>
			/// Current step read by ScreenFlow; both Populate methods overwrite this starting
			/// value, with -1 for the first-run intro and 0 for the name screen.
			/// </summary>
			int   screenNumber			=	1;
 			/// <summary>
 			/// Offsets that MakeSelectionSFX adds to clip 6 and NextScreen adds to clip 10;
 			/// ChooseSFX walks and reshuffles this array so the same offset is never returned twice
 			/// in a row.
 			/// </summary>
 			int[] selectionAudioSFX		=	{1,2,3,};
			/// <summary>
			/// Position in selectionAudioSFX, shared by both callers of ChooseSFX.
			/// </summary>
			int   selectionSFXPlayed;
	public	Character				playerCharacter;
	
	//player stats
	public	string	playerFirstName				=	"";
	public	string	playerSurname				=	"";
	public 	int		playerBirthdayMonth			=	1;
	public	int		playerBirthdayDay			=	1;
	public  int 	horoscopeNumber;
	public 	int		playerGender				=	1;
	public 	int		playerSexuality;
	public	int		playerStereotype;
	public 	int 	playerLikesEyes				=	1;
	public  int 	playerLikesHair				=	1;
	
	/// <summary>
	/// Shared top-centre message HUD; Populate creates it only if missing, while PopulateFirstRun
	/// always makes a new one.
	/// </summary>
	private KittyMessageUI kittyMessageUI;
	
	/// <summary>
	/// One flag per personality category, in the order listed in MakePersonalityQuestions; written
	/// by TestPersonalityAnswers or copied from the saved character.
	/// </summary>
	public bool[]	playerPersonality		=	new bool[5];
	/// <summary>
	/// Clip indices for ordinary forward steps; NextScreen shuffles this array and plays its first
	/// entry, and the jump methods play whatever entry the last shuffle left first.
	/// </summary>
	private int[]	defaultContinueSFXArray	=	{2, 18, 19, 20};
	/// <summary>
	/// [category, slot] table of question row numbers, three slots per category, filled by
	/// MakePersonalityQuestions; pAnswers holds the matching answers that TestPersonalityAnswers
	/// scores.
	/// </summary>
	public	int[,]	pQuestions;
	public	bool[,]	pAnswers;
	
	/// <summary>
	/// Cleared on reaching the choice screen and set on entering the face screen; step 12 reads it
	/// to decide whether stepping back from personality returns to clothes or to the choice screen.
	/// </summary>
	private bool didEditCharacterDetails = false;
	
	
	#region Screens
		/// <summary>
		/// Opens the wizard at the name screen. Questions must be made first because that call
		/// allocates pAnswers, which FillPlayerDetailsFirstTime writes into when a saved character
		/// exists.
		/// </summary>
		public void Populate(){
			NGUITools.SetActive(this.gameObject, true);
			NGUITools.SetActive(appearanceProgressBar.gameObject, false);
			screenNumber = 0;
			if(kittyMessageUI == null)
			{
				kittyMessageUI = KittyMessageUI.MakeHUD();
				kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
			}
			
			MakePersonalityQuestions();
			FillPlayerDetailsFirstTime();
			
			ScreenFlow();
		}
		
		/// <summary>
		/// First-run entry: starts at step -1, the clipboard intro, whose message chain moves to
		/// step 0 when it ends; the screens are not seeded from saved data here.
		/// </summary>
		public void PopulateFirstRun(){
			NGUITools.SetActive(this.gameObject, true);
			NGUITools.SetActive(appearanceProgressBar.gameObject, false);
			screenNumber = -1;
			
			kittyMessageUI = KittyMessageUI.MakeHUD();
			kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
			
			MakePersonalityQuestions();
			ScreenFlow();
		}
		
		
		//screen flow
		void ScreenFlow(){
			//turn off all the screens
			TurnOffAllScreens();
			
			// Each case sets up one step. Cases 4, 5, 11 and 12 show nothing themselves and
			// redirect through a JumpTo method that re-enters ScreenFlow, so stepping forward from
			// 3 lands on 13 and stepping back from 6 lands on 3.
			switch (screenNumber){
				// Hides background and navigation so only the clipboard chain is visible;
				// OnMessageFinished sets step 0 when that chain ends.
				case -1:
					NGUITools.SetActive(background, false);
					NGUITools.SetActive(backButton.gameObject, false);
					NGUITools.SetActive(nextButton.gameObject, false);
					ShowKittyClipboard("#kittyNewPlayer01");
					break;
					
					
					
				case 0:
					screenName.Populate();
					NGUITools.SetActive(screenName.gameObject, true);
					
					ShowKitty("#kittyNewPlayer05", false);
					break;
				
				case 1:
					screenGenderSex.Populate();
					NGUITools.SetActive(screenGenderSex.gameObject, true);
					ShowKitty("#kittyNewPlayer06", false);
					break;
				
				case 2:
					screenStereotype.Populate();
					NGUITools.SetActive(screenStereotype.gameObject, true);
					ShowKitty("#kittyNewPlayer07", false);
					break;
				
				// Choice hub. Clearing the edit flag here means appearance edits only count if the
				// face screen was entered since the last visit to this step.
				case 3:
					FillPlayerDetails();
					screenChoice.Populate();
					NGUITools.SetActive(screenChoice.gameObject, true);
					ShowKitty("#kittyNewPlayer14", false);
					didEditCharacterDetails = false;
					break;
					
				case 4:
					//jump to personalityStart
					JumpToPersonalityStart();
					break;
					
				case 5:
					//jump to choiceScreen
					JumpToChoiceScreen();
					break;
					
				// Face, hair, eyes, head decor and clothes (steps 6 to 10) each light one progress
				// bar segment, 0 to 4.
				case 6:
					screenFace.Populate();
					Top.Kitty.ForceHide();
					NGUITools.SetActive(screenFace.gameObject, true);
					NGUITools.SetActive(appearanceProgressBar.gameObject, true);
					appearanceProgressBar.SetSegment(0);
					didEditCharacterDetails = true;
					break;
				
				case 7:
					screenHair.Populate();
					NGUITools.SetActive(screenHair.gameObject, true);
					appearanceProgressBar.SetSegment(1);
					break;
				
				case 8:
					screenEyes.Populate();
					NGUITools.SetActive(screenEyes.gameObject, true);
					appearanceProgressBar.SetSegment(2);
					break;
				
				case 9:
					screenHeadDecor.Populate();
					NGUITools.SetActive(screenHeadDecor.gameObject, true);
					appearanceProgressBar.SetSegment(3);
					break;
				
				// Clothes is also entered directly by JumpToFinalEditCharacterScreen, so it hides
				// Kitty and shows the progress bar itself instead of relying on step 6 having done
				// so.
				case 10:
					screenClothes.Populate();
					Top.Kitty.ForceHide();
					NGUITools.SetActive(screenClothes.gameObject, true);
					NGUITools.SetActive(appearanceProgressBar.gameObject, true);
					appearanceProgressBar.SetSegment(4);
					break;
				
				// Stepping forward from clothes (10) lands here and moves on to the personality
				// start (13).
				case 11:
					//jump to Personality
					JumpToPersonalityStart();
					break;
				
				// Reached by stepping back from 13. Example: after editing the face, back from
				// personality start returns to clothes; with no edits it returns to the choice
				// screen.
				case 12:
					//either jump to best friend or if edited, go to final edit character screen
					if(didEditCharacterDetails){
						JumpToFinalEditCharacterScreen();
					}
					else {
						JumpToChoiceScreen();
					}
					break;
					
				case 13:
					screenPersonalityStart.Populate();
					NGUITools.SetActive(appearanceProgressBar.gameObject, false);
					NGUITools.SetActive(screenPersonalityStart.gameObject, true);
					ShowKitty("#kittyNewPlayer08", false);
					break;
				
					//Active
				case 14://var a=0
					// Steps 14 to 28 are the quiz: step n asks category (n-14)/3, slot (n-14)%3,
					// so step 20 asks category 2, slot 0. The first question of each later
					// category scores the previous one with FillIcon, second and third questions
					// call FillLights with 2 and 3, and the last question of categories 0 to 3
					// calls Reset with the next category's index.
					Top.Kitty.ForceHide();
					createPersonality.personalityBar.ResetAll();
					createPersonality.Populate(0, pQuestions[0, 0], 0);
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 15://var a=1
					createPersonality.Populate(0, pQuestions[0, 1], 1);
					createPersonality.personalityBar.FillLights(0, 2);
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 16://var a=2
					createPersonality.Populate(0, pQuestions[0, 2], 2);
					createPersonality.personalityBar.FillLights(0, 3);
					NGUITools.SetActive(createPersonality.gameObject, true);
					createPersonality.personalityBar.Reset(1);
					break;
					
					//Control
					
				case 17://var b=0
					createPersonality.Populate(1, pQuestions[1,0], 0);
					createPersonality.personalityBar.FillIcon(0,TestPersonalityAnswers(0));
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 18://var b=1
					createPersonality.Populate(1, pQuestions[1,1], 1);
					createPersonality.personalityBar.FillLights(1, 2);
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 19://var b=2
					createPersonality.Populate(1, pQuestions[1,2], 2);
					createPersonality.personalityBar.FillLights(1, 3);
					NGUITools.SetActive(createPersonality.gameObject, true);
					createPersonality.personalityBar.Reset(2);
					break;
					
					//Introvert
					
				case 20://var c=0
					createPersonality.Populate(2, pQuestions[2,0], 0);
					createPersonality.personalityBar.FillIcon(1,TestPersonalityAnswers(1));
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 21://var c=1
					createPersonality.Populate(2, pQuestions[2,1], 1);
					createPersonality.personalityBar.FillLights(2, 2);
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 22://var c=2
					createPersonality.Populate(2, pQuestions[2,2], 2);
					createPersonality.personalityBar.FillLights(2, 3);
					NGUITools.SetActive(createPersonality.gameObject, true);
					createPersonality.personalityBar.Reset(3);
					break;
					
					//Old
					
				case 23://var d=0
					createPersonality.Populate(3, pQuestions[3,0], 0);
					createPersonality.personalityBar.FillIcon(2,TestPersonalityAnswers(2));
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 24://var d=1
					createPersonality.Populate(3, pQuestions[3,1], 1);
					createPersonality.personalityBar.FillLights(3, 2);
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 25://var d=2
					createPersonality.Populate(3, pQuestions[3,2], 2);
					createPersonality.personalityBar.FillLights(3, 3);
					NGUITools.SetActive(createPersonality.gameObject, true);
					createPersonality.personalityBar.Reset(4);
					break;
					
					//Romatic
					
				case 26://var e=0
					createPersonality.Populate(4, pQuestions[4,0], 0);
					createPersonality.personalityBar.FillIcon(3,TestPersonalityAnswers(3));
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 27://var e=1
					createPersonality.Populate(4, pQuestions[4,1], 1);
					createPersonality.personalityBar.FillLights(4, 2);
					NGUITools.SetActive(createPersonality.gameObject, true);
					break;
					
				case 28://var e=2
					createPersonality.Populate(4, pQuestions[4,2], 2);
					createPersonality.personalityBar.FillLights(4, 3);
					NGUITools.SetActive(createPersonality.gameObject, true);
					Top.Kitty.ForceHide();
					break;
					
				// The last category has no following question, so it is scored here, before the
				// summary's Populate copies playerPersonality onto the character.
				case 29:
					createPersonality.personalityBar.FillIcon(4,TestPersonalityAnswers(4));
					screenAreYouSure.Populate();
					NGUITools.SetActive(screenAreYouSure.gameObject, true);
					NGUITools.SetActive(backButton.gameObject, false);
					ShowKitty("#kittyNewPlayer20", false);
					break;
				
				// The ID card is populated first, then clip 17 plays after a 0.75 second delay.
				case 30:
				    NGUITools.SetActive(backButton.gameObject, false);
					NGUITools.SetActive(createIDCard.gameObject, true);
					createIDCard.Populate();
					audioSource.clip = selectionAudio[17];
					audioSource.PlayDelayed(0.75f);
			        ShowKitty("#kittyNewPlayer21", false);
					break;
		
				// An already created character leaves the wizard here, so the phone, coin and
				// online steps run only for a new character.
				case 31:
					if (Player.createdCharacter) {
						BackToMainMenu();
					}
					else {
						createKittyPhone.Populate();
						NGUITools.SetActive(backButton.gameObject, false);
						NGUITools.SetActive(createKittyPhone.gameObject, true);
				        ShowKitty("#kittyNewPlayer22", false);

					}
					break;
				
				case 32:
				    createKittyPhone.PopulateCoins();
				    NGUITools.SetActive(backButton.gameObject, false);
					NGUITools.SetActive(createKittyPhone.gameObject, true);
			        ShowKitty("#kittyNewPlayer23", false);
					break;
					
				case 33:
					Top.Kitty.ForceHide();
					NGUITools.SetActive(background, false);
					NGUITools.SetActive(backButton.gameObject, false);
					NGUITools.SetActive(nextButton.gameObject, false);
					ShowKittyClipboard("#kittyNewPlayer35");
					break;
					
				case 34:
					createOnline.Populate();
					NGUITools.SetActive(background, true);
					break;
					
				case 35:
					NGUITools.SetActive(createOnline.gameObject, false);
					NGUITools.SetActive(background, false);
					NGUITools.SetActive(backButton.gameObject, false);
					NGUITools.SetActive(nextButton.gameObject, false);
					ShowKittyClipboard("#kittyNewPlayer34");
					Top.Kitty.ForceHide();
					break;
				
				// Final step: the created flag is set before the optional online update, the
				// analytics call and the save, and the wizard then closes.
				case 36:
					Player.createdCharacter = true;
					if(Player.onlineOptIn){
						OnlineCharacter onlineCharacter = Top.go.AddComponent<OnlineCharacter>();
						onlineCharacter.UpdateLocalPlayer();
					}
					
					Top.Stats.Analytics.AvatarCreated(Player.character);
					Player.SaveGame();
					BackToMainMenu();
					break;
			
			}
			// Runs after every step, redirected ones included, so the player fields always mirror
			// the screens' current values.
			FillPlayerDetails();
		}
	
	/// <summary>
	/// With canClick false the shared HUD is used; true swaps in a new default message UI for this
	/// one message.
	/// </summary>
	public void ShowKitty(string hash, bool canClick)
	{
		KittyMessageUI messageUI = kittyMessageUI;
		if(canClick)
		{
			messageUI = KittyMessageUI.MakeDefault();
		}
		Top.Kitty.ShowNewPlayer(hash, messageUI);
	}
	
	/// <summary>
	/// Looks up a dialogue row by its position in kitty_new_player, taking column 2 as the id and
	/// column 3 as the text.
	/// </summary>
	public void ShowKitty(int lineNumber)
	{
		string[] row = ConversationData.kitty_new_player[lineNumber];
		string hash = row[2];
		string text = row[3];
		
		Top.Kitty.ShowMessage(text, hash, kittyMessageUI);
	}
	
	/// <summary>
	/// Shows the row found by id on the clipboard and registers OnMessageFinished to continue the
	/// chain.
	/// </summary>
	public void ShowKittyClipboard(string hash)
	{
		string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player);
		string text = row[3];
		mainMenu.kittyScreen.ShowKittyClipboard(hash, text, new KittySubscreen.MessageEventHandler(OnMessageFinished));
	}
	
	/// <summary>
	/// Advances a clipboard chain by letter suffix: an id ending in a digit gets 'a' appended,
	/// otherwise its last letter is incremented, e.g. #kittyNewPlayer35, then #kittyNewPlayer35a,
	/// then #kittyNewPlayer35b. When the next id has no row the chain is over and its prefix picks
	/// what follows: 01 starts step 0, 35 hides the clipboard and advances, 34 advances.
	/// </summary>
	private void OnMessageFinished(string hash)
	{
		char lastChar = hash[hash.Length-1];
		if(char.IsNumber(lastChar))
		{
			lastChar = 'a';
			
		}
		else
		{
			lastChar = (char)(lastChar+1);
			hash = hash.Remove(hash.Length-1);
		}
		hash += lastChar;
		string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player);
		
		if(row != null)
		{
			mainMenu.kittyScreen.ShowKittyClipboard(hash, row[3], new KittySubscreen.MessageEventHandler(OnMessageFinished));
		}
		else if(hash.Contains("#kittyNewPlayer01"))
		{
			mainMenu.kittyScreen.Hide();
			screenNumber = 0;
			ScreenFlow();
		}
		else if(hash.Contains("#kittyNewPlayer35"))
		{
			mainMenu.kittyScreen.Hide();
			NextScreen();
		}
		else if(hash.Contains("#kittyNewPlayer34"))
		{
			NextScreen();
		}
	}
		
		
		/// <summary>
		/// Copies every value held by the name, gender/sexuality and stereotype screens into this
		/// component's fields; ScreenFlow calls it after every step and again when entering the
		/// choice screen.
		/// </summary>
		void FillPlayerDetails(){
			playerFirstName = screenName.firstName;
			playerSurname = screenName.lastName;
			playerBirthdayMonth = screenName.dateMonth;
			playerBirthdayDay = screenName.dateDay;
			horoscopeNumber = screenName.horoscopeNumber;
			playerGender = screenName.gender;
			playerSexuality = screenGenderSex.sexuality;
			playerStereotype = screenStereotype.stereotypeNumber;
			playerLikesEyes = screenGenderSex.likeEyeColour;
			playerLikesHair = screenGenderSex.likeHairColour;
		}
		
		/// <summary>
		/// Seeds the screens from the saved character when one exists, and otherwise from the
		/// cached fields. The FillPlayerDetails() call at the end then copies them back from the
		/// screens.
		/// </summary>
		void FillPlayerDetailsFirstTime(){
			if(Player.createdCharacter){
				screenName.firstName = Player.character.customFirstName;
				screenName.lastName = Player.character.customLastName;
				screenName.dateMonth = Player.character.birthdayMonth;
				screenName.dateDay = Player.character.birthdayDay;
				screenName.horoscopeNumber = Player.character.horoscopeNumber;
				screenName.gender = Player.character.genderNumber;
				screenGenderSex.sexuality = Player.character.sexualityNumber;
				screenStereotype.stereotypeNumber = Player.character.stereotypeNumber;
				playerPersonality[0] = Player.character.pActive;
				playerPersonality[1] = Player.character.pControl;
				playerPersonality[2] = Player.character.pIntro;
				playerPersonality[3] = Player.character.pOld;
				playerPersonality[4] = Player.character.pRom;
				// The summary rescores the fifth category from its answers, so a skip keeps the saved one.
				pAnswers[4,0] = pAnswers[4,1] = pAnswers[4,2] = Player.character.pRom;
				screenGenderSex.likeEyeColour = Player.character.eyeColourPreference;
				screenGenderSex.likeHairColour = Player.character.hairColourPreference;
			}
			else {
				screenName.firstName = playerFirstName;
				screenName.lastName = playerSurname;
				screenName.dateMonth = playerBirthdayMonth;
				screenName.dateDay = playerBirthdayDay;
				screenName.horoscopeNumber = horoscopeNumber;
				screenName.gender = playerGender;
				screenGenderSex.sexuality = playerSexuality;
				screenStereotype.stereotypeNumber = playerStereotype;
				screenGenderSex.likeEyeColour = playerLikesEyes;
				screenGenderSex.likeHairColour = playerLikesHair;
			}
			FillPlayerDetails();
		}
		
	/// <summary>
	/// Sets step 3 and shows the choice screen, which also clears the edit flag.
	/// </summary>
	public	void JumpToChoiceScreen(){
			screenNumber = 3;
			ScreenFlow();
		}
		
	/// <summary>
	/// Enters the appearance section at face (6) and plays the first continue clip without
	/// reshuffling.
	/// </summary>
	public	void JumpToEditCharacterScreen(){
			screenNumber = 6;
			ScreenFlow();
			audioSource.PlayOneShot(selectionAudio[defaultContinueSFXArray[0]]);
		}
		
	public	void JumpToFinalEditCharacterScreen(){
			screenNumber = 10;
			ScreenFlow();
		}
		
	/// <summary>
	/// Skips straight to the summary (29), which scores the last category as it is shown.
	/// </summary>
	public	void JumpToAreYouSureScreen(){
			screenNumber = 29;
			ScreenFlow();
			audioSource.PlayOneShot(selectionAudio[defaultContinueSFXArray[0]]);
		}
		
	public	void JumpToPersonalityStart(){
			screenNumber = 13;
			ScreenFlow();
		}
		
	/// <summary>
	/// Alternates clips 4 and 5 across calls, starting with 4.
	/// </summary>
	public	void GenerateCharacterSFX(){
			generateAudioSFX = !generateAudioSFX;
			if(generateAudioSFX){
				audioSource.PlayOneShot(selectionAudio[4]);
			}
			else {
				audioSource.PlayOneShot(selectionAudio[5]);
			}
		}
		
		//pick out a selection sound
	public	void MakeSelectionSFX(){
			// Plays clip 7, 8 or 9, since ChooseSFX returns an offset from 1 to 3.
			audioSource.PlayOneShot(selectionAudio[6 + ChooseSFX()]);//selection go from  6 - whatever is automattically loaded in.
		}
		
		/// <summary>
		/// Returns the next entry of selectionAudioSFX and reshuffles once the end is passed; if
		/// the entry after a reshuffle equals the one just returned, it recurses to step once more.
		/// Example: with the order {1,2,3} the calls yield 2, then 3; the next call reshuffles, and
		/// a new order starting with 3 is stepped past so 3 is not returned twice.
		/// </summary>
		int ChooseSFX(){
			int currentChoice		= selectionAudioSFX[selectionSFXPlayed];
			
			selectionSFXPlayed++;
			
			if(selectionSFXPlayed > selectionAudioSFX.Length-1){
				ToolBox.ShuffleThisArray(ref selectionAudioSFX);
				selectionSFXPlayed = 0;
			}
			
			//recursive...
			if(selectionAudioSFX[selectionSFXPlayed] == currentChoice){
				return ChooseSFX();
			}
			else {
				return selectionAudioSFX[selectionSFXPlayed];
			}
		}
		
	/// <summary>
	/// The clip depends on the step being left: quiz steps 13 to 28 use clips 11 to 13 through
	/// ChooseSFX, leaving step 31 plays clip 16, and any other step plays the first entry of a
	/// freshly shuffled defaultContinueSFXArray (clip 2, 18, 19 or 20).
	/// </summary>
	public	void NextScreen(){
			//selectoin is 10 - whatever (last one)
			if(screenNumber > 12 && screenNumber < 29){
				audioSource.PlayOneShot(selectionAudio[10 + ChooseSFX()]);
			}
			else if(screenNumber == 31){
				audioSource.PlayOneShot(selectionAudio[16]);
			}
			else {
				ToolBox.ShuffleThisArray(ref defaultContinueSFXArray);
				audioSource.PlayOneShot(selectionAudio[defaultContinueSFXArray[0]]);
			}
			
			
			screenNumber++;
			ScreenFlow();
		}
		
	/// <summary>
	/// Same move as NextScreen but without sound, for callers that play their own clip.
	/// </summary>
	public	void NextScreenNoSFX(){
			screenNumber++;
			ScreenFlow();
		}
		
	/// <summary>
	/// Steps back one index; redirect steps such as 12 and 5 turn this into a jump to the right
	/// section.
	/// </summary>
	public	void LastScreen(){
			audioSource.PlayOneShot(selectionAudio[3]);
			screenNumber--;
			ScreenFlow();
		}
		
		
		
		
		
		/// <summary>
		/// Hides this wizard and Kitty before handing control back to the main menu.
		/// </summary>
		void BackToMainMenu(){
			NGUITools.SetActive(this.gameObject, false);
			Top.Kitty.ForceHide();
			mainMenu.BackToMainScreen(true);
		}
	
	
	
	
	
	
	/// <summary>
	/// Runs before each step: turns the tap button and every child screen off and the background
	/// on. The next and back buttons are left as they were unless a case changes them.
	/// </summary>
	public void TurnOffAllScreens(){
		NGUITools.SetActive(tapButton.gameObject, false);
		NGUITools.SetActive(background, true);
		NGUITools.SetActive(screenName.gameObject, false);
		NGUITools.SetActive(screenGenderSex.gameObject, false);
		NGUITools.SetActive(screenStereotype.gameObject, false);
		NGUITools.SetActive(screenChoice.gameObject, false);
		NGUITools.SetActive(screenFace.gameObject, false);
		NGUITools.SetActive(screenHair.gameObject, false);
		NGUITools.SetActive(screenEyes.gameObject, false);
		NGUITools.SetActive(screenHeadDecor.gameObject, false);
		NGUITools.SetActive(screenClothes.gameObject, false);
		NGUITools.SetActive(screenAreYouSure.gameObject, false);
		NGUITools.SetActive(screenPersonalityStart.gameObject, false);
		NGUITools.SetActive(createPersonality.gameObject, false);
		NGUITools.SetActive(createIDCard.gameObject, false);
		NGUITools.SetActive(createKittyPhone.gameObject, false);
		NGUITools.SetActive(createOnline.gameObject, false);
	}
	#endregion
	
	
	#region CharacterCreation
	/// <summary>
	/// Reallocates both tables, so calling it again discards earlier questions and answers. Slots
	/// fill in order, and each draw is compared with the three slots of its category; unfilled
	/// slots still hold 0, which is never drawn, so they never cause a retry.
	/// </summary>
	void MakePersonalityQuestions(){
			/*	0 = Active
			 *  1 = Control
			 *  2 = Introverted
			 *  3 = Old School
			 * 	4 = Romantic
			 */
			pQuestions = new int[5,3];
			pAnswers = new bool[5,3];
			
			
			for(int i=0; i<5; i++){
				for(int j=0; j<3; j++){
					pQuestions[i,j] = PersonalityQuestion(i, pQuestions);
				}
			}

		}
		
	
		/// <summary>
		/// Scores a category as true when at least two of its three answers are true (all three
		/// true, or exactly one false), stores the result in playerPersonality and returns it.
		/// Example: true, false, true gives true; false, false, true gives false.
		/// </summary>
		bool TestPersonalityAnswers(int category){
			bool answer = false;
			if(pAnswers[category, 0] && pAnswers[category, 1] && pAnswers[category, 2]){
				answer = true;
			}
			else if(!pAnswers[category, 0] && pAnswers[category, 1] && pAnswers[category, 2]){
				answer = true;
			}
			else if(pAnswers[category, 0] && !pAnswers[category, 1] && pAnswers[category, 2]){
				answer = true;
			}
			else if(pAnswers[category, 0] && pAnswers[category, 1] && !pAnswers[category, 2]){
				answer = true;
			}
			else {
				answer = false;
			}
			
			playerPersonality[category] = answer;
			return answer;
		}
		
		
		/// <summary>
		/// Draws a row number from 1 to the table length minus one, since Random.Range with int
		/// bounds excludes the maximum and index 0 is never drawn, and redraws recursively while it
		/// matches any question already stored for the category. Three distinct draws therefore
		/// need each table to have at least four rows.
		/// </summary>
		int PersonalityQuestion(int personalityCategory, int[,] previousQuestions){
			int questionNumber	= 0;
			bool checkForSimilarQuestions	= false;
			
			switch (personalityCategory){
				case 0://active
					questionNumber = UnityEngine.Random.Range(1, ConversationData.active_relaxed.Length);
					break;
					
				case 1://control
					questionNumber = UnityEngine.Random.Range(1, ConversationData.controlled_carefree.Length);
					break;
					
				case 2://introvert
					questionNumber = UnityEngine.Random.Range(1, ConversationData.introvert_extrovert.Length);
					break;
					
				case 3://oldschool
					questionNumber = UnityEngine.Random.Range(1, ConversationData.oldschool_newschool.Length);
					break;
					
				case 4://romantic
					questionNumber = UnityEngine.Random.Range(1, ConversationData.romantic_spicy.Length);
					break;
					
				default:
					Debug.LogError("Error with Personality Category: " + personalityCategory);
					break;
			}
			
			
			//test all the questions against each other
			for(int i=0; i<3; i++){
				if((questionNumber == previousQuestions[personalityCategory, i])){ //whoops! we should make a new question as one has already been asked
					checkForSimilarQuestions	= true;
				}
			}
			
			if(checkForSimilarQuestions){
				return PersonalityQuestion(personalityCategory, previousQuestions);
			}
			else {
				return questionNumber;
			}
		}
	#endregion
	
	
}
