/*
 * Runs a timed hidden-picture round in which the player scrolls a crowded grid of portraits to
 * find the date candidate. Populate resets the UI. When needed, MakeCharacters builds the crowd
 * and has PortraitMaker render it into an atlas, and the atlas callbacks finally set atlasReady.
 * The LoadGame coroutine waits on that flag, lays out the grid and reveals the view button.
 * ViewPictureClicked clears gameOver, which lets Update run the countdown. The round ends through
 * EndGame, either from CandidateClicked or when time runs out; EndGame destroys the grid, clears
 * characterArray so the next Populate rebuilds it, and reports to findInPicture.GameResult.
 */
using UnityEngine;
using System.Collections;

public class FindInPictureGame : MonoBehaviour
{
	/// <summary>
	/// Raised from OnChairSpriteAdded once both the characters and the chair are in the atlas.
	/// </summary>
	public delegate void EventHandler();
	public EventHandler AtlasCreated;

	public FindInPicture findInPicture;
	public int charactersPerRow = 16;
	public int numberOfRows = 5;
	public int spacingX = 50;
	public int spacingY = 110;
	public GameObject characterParent;
	public GameObject characterPrefab;
	public GameObject timerObject;
	public FindInPictureCoin findCoin;
	public UIButton cheatButton;
	public UILabel resultLabel;
	public UILabel timerLabel;
	public UILabel batteryLabel;
	public UILabel cheatButtonCoinLabel;
	public UISprite batteryFillSprite;
	public UISprite blankScreenSprite;
	public GameObject pictureParentObject;
	public GameObject loadScreenParentObject;
	public GameObject loadingParentObject;
	public GameObject viewPictureParentObject;
	public GameObject loadBarLeftObject;
	public GameObject loadBarMiddleObject;
	public GameObject loadBarRightObject;
	public FindInPictureTarget target;
	public UIScrollView scrollView;
	public GameObject cheatRegionObject;
	public UISprite[] signalBarTopSprite;
	private UISprite currentSignalBar;

	public GameObject chairObject;

	/// <summary>
	/// Half-width, in local units, of the central square that both the candidate's cell and the
	/// bonus coin are kept out of.
	/// </summary>
	private const int candidatePositionRadius = 325;
	/// <summary>
	/// Seconds in a round; it also drives the battery readout, since the remaining whole seconds
	/// are shown as a percentage.
	/// </summary>
	private const float countdownStartTime = 15.0f;
	public AudioClip[] clockTickNormalAudio;
	public AudioClip[] clockTickAlertAudio;
	public AudioClip findCandidateAudio;
	public AudioClip kittyAppearAudio;
	/// <summary>
	/// Flipped after each tick so that successive ticks alternate between the two clips of the
	/// active array.
	/// </summary>
	private bool useClockTick1;
	
	private int numberOfCharactersToCreate = 1;
	/// <summary>
	/// Slot of Top.candidate in characterArray; every other slot holds a generated look-alike.
	/// </summary>
	private int candidateIndex;
	private uint cheatCost;

	private Character[] characterArray;
	private GameObject[] characterObjectArray;

	/// <summary>
	/// True while no round is running. Populate sets it before the player opens the picture and
	/// EndGame sets it again; it stops the countdown and makes CandidateClicked ignore clicks.
	/// </summary>
	private bool gameOver;
	/// <summary>
	/// Set by OnChairSpriteAdded and cleared when MakeCharacters starts a new atlas; LoadGame polls
	/// it.
	/// </summary>
	private bool atlasReady;

		
	private float countdownTimer;
	
	/// <summary>
	/// Last whole second shown; the label, battery and tick sound update only when the truncated
	/// timer differs from it.
	/// </summary>
	private int lastCoundownTimerInt;

	public float signalFlickerInterval = 0.75f;
	private float signalTimer;
	private bool signalFull;
	
