using UnityEngine;

/// <summary>
/// End-of-date choice bubble. Shows three rating buttons or two begging buttons, optionally asks
/// for confirmation, then reports the pick to the target through SendMessage("Choice").
/// </summary>
public class FinalChoiceBubble : MonoBehaviour
{
 
	public GameObject target;			// Target to be notified when a choice has been made
	public SpeechBubble bubble;			// Reference to the speech bubble that will hide/show this bubble
	
	public AudioSource audioSource;
	public AudioClip confirmAudio1;
	public AudioClip confirmAudio2;
	public AudioClip backAudio;
	
	public UISprite bubbleBackground;
	public UIButton[] choiceButton;		// References to the radial inputs buttons
	public UILabel[] buttonLabel;
	public UISprite[] backgroundSprite;
	public UISprite[] iconSprite;
 
	public GameObject handPointerObject;
	
	private int[] buttonNames;
	private int[] buttonScores;			// Scores to be added to the score array
	/// <summary>
	/// Indexed by button number, so it must hold at least as many entries as there are buttons.
	/// </summary>
	private bool[] buttonTruth = new bool[] {true,true,true,true,true}; // Set up for future var to be passed in
 
	public bool chosenButtonTruth;		// Says if what the player chose is true
	public int chosenButtonNumber;		// Records the number of the chosen button
	public string chosenButtonName = string.Empty;		// Name of the button
	public int chosenButtonScore;		// Says what score would be given for the chosen button
	public bool areYouSureCheck = true;		// Says if the button pressed should run through the "Are you Sure" function
 
	public bool sure;
	private int sureChoice;
	private bool hide1;
	private bool hide2;
 
	/// <summary>
	/// Hides or shows buttons based on which dates are complete
	/// </summary>
	/// <param name="disable1">
	/// If button one is hidden then disable1 is true
	/// </param>
	/// <param name="disable2">
	/// If button two is hidden then disable2 is true
	/// </param>
	public void Choice(GameObject targt, bool disable1, bool disable2)
	{
		hide1 = disable1;
		hide2 = disable2;
		// The targt parameter is not stored; the button handlers always report to the target
		// field.
		Top.ShowTutorialMessage("#tutorial39");
		sure = false; // Used so it knows if its on the flow for confirming buttons
		// Three labels are always passed, so FillButtons sets the bubble height to 380 as well.
		string[] buttonLabels = new string[3];
		buttonScores = new int[3];
		backgroundSprite[0].spriteName = "button_green";
		backgroundSprite[1].spriteName = "button_yellow";
		backgroundSprite[2].spriteName = "button_red";
		
		buttonLabels[0] = (string) ConversationData.englishText["#taxihome02"]; // Choice one
		buttonLabels[1] = (string) ConversationData.englishText["#taxihome03"]; // Choice two
		buttonLabels[2] = (string) ConversationData.englishText["#taxihome04"]; // Choice three
		
		iconSprite[0].spriteName = "happy_2";
		iconSprite[1].spriteName = "neutral";
		iconSprite[2].spriteName = "angry_2";
 
		iconSprite[0].MakePixelPerfect();
		iconSprite[1].MakePixelPerfect();
		iconSprite[2].MakePixelPerfect();
		
		// Scores line up with buttons: green adds 2, yellow 0, red subtracts 2.
		buttonScores[0] = 2;
		buttonScores[1] = 0;
		buttonScores[2] = -2;
		
		choiceButton[0].collider.enabled = true;
		choiceButton[1].collider.enabled = true;
		choiceButton[2].collider.enabled = true;
		
		FillButtons(ref buttonLabels);
 
		// Greying runs after FillButtons, which reactivates every button, so a hidden choice stays
		// visible but cannot be pressed.
		if(disable1)
		{
			choiceButton[0].collider.enabled = false;
			backgroundSprite[0].spriteName = "button_grey";
		}
		
		if(disable2)
		{
			choiceButton[1].collider.enabled = false;
			backgroundSprite[1].spriteName = "button_grey";
		}
		
		areYouSureCheck = true; // Used to see if the button goes through the are you sure check
		bubbleBackground.height = 380;
		bubble.NextThought((string) ConversationData.englishText["#taxihome05"]); // Choice description, pretty general
		
		// On the first date the hand pointer marks the button that AreYouSure will accept.
		if(Player.DatesCompleted() == 0)
		{
			NGUITools.SetActive(handPointerObject, true);
		}
		else
		{
			NGUITools.SetActive(handPointerObject, false);
		}
	}
	
