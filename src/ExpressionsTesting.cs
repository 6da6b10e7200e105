/*
 * Drives a facial expression and animation viewer in which two CharacterBody instances share one
 * random test character, so every control is applied to both bodies. Start fills a grid with one
 * list item per animation state of the first body, and PlayAnimation plays a chosen state on both
 * bodies. The eye, eyebrow and mouth counters cycle through fixed ranges, and each Change method
 * turns the current number into a default or a numbered sprite call plus a label. The class can
 * also re-download spreadsheet data: UpdateSpreadsheets sets a flag and starts the downloads, and
 * Update polls the character data download until it completes, then reloads the local data.
 */
using UnityEngine;

public class ExpressionsTesting : MonoBehaviour
{
	public CharacterBody[] body;
	/// <summary>
	/// One Character instance is shared by both bodies, so NewCharacter only needs to randomise it
	/// once.
	/// </summary>
	private Character testCharacter;

	public GameObject listItemPrefab;
	public UIGrid grid;

	public bool debug;
	public UILabel lastAnimLabel;
	private string lastPlayedAnimation = string.Empty;

	public GetCharacterData getCharData;
	public CharacterData charData;
	public ProbabilityData probData;
	/// <summary>
	/// Set by UpdateSpreadsheets and cleared by Update once the character sheet download is
	/// complete, so the reload happens only once per request.
	/// </summary>
	private bool downloadData;

	public ConversationData convData;
	public GetConversationData getConvData;

	public bool enableAnimation;
	public UILabel updateSpreadsheetsLabel;

	public UILabel characterName;
	public UILabel currentEyes;
	public UILabel currentEyebrows;
	public UILabel currentMouth;

	public UILabel changeExpressionLabel;
	public UILabel changeEyesLabel;
	public UILabel changeEyebrowsLabel;
	public UILabel changeMouthLabel;

	/// <summary>
	/// Counters for the manual feature pickers; eyes run 0 to 5, eyebrows 1 to 6 and mouths 1 to
	/// 12, with the lowest value meaning the default.
	/// </summary>
	public int eyeNumber;
	public int eyebrowNumber= 1;
	public int mouthNumber;

	private void Start ()
	{
		convData.Initialize();
		charData.Initialize();
		probData.Initialize();

		updateSpreadsheetsLabel.text = "Update Spreadsheets";

		testCharacter = ScriptableObject.CreateInstance<Character>();

		body[0].character = testCharacter;
		body[1].character = testCharacter;

		NewCharacter();

		// Iterating an Animation component yields its AnimationStates, so the list has one item
		// per clip on the first body.
		foreach (AnimationState stateName in body[0].charAnim.anim)
		{
			GameObject itemObj= (GameObject)Instantiate(listItemPrefab);
			itemObj.transform.parent = listItemPrefab.transform.parent;
			itemObj.transform.localScale = new Vector3(1f, 1f, 1f);
			itemObj.GetComponent<AnimListItem>().animLabel.text = stateName.name;
			itemObj.name = stateName.name;

			NGUITools.SetActive(itemObj, true);
		}

		lastPlayedAnimation = string.Empty;
		lastAnimLabel.text = lastPlayedAnimation;

		grid.Reposition();
		// Reposition lays the items out in the grid, and the grid is then moved back to its local
		// origin.
		grid.transform.localPosition = new Vector3(0f, 0f, 0f);

	}

	private void Update ()
	{
		// Refreshes the readouts every frame from the first body only; the second body is assumed
		// to match because it receives the same calls.
		currentEyebrows.text = body[0].charAnim.eyebrows.spriteName;
		currentEyes.text = body[0].charAnim.currentEyes;
		currentMouth.text = body[0].charAnim.mouth.spriteName;

		// The downloaded != 0 test keeps the reload from firing before any sheet has been counted,
		// even if totalSheets is also 0; only the character data download is checked here.
		if (downloadData && getCharData.downloaded != 0f && getCharData.downloaded == getCharData.totalSheets)
		{
			downloadData = false;

			updateSpreadsheetsLabel.text = "updating spreadsheets";

			SpreadsheetsUpdated();
		}
	}

	public void NewCharacter ()
	{
		testCharacter.NewRandomCharacter();

		body[0].GenerateCharacter();
		body[1].GenerateCharacter();

		if (enableAnimation)
		{
			// Animators are only turned on when enableAnimation is set; otherwise their state is
			// left as it is.
			body[0].charAnim.animator.enabled = true;
			body[1].charAnim.animator.enabled = true;
		}

		characterName.text = testCharacter.firstName + " " + testCharacter.lastName;

		// Default also resets the feature counters, so the pickers restart from their defaults for
		// every new character.
		Default();
	}

