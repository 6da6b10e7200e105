/*
 * Runs the stereotype selection screen. DefaultButtons relabels every button from "#stereo0" plus
 * its index and clears all highlights. A selection then highlights one button, stores its
 * zero-based index in stereotypeNumber and shows kitty image index plus 24. When the player
 * already has a created character, their saved stereotype is preselected and next is shown.
 */
#region Using Directives

using UnityEngine;

#endregion //Using Directives

public class CreateScreenStereotype : MonoBehaviour
{
	public CreateCharacterFlow createFlow;
	public UIButton[] stereotypeButtons;

	public int stereotypeNumber;
	
	public void Populate()
	{
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
		// DefaultButtons hides next, so next only reappears after a preselect or a selection.
		DefaultButtons();
		
		//If in creator, highlight the selected sterotype.
		//If just created the character, highlight nothing
		if(Player.createdCharacter)
		{
			int number = Player.character.stereotypeNumber;
            // The saved stereotypeNumber is used directly as an index, so it must be less than
            // stereotypeButtons.Length.
            stereotypeButtons[number].GetComponent<UISprite>().spriteName = "button_green";
            NGUITools.SetActive(stereotypeButtons[number].transform.FindChild("tick").gameObject, true);
			stereotypeNumber = number;
			createFlow.ShowKitty(number + 24);
			NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		}
	}

    public void SelectStereotype(GameObject go)
	{
		DefaultButtons();
		
		//Find button number
        int number = int.Parse(go.name.Replace("Button ", string.Empty)) - 1;
		
        go.GetComponent<UISprite>().spriteName = "button_green";
        NGUITools.SetActive(go.transform.FindChild("tick").gameObject, true);
		
		stereotypeNumber = number;
		createFlow.ShowKitty(number + 24);
		
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		createFlow.MakeSelectionSFX();
	}
    
	public void DefaultButtons()
	{
		int i = 0;
		foreach(UIButton button in stereotypeButtons)
		{
            button.gameObject.GetComponent<UISprite>().spriteName = "button_pink";
            // The key is "#stereo0" followed by the index: i = 0 gives "#stereo00" and i = 10
            // gives "#stereo010".
            button.transform.FindChild("Label").GetComponent<UILabel>().text = (string)ConversationData.englishText["#stereo0" + i];
            NGUITools.SetActive(button.transform.FindChild("tick").gameObject, false);
			i++;
		}
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
	}
}
