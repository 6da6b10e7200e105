/*
 * Builds a five-dish restaurant menu for the current candidate and handles the player's taps on
 * it. CandidatePreferences must run first: it draws one dish the candidate accepts, which sets
 * menuGame.meatType and hotOrCold, then draws four other distinct dishes scored against that pick,
 * shuffles their display order and fills the buttons. FoodButton passes the chosen dish and its
 * score to menuGame. QuestionButton reveals a dish's translation, charging coins the first time
 * and recording the dish in Progression.restaurantFoodCollected, which FillMenu reads to colour
 * each button. The per-dish arrays are indexed by option number, and buttons map to options
 * through menuOrder.
 */
using UnityEngine;
using System;

public class Menu : MonoBehaviour
{	
	public MenuGame menuGame;
	public Animation menuAnim;
	/// <summary>
	/// Per-option arrays of length five: index 0 always holds the dish from Correct, and indexes 1
	/// to 4 hold the dishes from RandomFood.
	/// </summary>
	string[] menuOptions;
	string[] menuTranslation;
	bool[] isPlate;
	string[] foodAssetName;
	
	/// <summary>
	/// Button position that shows option 0, found after the shuffle. The tutorial accepts only this
	/// button and points the hand at it.
	/// </summary>
	int highestScoringButtonIndex;
	
	public UILabel[] buttonText;
	
	// Question button info
	string[][] menuFood;
	/// <summary>
	/// Rows of restaurantFood. Column 0 is the dish name, 1 the translation, 2 the value copied
	/// into menuGame.hotOrCold, and 3 to 6 flags that set menuGame.meatType to that column number.
	/// Column 7 (fussyColumn) is the fussy flag, 9 the sprite name, and 10 is compared with
	/// "plate". Row 0 is never drawn.
	/// </summary>
	int fussyColumn = 7;
	/// <summary>
	/// Row number of each option in menuFood, starting at 1, so its collected flag sits at column
	/// foodNumber - 1.
	/// </summary>
	int[] foodNumber;
	public int[] foodScore;
	/// <summary>
	/// Button i shows option menuOrder[i]. The array is shuffled in place each time
	/// CandidatePreferences runs.
	/// </summary>
	int[] menuOrder = {0,1,2,3,4};
	/// <summary>
	/// Overwritten by the price lookup in CandidatePreferences before any label shows it.
	/// </summary>
	uint revealDishCost = 10;
	public UILabel[] questionCostLabel;
	
	// Food button images
	public UISprite[] foodSprite;
	public UISprite[] plateSprite;
	
	// For coloured icons
	public UISprite[] questionButtonBackground;      //Background/border      (green | pink )
	public UISprite[] questionButtonIcon;            //Inner icon             (tick  | question mark )
	public UnityEngine.GameObject[] questionButtonCoin; //Coin icon hides when done
	
	public UnityEngine.GameObject handPointerObject;
	
	public MakeWaiter waiter;
	public SpeechBubble waiterBubble;
	public UISprite flagSprite;
	
	public UIButton hideWaiterBubbleButton;
	