	/// <summary>
	/// Shows the two-button begging choice, without the "are you sure" check
	/// </summary>
	public void Beg(GameObject targt)
	{
		Top.ShowTutorialMessage("#tutorial43");
		areYouSureCheck = false; // Used to see if the button goes through the are you sure check
		sure = false; // Used so it knows if its on the flow for confirming buttons
		
		// The array has length 3 with the third entry null, so FillButtons shows all three buttons
		// with an empty third label before the next lines hide the third.
		string[] buttonLabels = new string[3];
		buttonScores = new int[3];
		backgroundSprite[0].spriteName = "button_green";
		backgroundSprite[1].spriteName = "button_red";
		
		iconSprite[0].spriteName = "happy_1";
		iconSprite[1].spriteName = "angry_1";
 
		iconSprite[0].MakePixelPerfect();
		iconSprite[1].MakePixelPerfect();
		
		buttonLabels[0] = (string) ConversationData.englishText["#taxihome07"]; // Choice one
		buttonLabels[1] = (string) ConversationData.englishText["#taxihome08"]; // Choice two
		buttonScores[0] = 2;
		buttonScores[1] = -2;
 
		choiceButton[0].collider.enabled = true;
		choiceButton[1].collider.enabled = true;
		
		FillButtons(ref buttonLabels);
		
		// This must come after FillButtons, which would otherwise turn the third button back on.
		NGUITools.SetActive(choiceButton[2].gameObject, false);
		// Overrides the 380 that FillButtons sets for the three-entry array.
		bubbleBackground.height = 280;
		bubble.NextThought((string) ConversationData.englishText["#taxihome06"]); // Choice description, pretty general
	}
	
	/// <summary>
	/// Fills in and activates the buttons and sizes the bubble to the number of labels.
	/// </summary>
	/// <param name="buttonLabels">
	/// Labels for the buttons, in order
	/// </param>
	private void FillButtons(ref string[] buttonLabels)
	{
		// The label, button and sprite arrays must each hold at least buttonLabels.Length entries.
		for(int i = 0; i < buttonLabels.Length; i++)
		{
			buttonLabel[i].text = buttonLabels[i];
			// The label becomes the object name, which Choice(int) reads back as chosenButtonName.
			choiceButton[i].gameObject.name = buttonLabels[i];
			NGUITools.SetActive(choiceButton[i].gameObject,true);
		}
		
		switch(buttonLabels.Length)
		{
			case 1:
				bubbleBackground.height = 180;
				break;
			case 2:
				bubbleBackground.height = 280;
				break;
			case 3:
				bubbleBackground.height = 380;
				break;
			default:
				Debug.LogError("Invalid Score");
				break;
		}
	}	
	
	public void Button1()
	{
		// If the player presses a second time
		if(sure)
		{
			// In the confirm step, button one is the confirm button and commits the remembered
			// pick, not choice 0.
			Choice(sureChoice); // Selecting the button from the are you sure check
			audioSource.PlayOneShot(confirmAudio2);
		}
		// If its the first presses and the user needs to be "are you sure"ed
		else if(areYouSureCheck)
		{
			AreYouSure(0);
			audioSource.PlayOneShot(confirmAudio1);
		}
		// If there isn't an are you sure and its just the first button only
		else
		{
			Choice(0);
			audioSource.PlayOneShot(confirmAudio2);
		}
	}
	
	public void Button2()
	{
		// If this is the second button press, it goes back and cancels the sure check
		if(sure)
		{
			// In the confirm step, button two is the back button; it rebuilds the original choice
			// with the same buttons greyed out.
			Choice(target, hide1, hide2);
			audioSource.PlayOneShot(backAudio);
		}
		// If its the first presses and the user needs to be "are you sure"ed
		else if(areYouSureCheck)
		{
			AreYouSure(1);
			audioSource.PlayOneShot(confirmAudio1);
		}
		// If there isn't an are you sure and its just the second button only
		else
		{
			Choice(1);
			audioSource.PlayOneShot(confirmAudio2);
		}
	}
	
