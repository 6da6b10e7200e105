/*
 * Sets up the intro screen for the personality questions. It shows back and next, and shows skip
 * only when Player.createdCharacter is set. Skip goes straight to the are-you-sure screen through
 * createFlow.
 */
#region Using Directives

using UnityEngine;

#endregion //Using Directives

public class CreateScreenPersonalityStart : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public UIButton skipButton;
	
	public void Populate()
    {
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
 		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		if(Player.createdCharacter)
		{
			//skip button produces information the screen transitions don't
			NGUITools.SetActive(skipButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(skipButton.gameObject, false);
		}
	}
	
	public void Skip()
	{
		createFlow.JumpToAreYouSureScreen();
	}
}
