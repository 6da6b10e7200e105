/*
 * Fills a speech-bubble panel of up to five choice buttons and reports which one the player picks.
 * Each Populate overload writes per-button sprites and labels, and stores a score and a truth flag
 * for each button in the private arrays. It then hands the labels to FillButtons, which shows only
 * as many buttons as there are labels, sizes the bubble and displays the client's dialogue line. A
 * button handler later routes to Choice, which copies the picked button's name, score and truth
 * into public fields before messaging the target, so a Populate call must come before any button
 * press.
 */
using UnityEngine;

public class ChoiceBubble : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	public GameObject target;
	public SpeechBubble bubble;
	public UISprite bubbleBackground;
	public UIButton[] choiceButton;
	public UILabel[] buttonLabel;
	public UISprite[] backgroundSprite;
	public UISprite[] truthSprite;
	public UISprite[] answerSprite;
	public UILabel[] truthLabel;
	
	/// <summary>
	/// Has five fixed slots, one per button. Every Populate first resets all five to true, so any
	/// button a layout does not mark as a lie reads as true.
	/// </summary>
	private bool[] buttonTruth = new bool[5]{true,true,true,true,true};
	private int[] buttonNames;
	/// <summary>
	/// Reallocated by each Populate to the number of buttons it shows. Choice reads the entry at
	/// the pressed index.
	/// </summary>
	private int[] buttonScores;
	
	/// <summary>
	/// Read only in the trueScore == 2 branch of the score-based Populate. PopulateHoroscope sets
	/// it around that call.
	/// </summary>
	private bool horoscopeChoice;
	
	public Color truthTextColour = Color.green;
	public Color lieTextColour = Color.red;
	/// <summary>
	/// These chosen* fields are written by Choice before it sends "Choice" to the target, so the
	/// target can read them while handling that message.
	/// </summary>
	public bool chosenButtonTruth;
	
	public string chosenButtonName = string.Empty;
	public int chosenButtonNumber;
	public int chosenButtonScore;
	
	/// <summary>
	/// Set only when the score-based Populate picks button 0 by itself. Choice then skips the
	/// earpiece sound.
	/// </summary>
	private bool skippedPositiveChoice = false;
	
	/// <summary>
	/// Shows two buttons: button 0 is always the green "truth" option scoring +2, and button 1 is
	/// the red "lie" option scoring -2. The personality flag decides which trait goes on the truth
	/// button. For example, with category 3 and personality true, button 0 shows "introvert" with
	/// text key buttonTextHash+"d", and button 1 shows "extrovert" with buttonTextHash+"e".
	/// </summary>
	public void Populate (int category, bool personality, string buttonTextHash, GameObject targt, int dialogueLineNumber)
	{
		Top.ShowTutorialMessage("#tutorial29");
		
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		
		string[] buttonLabels = new string[2];
		buttonScores = new int[2];
		
		for (int i = 0; i < 5; i++)
			buttonTruth[i] = true;
		
		target = targt;
		
		string positiveSprite = string.Empty;
		string negativeSprite = string.Empty;
		
		skippedPositiveChoice = false;
		
		// Only categories 1–5 map to a sprite pair. Any other value logs an error and leaves both
		// sprite names empty.
		switch (category)
		{
		case 1:
			positiveSprite = "active";
			negativeSprite = "relaxed";
			break;
		case 2:
			positiveSprite = "control";
			negativeSprite = "free";
			break;
		case 3:
			positiveSprite = "introvert";
			negativeSprite = "extrovert";
			break;
		case 4:
			positiveSprite = "oldschool";
			negativeSprite = "experimental";
			break;
		case 5:
			positiveSprite = "romantic";
			negativeSprite = "spicy";
			break;
		default:
			Debug.LogError("Invalid Category");
			break;
		}
		
		if (personality)
		{
			answerSprite[0].spriteName = positiveSprite;
			answerSprite[1].spriteName = negativeSprite;
			
			// The "d" text always pairs with the positive sprite and the "e" text with the
			// negative one; only their button order swaps.
			buttonLabels[0] = (string)ConversationData.englishText[buttonTextHash + "d"];
			buttonLabels[1] = (string)ConversationData.englishText[buttonTextHash + "e"];
		}
		else
		{
			answerSprite[0].spriteName = negativeSprite;
			answerSprite[1].spriteName = positiveSprite;
			
			buttonLabels[0] = (string)ConversationData.englishText[buttonTextHash + "e"];
			buttonLabels[1] = (string)ConversationData.englishText[buttonTextHash + "d"];
		}
		
		backgroundSprite[0].spriteName = "button_green";
		backgroundSprite[1].spriteName = "button_red";
		
		truthLabel[0].text = (string)ConversationData.englishText["#restaurant11"];
		truthLabel[1].text = (string)ConversationData.englishText["#restaurant12"];
		
		truthLabel[0].gradientBottom = truthTextColour;
		truthLabel[1].gradientBottom = lieTextColour;
		
		truthSprite[0].spriteName = "truth";
		truthSprite[1].spriteName = "lie";
		
		truthSprite[0].MakePixelPerfect();
		truthSprite[1].MakePixelPerfect();
		
		buttonScores[0] = 2;
		buttonScores[1] = -2;
		
		buttonTruth[0] = true;
		buttonTruth[1] = false;
		
		answerSprite[0].MakePixelPerfect();
		answerSprite[1].MakePixelPerfect();
		
		NGUITools.SetActive(truthSprite[0].gameObject, true);
		NGUITools.SetActive(truthSprite[1].gameObject, true);
		NGUITools.SetActive(answerSprite[0].gameObject, true);
		NGUITools.SetActive(answerSprite[1].gameObject, true);
		
		FillButtons(ref buttonLabels, dialogueLineNumber);
	}
	
	/// <summary>
	/// Runs the score-based Populate with horoscopeChoice set. This only matters when trueScore is
	/// 2, where it shows a happy/angry pair instead of picking automatically.
	/// </summary>
	public void PopulateHoroscope (int trueScore, GameObject targt, int dialogueLineNumber)
	{
		horoscopeChoice = true;
		Populate(trueScore, targt, dialogueLineNumber);
		horoscopeChoice = false;
	}
	
	/// <summary>
	/// Expects trueScore from -2 to 2. Button 0 is the truth option and scores trueScore; button 1
	/// is the lie option and scores falseScore.
	/// </summary>
	public void Populate (int trueScore, GameObject targt, int dialogueLineNumber)
	{
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		
		string[] buttonLabels = new string[2];
		buttonScores = new int[2];
		
		for (int i = 0; i < 5; i++)
			buttonTruth[i] = true;
		
		target = targt;
		
		int falseScore = 0;
		
		skippedPositiveChoice = false;
		
		switch (trueScore)
		{
		// When trueScore is 2 and this is not a horoscope call, no buttons are shown. Choice(0)
		// runs at once with score 2 and truth true (from the reset loop). The return skips
		// FillButtons, so chosenButtonName is whatever name button 0 already carries.
		case 2:
			if (horoscopeChoice)
			{
				answerSprite[0].spriteName = "happy_2";
				answerSprite[1].spriteName = "angry_2";
				
				buttonLabels[0] = (string)ConversationData.englishText["#restaurant14"];
				buttonLabels[1] = (string)ConversationData.englishText["#restaurant18"];
				
				backgroundSprite[0].spriteName = "button_green";
				backgroundSprite[1].spriteName = "button_red";
				
				// In the horoscope case, the lie button shows angry_2 and scores -2.
				falseScore = -2;
				horoscopeChoice = false;
			}
			else
			{
				skippedPositiveChoice = true;
				buttonScores[0] = trueScore;
				Choice(0);
				horoscopeChoice = false;
				
				return;
			}
			break;
		case 1:
			Top.ShowTutorialMessage("#tutorial29");
			answerSprite[0].spriteName = "happy_1";
			answerSprite[1].spriteName = "happy_2";
			
			buttonLabels[0] = (string)ConversationData.englishText["#restaurant15"];
			buttonLabels[1] = (string)ConversationData.englishText["#restaurant14"];
			
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			
			// For trueScore 1, 0, -1 and -2, the lie button always shows happy_2 and scores 2. For
			// example, trueScore -1 gives buttonScores {-1, 2}.
			falseScore = 2;
			break;
		case 0:
			Top.ShowTutorialMessage("#tutorial29");
			answerSprite[0].spriteName = "neutral";
			answerSprite[1].spriteName = "happy_2";
			
			buttonLabels[0] = (string)ConversationData.englishText["#restaurant16"];
			buttonLabels[1] = (string)ConversationData.englishText["#restaurant14"];
			
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			
			falseScore = 2;
			break;
		case -1:
			Top.ShowTutorialMessage("#tutorial29");
			answerSprite[0].spriteName = "angry_1";
			answerSprite[1].spriteName = "happy_2";
			
			buttonLabels[0] = (string)ConversationData.englishText["#restaurant17"];
			buttonLabels[1] = (string)ConversationData.englishText["#restaurant14"];
			
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			
			falseScore = 2;
			break;
		case -2:
			Top.ShowTutorialMessage("#tutorial29");
			answerSprite[0].spriteName = "angry_2";
			answerSprite[1].spriteName = "happy_2";
			
			buttonLabels[0] = (string)ConversationData.englishText["#restaurant18"];
			buttonLabels[1] = (string)ConversationData.englishText["#restaurant14"];
			
			backgroundSprite[0].spriteName = "button_green";
			backgroundSprite[1].spriteName = "button_red";
			
			falseScore = 2;
			break;
		// An unlisted score leaves falseScore at 0 and keeps the answer and background sprites
		// from the previous call.
		default:
			Debug.LogError("Invalid Score");
			break;
		}
		
		truthLabel[0].text = (string)ConversationData.englishText["#restaurant11"];
		truthLabel[1].text = (string)ConversationData.englishText["#restaurant12"];
		
		truthLabel[0].gradientBottom = truthTextColour;
		truthLabel[1].gradientBottom = lieTextColour;
		
		truthSprite[0].spriteName = "truth";
		truthSprite[1].spriteName = "lie";
		
		truthSprite[0].MakePixelPerfect();
		truthSprite[1].MakePixelPerfect();
		
		buttonScores[0] = trueScore;
		buttonScores[1] = falseScore;
		
		buttonTruth[0] = true;
		buttonTruth[1] = false;
		
		answerSprite[0].MakePixelPerfect();
		answerSprite[1].MakePixelPerfect();
		
		NGUITools.SetActive(truthSprite[0].gameObject, true);
		NGUITools.SetActive(truthSprite[1].gameObject, true);
		NGUITools.SetActive(answerSprite[0].gameObject, true);
		NGUITools.SetActive(answerSprite[1].gameObject, true);
		
		FillButtons(ref buttonLabels, dialogueLineNumber);
	}
	
	/// <summary>
	/// Adds one button per horoscopeNumbers entry. Each button's score is the sign index itself,
	/// and its truth comes from the matching truth entry. Both arrays need at least as many entries
	/// as buttons shown, and no more than five.
	/// </summary>
	public void Populate (ref int[] horoscopeNumbers, ref bool[] truth, GameObject targt, int dialogueLineNumber)
	{	
		Top.ShowTutorialMessage("#tutorial29");
		if (restaurantFlow)
		{
			NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		}
		
		target = targt;
		
		string[] buttonLabels = new string[horoscopeNumbers.Length];
		buttonScores = new int[horoscopeNumbers.Length];
		
		for (int i = 0; i < 5; i++)
			buttonTruth[i] = true;
		
		skippedPositiveChoice = false;
		
		for (int i = 0; i < horoscopeNumbers.Length; i++)
		{
			switch (horoscopeNumbers[i])
			{
			case 0:
				answerSprite[i].spriteName = "Horoscope 1/Aries";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign01"];
				break;
			case 1:
				answerSprite[i].spriteName = "Horoscope 1/Taurus";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign02"];
				break;
			case 2:
				answerSprite[i].spriteName = "Horoscope 1/Gemini";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign03"];
				break;
			case 3:
				answerSprite[i].spriteName = "Horoscope 1/Cancer";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign04"];
				break;
			case 4:
				answerSprite[i].spriteName = "Horoscope 1/Leo";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign05"];
				break;
			case 5:
				answerSprite[i].spriteName = "Horoscope 1/Virgo";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign06"];
				break;
			case 6:
				answerSprite[i].spriteName = "Horoscope 1/Libra";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign07"];
				break;
			case 7:
				answerSprite[i].spriteName = "Horoscope 1/Scorpio";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign08"];
				break;
			case 8:
				answerSprite[i].spriteName = "Horoscope 1/Sagittarius";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign09"];
				break;
			case 9:
				answerSprite[i].spriteName = "Horoscope 1/Capricorn";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign10"];
				break;
			case 10:
				answerSprite[i].spriteName = "Horoscope 1/Aquarius";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign11"];
				break;
			case 11:
				answerSprite[i].spriteName = "Horoscope 1/Pisces";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign12"];
				break;
			// An index outside 0–11 displays Aries, but buttonScores still stores the raw number.
			default:
				answerSprite[i].spriteName = "Horoscope 1/Aries";
				buttonLabels[i] = (string)ConversationData.englishText["#starsign01"];
				break;
			}
			
			// The truth flag chooses both the background colour and the truth/lie icon and text
			// for that button.
			if (truth[i] == true)
			{
				backgroundSprite[i].spriteName = "button_green";
				
				truthSprite[i].spriteName = "truth";
				truthLabel[i].text = (string)ConversationData.englishText["#restaurant11"];
				truthLabel[i].gradientBottom = truthTextColour;
			}
			else
			{
				backgroundSprite[i].spriteName = "button_red";
				
				truthSprite[i].spriteName = "lie";
				truthLabel[i].text = (string)ConversationData.englishText["#restaurant12"];
				truthLabel[i].gradientBottom = lieTextColour;
			}
			
			// The score is the sign index, so the target can recover which sign was picked from
			// chosenButtonScore.
			buttonScores[i] = horoscopeNumbers[i];
			buttonTruth[i] = truth[i];
			
			truthSprite[i].MakePixelPerfect();
			answerSprite[i].MakePixelPerfect();
			NGUITools.SetActive(truthSprite[i].gameObject, true);
			NGUITools.SetActive(answerSprite[i].gameObject, true);
		}
		
		FillButtons(ref buttonLabels, dialogueLineNumber);
	}
	
	/// <summary>
	/// Uses caller-supplied labels and colour names. Each button scores its own index and the truth
	/// and answer icons are hidden, so buttonTruth keeps the reset value true.
	/// </summary>
	public void Populate (ref string[] buttonLabels, ref string[] buttonColours, GameObject targt, int dialogueLineNumber)
	{	
		if (restaurantFlow)
		{
			NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		}
		
		target = targt;

		buttonScores = new int[buttonLabels.Length];
		
		for (int i = 0; i < 5; i++)
			buttonTruth[i] = true;
		
		skippedPositiveChoice = false;
		
		for (int i = 0; i < buttonLabels.Length; i++)
		{
			switch (buttonColours[i])
			{
			case "pink":
				backgroundSprite[i].spriteName = "button_pink";
				break;
			case "grey":
				backgroundSprite[i].spriteName = "button_grey";
				break;
			case "red":
				backgroundSprite[i].spriteName = "button_red";
				break;
			case "yellow":
				backgroundSprite[i].spriteName = "button_yellow";
				break;
			case "green":
				backgroundSprite[i].spriteName = "button_green";
				break;
			// Any colour string not listed falls back to pink.
			default:
				backgroundSprite[i].spriteName = "button_pink";
				break;
			}
			
			buttonScores[i] = i;
			NGUITools.SetActive(truthSprite[i].gameObject, false);
			NGUITools.SetActive(answerSprite[i].gameObject, false);
		}
		
		FillButtons(ref buttonLabels, dialogueLineNumber);
	}
	
	/// <summary>
	/// Uses caller-supplied labels with a truth flag per button. True buttons score +2 and false
	/// ones -2. The answer sprites are hidden and only the truth/lie icon is shown.
	/// </summary>
	public void Populate (ref string[] buttonLabels, ref bool[] truth, GameObject targt, int dialogueLineNumber)
	{	
		Top.ShowTutorialMessage("#tutorial29");
		
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		
		target = targt;
		
		buttonScores = new int[buttonLabels.Length];
		
		for (int i = 0; i < 5; i++)
			buttonTruth[i] = true;
		
		skippedPositiveChoice = false;
		
		for (int i = 0; i < buttonLabels.Length; i++)
		{	
			if (truth[i] == true)
			{
				backgroundSprite[i].spriteName = "button_green";
				
				truthSprite[i].spriteName = "truth";
				truthLabel[i].text = (string)ConversationData.englishText["#restaurant11"];
				truthLabel[i].gradientBottom = truthTextColour;
				
				buttonScores[i] = 2;
				buttonTruth[i] = true;
			}
			else
			{
				backgroundSprite[i].spriteName = "button_red";
				
				truthSprite[i].spriteName = "lie";
				truthLabel[i].text = (string)ConversationData.englishText["#restaurant12"];
				truthLabel[i].gradientBottom = lieTextColour;
				
				buttonScores[i] = -2;
				buttonTruth[i] = false;
			}
			
			truthSprite[i].MakePixelPerfect();
			answerSprite[i].MakePixelPerfect();
			NGUITools.SetActive(truthSprite[i].gameObject, true);
			NGUITools.SetActive(answerSprite[i].gameObject, false);
		}
		
		FillButtons(ref buttonLabels, dialogueLineNumber);
	}
	
	/// <summary>
	/// The plainest layout: pink buttons, no icons, each scored by its index and all left true.
	/// </summary>
	public void Populate (ref string[] buttonLabels, GameObject targt, int dialogueLineNumber)
	{	
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		
		target = targt;
		
		buttonScores = new int[buttonLabels.Length];
		
		for (int i = 0; i < 5; i++)
			buttonTruth[i] = true;
		
		skippedPositiveChoice = false;
		
		for (int i = 0; i < buttonLabels.Length; i++)
		{
			backgroundSprite[i].spriteName = "button_pink";
			
			NGUITools.SetActive(truthSprite[i].gameObject, false);
			NGUITools.SetActive(answerSprite[i].gameObject, false);
			
			buttonScores[i] = i;
		}
		
		FillButtons(ref buttonLabels, dialogueLineNumber);
	}

	/// <summary>
	/// Expects 1–5 labels, since the button arrays and the bubble sizing cover only five.
	/// </summary>
	void FillButtons (ref string[] buttonLabels, int dialogueLineNumber)
	{
		for (int i = 0; i < buttonLabels.Length; i++)
		{	
			buttonLabel[i].text = ToolBox.UpperCaseFirst(buttonLabels[i]);
			// The raw label, without the capitalised first letter, becomes the button object's
			// name. Choice reads it back as chosenButtonName.
			choiceButton[i].gameObject.name = buttonLabels[i];
			NGUITools.SetActive(choiceButton[i].gameObject, true);
		}
		
		// Buttons past the label count are hidden, so a previous larger layout leaves no stale
		// buttons.
		for (int i = buttonLabels.Length; i < 5; i++)
		{
			NGUITools.SetActive(choiceButton[i].gameObject, false);
		}
		
		// The bubble height is 100 plus 100 per button; for example, 3 labels give 400. Any other
		// count logs an error and keeps the old height.
		switch (buttonLabels.Length)
		{
			case 1:
				bubbleBackground.height = 200;
				break;
			case 2:
				bubbleBackground.height = 300;
				break;
			case 3:
				bubbleBackground.height = 400;
				break;
			case 4:
				bubbleBackground.height = 500;
				break;
			case 5:
				bubbleBackground.height = 600;
				break;
			default:
				Debug.LogError("Invalid Score");
				break;
		}
		
		// The dialogue row supplies the text code at index 0 and, at index 2, the suffix for the
		// client animation name.
		string[] dialogueArray = ConversationTools.dialogArray[dialogueLineNumber];
		string code = dialogueArray[0];
		string className = "characterAnim_"+dialogueArray[2];
		int i2 = Top.client.speechVoice;
		string voiceType = string.Empty;
		
		// speechVoice 0–3 picks suffix a–d for the text key. Any other value leaves the suffix
		// empty, so the lookup uses the bare code.
		if (i2 == 0)
			voiceType = "a";
		else if (i2 == 1)
			voiceType = "b";
		else if (i2 == 2)
			voiceType = "c";
		else if (i2 == 3)
			voiceType = "d";
		
		string speechBubbleText = ConversationData.englishText[code+voiceType] as string;
		bubble.NextThought(speechBubbleText);
		
		ConversationTools.AnimClient(className);
		ConversationTools.HideNextButton();
		
		restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}

	/// <summary>
	/// These handlers map the five UI buttons, numbered from 1, onto zero-based indexes for Choice.
	/// </summary>
	public void Button1 ()
	{
		Choice(0);
	}
	
	public void Button2 ()
	{
		Choice(1);
	}
	public void Button3 ()
	{
		Choice(2);
	}
	public void Button4 ()
	{
		Choice(3);
	}
	public void Button5 ()
	{
		Choice(4);
	}
	
	/// <summary>
	/// Records the pressed button's index, name, score and truth from the arrays the last Populate
	/// filled.
	/// </summary>
	void Choice (int buttonNumber)
	{
		chosenButtonNumber = buttonNumber;
		chosenButtonName = choiceButton[buttonNumber].gameObject.name;
		
		chosenButtonScore = buttonScores[buttonNumber];
		chosenButtonTruth = buttonTruth[buttonNumber];
		
		// The fields are set before the message so the target sees this pick. The panel then
		// deactivates itself until the next Populate.
		target.SendMessage("Choice");
		NGUITools.SetActive(this.gameObject, false);
		
		// The earpiece sound is skipped only for the automatic pick; the select sound always
		// plays.
		if (!skippedPositiveChoice)
			restaurantFlow.earpiece.Play();
		
		restaurantFlow.PlayGenericSelectSoundEffect();
	}
	
}