	void Update()
	{
		if (gameOver == false)
		{
			countdownTimer -= Time.deltaTime;
			
			// Reaching zero ends the round as a loss. EndGame sets gameOver before its first
			// yield, so this fires once rather than every frame.
			if (countdownTimer <= 0)
			{
				countdownTimer = 0;
				StartCoroutine(EndGame(false));
			}
			
			// Below 10 s the timer and battery turn yellow, and from 5 s down they turn red;
			// Populate restores green.
			if (countdownTimer <= 5.0f)
			{
				timerLabel.color = Color.red;
				batteryFillSprite.color = Color.red;
			}
			else if (countdownTimer < 10.0f)
			{
				timerLabel.color = Color.yellow;
				batteryFillSprite.color = Color.yellow;
			}
			
			// Truncation means the first frame below 15.0 shows 14, and the 16 seeded in Populate
			// guarantees that this first frame triggers an update.
			int timerInt = (int)countdownTimer;
			if (timerInt != lastCoundownTimerInt)
			{
				timerLabel.text = timerInt.ToString();
				lastCoundownTimerInt = timerInt;
				
				UpdateBattery(lastCoundownTimerInt);
				PlayClockTickAudio();
			}
		}
		
		// The signal bars flicker even while gameOver is true, so they keep animating on the load
		// screen and after a result.
		signalTimer += Time.deltaTime;
		if (signalTimer > signalFlickerInterval)
		{
			// The bar toggles on and off, and a new bar is chosen only when it turns back on, so a
			// lost bar vanishes at its next on-phase.
			signalFull = !signalFull;
			signalTimer = 0;
			
			if(signalFull == true)
			{
				ChooseSignalBar();
			}
			
			NGUITools.SetActive(currentSignalBar.gameObject, signalFull);
			
			// The next toggle comes after a random 0.25 to 1 s, so the flicker is irregular.
			signalFlickerInterval = Random.Range(0.25f, 1.0f);
		}
	}
	
	public void Populate()
	{	
		//turn stuff off
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(timerObject, false);
		NGUITools.SetActive(cheatButton.gameObject, false);
		NGUITools.SetActive(pictureParentObject, false);
		NGUITools.SetActive(loadScreenParentObject, true);
		NGUITools.SetActive(loadingParentObject, true);
		NGUITools.SetActive(viewPictureParentObject, false);
		NGUITools.SetActive(cheatRegionObject, false);
		NGUITools.SetActive(resultLabel.gameObject, false);
		NGUITools.SetActive(blankScreenSprite.gameObject, false);
		
		NGUITools.SetActive(signalBarTopSprite[0].gameObject, true);
		NGUITools.SetActive(signalBarTopSprite[1].gameObject, true);
		NGUITools.SetActive(signalBarTopSprite[2].gameObject, true);
		NGUITools.SetActive(signalBarTopSprite[3].gameObject, true);
		// Starts from the full four-bar state; ChooseSignalBar switches the upper bars off as time
		// runs out.
		currentSignalBar = signalBarTopSprite[3];
		
		scrollView.enabled = true;
		
		//create the characters if needed
		if (characterArray == null)
		{
			// characterArray is null on the first round and after every EndGame, so each round
			// gets a freshly generated crowd.
			MakeCharacters();
		}
		
		//set up the load bar
		if (atlasReady == true)
		{
			// If the atlas is already finished, the bar starts at its first stage and LoadGame is
			// told not to wait for it.
			UpdateLoadBar(1);
		}
		else
		{		
			UpdateLoadBar(0);
		}
		
		//start asynchronous loading
		StartCoroutine(LoadGame(!atlasReady));
		
		//set up the battery countdown
		countdownTimer = countdownStartTime;
		// One above the starting whole second, so the first Update after ViewPictureClicked always
		// refreshes the label and battery.
		lastCoundownTimerInt = (int)countdownTimer + 1;
		// Keeps Update from counting down until ViewPictureClicked reveals the picture.
		gameOver = true;
		UpdateBattery(lastCoundownTimerInt);
		
		//set the color states back to normal
		timerLabel.color = Color.green;
		batteryFillSprite.color = Color.green;
		
		//get the price for the cheat
		cheatCost = PriceHelper.GetPriceFromHash ("#price_find_picture_cheat");
		cheatButtonCoinLabel.text = cheatCost.ToString();
		
		//place the random money somewhere on the screen
		findCoin.Populate();
		findCoin.game = this;
		PositionBonusCoin();
		
		// On a first visit the tutorial message is shown and the Kitty title message waits for
		// OnTutorialComplete; otherwise the Kitty message appears straight away.
		if(Player.tutorial.HasSeenMessage("#tutorial56") == false)
		{
			Top.ShowTutorialMessage("#tutorial56");
			Top.SetTutorialCallback(OnTutorialComplete);
		}
		else
		{
			ShowKitty();	
		}
		
		findInPicture.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}
	
