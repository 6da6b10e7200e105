/*
 * Drives a test scene that builds two characters side by side and scores them against each other.
 * Each side has one Character that is regenerated in place, either fully at random or from the
 * gender and stereotype picked with the arrow handlers. Every regeneration ends in DoMatch, which
 * shares the pair through Top, fills both bios, runs the CharacterMatcher and passes the results
 * to a DebugLetterScoring panel if one exists. The arrow handlers change only the stored numbers
 * and labels, not the characters.
 */
using UnityEngine;

public class MatchTesting : MonoBehaviour {

	public Character testCharacter;
	public Character testCharacter2;

	public CharacterBody leftCharacter;
	public CharacterBody rightCharacter;

	public Bio bioLeft;
	public Bio bioRight;

	public CharacterMatch charMatch;

	public ScoringTags leftScoring;
	public ScoringTags rightScoring;

	public ScoringPreferences leftPrefs;
	public ScoringPreferences rightPrefs;

	public GameObject leftGenerator;
	public GameObject rightGenerator;

	public GameObject leftStats;
	public GameObject rightStats;
	public GameObject centerStats;

	/// <summary>
	/// Selections for the next NewCharacter call. Gender cycles through 0 and 1 and stereotype
	/// through 0 to 9. Random generation overwrites them with the new character's values.
	/// </summary>
	private int leftGender;
	private int leftStereotype;
	private int rightGender;
	private int rightStereotype;

	public UILabel leftGenderText;
	public UILabel leftStereotypeText;
	public UILabel rightGenderText;
	public UILabel rightStereotypeText;
	// Use this for initialization
	void Start () {

		testCharacter = ScriptableObject.CreateInstance<Character>();
		testCharacter2 = ScriptableObject.CreateInstance<Character>();
		
		testCharacter.NewRandomCharacter();
		testCharacter2.NewRandomCharacter();
		
		testCharacter.ResetClientData();
		testCharacter2.ResetClientData();

		// The four unlock flags on the shared Progression state are switched on before the first
		// match is scored.
		Progression.badHabitsUnlocked = true;
		Progression.guiltyPleasuresUnlocked = true;
		Progression.personalityConversationsUnlocked = true;
		Progression.characterSecretsUnlocked = true;

		NGUITools.SetActive(leftStats, false);
		NGUITools.SetActive(rightStats, false);
		NGUITools.SetActive(centerStats, false);

		TwoRandomCharacters();
		TabOne();
	}

	public void RandomCharacterLeft()
	{
		testCharacter.NewRandomCharacter();
		testCharacter.ResetClientData();
		leftCharacter.character = testCharacter;
		leftCharacter.GenerateCharacter();

		// Copying the generated values back makes the arrow selectors start from the character now
		// shown.
		leftGender = testCharacter.genderNumber;
		leftStereotype = testCharacter.stereotypeNumber;

		DoMatch();
	}

	public void RandomCharacterRight()
	{
		testCharacter2.NewRandomCharacter();
		
		testCharacter2.ResetClientData();
		rightCharacter.character = testCharacter2;
		rightCharacter.GenerateCharacter();

		rightGender = testCharacter2.genderNumber;
		rightStereotype = testCharacter2.stereotypeNumber;

		DoMatch();
	}

	public void TwoRandomCharacters()
	{
		// Each side call already runs DoMatch, so the match is scored after the left change, after
		// the right change, and once more here.
		RandomCharacterLeft();
		RandomCharacterRight();

		DoMatch();
	}

	public void HideLeftGenerator()
	{
		NGUITools.SetActive(leftGenerator, !NGUITools.GetActive(leftGenerator));
	}

	public void HideRightGenerator()
	{
		NGUITools.SetActive(rightGenerator, !NGUITools.GetActive(rightGenerator));
	}

	public void HideStats()
	{
		NGUITools.SetActive(leftStats, !NGUITools.GetActive(leftStats));
		NGUITools.SetActive(rightStats, !NGUITools.GetActive(rightStats));
		NGUITools.SetActive(centerStats, !NGUITools.GetActive(centerStats));
	}

	public void NewCharacterLeft()
	{
		// Gender and stereotype come from the selectors. The other two arguments are random ints
		// from 0 to 2 and 0 to 3, because Unity's integer Random.Range excludes its upper bound.
		testCharacter.NewSpecificCharacter(leftGender,leftStereotype, Random.Range(0,3), Random.Range(0,4));
		testCharacter.ResetClientData();
		leftCharacter.character = testCharacter;
		leftCharacter.GenerateCharacter();

		leftGender = testCharacter.genderNumber;
		leftStereotype = testCharacter.stereotypeNumber;

		DoMatch();
	}

