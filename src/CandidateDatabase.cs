/*
 * Scores, sorts and pages the shared Top.databaseList of candidate characters shown to the current
 * client. Populate gives each character a candidateListScore and then sorts by it. The four sort
 * actions re-sort the list in place, flip their own direction state, and reset the other sort
 * controls' visuals and state to defaults. FillButtons copies a six-entry slice of the list, as
 * currently ordered, into databaseButtons, so what the buttons show follows whichever sort ran
 * last. The sort state lives in azSortOrder, genderSortOrder and sexualitySortOrder.
 */
using System;
using UnityEngine;

public class CandidateDatabase : MonoBehaviour
{
	/// <summary>
	/// Sorting by score also resets every other sort control and plays an attribute sound, so
	/// opening the panel plays that sound plus the databaseEnter clip.
	/// </summary>
	public void Show()
	{
		NGUITools.SetActive(this.gameObject, true);
		this.SortScore();
		this.databaseAnim.Play();
		this.hotSeatScreen.audioSource.PlayOneShot(this.hotSeatScreen.databaseEnter);
	}

	public void Hide()
	{
		NGUITools.SetActive(this.gameObject, false);
	}

	/// <summary>
	/// ScoreDatabase must run before SortScore, or CompareScore would order characters by stale
	/// candidateListScore values from an earlier client.
	/// </summary>
	public void Populate()
	{
		NGUITools.SetActive(this.handPointerObject, false);
		this.ScoreDatabase();
		this.databaseTabs.HideEmptyTabs();
		this.SortScore();
	}