	private void ChooseSignalBar()
	{
		// The thresholds split the 15 s round into quarters (11.25, 7.5 and 3.75). Each lower band
		// switches off the bar above it, so bars drop one at a time and stay off for the rest of
		// the round.
		if (countdownTimer > 11.25f)
		{
			currentSignalBar = signalBarTopSprite[3];
		}
		else if (countdownTimer > 7.5f)
		{
			NGUITools.SetActive(signalBarTopSprite[3].gameObject, false);
			currentSignalBar = signalBarTopSprite[2];
		}
		else if (countdownTimer > 3.75f)
		{
			NGUITools.SetActive(signalBarTopSprite[2].gameObject, false);
			currentSignalBar = signalBarTopSprite[1];
		}
		else if (countdownTimer > 0.0f)
		{
			NGUITools.SetActive(signalBarTopSprite[1].gameObject, false);
			currentSignalBar = signalBarTopSprite[0];
		}
		else
		{
			NGUITools.SetActive(signalBarTopSprite[0].gameObject, false);
		}
	}
	
	public void MakeCharacters()
	{
		//first determine the number of characters we would like to make
		if (Top.dateVenueDifficulty == 1)
		{
			// Random.Range with int arguments excludes the upper bound, so difficulty 1 yields 55
			// to 64 characters and difficulty 2 yields 65 to 74.
			numberOfCharactersToCreate = (int)Random.Range(55, 65);
		}
		else if(Top.dateVenueDifficulty == 2)
		{
			numberOfCharactersToCreate = (int)Random.Range(65, 75);
		}
		else
		{
			// Other difficulties fill every grid cell, which is 80 with the default 16 by 5 grid.
			numberOfCharactersToCreate = charactersPerRow * numberOfRows;
		}
		
		characterArray = new Character[numberOfCharactersToCreate];
		// SetupCharacterSprites places this slot first and skips it in its fill loop.
		candidateIndex = Random.Range(0, numberOfCharactersToCreate);

		//make them
		for (int i = 0; i < characterArray.Length; ++i)
		{
			if (i == candidateIndex)
			{
				characterArray[i] = Top.candidate;
			}
			else
			{
				characterArray[i] = Character.CreateInstance<Character>();
				// Each decoy is generated with the candidate's stereotypeNumber, so the crowd
				// resembles the candidate.
				characterArray[i].NewStereotypeCharacter(Top.candidate.stereotypeNumber);
			}
		}

		// Sized by grid cells, not by character count. SetupCharacterSprites needs at least as
		// many cells as characters, or its fill loop cannot finish.
		characterObjectArray = new GameObject[charactersPerRow * numberOfRows];

		//now setup the portrait maker
		Top.PortraitMaker.Reset();
		Top.PortraitMaker.characterScale = 0.55f;
		// Completion comes in two stages: OnCharactersAdded queues the chair sprite and swaps this
		// callback to OnChairSpriteAdded.
		Top.PortraitMaker.SpritesAdded = OnCharactersAdded;
		Top.PortraitMaker.ResetPanelClip();
		// PrepareCharacter is passed as the callback that receives CharacterBody instances and
		// gives them random expressions and eye states.
		Top.PortraitMaker.AddCharactersToAtlas(characterArray, false, PrepareCharacter);
		// Cleared after the request so that LoadGame waits until OnChairSpriteAdded sets it again.
		atlasReady = false;
	}
	