	public void PlayAnimation (string animName)
	{
		body[0].charAnim.anim.Play(animName);
		body[1].charAnim.anim.Play(animName);

		lastPlayedAnimation = animName;
		lastAnimLabel.text = lastPlayedAnimation;
	}

	public void PlayLastAnimation ()
	{
		// Replays the name stored by PlayAnimation on both bodies.
		body[0].charAnim.anim.Play(lastPlayedAnimation);
		body[1].charAnim.anim.Play(lastPlayedAnimation);
	}

	public void UpdateSpreadsheets()
	{
		downloadData = true;

		updateSpreadsheetsLabel.text = "updating spreadsheets";

		// Starts both downloads; Update later calls SpreadsheetsUpdated when the character data
		// has fully arrived.
		getCharData.UpdateSpreadsheets();
		getConvData.UpdateSpreadsheets();
	}

	public void SpreadsheetsUpdated ()
	{
		charData.LoadSpreadsheets();
		probData.GetProbabilities();
		convData.LoadSpreadsheets();

		updateSpreadsheetsLabel.text = "Spreadsheets Updated!";
	}

	public void Default ()
	{
		body[0].charAnim.characterAnimation.Default();
		body[1].charAnim.characterAnimation.Default();

		changeExpressionLabel.text = "Expression: default";
		changeEyesLabel.text = "Eyes: default";
		changeEyebrowsLabel.text = "Eyebrows: 01 (default)";
		changeMouthLabel.text = "Mouth: 01 (default)";

		// These values match the labels set above, so the next EyesUp gives eye 9, the next
		// EyebrowUp eyebrow 02 and the next MouthUp mouth 02.
		eyeNumber = 0;
		eyebrowNumber = 1;
		mouthNumber = 1;
	}

	public void ExpressionUp()
	{
		body[0].charAnim.ExpressionUp();
		body[1].charAnim.ExpressionUp();
		changeExpressionLabel.text = "Expression: " + body[0].charAnim.expressionName;
	}

	public void ExpressionDown ()
	{
		body[0].charAnim.ExpressionDown();
		body[1].charAnim.ExpressionDown();
		changeExpressionLabel.text = "Expression: " + body[0].charAnim.expressionName;
	}

	public void EyesUp ()
	{
		eyeNumber++;
		ChangeEyes();
	}

	public void EyesDown ()
	{
		eyeNumber--;
		ChangeEyes();
	}

	private void ChangeEyes ()
	{
		// Wraps within 0 to 5, for example EyesUp from 5 gives 6, which becomes 0 and restores the
		// default eyes.
		if (eyeNumber > 5)
		{
			eyeNumber = 0;
		}
		else if (eyeNumber < 0)
		{
			eyeNumber = 5;
		}

		// Counter value n from 1 to 5 selects eye sprite 8 + n, so 1 gives 9 and 5 gives 13.
		switch (eyeNumber)
		{
			case 0:
				body[0].charAnim.characterAnimation.EyesDefault();
				body[1].charAnim.characterAnimation.EyesDefault();
				changeEyesLabel.text = "Eyes: default";
				break;
			case 1:
				body[0].charAnim.characterAnimation.EyesChange(9);
				body[1].charAnim.characterAnimation.EyesChange(9);
				changeEyesLabel.text = "Eyes: 9";
				break;
			case 2:
				body[0].charAnim.characterAnimation.EyesChange(10);
				body[1].charAnim.characterAnimation.EyesChange(10);
				changeEyesLabel.text = "Eyes: 10";
				break;
			case 3:
				body[0].charAnim.characterAnimation.EyesChange(11);
				body[1].charAnim.characterAnimation.EyesChange(11);
				changeEyesLabel.text = "Eyes: 11";
				break;
			case 4:
				body[0].charAnim.characterAnimation.EyesChange(12);
				body[1].charAnim.characterAnimation.EyesChange(12);
				changeEyesLabel.text = "Eyes: 12";
				break;
			case 5:
				body[0].charAnim.characterAnimation.EyesChange(13);
				body[1].charAnim.characterAnimation.EyesChange(13);
				changeEyesLabel.text = "Eyes: 13";
				break;
		}
	}

	public void EyebrowUp ()
	{
		eyebrowNumber++;
		ChangeEyebrows();
	}

	public void EyebrowDown ()
	{
		eyebrowNumber--;
		ChangeEyebrows();
	}