	/// <summary>
	/// Page N starts at list index (N - 1) * 6, for pages 1 to 8. For example, page 3 gives
	/// listNumber 12, so the buttons show indices 12 to 17. Any other page logs an error and reuses
	/// the previous listNumber.
	/// </summary>
	public void FillButtons(int pageNumber)
	{
		switch (pageNumber)
		{
		case 1:
			this.listNumber = 0;
			break;
		case 2:
			this.listNumber = 6;
			break;
		case 3:
			this.listNumber = 12;
			break;
		case 4:
			this.listNumber = 18;
			break;
		case 5:
			this.listNumber = 24;
			break;
		case 6:
			this.listNumber = 30;
			break;
		case 7:
			this.listNumber = 36;
			break;
		case 8:
			this.listNumber = 42;
			break;
		default:
			Debug.LogError("error with page number");
			break;
		}
		// Slots past Progression.databaseSize are hidden. For example, with a size of 40, page 7
		// shows indices 36 to 39 and hides the last two buttons.
		for (int i = 0; i < 6; i++)
		{
			if (this.listNumber + i < Progression.databaseSize)
			{
				this.databaseButtons[i].Populate(Top.databaseList[this.listNumber + i], this.listNumber + i);
				NGUITools.SetActive(this.databaseButtons[i].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(this.databaseButtons[i].gameObject, false);
			}
		}
		// Before any date is completed, the pointer goes 70 units below the first visible button
		// whose "first last" name equals the client's clientDatabaseMatchingCharacter. It is
		// hidden when no button on this page matches.
		if (Player.DatesCompleted() == 0)
		{
			DatabaseButton databaseButton = null;
			for (int j = 0; j < this.databaseButtons.Length; j++)
			{
				if (this.databaseButtons[j].gameObject.activeSelf)
				{
					string text = string.Format("{0} {1}", this.databaseButtons[j].character.firstName, this.databaseButtons[j].character.lastName);
					if (text == Top.client.clientDatabaseMatchingCharacter)
					{
						databaseButton = this.databaseButtons[j];
						break;
					}
				}
			}
			if (databaseButton != null)
			{
				NGUITools.SetActive(this.handPointerObject, true);
				this.handPointerObject.transform.localPosition = new Vector3(this.handPointerObject.transform.localPosition.x, databaseButton.transform.localPosition.y - 70f, 0f);
			}
			else
			{
				NGUITools.SetActive(this.handPointerObject, false);
			}
		}
	}

	/// <summary>
	/// Calls ResetCandidateData on every character in the shared list.
	/// </summary>
	public void ResetForNewClient()
	{
		foreach (Character character in Top.databaseList)
		{
			character.ResetCandidateData();
		}
	}

	/// <summary>
	/// A lower score sorts earlier under CompareScore. The order of checks matters. A bad date
	/// always scores 5, even under kitty powers. Kitty powers skip the gender test. A preference
	/// mismatch in either direction scores 6 and is marked unsuitable. Otherwise the score is 4
	/// minus hearts, so 3 hearts give 1.
	/// </summary>
	private void ScoreDatabase()
	{
		foreach (Character character in Top.databaseList)
		{
			if (character.candidateBadDate)
			{
				character.candidateListScore = 5;
			}
			else if (Top.client.IsKittyPowers())
			{
				character.candidateListScore = 4 - character.candidateHearts;
				character.candidateSuitableMatch = true;
			}
			else if ((Top.client.likesText == "Men" && character.genderText == "Female") || (Top.client.likesText == "Women" && character.genderText == "Male") || (character.likesText == "Men" && Top.client.genderText == "Female") || (character.likesText == "Women" && Top.client.genderText == "Male"))
			{
				character.candidateListScore = 6;
				character.candidateSuitableMatch = false;
			}
			else
			{
				character.candidateListScore = 4 - character.candidateHearts;
				character.candidateSuitableMatch = true;
			}
		}
	}

	/// <summary>
	/// Turns every sort background pink, then the chosen one green. The callers use 0 for score, 1
	/// for A-Z, 2 for gender and 3 for sexuality.
	/// </summary>
	private void ColourButtonBackgrounds(int backgroundGreen)
	{
		foreach (UISprite uisprite in this.sortButtonBackground)
		{
			uisprite.spriteName = "button_pink";
		}
		this.sortButtonBackground[backgroundGreen].spriteName = "button_green";
	}

	/// <summary>
	/// Resets the A-Z flag to false with both arrows shown, the gender flag to false, and sexuality
	/// to 2, the "both" state.
	/// </summary>
	public void SortScore()
	{
		Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareScore));
		this.databaseTabs.TabOne();
		this.azSortOrder = false;
		NGUITools.SetActive(this.azButtonArrows[0].gameObject, true);
		NGUITools.SetActive(this.azButtonArrows[1].gameObject, true);
		this.genderSortOrder = false;
		this.genderButtonSprite.spriteName = "both_gender";
		this.sexualitySortOrder = 2;
		this.sexualityButtonSprite.spriteName = "both_gender";
		this.ColourButtonBackgrounds(0);
		this.hotSeatScreen.audioSource.PlayOneShot(this.hotSeatScreen.attrubuteAudio[this.hotSeatScreen.ChooseSFX()]);
	}

	/// <summary>
	/// The flag starts false, so the first press after a reset sorts A to Z and hides arrow 0. The
	/// next press sorts Z to A.
	/// </summary>
	public void SortAZ()
	{
		this.azSortOrder = !this.azSortOrder;
		if (this.azSortOrder)
		{
			Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareAZ));
			NGUITools.SetActive(this.azButtonArrows[0].gameObject, false);
			NGUITools.SetActive(this.azButtonArrows[1].gameObject, true);
		}
		else
		{
			Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareZA));
			NGUITools.SetActive(this.azButtonArrows[0].gameObject, true);
			NGUITools.SetActive(this.azButtonArrows[1].gameObject, false);
		}
		this.databaseTabs.TabOne();
		this.genderSortOrder = false;
		this.genderButtonSprite.spriteName = "both_gender";
		this.sexualitySortOrder = 2;
		this.sexualityButtonSprite.spriteName = "both_gender";
		this.ColourButtonBackgrounds(1);
		this.hotSeatScreen.audioSource.PlayOneShot(this.hotSeatScreen.attrubuteAudio[this.hotSeatScreen.ChooseSFX()]);
	}

	/// <summary>
	/// The first press after a reset turns the flag true, so it sorts female first. Later presses
	/// alternate between female first and male first.
	/// </summary>
	public void SortGender()
	{
		this.genderSortOrder = !this.genderSortOrder;
		if (this.genderSortOrder)
		{
			Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareGenderFemale));
			this.genderButtonSprite.spriteName = "female";
		}
		else
		{
			Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareGenderMale));
			this.genderButtonSprite.spriteName = "male";
		}
		this.databaseTabs.TabOne();
		this.azSortOrder = false;
		NGUITools.SetActive(this.azButtonArrows[0].gameObject, true);
		NGUITools.SetActive(this.azButtonArrows[1].gameObject, true);
		this.sexualitySortOrder = 2;
		this.sexualityButtonSprite.spriteName = "both_gender";
		this.ColourButtonBackgrounds(2);
		this.hotSeatScreen.audioSource.PlayOneShot(this.hotSeatScreen.attrubuteAudio[this.hotSeatScreen.ChooseSFX()]);
	}

	/// <summary>
	/// Cycles 2 to 0 to 1 and back to 2. Because it starts at 2, the first press sorts characters
	/// who like women to the front.
	/// </summary>
	public void SortSexuality()
	{
		this.sexualitySortOrder++;
		if (this.sexualitySortOrder > 2)
		{
			this.sexualitySortOrder = 0;
		}
		switch (this.sexualitySortOrder)
		{
		case 0:
			Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareLikesWomen));
			this.sexualityButtonSprite.spriteName = "female";
			break;
		case 1:
			Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareLikesMen));
			this.sexualityButtonSprite.spriteName = "male";
			break;
		case 2:
			Top.databaseList.Sort(new Comparison<Character>(CandidateDatabase.CompareLikesBoth));
			this.sexualityButtonSprite.spriteName = "both_gender";
			break;
		default:
			Debug.LogError("error with sexuality sort order");
			break;
		}
		this.databaseTabs.TabOne();
		this.azSortOrder = false;
		NGUITools.SetActive(this.azButtonArrows[0].gameObject, true);
		NGUITools.SetActive(this.azButtonArrows[1].gameObject, true);
		this.genderSortOrder = false;
		this.genderButtonSprite.spriteName = "both_gender";
		this.ColourButtonBackgrounds(3);
		this.hotSeatScreen.audioSource.PlayOneShot(this.hotSeatScreen.attrubuteAudio[this.hotSeatScreen.ChooseSFX()]);
	}

	/// <summary>
	/// Sorts by ascending score, so scores run 1, then 5 for bad dates, then 6 for mismatches. Ties
	/// are ordered by the "first last" name string.
	/// </summary>
	public static int CompareScore(Character char1, Character char2)
	{
		if (char1.candidateListScore > char2.candidateListScore)
		{
			return 1;
		}
		if (char2.candidateListScore > char1.candidateListScore)
		{
			return -1;
		}
		return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
	}

	public static int CompareAZ(Character char1, Character char2)
	{
		return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
	}

	/// <summary>
	/// Swapping the arguments to string.Compare reverses the A-Z order.
	/// </summary>
	public static int CompareZA(Character char1, Character char2)
	{
		return string.Compare(char2.firstName + " " + char2.lastName, char1.firstName + " " + char1.lastName);
	}

	/// <summary>
	/// Characters with genderNumber 1 sort first, by name. The rest follow after them, also
	/// ordered by name.
	/// </summary>
	public static int CompareGenderFemale(Character char1, Character char2)
	{
		if (char1.genderNumber == 1 && char2.genderNumber == 1)
		{
			return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
		}
		if (char1.genderNumber == 1 && char2.genderNumber != 1)
		{
			return -1;
		}
		if (char1.genderNumber != 1 && char2.genderNumber == 1)
		{
			return 1;
		}
		return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
	}

	/// <summary>
	/// Characters with genderNumber 0 come first, by name, and the rest follow by name.
	/// </summary>
	public static int CompareGenderMale(Character char1, Character char2)
	{
		if (char1.genderNumber == 0 && char2.genderNumber == 0)
		{
			return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
		}
		if (char1.genderNumber == 0 && char2.genderNumber != 0)
		{
			return -1;
		}
		if (char1.genderNumber != 0 && char2.genderNumber == 0)
		{
			return 1;
		}
		return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
	}

	/// <summary>
	/// Same pattern as the gender comparers, keyed on likesNumber: 0 here, 1 for women, 2 for both.
	/// Non-matching pairs are ordered by name.
	/// </summary>
	public static int CompareLikesMen(Character char1, Character char2)
	{
		if (char1.likesNumber == 0 && char2.likesNumber == 0)
		{
			return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
		}
		if (char1.likesNumber == 0 && char2.likesNumber != 0)
		{
			return -1;
		}
		if (char1.likesNumber != 0 && char2.likesNumber == 0)
		{
			return 1;
		}
		return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
	}

	public static int CompareLikesWomen(Character char1, Character char2)
	{
		if (char1.likesNumber == 1 && char2.likesNumber == 1)
		{
			return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
		}
		if (char1.likesNumber == 1 && char2.likesNumber != 1)
		{
			return -1;
		}
		if (char1.likesNumber != 1 && char2.likesNumber == 1)
		{
			return 1;
		}
		return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
	}

	public static int CompareLikesBoth(Character char1, Character char2)
	{
		if (char1.likesNumber == 2 && char2.likesNumber == 2)
		{
			return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
		}
		if (char1.likesNumber == 2 && char2.likesNumber != 2)
		{
			return -1;
		}
		if (char1.likesNumber != 2 && char2.likesNumber == 2)
		{
			return 1;
		}
		return string.Compare(char1.firstName + " " + char1.lastName, char2.firstName + " " + char2.lastName);
	}

	public HotSeatScreen hotSeatScreen;

	public DatabaseTabs databaseTabs;

	/// <summary>
	/// FillButtons indexes slots 0 to 5, so this array needs at least six entries.
	/// </summary>
	public DatabaseButton[] databaseButtons;

	public Animation databaseAnim;

	public UISprite genderButtonSprite;

	public UISprite sexualityButtonSprite;

	/// <summary>
	/// Two direction arrows. Both are shown when no A-Z sort is active, and one is hidden to show
	/// the current direction.
	/// </summary>
	public UISprite[] azButtonArrows;

	/// <summary>
	/// Indexed 0 to 3 by ColourButtonBackgrounds, one entry per sort button.
	/// </summary>
	public UISprite[] sortButtonBackground;

	public GameObject handPointerObject;

	/// <summary>
	/// List index of the first entry on the current page.
	/// </summary>
	private int listNumber;

	private bool azSortOrder;

	private bool genderSortOrder;

	/// <summary>
	/// Takes the values 0, 1 or 2. It starts at 2 to match the "both_gender" sprite.
	/// </summary>
	private int sexualitySortOrder = 2;
}