	/// <summary>
	/// Keeps the restaurantFood reference, then picks and scores five dishes, shuffles them, fills
	/// the buttons and shows the reveal price. Correct must run before RandomFood, because
	/// ScoreFood compares each random dish against the meatType and hotOrCold that Correct stores
	/// on menuGame.
	/// </summary>
	public void CandidatePreferences(ref string[][] restaurantFood)
	{
		NGUITools.SetActive(hideWaiterBubbleButton.gameObject, false);
		
		menuFood = restaurantFood;
		menuGame.fussyConv = new int[1];
		menuGame.fussyConv[0] = RestaurantFussyDialog();
		
		menuOptions = new string[5];
		menuTranslation = new string[5];
		foodScore = new int[5];
		foodNumber = new int[5];
		foodAssetName = new string[5];
		isPlate = new bool[5];
		menuOptions[0] = Correct( ref menuTranslation[0], ref foodScore[0], ref foodAssetName[0], ref isPlate[0], ref foodNumber[0] );
		menuOptions[1] = RandomFood( ref menuTranslation[1], ref foodScore[1], ref foodAssetName[1], ref isPlate[1], ref foodNumber[1] );
		menuOptions[2] = RandomFood( ref menuTranslation[2], ref foodScore[2], ref foodAssetName[2], ref isPlate[2], ref foodNumber[2] );
		menuOptions[3] = RandomFood( ref menuTranslation[3], ref foodScore[3], ref foodAssetName[3], ref isPlate[3], ref foodNumber[3] );
		menuOptions[4] = RandomFood( ref menuTranslation[4], ref foodScore[4], ref foodAssetName[4], ref isPlate[4], ref foodNumber[4] );
		
		// Randomise Menu Option Order
		ToolBox.ShuffleThisArray( ref menuOrder );
		
		// Find highestScoringButtonIndex
		for ( int i = 0; i < menuOrder.Length; ++i ) 
		{
			// Example: if the shuffle gives {3,0,4,1,2}, option 0 sits at button 1, so
			// highestScoringButtonIndex becomes 1.
			if( menuOrder[ i ] == 0 ) 
			{
				highestScoringButtonIndex = i;
				break;
			}
		}
	
		FillMenu();
		
		revealDishCost = PriceHelper.GetPriceFromHash( "#price_menu_reveal" );
		
		foreach( UILabel label in questionCostLabel ) 
		{
			label.text = revealDishCost + "";
		}
	}
	