	public void Button3()
	{	// If its the first presses and the user needs to be "are you sure"ed
		// Button three has no sure branch because AreYouSure hides it during the confirm step.
		if(areYouSureCheck)
		{
			AreYouSure(2);
			audioSource.PlayOneShot(confirmAudio1);
		}
		// If there isn't an are you sure and its just the third button only
		else
		{
			Choice(2);
			audioSource.PlayOneShot(confirmAudio2);
		}
	}
	
	/// <summary>
	/// Notifies the target that the user has made their choice and turns off this object.
	/// </summary>
	private void Choice(int buttonNumber)
	{
		chosenButtonNumber = buttonNumber;
		chosenButtonName = choiceButton[buttonNumber].gameObject.name;
		chosenButtonScore = buttonScores[buttonNumber];
		chosenButtonTruth = buttonTruth[buttonNumber];
		// The target reads the chosen fields from this component, so they are set before the
		// message is sent.
		target.SendMessage("Choice");
		
		NGUITools.SetActive(gameObject, false);
		
		NGUITools.SetActive(handPointerObject, false);
	}
	
	public void AreYouSure(int choiceNumber)
	{
		NGUITools.SetActive(handPointerObject, false);
		// On the first date only the first choice is allowed. Any other choice shows a hint and
		// brings the pointer back.
		if(Player.DatesCompleted() > 0 || choiceNumber == 0)  // Giving hints for the first button
		{
			// Each of the cases presents the first button every time, the second and third are slightly different
			switch(choiceNumber)
			{
				case 0:
					if(Player.DatesCompleted() > 0)
					{
						Top.ShowTutorialMessage("#tutorial40");
					}

					backgroundSprite[0].spriteName = "button_green";
					iconSprite[0].spriteName = "happy_2";
					buttonLabel[0].text = (string) ConversationData.englishText["#taxihome02"];
					break;
				case 1:
					if(Player.DatesCompleted() > 0)
					{
						Top.ShowTutorialMessage("#tutorial41");
					}
					
					// In the confirm step, the pick is shown on button one whatever its original
					// slot.
					backgroundSprite[0].spriteName = "button_yellow";
					iconSprite[0].spriteName = "neutral";
					buttonLabel[0].text = (string) ConversationData.englishText["#taxihome03"];
					break;
				case 2:
					if(Player.DatesCompleted() > 0)
					{
						Top.ShowTutorialMessage("#tutorial42");
					}
					
					backgroundSprite[0].spriteName = "button_red";
					iconSprite[0].spriteName = "angry_2";
					buttonLabel[0].text = (string) ConversationData.englishText["#taxihome04"];
					break;
				default:
					Debug.LogError("Error with choice Number");
					break;
			}
						
			backgroundSprite[1].spriteName = "button_pink";
			iconSprite[1].spriteName = "back";
			buttonLabel[1].text = (string) ConversationData.englishText["#taxihome10"];
			NGUITools.SetActive(choiceButton[0].gameObject,true);
			NGUITools.SetActive(choiceButton[1].gameObject,true);
			NGUITools.SetActive(choiceButton[2].gameObject,false);		
			
			iconSprite[0].MakePixelPerfect();
			iconSprite[1].MakePixelPerfect();
		
			bubbleBackground.height = 280;
			bubble.NextThought((string) ConversationData.englishText["#taxihome09"]); // Are you sure check
		
			// Cleared so that a later Choice() call is the only thing that turns the check back
			// on; Beg leaves it off.
			areYouSureCheck = false; // Used to see if the button goes through the are you sure check
			
			// Re-enabled because Choice() may have greyed out buttons one or two.
			choiceButton[0].collider.enabled = true;
			choiceButton[1].collider.enabled = true;
			
			sure = true; // Just used to make it wait if the player actually wants to confirm
			sureChoice = choiceNumber;		
		}
		else
		{
			KittyMessageUI thought = KittyMessageUI.MakeDefault();
			thought.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowHUD("#kittytaxihome01", thought);
			
			NGUITools.SetActive(handPointerObject, true);
		}
	}
}