	public void CandidateClicked()
	{
		if (gameOver == false)
		{
			//this is a bit of a cheat, we animate the picture up towards the candidate
			Vector3 toCandidatePosition = -target.targetTransform.localPosition - new Vector3(0, 100, 0);
			SpringPanel.Begin(pictureParentObject, toCandidatePosition, 4);
			StartCoroutine(EndGame(true));
			findInPicture.restaurantFlow.PlaySoundEffect(findCandidateAudio);
		}
	}
	
	public void ViewPictureClicked()
	{
		NGUITools.SetActive(pictureParentObject, true);
		NGUITools.SetActive(loadScreenParentObject, false);
		
		Top.Kitty.ForceHide();
		// Clearing gameOver is what starts the countdown in Update.
		gameOver = false;
		NGUITools.SetActive(timerObject, true);
		NGUITools.SetActive(cheatButton.gameObject, true);
		
		// The very high spring strength snaps the picture back to its origin almost at once.
		SpringPanel.Begin(pictureParentObject, Vector3.zero, 20000);
		findInPicture.restaurantFlow.PlayGenericSelectSoundEffect();
	}
	
	public void CheatButtonPressed()
	{
		if(Player.HasEnoughCoins((int)cheatCost) == true)
		{
			Top.RemoveCoinsFromPlayer(cheatCost);
			
			// The button is hidden after one purchase, so the hint can be bought once per round;
			// EndGame hides the region again.
			NGUITools.SetActive(cheatButton.gameObject, false);
			NGUITools.SetActive(cheatRegionObject, true);			
			
			Vector3 targetLocation = target.targetTransform.localPosition;
			// The hint is centred 100 units above the target cell and then jittered by up to 150
			// horizontally and 120 vertically. It marks an area around the candidate without
			// pinpointing it; a roll of (-90, 40), for example, places it at the cell plus (-90,
			// 140).
			targetLocation.y += 100.0f;
			targetLocation.x += Random.Range(-150.0f, 150.0f);
			targetLocation.y += Random.Range(-120.0f, 120.0f);
			
			cheatRegionObject.transform.localPosition = targetLocation;
			
			findInPicture.restaurantFlow.PlayMoneySoundEffect();
			
			Top.Stats.Analytics.CheatUsed("Find in Picture");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
		}
		else
		{
			KittyMessageUI ui = KittyMessageUI.MakeDefault();
			ui.position = KittyMessageScreenPosition.MiddleCenter;
			
			Top.Kitty.ShowComment("#kitty_not_enough_coins", ui);
		}
	}
	
	void UpdateLoadBar(int stage)
	{
		// Everything is switched off first, so the stage alone decides what shows: 0 shows
		// nothing, 1 the left piece, 2 left and middle, and 3 all three.
		NGUITools.SetActive(loadBarLeftObject, false);
		NGUITools.SetActive(loadBarMiddleObject, false);
		NGUITools.SetActive(loadBarRightObject, false);
		
		if (stage >= 1)
		{
			NGUITools.SetActive(loadBarLeftObject, true);
		}
		if (stage >= 2)
		{
			NGUITools.SetActive(loadBarMiddleObject, true);
		}
		if (stage == 3)
		{
			NGUITools.SetActive(loadBarRightObject, true);
		}
	}
	
	void OnCharactersAdded()
	{
		//add chair to the atlas
		Top.PortraitMaker.ResetPanelClip();
		// Puts the chair into the same atlas under the name "chair", which SetupCharacterSprites
		// assigns to every cell.
		Top.PortraitMaker.AddObjectToAtlas(chairObject, "chair", 1.0f);
		Top.PortraitMaker.SpritesAdded = OnChairSpriteAdded;
	}
	
	void OnChairSpriteAdded()
	{
		// The portrait maker is turned off and its callback cleared, so later PortraitMaker work
		// does not call back into this game.
		Top.PortraitMaker.TurnOff();
		Top.PortraitMaker.SpritesAdded = null;
		atlasReady = true;

		if(AtlasCreated != null)
		{
			AtlasCreated();
		}
	}
	