	public void NewCharacterRight()
	{
		testCharacter2.NewSpecificCharacter(rightGender,rightStereotype, Random.Range(0,3), Random.Range(0,4));
		testCharacter2.ResetClientData();
		rightCharacter.character = testCharacter2;
		rightCharacter.GenerateCharacter();

		rightGender = testCharacter2.genderNumber;
		rightStereotype = testCharacter2.stereotypeNumber;

		DoMatch();
	}
	

	public void LeftGenderUp()
	{
		leftGender ++;
		// Wraps around, so Up from 1 gives 0 and Down from 0 gives 1.
		if(leftGender > 1)
		{
			leftGender = 0;
		}

		leftGenderText.text = ((Gender)leftGender).ToString("F");
	}

	public void LeftGenderDown()
	{
		leftGender --;
		if(leftGender < 0)
		{
			leftGender = 1;
		}
		
		leftGenderText.text = ((Gender)leftGender).ToString("F");
	}

	public void LeftStereotypeUp()
	{
		leftStereotype ++;
		// Example: Up from 9 gives 10, which wraps to 0, while Down from 0 wraps to 9.
		if(leftStereotype > 9)
		{
			leftStereotype = 0;
		}

		leftStereotypeText.text = ((StereoType)leftStereotype).ToString("F");
	}

	public void LeftStereotypeDown()
	{
		leftStereotype --;
		if(leftStereotype < 0 )
		{
			leftStereotype = 9;
		}

		leftStereotypeText.text = ((StereoType)leftStereotype).ToString("F");
	}

	public void RightGenderUp()
	{
		rightGender ++;
		if(rightGender > 1)
		{
			rightGender = 0;
		}

		rightGenderText.text = ((Gender)rightGender).ToString("F");
	}
	
	public void RightGenderDown()
	{
		rightGender --;
		if(rightGender < 0)
		{
			rightGender = 1;
		}
		
		rightGenderText.text = ((Gender)rightGender).ToString("F");
	}
	
	public void RightStereotypeUp()
	{
		rightStereotype ++;
		if(rightStereotype > 9)
		{
			rightStereotype = 0;
		}
		
		rightStereotypeText.text = ((StereoType)rightStereotype).ToString("F");
	}
	
	public void RightStereotypeDown()
	{
		rightStereotype --;
		if(rightStereotype < 0 )
		{
			rightStereotype = 9;
		}
		
		rightStereotypeText.text = ((StereoType)rightStereotype).ToString("F");
	}


	void DoMatch()
	{
		// Top holds the pair in static fields, which are set before the bios are filled.
		Top.client = testCharacter;
		Top.candidate = testCharacter2;

		bioLeft.Populate(testCharacter);
		bioRight.Populate(testCharacter2);

		bioLeft.ComparePersonality();
		bioRight.ComparePersonality();
		
		// Preferences are compared in both directions, with each bio passing its own character
		// first.
		bioLeft.ComparePreferences(testCharacter,testCharacter2);
		bioRight.ComparePreferences(testCharacter2, testCharacter);

		// A new couple record is built on every call, with fixed start and letter times and no
		// lies told, so repeated runs stay comparable.
		MatchedCoupleInformation coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		coupleInfo.client = testCharacter;
		coupleInfo.candidate = testCharacter2;
		coupleInfo.coupleStartDateTime = new System.DateTime(2014,2,10,11,0,0);
		coupleInfo.letterSendDateTime = new System.DateTime(2014,2,10,14,0,0);
		coupleInfo.liesTold = 0;
		
		CharacterMatcher cm = new CharacterMatcher();
		cm.MatchCharacters(testCharacter, testCharacter2);
		coupleInfo.PopulateFromMatcher(cm);
		
		// The status is updated only after the matcher results have been copied in.
		coupleInfo.UpdateRelationshipStatus();

		// The debug panel is optional. Without one in the scene, the results are computed but not
		// shown.
		DebugLetterScoring debugLetScore = (DebugLetterScoring)GameObject.FindObjectOfType(typeof(DebugLetterScoring));

		if(debugLetScore != null)
		{
			debugLetScore.UpdateUI(cm, coupleInfo);
		}

	}

	public void TabOne()
	{
		// Both bios always switch to the same tab.
		bioLeft.bioTabs.TabOne();
		bioRight.bioTabs.TabOne();
	}

	public void TabTwo()
	{
		bioLeft.bioTabs.TabTwo();
		bioRight.bioTabs.TabTwo();
	}

	public void TabThree()
	{
		bioLeft.bioTabs.TabThree();
		bioRight.bioTabs.TabThree();
	}

	public void TabFour()
	{
		bioLeft.bioTabs.TabFour();
		bioRight.bioTabs.TabFour();
	}


}
