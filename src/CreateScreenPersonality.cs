/*
 * Runs one personality question screen in character creation. Populate chooses a text-key prefix
 * and a pair of icons for the category, fills the question and answer labels from
 * ConversationData.englishText, sizes the speech bubble to fit the text, and updates the
 * personality progress bar. ChooseLeft and ChooseRight write the answer into
 * createFlow.pAnswers[category, number]: true for left and false for right. They also show the
 * next button again after ResetButtons has hidden it. Each Populate moves the kitty face on to its
 * next frame, out of three.
 */
#region Using Directives

using UnityEngine;

#endregion //Using Directives

public class CreateScreenPersonality : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public PersonalityProgressBar personalityBar;
	public UILabel questionLabel;
	public UILabel optionsLabel;
	public UILabel answer1Label;
	public UILabel answer2Label;
	public UIButton buttonLeft;
	public UIButton buttonRight;
	public UISprite spriteLeft;
	public UISprite spriteRight;
	public UISprite kittySprite;
	public UISprite speechBubbleSprite;
	public Animation speechBubbleAnimation;
	
	/// <summary>
	/// Picks the key prefix and the icon pair in Populate and is the first index into pAnswers;
	/// only 0 to 4 are handled.
	/// </summary>
	public int category;
	public int question;
	public int number; // which number question this is on the overall of what number 
	
	//kittyface index
	private int kittyFaceIndex = 1;
	
	public void Populate(int pCategory, int pQuestion, int qNumber)
	{
		category = pCategory;
		question = pQuestion;
		number = qNumber;	// which number question this is on the overall of what number
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		// Back and next are switched on just above, but ResetButtons hides next again, so next
		// stays hidden until ChooseLeft or ChooseRight runs.
		ResetButtons();
		//Figure out string to use
		string basehash = string.Empty;
		// A category outside 0 to 4 logs an error and leaves basehash empty and both icons
		// unchanged.
		switch(category)
		{
			case 0:
			basehash = "#pqar";
			spriteLeft.spriteName = "active";
			spriteRight.spriteName = "relaxed";
			break;
			case 1:
			basehash = "#pqcc";
			spriteLeft.spriteName = "control";
			spriteRight.spriteName = "free";
			break;
			case 2:
            basehash = "#pqei";
			spriteLeft.spriteName = "introvert";
			spriteRight.spriteName = "extrovert";
			break;
			case 3:
            basehash = "#pqet";
			spriteLeft.spriteName = "oldschool";
			spriteRight.spriteName = "experimental";
			break;
			case 4:
            basehash = "#pqsr";
			spriteLeft.spriteName = "romantic";
			spriteRight.spriteName = "spicy";
			break;
			default:
			Debug.LogError("Error with personality number: " + category);
			break;
		}
		//Get the right question number
		string realquestion = "";
		string optionsText = "\n or \n";
		// Pads to two digits so keys line up. Question 7 in category 2 reads "#pqei07a" to
		// "#pqei07e", and question 12 reads "#pqei12a".
		if(question < 10)
			realquestion = "0"+question.ToString();
		else
			realquestion = question.ToString() + string.Empty;
		
		// Suffix a is the question, b and c are the two options joined by optionsText, and d and e
		// fill the two answer labels.
		questionLabel.text =  (string)ConversationData.englishText[basehash+realquestion+"a"];
		optionsLabel.text =  (string)ConversationData.englishText[basehash+realquestion+"b"];
        optionsLabel.text += optionsText;
		optionsLabel.text +=  (string)ConversationData.englishText[basehash+realquestion+"c"];
        answer1Label.text =  (string)ConversationData.englishText[basehash+realquestion+"d"];
        answer2Label.text =  (string)ConversationData.englishText[basehash+realquestion+"e"];
		spriteLeft.MakePixelPerfect();
		spriteRight.MakePixelPerfect();
        // Set speech bubble information
        Bounds speechBounds = NGUIMath.CalculateRelativeWidgetBounds(optionsLabel.transform.parent, true);
        speechBubbleSprite.height = (int)speechBounds.size.y + 20;
        speechBubbleAnimation.Play("generalBounceIn");

		UpdateKittySprite();
		// Always lights one light, whatever the question number.
		personalityBar.FillLights(pCategory, 1); // starts off with 1 light filled
		personalityBar.SetActiveSegment(pCategory);
	}
	
	public void ChooseLeft()
	{
		ResetButtons();
        buttonLeft.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_green";
        NGUITools.SetActive(buttonLeft.transform.FindChild("tick").gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);

		// The second index is the overall question number, not the question number within the
		// category; left stores true.
		createFlow.pAnswers[category, number] = true;
		createFlow.MakeSelectionSFX();
	}
	
	public void ChooseRight()
	{
		ResetButtons();
        buttonRight.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_green";
        NGUITools.SetActive(buttonRight.transform.FindChild("tick").gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);
	
		// Right stores false, so FillIcon on the progress bar shows the right-hand icon for this
		// category.
		createFlow.pAnswers[category, number] = false;
		createFlow.MakeSelectionSFX();
	}
	
	/// <summary>
	/// Sets both buttons pink, hides their ticks and hides next, so that at most one button shows
	/// green and a tick at a time.
	/// </summary>
	private void ResetButtons()
	{
        buttonLeft.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_pink";
        NGUITools.SetActive(buttonLeft.transform.FindChild("tick").gameObject, false);
        buttonRight.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "button_pink";
        NGUITools.SetActive(buttonRight.transform.FindChild("tick").gameObject, false);
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
	}

	private void UpdateKittySprite()
	{
		if (kittySprite != null)
		{
			// Cycles 1, 2, 3, 1. The index starts at 1, so the first Populate shows frame 2.
			kittyFaceIndex++;
			if(kittyFaceIndex > 3)
				kittyFaceIndex = 1;

			if ( !Top.client.IsKittyPowers() )
            {
                // Random.Range with ints excludes 100, so this gives 0 to 99. The test below
                // covers 51 of the 100 values, which makes neutral slightly more likely than
                // positive.
                int random = Random.Range( 0, 100 );                   
                if( random <= 50 )
                {
                    kittySprite.spriteName = string.Format("Neutral_{0}", kittyFaceIndex );
                    createFlow.mainMenu.flowMainMenu.vocalTools.PlayKitty("neutral");
                }
                else
                {
                    kittySprite.spriteName = string.Format("Positive_{0}", kittyFaceIndex );
                    createFlow.mainMenu.flowMainMenu.vocalTools.PlayKitty("positive");
                }
			}
			else
			{
				// When IsKittyPowers is true, the face is blanked and no kitty voice plays.
				kittySprite.spriteName = "blank";
			}
		}
	}
}