	void SetupCharacterSprites()
	{
		// Cell (0,0) sits here. With spacing 50 by 110 and the default 16 by 5 grid, columns run
		// from x -398 to 352 and rows from y -626 to -186.
		Vector3 bottomLeftCorner = new Vector3(-398, -626, 0);
		
		//create our sprites in a grid
		for (int j = 0; j < numberOfRows; ++j)
		{
			for (int i = 0; i < charactersPerRow; ++i)
			{
				int currentIndex = j*charactersPerRow + i;
				
				GameObject currentObject = NGUITools.AddChild(characterParent, characterPrefab);
				
				currentObject.transform.localPosition = bottomLeftCorner + new Vector3(i * spacingX, j * spacingY, 0);
				
				FindInPictureCharacter script = currentObject.GetComponent<FindInPictureCharacter>();
				script.characterSprite.spriteName = "none";
				script.chairSprite.spriteName = "chair";
				// Depth falls by 2 per cell index, so later cells draw behind earlier ones.
				// SetupCharacter gives the character +3, so cell 0 has chair 400 and character
				// 403, while cell 1 has chair 398 and character 401.
				script.chairSprite.depth = 400 - currentIndex*2;	
				script.chairSprite.MakePixelPerfect();
				
				script.chairSprite.transform.localScale = new Vector3 (1.6f, 1.5f, 1);
				script.chairSprite.transform.localPosition = new Vector3 (0, 30, 0);
				
				characterObjectArray[currentIndex] = currentObject;
			}
		}
		
		//find a cell for the candidate that lies outside the center region
		int currentCharacterIndex = 0;
		int i1 = 0;
		
		GameObject o1 = null;
		
		// Cells are drawn at random until one lies outside the central square of half-width 325.
		// In the default layout every cell of the bottom three rows qualifies, since their y is at
		// most -406; in the top two rows only cells with x of -398, -348 or 352 qualify.
		while (o1 == null)
		{
			i1 = Random.Range(0, (charactersPerRow * numberOfRows));
			o1 = characterObjectArray[i1];
			
			if (o1.transform.localPosition.x >= -candidatePositionRadius &&
				o1.transform.localPosition.x <= candidatePositionRadius &&
				o1.transform.localPosition.y >= -candidatePositionRadius &&
				o1.transform.localPosition.y <= candidatePositionRadius)
			{
				o1 = null;
			}	
		}
		
		SetupCharacter(o1, characterArray[candidateIndex], i1);
		// FindInPictureTarget tests clicks against this cell's widget bounds, and CandidateClicked
		// and CheatButtonPressed use its position.
		target.targetTransform = o1.transform;
		
		//fill in the rest of the cells
		while (currentCharacterIndex < numberOfCharactersToCreate)
		{
			//skip candidate
			if (currentCharacterIndex == candidateIndex)
			{
				// The candidate was placed before this loop, so its slot is skipped rather than
				// placed twice.
				currentCharacterIndex++;
				continue;
			}
			
			// Random cells are retried until an empty one is found, so the number of draws grows
			// as the grid fills. When characters equal cells, the last one is placed only once the
			// single free cell is drawn.
			int i = Random.Range(0, (charactersPerRow * numberOfRows));
			GameObject o = characterObjectArray[i];
			bool sprited = SetupCharacter(o, characterArray[currentCharacterIndex], i);
			
			if (sprited == true)
			{
				currentCharacterIndex++;
			}
		}
	}
	