	/// <summary>
	/// Writes the name, dish sprite, and plate or bowl for each button through menuOrder, then
	/// colours its question button. A dish already collected at this venue gets a green tick and a
	/// hidden coin; any other dish gets a pink question mark with the coin shown. QuestionButton
	/// calls this again after a purchase so the bought dish turns green.
	/// </summary>
	void FillMenu()
	{
		for ( int i = 0; i < 5; i++ ) 
		{
			buttonText[ i ].text        = ToolBox.UpperCaseFirst( menuOptions[ menuOrder[ i ] ] );
			foodSprite[ i ].spriteName  = foodAssetName[ menuOrder[ i ] ];
			
			if( isPlate[ menuOrder[ i ] ] ) 
			{
				plateSprite[ i ].spriteName = "Plates/plates";
			} else
			{
				plateSprite[ i ].spriteName = "Plates/bowl";
			}
			
			// Colour icons
			if( Progression.restaurantFoodCollected[ Top.dateVenue - 1, foodNumber[menuOrder[i]] - 1 ] ) 
				// already collected
			{
				NGUITools.SetActive( questionButtonCoin[ i ], false );
				
				questionButtonBackground[ i ].spriteName = "button_green";
				questionButtonIcon[ i ].spriteName 		 = "accept";
			}
			else
			{
				NGUITools.SetActive( questionButtonCoin[ i ], true );
				
				questionButtonBackground[ i ].spriteName = "button_pink";
				questionButtonIcon[ i ].spriteName 		 = "Question";	
			}
			
			// Resizes both icons to the native size of their new sprites after the swap.
			questionButtonBackground[ i ].MakePixelPerfect();
			questionButtonIcon[ i ].MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// Hides any open bubble, rebuilds the waiter, sends the other waiter off, hides the next
	/// button and shows the menu. Before the first completed date, the hand pointer keeps its x and
	/// is placed 90 units above the question button of option 0.
	/// </summary>
	public void ShowMenu()
	{
		waiterBubble.Hide();
		
		// Waiter animate on
		waiter.characterBody.character = Top.waiter;
		waiter.GenerateWaiter();
		
		waiter.characterBody.charAnim.characterAnimation.ExpressionChange( "default player" );
		
		menuGame.restaurantFlow.waiter.ExitDown();
		NGUITools.SetActive( menuGame.restaurantFlow.nextButton.gameObject, false );
		
		NGUITools.SetActive(this.gameObject, true);
		
		bool doTutorial = false;
		
		if( Player.DatesCompleted() == 0 ) 
		{
			doTutorial = true;
		}
		
		if( doTutorial ) 
		{
			// Pointer Hand
			NGUITools.SetActive( handPointerObject, true );
			handPointerObject.transform.localPosition = new Vector3(
				handPointerObject.transform.localPosition.x,
				questionButtonBackground[ highestScoringButtonIndex ].transform.localPosition.y + 90f,
				0f
			);
		} else
		{
			NGUITools.SetActive( handPointerObject, false );
		}
		
		menuAnim.Play();
	
		menuGame.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}
	
	/// <summary>
	/// The tapped object's name is the button number starting at 1, so "3" selects button index 2.
	/// During the tutorial, any button other than highestScoringButtonIndex only shows a hint.
	/// Otherwise the dish, its score, sprite and plate flag go to menuGame and restaurantFlow, and
	/// the menu closes with the next button shown.
	/// </summary>
	public void FoodButton( GameObject go ) 
	{
		int score = 0;
		string choice = go.name;
		var choiceInt = int.Parse(choice) - 1;
		
		bool doTutorial = false;
		
		if( Player.DatesCompleted() == 0 ) {
			doTutorial = true;
		}

		if( !doTutorial || choiceInt == highestScoringButtonIndex ) {
			menuGame.chosenFood = menuOptions[ menuOrder[choiceInt] ];
			score = foodScore[ menuOrder[ choiceInt ] ];
			
			menuGame.restaurantFlow.foodAssetName = foodAssetName[ menuOrder[ choiceInt ] ];
			menuGame.restaurantFlow.onPlate = isPlate[ menuOrder[ choiceInt ] ];
			
			menuGame.ClientOrder( score );
			menuGame.restaurantFlow.waiter.EnterUp();
			NGUITools.SetActive(this.gameObject, false);
			NGUITools.SetActive( menuGame.restaurantFlow.nextButton.gameObject, true );
			
			menuGame.restaurantFlow.PlayGenericSelectSoundEffect();
		} else 
		{
			KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
			kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowHUD( "#kittymenugame01", kittyMessageUI );
		}
	}
	
	/// <summary>
	/// Shows the dish's translation in the waiter's bubble. A dish already collected at this venue
	/// is free. Otherwise, if the player has enough coins, the cost is taken, the dish is marked
	/// collected, the venue achievements are checked and FillMenu recolours the buttons. Without
	/// enough coins nothing is charged, a message is shown and the bubble is hidden.
	/// </summary>
	public void QuestionButton( GameObject go ) 
	{
		string choice = go.name;
		var choiceInt = int.Parse(choice) - 1;
		
		string translation = menuTranslation[ menuOrder[ choiceInt ] ];
		
		if( Progression.restaurantFoodCollected[ Top.dateVenue - 1, foodNumber[menuOrder[choiceInt]] - 1 ] ) {
			// Already learned
			
			waiterBubble.NextLine( translation );
			waiter.characterBody.charAnim.anim.Stop();
			waiter.characterBody.charAnim.anim.Play("characterAnim_questioningPlayer");
			menuGame.restaurantFlow.vocalTools.PlayOther( "characterAnim_questioningPlayer", Top.waiter );
			
			NGUITools.SetActive( hideWaiterBubbleButton.gameObject , true );
		}
		else if( Player.HasEnoughCoins( (int) revealDishCost ) ) 
		{
			// Can learn
			
			waiterBubble.NextLine( translation );
			waiter.characterBody.charAnim.anim.Stop();
			waiter.characterBody.charAnim.anim.Play( "characterAnim_questioningPlayer" );
			menuGame.restaurantFlow.vocalTools.PlayOther( "characterAnim_questioningPlayer", Top.waiter );
			
			NGUITools.SetActive( hideWaiterBubbleButton.gameObject , true );
			
			Top.RemoveCoinsFromPlayer( revealDishCost );
			Progression.restaurantFoodCollected[ Top.dateVenue - 1, foodNumber[ menuOrder[ choiceInt ] ] - 1] = true;
			
			CheckMenuRevealAchievement();

			menuGame.restaurantFlow.PlayMoneySoundEffect();
			
			FillMenu();
		} else 
		{	
			// Not enough coins
			
			KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
			kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment( "#kitty_not_enough_coins", kittyMessageUI );
			waiterBubble.Hide();
		}
	}
	
	public void HideWaiterBubble() 
	{
		print("Hidden!");
		
		waiterBubble.Hide();
		NGUITools.SetActive( hideWaiterBubbleButton.gameObject , false );
	}
	
	/// <summary>
	/// Draws rows at random until one suits the candidate. A fussy-flagged row is redrawn for a
	/// fussy eater, and a vegetarian only takes rows with column 6 set, which fixes meatType at 6.
	/// For anyone else, meatType becomes the first of columns 3 to 6 whose flag is 1. The pick's
	/// hotOrCold, translation, sprite and plate flag are written out, and its score is always 1.
	/// </summary>
	string Correct( ref string translation, ref int score, ref string foodSpriteName, ref bool plate, ref int foodNumber )
	{
		score = 1;
		// Range with int bounds excludes the upper bound, so any row from 1 to Length - 1 can be
		// drawn.
		int randomInt = UnityEngine.Random.Range( 1, menuFood.Length );
		
		foodNumber = randomInt;
		
		if ( int.Parse(menuFood[randomInt][fussyColumn]) == 1 && Top.candidate.fussyEater ) {
			return Correct( ref translation, ref score, ref foodSpriteName, ref plate, ref foodNumber );
		} else if (Top.candidate.vegetarian) {
			if ( int.Parse(menuFood[randomInt][6]) == 1 ) {
				menuGame.meatType = 6;
				menuGame.hotOrCold = int.Parse(menuFood[randomInt][2]);
				translation = menuFood[randomInt][1];
				foodSpriteName = menuFood[randomInt][9];
				
				if( menuFood[randomInt][10] == "plate" ) 
				{
					plate = true;
				} else
				{
					plate = false;
				}

				return menuFood[randomInt][0];
			} else {
				return Correct( ref translation, ref score, ref foodSpriteName, ref plate, ref foodNumber );
			}
		} else {
			if ( int.Parse(menuFood[randomInt][3]) == 1 ) {
				menuGame.meatType = 3;
			} else if ( int.Parse(menuFood[randomInt][4]) == 1 ) {
				menuGame.meatType = 4;
			} else if ( int.Parse(menuFood[randomInt][5]) == 1 ) {
				menuGame.meatType = 5;
			} else if ( int.Parse(menuFood[randomInt][6]) == 1 ) {
				menuGame.meatType = 6;
			} else {
				Debug.LogError("Error in Meat Type");
			}
			menuGame.hotOrCold = int.Parse(menuFood[randomInt][2]);
			translation = menuFood[randomInt][1];
			foodSpriteName = menuFood[randomInt][9];
			
			if( menuFood[randomInt][10] == "plate" ) 
			{
				plate = true;
			} else
			{
				plate = false;
			}
			
			return menuFood[randomInt][0];
		}
	}
	
	/// <summary>
	/// Redraws until the dish name differs from every option filled so far, which keeps the five
	/// names distinct. The score comes from ScoreFood, measured against the Correct pick.
	/// </summary>
	string RandomFood( ref string translation, ref int score, ref string foodSpriteName, ref bool plate, ref int foodNumber )
	{
		int randomInt = UnityEngine.Random.Range( 1, menuFood.Length );
		
		foodNumber = randomInt;
		
		for( int i = 0; i < 5; i++ ) {
			if ( menuFood[ randomInt ][ 0 ] == menuOptions[ i ] ) {
				return RandomFood( ref translation, ref score, ref foodSpriteName, ref plate, ref foodNumber );
			}
		}
		score = ScoreFood( randomInt );
		translation = menuFood[randomInt][1];
		foodSpriteName = menuFood[randomInt][9];
		
		if( menuFood[randomInt][10] == "plate" ) 
		{
			plate = true;
		} else
		{
			plate = false;
		}

		return menuFood[randomInt][0];
	}
	
	/// <summary>
	/// Returns -1 for a dish the candidate refuses: a fussy-flagged row for a fussy eater, or a row
	/// without the column 6 flag for a vegetarian. Otherwise it checks two things: whether column 2
	/// equals hotOrCold, and whether the flag in the column equal to meatType is set. Both give 1,
	/// one gives 0 and neither gives -1. Example: meatType is 4 and hotOrCold matches, but column 4
	/// is 0, so the score is 0.
	/// </summary>
	int ScoreFood( int foodNumber ) 
	{
		if ( int.Parse(menuFood[foodNumber][fussyColumn]) == 1 && Top.candidate.fussyEater ) {
			return -1;
		} else if ( int.Parse(menuFood[foodNumber][6]) != 1 && Top.candidate.vegetarian ) {
			return -1;
		}
		
		if ( int.Parse(menuFood[foodNumber][2]) == menuGame.hotOrCold ) {
			if ( int.Parse(menuFood[foodNumber][3]) == 1 && menuGame.meatType == 3 ) {
				return 1;
			} else if (int.Parse(menuFood[foodNumber][4]) == 1 && menuGame.meatType == 4 ) {
				return 1;
			} else if ( int.Parse(menuFood[foodNumber][5]) == 1 && menuGame.meatType == 5 ) {
				return 1;
			} else if (int.Parse(menuFood[foodNumber][6]) == 1 && menuGame.meatType == 6 ) {
				return 1;
			} else {
				return 0;
			}
		} else {
			if ( int.Parse( menuFood[foodNumber][3] ) == 1 && menuGame.meatType == 3 ) {
				return 0;
			} else if ( int.Parse( menuFood[foodNumber][4] ) == 1 && menuGame.meatType == 4 ) {
				return 0;
			} else if ( int.Parse( menuFood[foodNumber][5] ) == 1 && menuGame.meatType == 5 ) {
				return 0;
			} else if ( int.Parse( menuFood[foodNumber][6] ) == 1 && menuGame.meatType == 6 ) {
				return 0;
			} else {
				return -1;
			}
		}
	}
	
	/// <summary>
	/// Maps venue numbers 1 to 12 to the value stored in menuGame.fussyConv. Any other venue logs
	/// an error and falls back to 10.
	/// </summary>
	int RestaurantFussyDialog() 
	{
		switch (Top.dateVenue) 
		{
			case 1:  return 11;
			case 2:  return 12;
			case 3:  return 12;
			case 4:  return 8;
			case 5:  return 13;
			case 6:  return 7;
			case 7:  return 9;
			case 8:  return 7;
			case 9:  return 10;
			case 10: return 10;
			case 11: return 9;
			case 12: return 13;
			default: 
				Debug.LogError("Wrong Venue Number");
				return 10;
		}
	}
	
	// ACHIEVEMENTS
	void CheckMenuRevealAchievement() 
	{
		// Checks the 20 dishes of the current venue. When all are collected, it unlocks that
		// venue's achievement from row dateVenue of ConversationData.achievements. Then, unless
		// #achievement17 is already unlocked, it grants it once the other 11 of the 12 venues are
		// also complete.
		bool gotAll = true;
		for( int i = 0; i < 20; ++i ) {
			if( !Progression.restaurantFoodCollected[ Top.dateVenue - 1, i ] ) 
			{
				gotAll = false;
				break;
			}
		}
		
		if( gotAll ) 
		{
			int venueNumber = Top.dateVenue;
			string achievementLabel = ConversationData.achievements[ venueNumber ][ 0 ];
			
			Top.UnlockAchievement( achievementLabel );
			
			if( !Player.achievementManager.IsUnlocked( "#achievement17" ) ) 
			{
				// Check if all menu unlocked
				bool allMenuUnlocked = true;
				for( int i = 0; i < 12; ++i ) 
				{
					// Skip already declared current venue
					if( i == Top.dateVenue - 1 ) {
						continue;
					}
					
					for( int j = 0; j < 20; ++j ) 
					{
						if( !Progression.restaurantFoodCollected[ i, j ] ) 
						{
							allMenuUnlocked = false;
							break;
						}
					}
					
					// Break outer loop if not all complete
					if( ! allMenuUnlocked ) 
					{
						break;
					}
				}
				
				if( allMenuUnlocked ) 
				{
					Top.UnlockAchievement( "#achievement17" );
				}
			}
		}
	}
}
