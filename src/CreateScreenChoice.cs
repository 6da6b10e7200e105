/*
 * Offers three randomly built candidate characters that share the details already entered in
 * createFlow (name, birthday, horoscope, sexuality, colour preferences), and lets the player pick
 * one. Populate gives each CharacterBody a fresh Character, Generate fills and draws them and
 * clears any selection, and SelectCharacter or the existing-character branch of Populate stores
 * the chosen instance in createFlow.playerCharacter. The next and edit buttons are shown only
 * while a candidate is selected.
 */
using UnityEngine;

public class CreateScreenChoice : MonoBehaviour 
{
	public CreateCharacterFlow createFlow;

	public CharacterBody[] characterBody;

	public UIButton[] characterButton;

	public UIButton editButton;

	public void Populate()
	{
		// Generate runs UnselectCharacters, which hides the next button again, so it stays visible
		// only when the existing-character branch below selects slot 0.
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		characterBody[0].character = ScriptableObject.CreateInstance<Character>();
		characterBody[1].character = ScriptableObject.CreateInstance<Character>();
		characterBody[2].character = ScriptableObject.CreateInstance<Character>();

		Generate();

		// Slot 0 is replaced by the saved player character only if gender and stereotype still
		// match createFlow; the import brings the saved looks, and the fields after it are
		// reapplied from the current flow, sexuality included, overwriting what Generate set.
		if(Player.createdCharacter && createFlow.playerGender == Player.character.genderNumber && createFlow.playerStereotype == Player.character.stereotypeNumber)
		{
			characterBody[0].character.CharacterImport(Player.character.CharacterExport());
			characterBody[0].character.customFirstName = createFlow.playerFirstName;
			characterBody[0].character.customLastName = createFlow.playerSurname;
			characterBody[0].character.birthdayMonth = createFlow.playerBirthdayMonth;
			characterBody[0].character.birthdayDay = createFlow.playerBirthdayDay;
			characterBody[0].character.horoscopeNumber = createFlow.horoscopeNumber;
			characterBody[0].character.eyeColourPreference = createFlow.playerLikesEyes;
			characterBody[0].character.hairColourPreference = createFlow.playerLikesHair;
			characterBody[0].character.sexualityNumber = createFlow.playerSexuality;
			characterBody[0].character.FillDetails();
			characterBody[0].GenerateCharacter();

			createFlow.playerCharacter = characterBody[0].character;
			characterButton[0].GetComponent<UISprite>().spriteName = "button_green";
			NGUITools.SetActive(characterButton[0].transform.FindChild("tick").gameObject, true);
			NGUITools.SetActive(createFlow.nextButton.gameObject, true);
			NGUITools.SetActive(editButton.gameObject, true);
		}
	}

	private void Generate()
	{
		foreach(CharacterBody cBody in characterBody)
		{
			// The integer overload of Random.Range excludes its upper bound, so the last argument
			// is 0, 1, 2 or 3.
			cBody.character.NewSpecificCharacter(createFlow.playerGender, createFlow.playerStereotype, createFlow.playerSexuality, Random.Range(0,4));
			cBody.character.customFirstName = createFlow.playerFirstName;
			cBody.character.customLastName = createFlow.playerSurname;
			cBody.character.birthdayMonth = createFlow.playerBirthdayMonth;
			cBody.character.birthdayDay = createFlow.playerBirthdayDay;
			cBody.character.horoscopeNumber = createFlow.horoscopeNumber;
			cBody.character.accessories_hair = 1;
			cBody.character.accessories_body = 1;
			cBody.character.eyeColourPreference = createFlow.playerLikesEyes;
			cBody.character.hairColourPreference = createFlow.playerLikesHair;
			cBody.character.FillDetails();
		}

		// Only the first three bodies are drawn, matching the three Character instances Populate
		// creates.
		characterBody[0].GenerateCharacter();
		characterBody[1].GenerateCharacter();
		characterBody[2].GenerateCharacter();

		UnselectCharacters();
		createFlow.GenerateCharacterSFX();
	}

	public void GenerateButton()
	{
		Generate();

		createFlow.GenerateCharacterSFX();
	}

	public void EditCharacter()
	{
		createFlow.JumpToEditCharacterScreen();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[10]);
	}

	public void UnselectCharacters()
	{
		foreach(UIButton button in characterButton)
		{
			button.gameObject.GetComponent<UISprite>().spriteName = "button_pink";
			// Each button needs a child named "tick"; if FindChild finds none it returns null and
			// the .gameObject access throws.
			NGUITools.SetActive(button.gameObject.transform.FindChild("tick").gameObject, false);
		}
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
		NGUITools.SetActive(editButton.gameObject, false);
	}

	public void SelectCharacter(GameObject go)
	{
		UnselectCharacters();

		// Button parents must be named "1", "2" and "3"; a parent named "2" gives index 1, and a
		// non-numeric name makes int.Parse throw.
		int index = int.Parse(go.transform.parent.gameObject.name)-1;

		// Character is a class, so createFlow now holds the same instance this body shows, and
		// later screens edit that instance.
		createFlow.playerCharacter = characterBody[index].character;
		go.GetComponent<UISprite>().spriteName = "button_green";
		NGUITools.SetActive(go.transform.FindChild("tick").gameObject, true);

		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		NGUITools.SetActive(editButton.gameObject, true);

		createFlow.MakeSelectionSFX();
	}
	
}