	bool SetupCharacter(GameObject go, Character character, int randomIndex)
	{
		FindInPictureCharacter script = go.GetComponent<FindInPictureCharacter>();
		//check to see if a person is already in the cell
		if (script.HasCharacter == false)
		{
			//make the object appear
			string characterName = string.Format("{0}_{1}", character.firstName, character.lastName);
			// The sprite name is first and last name joined by an underscore, so the atlas must
			// hold a sprite under that name.
			script.characterSprite.spriteName = characterName;
			script.characterSprite.depth = 400 - randomIndex*2 + 3;
			script.characterSprite.MakePixelPerfect();
			
			// A random rise of 0 to 20 units is added on top of the prefab offset, plus a tilt
			// between -5 and 2 degrees, so the crowd does not look uniform.
			script.characterSprite.transform.localPosition += new Vector3(0, Random.Range(0, 20.0f), 0);
			script.characterSprite.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-5.0f, 2.0f));
			
			return true;
		}
	
		// An occupied cell is left untouched, and the false result makes the fill loop draw again.
		return false;
	}
	
	void PositionBonusCoin()
	{
		// Starting at zero puts both coordinates inside the band, so each loop runs at least once.
		// x is redrawn within ±400 until its magnitude reaches 325, and y likewise within ±580; a
		// draw of x 360 and y -410 would stop at once. The coin thus stays off the central band on
		// both axes.
		Vector3 pos = Vector3.zero;
		float minX = 400.0f;
		float minY = 580.0f;
		
		while (pos.x > -candidatePositionRadius &&
				pos.x < candidatePositionRadius)
		{
			pos.x = Random.Range(-minX, minX);
		}
		
		while (pos.y > -candidatePositionRadius &&
				pos.y < candidatePositionRadius)
		{
			pos.y = Random.Range(-minY, minY);
		}
		
		findCoin.SetPosition(pos);
	}
	
	void SetupResultLabel(bool gameSuccess)
	{
		if (gameSuccess)
		{
			resultLabel.text = (string)ConversationData.englishText["#restaurant04"];
			resultLabel.color = Color.green;
			resultLabel.effectColor = new Color (0, 0.35f, 0.07f);
		}
		else
		{
			resultLabel.text = (string)ConversationData.englishText["#restaurant19"];
			resultLabel.color = Color.red;
			resultLabel.effectColor = new Color(0.35f, 0, 0);
		}
	}

	void PrepareCharacter(CharacterBody charBody)
	{
		// Ten outcomes at 1 in 10 each; "stunned" appears twice, so it comes up 20% of the time.
		int randExpression = Random.Range(0, 10);
		string expression = "default";
		switch (randExpression)
		{
		case 0: expression = "default"; break;
		case 1: expression = "happy"; break;
		case 2: expression = "stunned"; break;
		case 3: expression = "ecstatic"; break;
		case 4: expression = "worried"; break;
		case 5: expression = "surprised"; break;
		case 6: expression = "talking"; break;
		case 7: expression = "stunned"; break;
		case 8: expression = "disbelief"; break;
		case 9: expression = "wondering"; break;
		}

		charBody.charAnim.ChangeExpression(expression);
		
		//random chance to force character's eyes open (less likely) or closed (unlikely)
		int randomEyeNess = Random.Range(0, 100);
		if (randomEyeNess >= 90)
		{
			charBody.charAnim.SnapPlayer();
		}
		else if(randomEyeNess == 0)
		{
			charBody.charAnim.EyesClosed();
		}
	}
	
	void ShowKitty()
	{
		string kittyText = (string)ConversationData.englishText["#kittyfindpicture01"];
		string kittyExpression = Top.Kitty.GetHUDExpression("#kittyfindpicture01");
		Top.Kitty.ShowTitleMessage (kittyText, kittyExpression, TopKittyMessage.TopCenterPosition);
		Top.Kitty.MakeCurrentMessageGlitzy();
		
		findInPicture.restaurantFlow.PlaySoundEffect(kittyAppearAudio);
	}
	
	void OnTutorialComplete(string hash)
	{
		// The callback is cleared before Kitty is shown, so it does not fire for later tutorial
		// messages.
		Top.SetTutorialCallback(null);
		ShowKitty();
	}
	
	void UpdateBattery(int percent)
	{
		// The argument is the whole seconds left, shown as a percent and as a fill fraction; 14
		// gives "14%" and a fill of 0.14.
		batteryLabel.text = percent.ToString() + "%";
		batteryFillSprite.fillAmount = percent/100.0f;
	}
	
	void PlayClockTickAudio()
	{
		// Alert clips play from 5 s down. Each array needs at least two clips, because the two are
		// alternated.
		if (countdownTimer <= 5.0f)
		{
			if (useClockTick1 == true)
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickAlertAudio[0]);
			}
			else
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickAlertAudio[1]);
			}
		}
		else
		{
			if (useClockTick1 == true)
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickNormalAudio[0]);
			}
			else
			{
				findInPicture.restaurantFlow.PlaySoundEffect(clockTickNormalAudio[1]);
			}
		}
		
		useClockTick1 = !useClockTick1;
	}
	
	IEnumerator LoadGame(bool waitForCharacters)
	{
		if (waitForCharacters)
		{
			// Only a fresh atlas needs waiting for, and the flag is polled every quarter second.
			while (atlasReady == false)
			{
				yield return new WaitForSeconds(0.25f);
			}
			
			UpdateLoadBar(1);
		}
		
		yield return new WaitForSeconds(0.5f);
		// The atlas texture is refreshed before SetupCharacterSprites assigns sprite names from
		// it.
		Top.PortraitMaker.UpdateAtlasTexture();
		
		UpdateLoadBar(2);
		
		yield return new WaitForSeconds(0.5f);
		SetupCharacterSprites();
		
		UpdateLoadBar(3);
		
		yield return new WaitForSeconds(1.0f);
		// After a 1 s pause the loading display gives way to the view-picture control, which leads
		// to ViewPictureClicked.
		NGUITools.SetActive(loadingParentObject, false);
		NGUITools.SetActive(viewPictureParentObject, true);
	}
	
	IEnumerator EndGame(bool gameSuccess)
	{
		// Set before the first yield, so Update stops counting and further candidate clicks are
		// ignored while the result shows.
		gameOver = true;
		//setup visual stuff
		SetupResultLabel(gameSuccess);
		
		if (gameSuccess)
		{
			findInPicture.restaurantFlow.PlayPositiveResultSoundEffect();
		}
		else
		{
			findInPicture.restaurantFlow.PlayNegativeResultSoundEffect();
			
			//they couldn't even find the person, so black out the game
			NGUITools.SetActive(blankScreenSprite.gameObject, true);
			NGUITools.SetActive(pictureParentObject.gameObject, false);
		}
		
		//turn off the scrolled pan, if on
		scrollView.enabled = false;
		
		//turn off the cheat overlay, if on
		NGUITools.SetActive(cheatRegionObject, false);
		
		//display the result
		NGUITools.SetActive(resultLabel.gameObject, true);
		// The label fades in and holds for 1.25 s. It then plays the fade in reverse and is hidden
		// after 0.5 s, and cleanup follows 0.25 s later.
		TweenAlpha tweenAlpha = resultLabel.GetComponent<TweenAlpha>();
		
		if (tweenAlpha != null)
		{
			tweenAlpha.PlayForward();
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
		
		TweenPosition tweenPosition = resultLabel.GetComponent<TweenPosition>();
		if (tweenPosition != null)
		{
			tweenPosition.ResetToBeginning();
			tweenPosition.PlayForward();
		}

		//wait a moment
		yield return new WaitForSeconds(1.25f);

		if (tweenAlpha != null)
		{
			tweenAlpha.PlayReverse();
		}
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(resultLabel.gameObject, false);
		yield return new WaitForSeconds(0.25f);
		
		//clean up the character objects
		if (characterObjectArray != null)
		{
			// The cell objects are destroyed but the array keeps its length, so
			// SetupCharacterSprites fills the same slots with new cells next round.
			for (int i = 0; i < characterObjectArray.Length; ++i)
			{
				GameObject.Destroy(characterObjectArray[i]);
			}
		}
		
		// Nulling the characters makes the next Populate call MakeCharacters again.
		characterArray = null;
		
		// Reported only after the result animation and cleanup have finished.
		findInPicture.GameResult(gameSuccess);
	}
}
