/*
 * Builds a waiter character and controls how it appears on screen. The three New methods each put
 * a fresh Character on the CharacterBody and then call GenerateWaiter. Two of them first adjust
 * its looks for the current Top.dateVenue. GenerateWaiter sets charAnim, which Exit uses, so one
 * of the New methods must run before Exit. Enter, Exit, ExitDown, EnterUp and Hide show or hide
 * the waiter, and the arm-pose methods swap sprite names on both uniforms.
 */
using System;
using UnityEngine;

public class MakeWaiter : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	public CharAnim charAnim;
	public CharacterBody characterBody;
	public SpeechBubble bubble;

	public Animation anim;

	public GameObject maleUniform;
	public GameObject femaleUniform;

	public UISprite bodyMale;
	public UISprite bodyFemale;

	public UISprite neckMale;
	public UISprite neckFemale;

	public UISprite leftArmMale;
	public UISprite leftArmFemale;

	public UISprite rightArmMale;
	public UISprite rightArmFemale;

	public void NewWaiter()
	{
		characterBody.character = ScriptableObject.CreateInstance<Character> ();
		characterBody.character.NewRandomCharacter ();
		VenueSpecificWaiter (Top.dateVenue);
		GenerateWaiter ();
	}

	public void NewWaiterOfGender(Gender gender)
	{
		characterBody.character = ScriptableObject.CreateInstance<Character> ();
		characterBody.character.NewGenderCharacter (gender);
		VenueSpecificWaiter (Top.dateVenue);
		GenerateWaiter ();
	}

	public void NewWaiterBasedOn(Character character)
	{
		// Instantiate clones the template, so the later naming, detail filling and re-randomising
		// change the copy and not the passed-in character. Venue adjustments are not applied on
		// this path.
		characterBody.character = (Character)Instantiate(character);
		characterBody.character.MakeName ();
		characterBody.character.FillDetails ();
		// Each call re-randomises one numbered asset category, so only these eight categories
		// differ from the template.
		CharacterAssets.RandomiseCharacterAssets(0, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(1, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(5, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(6, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(7, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(9, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(10, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(11, characterBody.character);
		GenerateWaiter ();
	}

	public void GenerateWaiter()
	{
		// GenerateCharacter must come first, since charAnim and skin are read from the body
		// straight after it.
		characterBody.GenerateCharacter ();
		charAnim = characterBody.charAnim;
		// The body is stripped down to the head here, and the active uniform object below provides
		// the rest of the figure.
		characterBody.Naked ();
		characterBody.HeadOnly ();

		// Both necks take the first skin colour so the neck matches the face whichever uniform is
		// shown.
		neckMale.color = characterBody.skin[0].color;
		neckFemale.color = characterBody.skin[0].color;

		// Only genderNumber 0 gets the male uniform, and any other value falls to the female one.
		if (characterBody.character.genderNumber == 0) { // MALE
			NGUITools.SetActive (maleUniform, true);
			NGUITools.SetActive (femaleUniform, false);
		}
		else { // FEMALE
			NGUITools.SetActive (maleUniform, false);
			NGUITools.SetActive (femaleUniform, true);
		}
	}

	public void Enter()
	{
		bubble.Hide ();
		NGUITools.SetActive (gameObject, true);
		// Stopping first clears any running clip, such as an unfinished exit, before the enter
		// clip plays.
		anim.Stop ();
		anim.Play ("enter");
		restaurantFlow.PlayWaiterEnterSoundEffect();
	}

	public void Exit()
	{
		bubble.Hide ();
		charAnim.LookForwards ();
		// Arms go back to neutral so nothing is held during the exit clip.
		Neutral ();
		anim.Stop ();
		anim.Play ("exit");
	}

	/// <summary>
	/// Unlike Exit, this hides the waiter at once, with no animation and no change of position.
	/// </summary>
	public void ExitDown()
	{
		bubble.Hide ();
		NGUITools.SetActive (gameObject, false);
	}

	public void EnterUp()
	{
		bubble.Hide ();
		NGUITools.SetActive (gameObject, true);
	}

	public void Hide()
	{
		bubble.Hide ();
		// The position is reset before deactivating, so a later Enter or EnterUp starts from local
		// (-850, 0, 0).
		transform.localPosition = new Vector3 (-850, 0, 0);
		NGUITools.SetActive (gameObject, false);
	}

	public void Note()
	{
		// Every pose sets the sprites of both uniforms, so it shows correctly whichever uniform is
		// active.
		leftArmMale.spriteName = "left_arm_note";
		rightArmMale.spriteName = "right_arm_pen";

		leftArmFemale.spriteName = "left_arm_note";
		rightArmFemale.spriteName = "right_arm_pen";
	}

	public void Bill()
	{
		leftArmMale.spriteName = "left_arm_bill";
		rightArmMale.spriteName = "right_arm_neutral";

		leftArmFemale.spriteName = "left_arm_bill";
		rightArmFemale.spriteName = "right_arm_neutral";
	}

	public void Cloche()
	{
		leftArmMale.spriteName = "left_arm_cloche";
		rightArmMale.spriteName = "right_arm_neutral";

		leftArmFemale.spriteName = "left_arm_cloche";
		rightArmFemale.spriteName = "right_arm_neutral";
	}

	public void Neutral()
	{
		leftArmMale.spriteName = "left_arm_neutral";
		rightArmMale.spriteName = "right_arm_neutral";

		leftArmFemale.spriteName = "left_arm_neutral";
		rightArmFemale.spriteName = "right_arm_neutral";
	}

	private void VenueSpecificWaiter(int restaurantNumber)
	{
		int[] male_eyewear;
		// Shuffling these two-entry arrays and reading index 0 picks one of the two values at
		// random, for example 3 or 5 for a male. Only cases 5 and 10 use the result.
		int[] male_eyewear_temp = new int[2] { 3, 5 };

		int[] female_eyewear_temp = new int[2] { 11, 13 };

		ToolBox.ShuffleThisArray (ref male_eyewear_temp);
		ToolBox.ShuffleThisArray (ref female_eyewear_temp);

		switch (restaurantNumber) {
		// Venues 1 to 3 keep the random appearance unchanged.
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			// Unity's integer Random.Range excludes its upper bound, so Range(4, 6) gives 4 or 5.
			characterBody.character.colour_skin = UnityEngine.Random.Range (4, 6);
			characterBody.character.colour_hair = UnityEngine.Random.Range (1, 4);
			characterBody.character.make_up = UnityEngine.Random.Range (2, CharacterData.make_up.Length);

			characterBody.character.colour_eyes = UnityEngine.Random.Range (1, 4);
			break;
		case 5:
			// Despite its name, this array only feeds colour_skin, giving 1, 3 or 4 with equal
			// chance.
			male_eyewear = new int[3] { 1, 3, 4 };
			ToolBox.ShuffleThisArray (ref male_eyewear);

			characterBody.character.colour_skin = male_eyewear [0];
			characterBody.character.colour_hair = UnityEngine.Random.Range (1, 3);
			characterBody.character.facial_hair = 1;
			characterBody.character.make_up = 1;

			characterBody.character.colour_eyes = 1;
			if (characterBody.character.genderNumber == 0) { // MALE
				// The eyes value comes from the gender-specific shuffled pair built above.
				characterBody.character.eyes = male_eyewear_temp [0];
			} else {
				characterBody.character.eyes = female_eyewear_temp [0];
			}
			break;
		case 6:
			characterBody.character.colour_skin = UnityEngine.Random.Range (5, 7);
			characterBody.character.colour_hair = UnityEngine.Random.Range (1, 3);

			characterBody.character.colour_eyes = 1;
			break;
		case 7:
			characterBody.character.colour_skin = UnityEngine.Random.Range (4, 6);
			characterBody.character.colour_hair = UnityEngine.Random.Range (1, 4);

			characterBody.character.colour_eyes = UnityEngine.Random.Range (1, 3);
			break;
		case 8:
			characterBody.character.colour_skin = UnityEngine.Random.Range (4, 6);
			characterBody.character.colour_hair = UnityEngine.Random.Range (1, 3);
			characterBody.character.facial_hair = UnityEngine.Random.Range (2, 11);
			characterBody.character.make_up = 1;

			characterBody.character.colour_eyes = UnityEngine.Random.Range (1, 3);
			break;
		case 9:
			characterBody.character.colour_skin = UnityEngine.Random.Range (1, 3);
			characterBody.character.colour_hair = UnityEngine.Random.Range (2, 5);
			break;
		case 10:
			// Same as venue 5, but skin is drawn from only 1 or 3.
			male_eyewear = new int[2] { 1, 3 };
			ToolBox.ShuffleThisArray (ref male_eyewear);

			characterBody.character.colour_skin = male_eyewear [0];
			characterBody.character.colour_hair = UnityEngine.Random.Range (1, 3);
			characterBody.character.facial_hair = 1;
			characterBody.character.make_up = 1;

			characterBody.character.colour_eyes = 1;
			if (characterBody.character.genderNumber == 0) { // MALE
				characterBody.character.eyes = male_eyewear_temp [0];
			} else {
				characterBody.character.eyes = female_eyewear_temp [0];
			}
			break;
		case 11:
			characterBody.character.colour_skin = UnityEngine.Random.Range (4, 6);
			characterBody.character.colour_hair = UnityEngine.Random.Range (1, 4);
			// Both ranges start at 2 and run to the last index of their data arrays, so the values
			// set elsewhere (facial_hair and make_up of 1) are never picked here.
			characterBody.character.facial_hair = UnityEngine.Random.Range (2, CharacterData.facial_hair.Length);
			characterBody.character.make_up = UnityEngine.Random.Range (2, CharacterData.make_up.Length);
			break;
		case 12:
			characterBody.character.colour_skin = UnityEngine.Random.Range (1, 3);
			characterBody.character.colour_hair = UnityEngine.Random.Range (3, 5);
			characterBody.character.make_up = 1;
			characterBody.character.colour_eyes = UnityEngine.Random.Range (3, 6);
			break;
		default:
			// An unknown venue only logs an error, and the randomly generated appearance is kept.
			Debug.LogError ("Wrong Venue Number");
			break;
		}
	}

}