	private void ChangeEyebrows ()
	{
		// Wraps within 1 to 6; value 1 restores the default and values 2 to 6 are passed straight
		// through as the eyebrow number.
		if (eyebrowNumber > 6)
		{
			eyebrowNumber= 1;
		}
		else if (eyebrowNumber < 1)
		{
			eyebrowNumber= 6;
		}

		switch (eyebrowNumber)
		{
			case 1:
				body[0].charAnim.characterAnimation.EyebrowsDefault();
				body[1].charAnim.characterAnimation.EyebrowsDefault();
				changeEyebrowsLabel.text = "Eyebrows: 01 (default)";
				break;
			case 2:
				body[0].charAnim.characterAnimation.EyebrowsChange(2);
				body[1].charAnim.characterAnimation.EyebrowsChange(2);
				changeEyebrowsLabel.text = "Eyebrows: 02";
				break;
			case 3:
				body[0].charAnim.characterAnimation.EyebrowsChange(3);
				body[1].charAnim.characterAnimation.EyebrowsChange(3);
				changeEyebrowsLabel.text = "Eyebrows: 03";
				break;
			case 4:
				body[0].charAnim.characterAnimation.EyebrowsChange(4);
				body[1].charAnim.characterAnimation.EyebrowsChange(4);
				changeEyebrowsLabel.text = "Eyebrows: 04";
				break;
			case 5:
				body[0].charAnim.characterAnimation.EyebrowsChange(5);
				body[1].charAnim.characterAnimation.EyebrowsChange(5);
				changeEyebrowsLabel.text = "Eyebrows: 05";
				break;
			case 6:
				body[0].charAnim.characterAnimation.EyebrowsChange(6);
				body[1].charAnim.characterAnimation.EyebrowsChange(6);
				changeEyebrowsLabel.text = "Eyebrows: 06";
				break;
		}
	}

	public void MouthUp ()
	{
		mouthNumber++;
		ChangeMouth();
	}

	public void MouthDown()
	{
		mouthNumber--;
		ChangeMouth();
	}

	private void ChangeMouth ()
	{
		// Wraps within 1 to 12, for example MouthDown from 1 gives 0, which becomes 12; value 1 is
		// the default and 2 to 12 are passed straight through.
		if (mouthNumber > 12)
		{
			mouthNumber= 1;
		}
		else if (mouthNumber < 1)
		{
			mouthNumber= 12;
		}

		switch (mouthNumber)
		{
			case 1:
				body[0].charAnim.characterAnimation.MouthDefault();
				body[1].charAnim.characterAnimation.MouthDefault();
				changeMouthLabel.text = "Mouth: 01 (default)";
				break;
			case 2:
				body[0].charAnim.characterAnimation.MouthChange(2);
				body[1].charAnim.characterAnimation.MouthChange(2);
				changeMouthLabel.text = "Mouth: 02";
				break;
			case 3:
				body[0].charAnim.characterAnimation.MouthChange(3);
				body[1].charAnim.characterAnimation.MouthChange(3);
				changeMouthLabel.text = "Mouth: 03";
				break;
			case 4:
				body[0].charAnim.characterAnimation.MouthChange(4);
				body[1].charAnim.characterAnimation.MouthChange(4);
				changeMouthLabel.text = "Mouth: 04";
				break;
			case 5:
				body[0].charAnim.characterAnimation.MouthChange(5);
				body[1].charAnim.characterAnimation.MouthChange(5);
				changeMouthLabel.text = "Mouth: 05";
				break;
			case 6:
				body[0].charAnim.characterAnimation.MouthChange(6);
				body[1].charAnim.characterAnimation.MouthChange(6);
				changeMouthLabel.text = "Mouth: 06";
				break;
			case 7:
				body[0].charAnim.characterAnimation.MouthChange(7);
				body[1].charAnim.characterAnimation.MouthChange(7);
				changeMouthLabel.text = "Mouth: 07";
				break;
			case 8:
				body[0].charAnim.characterAnimation.MouthChange(8);
				body[1].charAnim.characterAnimation.MouthChange(8);
				changeMouthLabel.text = "Mouth: 08";
				break;
			case 9:
				body[0].charAnim.characterAnimation.MouthChange(9);
				body[1].charAnim.characterAnimation.MouthChange(9);
				changeMouthLabel.text = "Mouth: 09";
				break;
			case 10:
				body[0].charAnim.characterAnimation.MouthChange(10);
				body[1].charAnim.characterAnimation.MouthChange(10);
				changeMouthLabel.text = "Mouth: 10";
				break;
			case 11:
				body[0].charAnim.characterAnimation.MouthChange(11);
				body[1].charAnim.characterAnimation.MouthChange(11);
				changeMouthLabel.text = "Mouth: 11";
				break;
			case 12:
				body[0].charAnim.characterAnimation.MouthChange(12);
				body[1].charAnim.characterAnimation.MouthChange(12);
				changeMouthLabel.text = "Mouth: 12";
				break;
		}
	}
}
