/*
 * Drives a character-testing screen that builds one Character, displays it on bigCharacter and
 * lets buttons edit, randomize, save and load it. Start initializes the data tables, sets
 * progression unlocks and creates one Character that both testCharacter and bigCharacter.character
 * refer to. PopulateButtons copies the character's feature indices into the FeatureButton rows,
 * and GenerateCharacters copies the rows back into the character and redraws it. These two are
 * kept in step by calling one after every change. UpdateSpreadsheets starts downloads, and Update
 * polls until they finish and then reloads the tables.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start gives the FeatureButton and CharacterTestingPersonality instances a back reference to this
/// component so that their clicks can call into it.
/// </summary>
public class CharacterTesting : MonoBehaviour {

	/// <summary>
	/// Each is opened and closed within a single SaveCharacter or LoadCharacter call and is not
	/// held open between calls.
	/// </summary>
	private StreamWriter sw;
	private StreamReader sr;
	
	public CharacterTestingPersonality charTestPers;
		
	/// <summary>
	/// After Start, bigCharacter.character is this same object, so a change made through either
	/// field is seen by both.
	/// </summary>
	public Character testCharacter;
	public CharacterBody bigCharacter;
	public Bio bio;
	public UIInput saveInput;
	public UIInput bossNameInput;
	public UIPopupList loadList;
	
	public UILabel debugLabel;
	
	public CharacterData charData;
	public ProbabilityData probData;
	public ConversationData convData;
	
	public GetCharacterData getCharData;
	public GetConversationData getConvData;
	
	/// <summary>
	/// Set by UpdateSpreadsheets and cleared by Update once both downloaders report all their
	/// sheets, so LoadSpreadsheets runs once per download request.
	/// </summary>
	bool downloadData = false;
	
	public UILabel genGender;
	public UILabel genStereo;
	/// <summary>
	/// Inputs for NewCharacter: gender cycles 0..1 and stereotype 0..9, and PopulateButtons resets
	/// both to the current character's values.
	/// </summary>
	int generateGender = 0;
	int generateStereotype = 0;
	
	/// <summary>
	/// Slots are positional: PopulateButtons and GenerateCharacters must use the same slot for each
	/// feature, and they index featureButton 0 to 15 and colourButton 0 to 5.
	/// </summary>
	public FeatureButton[] featureButton;
	public FeatureButton[] colourButton;
	
	/// <summary>
	/// When on, Update replaces the character with a random one every timePerRandomize seconds.
	/// </summary>
	bool randomize = false;
	float randomizeTime = 0;
	public float timePerRandomize = 1f;
	public UILabel randomizeLabel;
	
	void Start() {
		// Runs before the character is built below, because that code reads the CharacterData
		// tables.
		convData.Initialize();
		charData.Initialize();
		probData.Initialize();
		
		// The unlock flags and conversation ids 8 to 12 are set after NewGame, so they apply on
		// top of the new game state.
		Progression.NewGame();
		Progression.personalityConversationsUnlocked = true;
		Progression.guiltyPleasuresUnlocked = true;
		Progression.badHabitsUnlocked = true;
		Progression.characterSecretsUnlocked = true;
		
		Progression.conversationsUnlocked.Add(8);
		Progression.conversationsUnlocked.Add(9);
		Progression.conversationsUnlocked.Add(10);
		Progression.conversationsUnlocked.Add(11);
		Progression.conversationsUnlocked.Add(12);
		
		bigCharacter.character = ScriptableObject.CreateInstance<Character>();
		testCharacter = ScriptableObject.CreateInstance<Character>();
		// From here on, bigCharacter.character and testCharacter are one object.
		bigCharacter.character = testCharacter;

		foreach(FeatureButton button in featureButton) {
			button.charTest = this;
		}
		foreach(FeatureButton button in colourButton) {
			button.charTest = this;
		}

		charTestPers.characterTesting = this;
		
		charTestPers.Populate();
		
		// RandomCharacter already refreshes the buttons, bio and boss name. The calls after it
		// repeat that work and then open the first bio tab.
		RandomCharacter();
		PopulateButtons();
		bio.Populate(bigCharacter.character);
		FillBossName();
		TabOne();
		
		// Fills the list with the bare file names of every .txt file in the save folder, and
		// LoadCharacter joins the chosen name back onto that folder. GetFiles throws if the folder
		// does not exist.
		loadList.items = new List<string>();
		DirectoryInfo dir = new DirectoryInfo(Application.dataPath + @"/Resources/TextFiles/SavedCharacters/");
	    FileInfo[] info = dir.GetFiles("*.txt");
	    foreach (FileInfo f in info) {
			loadList.items.Add(f.Name);
		}
	}
	
	void Update() {
		// The nonzero check stops a 0 == 0 match from counting as finished before any sheet
		// arrives. For example, with getCharData at 3 of 3 and getConvData at 2 of 2, the flag
		// clears and LoadSpreadsheets runs once.
		if(downloadData && getCharData.downloaded != 0 && getCharData.downloaded == getCharData.totalSheets && getConvData.downloaded == getConvData.totalSheets) {
			downloadData = false;
			DebugPrint("updating character data");
			LoadSpreadsheets();
		}
		
		if(randomize) {
			// With timePerRandomize at 1 and frames of about 0.016 s, the threshold is passed on
			// roughly the 63rd frame (1.008 > 1). The timer then resets to 0 and drops the excess.
			randomizeTime += Time.smoothDeltaTime;
			if(randomizeTime > timePerRandomize) {
				RandomCharacter();
				randomizeTime = 0;
			}
		}
		
		// On key release, q steps the displayed expression down and w steps it up.
		if(Input.GetKeyUp("q")) {
			bigCharacter.charAnim.ExpressionDown();
		}
		
		if(Input.GetKeyUp("w")) {
			bigCharacter.charAnim.ExpressionUp();
		}
	}
	
	/// <summary>
	/// Restarting the timer makes the first new character appear a full interval after the toggle.
	/// </summary>
	public void Randomize() {
		randomize = !randomize;
		if(randomize) {
			randomizeLabel.text = "Stop";
		} else {
			randomizeLabel.text = "Randomize";
		}
		randomizeTime = 0;
	}
	
	public void DebugPrint(string text) {
		debugLabel.text = text;
	}
	
	/// <summary>
	/// Wraps at 1 back to 0. ToString("F") shows the Gender enum name for the value, or the number
	/// itself if the value has no name.
	/// </summary>
	public void GenderUp() {
		generateGender++;
		if(generateGender > 1) {generateGender = 0;}
		genGender.text = ((Gender)generateGender).ToString("F");
	}
	
	public void GenderDown() {
		generateGender--;
		if(generateGender < 0) {generateGender = 1;}
		genGender.text = ((Gender)generateGender).ToString("F");
	}
	
	/// <summary>
	/// From 9, Up gives 0. From 0, StereotypeDown gives 9.
	/// </summary>
	public void StereotypeUp() {
		generateStereotype++;
		if(generateStereotype > 9) {generateStereotype = 0;}
		genStereo.text = ((StereoType)generateStereotype).ToString("F");
	}
	
	public void StereotypeDown() {
		generateStereotype--;
		if(generateStereotype < 0) {generateStereotype = 9;}
		genStereo.text = ((StereoType)generateStereotype).ToString("F");
	}
	
	/// <summary>
	/// Only starts the downloads. The tables are reloaded later by Update, once both downloaders
	/// report completion.
	/// </summary>
	public void UpdateSpreadsheets() {
		downloadData = true;
		DebugPrint("downloading character data");
		getCharData.UpdateSpreadsheets();
		getConvData.UpdateSpreadsheets();
	}
	
	/// <summary>
	/// After the tables reload, GenerateCharacters rebuilds the current character from the button
	/// indices, which also refreshes the buttons against the new tables.
	/// </summary>
	public void LoadSpreadsheets() {
		charData.LoadSpreadsheets();
		probData.GetProbabilities();
		convData.LoadSpreadsheets();
		GenerateCharacters();
		PopulateButtons();
		DebugPrint("character data Updated!");
	}
	
	public void NewCharacter() {
		// The last two arguments are random, in 0..2 and 0..3, because the integer Random.Range
		// excludes its upper bound.
		testCharacter.NewSpecificCharacter(generateGender, generateStereotype, UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(0, 4));
		bigCharacter.character = testCharacter;
		bigCharacter.character.ResetClientData();
		bigCharacter.GenerateCharacter();
		bigCharacter.character.ResetClientData();
		bio.Populate(testCharacter);
		
		FillBossName();
		
		PopulateButtons();
	}
	
	public void RandomCharacter() {
		testCharacter.NewRandomCharacter();
		bigCharacter.character = testCharacter;
		bigCharacter.character.ResetClientData();
		bigCharacter.GenerateCharacter();
		bigCharacter.character.ResetClientData();
		bio.Populate(testCharacter);
		
		FillBossName();
		
		PopulateButtons();
	}
	
	public void SaveCharacter() {
		// The whole character is exported as one string and written as a single line, because
		// LoadCharacter reads back only the first line. The file name is the save input's label
		// text plus .txt, and an existing file with that name is overwritten.
		string importString = testCharacter.CharacterExport();
				
		//write to file
		sw = new StreamWriter(Application.dataPath + @"/Resources/TextFiles/SavedCharacters/" + saveInput.label.text + ".txt");
		sw.WriteLine(importString);
		sw.Close();
		
		// Rebuilds the list from disk so the file just written appears in it.
		loadList.items.Clear();
		DirectoryInfo dir = new DirectoryInfo(Application.dataPath + @"/Resources/TextFiles/SavedCharacters/");
	    FileInfo[] info = dir.GetFiles("*.txt");
	    foreach (FileInfo f in info) {
			loadList.items.Add(f.Name);
		}
		
		print(saveInput.label.text + ".txt saved!");
	}
	
	/// <summary>
	/// For each slot, passes the character's index, the table by ref, the name in column 0 of that
	/// row and a fixed per-slot number. The character's index must lie inside the chosen table, or
	/// the lookup throws.
	/// </summary>
	void PopulateButtons() {
		featureButton[0].Populate(testCharacter.face, ref CharacterData.faces, CharacterData.faces[testCharacter.face][0], 3);
		featureButton[1].Populate(testCharacter.nose, ref CharacterData.noses, CharacterData.noses[testCharacter.nose][0], 5);
		featureButton[2].Populate(testCharacter.mouth, ref CharacterData.mouths, CharacterData.mouths[testCharacter.mouth][0], 6);
		featureButton[3].Populate(testCharacter.colour_skin, ref CharacterData.colour_skin, CharacterData.colour_skin[testCharacter.colour_skin][0], 2);

		featureButton[6].Populate(testCharacter.eyebrows, ref CharacterData.eyebrows, CharacterData.eyebrows[testCharacter.eyebrows][0], 7);
		featureButton[7].Populate(testCharacter.eyes, ref CharacterData.eyes, CharacterData.eyes[testCharacter.eyes][0], 1);
		featureButton[8].Populate(testCharacter.colour_eyes, ref CharacterData.colour_eyes, CharacterData.colour_eyes[testCharacter.colour_eyes][0], 0);
		
		// genderNumber 0 uses the male hair, clothing, accessory and clothes-colour tables, and
		// any other value uses the female ones. Slot 9 holds facial hair for 0 and make-up
		// otherwise.
		if(testCharacter.genderNumber == 0) {
			featureButton[4].Populate(testCharacter.hairstyle, ref CharacterData.hairstyles_male, CharacterData.hairstyles_male[testCharacter.hairstyle][0], 9);
			featureButton[5].Populate(testCharacter.colour_hair, ref CharacterData.colour_hair_male, CharacterData.colour_hair_male[testCharacter.colour_hair][0], 8);
			featureButton[9].Populate(testCharacter.facial_hair, ref CharacterData.facial_hair, CharacterData.facial_hair[testCharacter.facial_hair][0], 10);
					
			featureButton[10].Populate(testCharacter.clothing_inner, ref CharacterData.clothing_inner_male, CharacterData.clothing_inner_male[testCharacter.clothing_inner][0], 12);
			featureButton[11].Populate(testCharacter.clothing_outer, ref CharacterData.clothing_outer_male, CharacterData.clothing_outer_male[testCharacter.clothing_outer][0], 13);
			featureButton[12].Populate(testCharacter.accessories_body, ref CharacterData.accessories_body_male, CharacterData.accessories_body_male[testCharacter.accessories_body][0], 14);
			featureButton[13].Populate(testCharacter.glasses, ref CharacterData.glasses_male, CharacterData.glasses_male[testCharacter.glasses][0], 16);
			featureButton[14].Populate(testCharacter.accessories_hair, ref CharacterData.accessories_hair_male, CharacterData.accessories_hair_male[testCharacter.accessories_hair][0], 15);
			featureButton[15].Populate(testCharacter.earring, ref CharacterData.earrings_male, CharacterData.earrings_male[testCharacter.earring][0], 17);
			
			// All six colour buttons draw from the same clothes-colour table, and each holds its
			// own index.
			colourButton[0].Populate(testCharacter.colour_clothes_outer, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_clothes_outer][0], 18);
			colourButton[1].Populate(testCharacter.colour_clothes_inner, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_clothes_inner][0], 19);
			colourButton[2].Populate(testCharacter.colour_clothes_accessory, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_clothes_accessory][0], 20);
			colourButton[3].Populate(testCharacter.colour_hair_accessory, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_hair_accessory][0], 21);
			colourButton[4].Populate(testCharacter.colour_glasses, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_glasses][0], 22);
			colourButton[5].Populate(testCharacter.colour_earring, ref CharacterData.colour_clothes_male, CharacterData.colour_clothes_male[testCharacter.colour_earring][0], 23);
		} else {
			featureButton[4].Populate(testCharacter.hairstyle, ref CharacterData.hairstyles_female, CharacterData.hairstyles_female[testCharacter.hairstyle][0], 9);
			featureButton[5].Populate(testCharacter.colour_hair, ref CharacterData.colour_hair_female, CharacterData.colour_hair_female[testCharacter.colour_hair][0], 8);
			featureButton[9].Populate(testCharacter.make_up, ref CharacterData.make_up, CharacterData.make_up[testCharacter.make_up][0], 11);
			
			featureButton[10].Populate(testCharacter.clothing_inner, ref CharacterData.clothing_inner_female, CharacterData.clothing_inner_female[testCharacter.clothing_inner][0], 12);
			featureButton[11].Populate(testCharacter.clothing_outer, ref CharacterData.clothing_outer_female, CharacterData.clothing_outer_female[testCharacter.clothing_outer][0], 13);
			featureButton[12].Populate(testCharacter.accessories_body, ref CharacterData.accessories_body_female, CharacterData.accessories_body_female[testCharacter.accessories_body][0], 14);		
			featureButton[13].Populate(testCharacter.glasses, ref CharacterData.glasses_female, CharacterData.glasses_female[testCharacter.glasses][0], 16);		
			featureButton[14].Populate(testCharacter.accessories_hair, ref CharacterData.accessories_hair_female, CharacterData.accessories_hair_female[testCharacter.accessories_hair][0], 15);
			featureButton[15].Populate(testCharacter.earring, ref CharacterData.earrings_female, CharacterData.earrings_female[testCharacter.earring][0], 17);
			
			colourButton[0].Populate(testCharacter.colour_clothes_outer, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_clothes_outer][0], 18);
			colourButton[1].Populate(testCharacter.colour_clothes_inner, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_clothes_inner][0], 19);
			colourButton[2].Populate(testCharacter.colour_clothes_accessory, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_clothes_accessory][0], 20);
			colourButton[3].Populate(testCharacter.colour_hair_accessory, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_hair_accessory][0], 21);
			colourButton[4].Populate(testCharacter.colour_glasses, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_glasses][0], 22);
			colourButton[5].Populate(testCharacter.colour_earring, ref CharacterData.colour_clothes_female, CharacterData.colour_clothes_female[testCharacter.colour_earring][0], 23);
		}
		
		// Syncs the generator selections to the current character, so NewCharacter starts from
		// that character's gender and stereotype.
		generateGender = testCharacter.genderNumber;
		generateStereotype = testCharacter.stereotypeNumber;
		genGender.text = ((Gender)generateGender).ToString("F");
		genStereo.text = ((StereoType)generateStereotype).ToString("F");
		
		FillBossName();
	}
	
	/// <summary>
	/// Reverse of PopulateButtons: copies each button's chosen index back into testCharacter using
	/// the same slot layout. Slot 9 writes facial_hair when genderNumber is 0 and make_up
	/// otherwise, matching the table that PopulateButtons gave the slot.
	/// </summary>
	public void GenerateCharacters() {
		testCharacter.face = featureButton[0].feature;
		testCharacter.nose = featureButton[1].feature;
		testCharacter.mouth = featureButton[2].feature;
		testCharacter.colour_skin = featureButton[3].feature;
		
		testCharacter.hairstyle = featureButton[4].feature;
		testCharacter.colour_hair = featureButton[5].feature;
		
		testCharacter.eyebrows = featureButton[6].feature;
		testCharacter.eyes = featureButton[7].feature;
		testCharacter.colour_eyes = featureButton[8].feature;
		
		if(testCharacter.genderNumber == 0) {
			testCharacter.facial_hair = featureButton[9].feature;
		} else {
			testCharacter.make_up = featureButton[9].feature;
		}
		
		testCharacter.clothing_inner = featureButton[10].feature;
		testCharacter.clothing_outer = featureButton[11].feature;
		testCharacter.accessories_body = featureButton[12].feature;	
		testCharacter.glasses = featureButton[13].feature;		
		testCharacter.accessories_hair = featureButton[14].feature;
		testCharacter.earring = featureButton[15].feature;
		
		testCharacter.colour_clothes_outer = colourButton[0].feature;
		testCharacter.colour_clothes_inner = colourButton[1].feature;
		testCharacter.colour_clothes_accessory = colourButton[2].feature;
		testCharacter.colour_hair_accessory = colourButton[3].feature;
		testCharacter.colour_glasses = colourButton[4].feature;
		testCharacter.colour_earring = colourButton[5].feature;
		
		// bigCharacter.character is testCharacter, so the redraw uses the values just copied in.
		bigCharacter.GenerateCharacter();
		
		PopulateButtons();
	}
	
	/// <summary>
	/// Opens the file named by the load list's selected entry in the save folder and reads only its
	/// first line, which is the single line SaveCharacter writes.
	/// </summary>
	public void LoadCharacter() {
		//grab string
		sr = new StreamReader(Application.dataPath + @"/Resources/TextFiles/SavedCharacters/" + loadList.value);
		string importString = sr.ReadLine();
		sr.Close();
		
		testCharacter.CharacterImport(importString);
		
		// Here the body is regenerated and the buttons filled before ResetClientData, which runs
		// once. NewCharacter and RandomCharacter call it both before and after GenerateCharacter.
		bigCharacter.GenerateCharacter();
		PopulateButtons();
		bigCharacter.character.ResetClientData();
		bio.Populate(testCharacter);
		
		FillBossName();
		
		print(loadList.value + " loaded!");
	}
	
	/// <summary>
	/// FillBossName shows customFirstName in preference to the first and last name.
	/// </summary>
	public void SaveBossName() {
		bigCharacter.character.customFirstName = bossNameInput.value;
		print("Boss Name: " + bigCharacter.character.customFirstName);
		bossNameInput.RemoveFocus();
	}
	
	/// <summary>
	/// An empty or null customFirstName makes the field show firstName, a space and lastName. Focus
	/// is removed first, before the value is replaced.
	/// </summary>
	void FillBossName() {
		bossNameInput.RemoveFocus();
		if(String.IsNullOrEmpty(bigCharacter.character.customFirstName)) {
			bossNameInput.value = bigCharacter.character.firstName + " " + bigCharacter.character.lastName;
		} else { bossNameInput.value = bigCharacter.character.customFirstName; }
	}
	
	/// <summary>
	/// The tab helpers forward to the bio's tab control. CharacterTestingPersonality calls them
	/// after each edit so the section holding the changed field is shown.
	/// </summary>
	public void TabOne() {
		bio.bioTabs.TabOne();
	}

	public void TabTwo() {
		bio.bioTabs.TabTwo();
	}

	public void TabThree() {
		bio.bioTabs.TabThree();
	}

	public void TabFour() {
		bio.bioTabs.TabFour();
	}
}
