/*
 * Runs the mailbox list. Each tab method copies letters from Top's collections into lettersList.
 * Populate sorts them newest first, works out pages of six and fills the six mail buttons with
 * letters whose send time has passed. A button press opens that letter in LetterSubscreen,
 * choosing the read or unread path and the stamp, decoration and reward data by letter type.
 * currentLetterID and letterSubscreenOpen track the open letter so that GiftAwarded and
 * CloseButtonPressed act on it.
 */
using UnityEngine;
using TypeOfLetter = LetterInformationBase.TypeOfLetter;

public class MailSubscreen : MonoBehaviour
{
	public MailItemButton[] mailButtons;
	public GameObject listScrolling;
	public LetterSubscreen letterSubscreen;
	public MainMenu1 mainMenuScreen;
	public UILabel noMessagesLabel;
	public UISprite mailboxSprite;
	public UISprite[] tabSprites;
	public UIButton[] tabButtons;
	public UILabel pageNumberLabel;
	public UILabel pageTotalLabel;
	public UIButton pageUpButton;
	public UIButton pageDownButton;
	
	public Color stampTintColour;
	public AudioClip openMessageAudio;

	/// <summary>
	/// Letters of the current tab, rebuilt by each tab method and sorted in place by Populate.
	/// </summary>
	private System.Collections.Generic.List<LetterInformationBase> lettersList;
	/// <summary>
	/// Button index of the open letter, or -1 when none is open; GiftAwarded indexes mailButtons
	/// with it.
	/// </summary>
	private int currentLetterID = -1;
	/// <summary>
	/// Blocks opening a second letter, and makes the close button close the letter before the
	/// mailbox.
	/// </summary>
	private bool letterSubscreenOpen = false;
	
	
	//Debug
	public bool instantLetters;
	
	//Pagination
	private int pageNumber;
	/// <summary>
	/// Pages of six set by Populate; 0 when no letter has been sent yet.
	/// </summary>
	private int noOfPages;

	private int CompareByDate(object x, object y)
	{
		LetterInformationBase i = (LetterInformationBase)x;
		LetterInformationBase j = (LetterInformationBase)y;
		
		// Example: if x was sent later than y, comparing y with x is negative, so x sorts first.
		return System.DateTime.Compare (j.letterSendDateTime, i.letterSendDateTime);
	}
	
	/// <summary>
	/// Counts only letters whose send time has passed and ignores instantLetters; the page count
	/// and the empty-mailbox label both come from this count.
	/// </summary>
	private int NoOfLetters()
	{
		int lettersAvailable = 0;
		
		foreach(LetterInformationBase letter in lettersList)
		{
			if(letter.letterSendDateTime <= System.DateTime.UtcNow)
			{
				lettersAvailable ++;
			}
		}
		
		return lettersAvailable;
	}
	
	
	/// <summary>
	/// Page count is a ceiling division: 13 sent letters give 13 / 6 = 2 with remainder 1, so 3
	/// pages; 12 give exactly 2; 0 give 0.
	/// </summary>
	void Populate()
	{
	//Pagination
		if((NoOfLetters() % 6) == 0)
		{
			noOfPages = NoOfLetters() / 6;
		}
		else
		{
			noOfPages = (NoOfLetters() / 6) + 1;  //"+ 1" catches any remainders
		}
		
		lettersList.Sort (CompareByDate); //Inverted to sort descending order (later dates first)
		
		// With one page or none, the paging controls are hidden; otherwise the label shows
		// pageNumber + 1 of noOfPages, and the up or down button is hidden on the first or last
		// page.
		if(noOfPages <= 1)
		{
			NGUITools.SetActive(listScrolling, false);
		}
		else
		{
			NGUITools.SetActive(listScrolling, true);
			pageNumberLabel.text = (pageNumber + 1) + "/";
			pageTotalLabel.text = noOfPages.ToString();
			
			if(pageNumber <= 0)
			{
				NGUITools.SetActive(pageUpButton.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(pageUpButton.gameObject, true);
			}
			
			if(pageNumber >= (noOfPages - 1))
			{
				NGUITools.SetActive(pageDownButton.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(pageDownButton.gameObject, true);
			}

		}
		//End Pagination
		
		int i = 0;
		int shown = 0;
		// Walks the full sorted list, which still holds unsent letters, and skips the first
		// pageNumber * 6 shown letters so each page starts after the previous one.
		for(int j = 0; j < lettersList.Count; j++)
		{
			LetterInformationBase letter = lettersList[j];
			if(letter.letterSendDateTime <= System.DateTime.UtcNow || instantLetters)
			{
				if(shown++ < pageNumber * 6)
				{
					continue;
				}
				// An unknown type logs an error, but the button is still shown and counted.
				if(letter.typeOfLetter == TypeOfLetter.AvatarLetter)
				{
					mailButtons[i].SetupLetter((AvatarInformation)lettersList[j]);
				}
				else if (letter.typeOfLetter == TypeOfLetter.CoupleLetter)
				{
					mailButtons[i].SetupLetter((MatchedCoupleInformation)lettersList[j]);
				}
				else if (letter.typeOfLetter == TypeOfLetter.FacebookLetter)
				{
					mailButtons[i].SetupLetter((FacebookInformation)lettersList[j]);
				}
				else if(letter.typeOfLetter == TypeOfLetter.ValteLinLetter)
				{
					mailButtons[i].SetupLetter((ValteLinInformation)lettersList[j]);
				}
				else
				{
					Debug.LogError("Wrong letter type: " + letter.typeOfLetter);
				}
				NGUITools.SetActive(mailButtons[i].gameObject, true);
				i++;
			}
			if(i == 6)
			{
				break;
			}
		}
		// Buttons not filled on this page are hidden; for example, a last page holding one letter
		// hides buttons 1 to 5.
		for(int j = i; j < 6; j++)
		{
			NGUITools.SetActive(mailButtons[j].gameObject, false);
		}
		
		
		
		if(NoOfLetters() == 0)
		{
			NGUITools.SetActive(noMessagesLabel.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(noMessagesLabel.gameObject, false);
		}
	}
	
	/// <summary>
	/// Plays the selection sound before AllLetters, which itself plays none.
	/// </summary>
	public void OpenAllLettersTab()
	{
		AllLetters ();
		mainMenuScreen.PlaySelectionSFX();
	} 
	
	/// <summary>
	/// Tab 0: gathers all four collections, goes back to the first page and redraws. Tab 0 is then
	/// raised above the mailbox sprite in white, while the other two tabs sit below it, tinted.
	/// </summary>
	public void AllLetters()
	{
		pageNumber = 0; //Reset to page 1

		lettersList = new System.Collections.Generic.List<LetterInformationBase> ();
		
		foreach(ValteLinInformation letter in Top.lettersValteLin)
		{
			lettersList.Add (letter);
		}
		
		foreach(MatchedCoupleInformation letter in Top.lettersPastCouples)
		{
			lettersList.Add (letter);
		}
		
		foreach(AvatarInformation letter in Top.lettersAvatar)
		{
			lettersList.Add (letter);
		}
		
		foreach(FacebookInformation letter in Top.lettersFacebook)
		{
			lettersList.Add (letter);
		}
		
		Populate ();
		
		//TABS		
		tabSprites[0].depth = mailboxSprite.depth + 1;
		tabSprites[1].depth = mailboxSprite.depth - 1;
		tabSprites[2].depth = mailboxSprite.depth - 1;
		
		tabSprites[0].color = Color.white;
		tabSprites[1].color = stampTintColour;
		tabSprites[2].color = stampTintColour;
		
		tabButtons[0].defaultColor = Color.white;
		tabButtons[1].defaultColor = stampTintColour;
		tabButtons[2].defaultColor = stampTintColour;
	}
	
	/// <summary>
	/// Tab 1 holds only past-couple letters; sprite depth and tint follow the same pattern.
	/// </summary>
	public void CoupleLetters()
	{
		mainMenuScreen.PlaySelectionSFX();
		pageNumber = 0; //Reset to page 1

		lettersList = new System.Collections.Generic.List<LetterInformationBase> ();
		
		foreach(MatchedCoupleInformation letter in Top.lettersPastCouples)
		{
			lettersList.Add (letter);
		}

		Populate ();

		//TABS
		tabSprites[0].depth = mailboxSprite.depth - 1;
		tabSprites[1].depth = mailboxSprite.depth + 1;
		tabSprites[2].depth = mailboxSprite.depth - 1;
		
		tabSprites[0].color = stampTintColour;
		tabSprites[1].color = Color.white;
		tabSprites[2].color = stampTintColour;
		
		tabButtons[0].defaultColor = stampTintColour;
		tabButtons[1].defaultColor = Color.white;
		tabButtons[2].defaultColor = stampTintColour;
	}
	
	
	/// <summary>
	/// Tab 2 holds ValteLin, avatar and Facebook letters.
	/// </summary>
	public void OnlineLetters()
	{
		mainMenuScreen.PlaySelectionSFX();
		pageNumber = 0; //Reset to page 1

		lettersList = new System.Collections.Generic.List<LetterInformationBase> ();
		
		foreach(ValteLinInformation letter in Top.lettersValteLin)
		{
			lettersList.Add (letter);
		}
		
		foreach(AvatarInformation letter in Top.lettersAvatar)
		{
			lettersList.Add (letter);
		}
		
		foreach(FacebookInformation letter in Top.lettersFacebook)
		{
			lettersList.Add (letter);
		}

		Populate ();

		//TABS
		tabSprites[0].depth = mailboxSprite.depth - 1;
		tabSprites[1].depth = mailboxSprite.depth - 1;
		tabSprites[2].depth = mailboxSprite.depth + 1;
		
		tabSprites[0].color = stampTintColour;
		tabSprites[1].color = stampTintColour;
		tabSprites[2].color = Color.white;
		
		tabButtons[0].defaultColor = stampTintColour;
		tabButtons[1].defaultColor = stampTintColour;
		tabButtons[2].defaultColor = Color.white;
	}
	
	/// <summary>
	/// Clamped at the first page; Populate also hides the up button there.
	/// </summary>
	public void PageUp()
	{
		pageNumber --;
		if(pageNumber < 0)
		{
			pageNumber = 0;
		}
		Populate ();

		mainMenuScreen.audioSource.PlayOneShot(mainMenuScreen.browseClip[1]);
	}
	
	/// <summary>
	/// Populate hides the down button on the last page.
	/// </summary>
	public void PageDown()
	{
		pageNumber ++;
		if(pageNumber >= noOfPages)
		{
			pageNumber = noOfPages;
		}
		Populate ();
		
		mainMenuScreen.audioSource.PlayOneShot(mainMenuScreen.browseClip[0]);
	}
	
	/// <summary>
	/// Each of the six handlers opens the letter on the matching button, index 0 to 5.
	/// </summary>
	public void MailButton1Press()
	{
		OpenLetter(0);
	}
	
	public void MailButton2Press()
	{
		OpenLetter(1);
	}
	
	public void MailButton3Press()
	{
		OpenLetter(2);
	}
	
	public void MailButton4Press()
	{
		OpenLetter(3);
	}
	
	public void MailButton5Press()
	{
		OpenLetter(4);
	}
	
	public void MailButton6Press()
	{
		OpenLetter(5);
	}
	
	/// <summary>
	/// Reached from LetterSubscreen once the badge animates out, and needs a letter to be open,
	/// since currentLetterID is -1 otherwise. A gift ID out of range is not counted, but the button
	/// still drops its gift.
	/// </summary>
	public void GiftAwarded(int giftID)
	{
		if(giftID >= 0 && giftID < Progression.giftsOwned.Length)
		{
			Progression.giftsOwned[giftID]++;
		}
		
		mailButtons[currentLetterID].RemoveGift();
		mailButtons[currentLetterID].UpdateUI();
	}

	/// <summary>
	/// Does nothing while a letter is already open. The letter type is handed to LetterSubscreen
	/// before SetText or SetupUnreadLetter is called.
	/// </summary>
	void OpenLetter(int letterID)
	{
		if(!letterSubscreenOpen)
		{
			currentLetterID = letterID;
			
			NGUITools.SetActive(letterSubscreen.gameObject, true);
			letterSubscreenOpen = true;
			letterSubscreen.typeOfLetter = mailButtons[letterID].LetterType;


			switch(mailButtons[letterID].LetterType)
			{
			case TypeOfLetter.CoupleLetter:

				// The gift ID is set whether or not the letter was read; XP and reputation come
				// from the relationship level and are applied only on the unread path.
				MatchedCoupleInformation coupleInfo = mailButtons[letterID].GetCoupleInfo();

				Top.ShowTutorialMessage("#tutorial09");
				letterSubscreen.letterPhoto.MakePhoto(coupleInfo);
				letterSubscreen.giftID = coupleInfo.letterGiftID;

				if(coupleInfo.letterRead)
				{
					letterSubscreen.SetText(coupleInfo.BuildLetterString());
				}
				else
				{
					letterSubscreen.SetupUnreadLetter(coupleInfo.BuildLetterString(), (uint)coupleInfo.GetXPFromRelationshipLevel(), coupleInfo.GetReputationFromRelationshipLevel());
				}

				// Success levels map to decorations 0, 1 and 2; a level above 4 makes no call and
				// leaves the decoration objects as they were.
				if(coupleInfo.client.successLevel < 3) //Spike Fail
				{
					letterSubscreen.SetLetterDecorationLevel(0);
				}
				else if(coupleInfo.client.successLevel == 3) //Good
				{
					letterSubscreen.SetLetterDecorationLevel(1);
				}
				else if(coupleInfo.client.successLevel == 4) //Critical
				{
					letterSubscreen.SetLetterDecorationLevel(2);
				}

				// The stamp is green only when the relationship status is Positive.
				letterSubscreen.SetStampGrade(coupleInfo.GetGradeFromRelationshipLevel(), (coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive));
				
				if(coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive)
				{
					Top.Stats.UpdateStat("Good Letters");
				}

				// A DebugLetterScoring in the scene, if there is one, is updated with this
				// letter's matcher data.
				DebugLetterScoring debugLetterScoring = (DebugLetterScoring)FindObjectOfType(typeof(DebugLetterScoring));
				if(debugLetterScoring != null)
				{
					debugLetterScoring.UpdateUI(coupleInfo.debugCharacterMatcher, coupleInfo);
				}

				break;

			case TypeOfLetter.ValteLinLetter:

				if(mailButtons[letterID].LetterRead)
				{
					letterSubscreen.SetText(mailButtons[letterID].letterText);
				}
				else
				{
					letterSubscreen.SetupUnreadLetter(mailButtons[letterID].letterText, 0,0);
				}
				// -1 hides every decoration object.
				letterSubscreen.SetLetterDecorationLevel(-1);
				break;

			case TypeOfLetter.FacebookLetter:

				if(mailButtons[letterID].LetterRead)
				{
					letterSubscreen.SetText(mailButtons[letterID].letterText);
				}
				else
				{
					letterSubscreen.SetupUnreadLetter(mailButtons[letterID].letterText, 0,0);
					// The coins are set after setup; LetterSubscreen reads them only once the
					// typing finishes, and read Facebook letters do not set them.
					letterSubscreen.coins = mailButtons[letterID].GetCoins();
				}
				letterSubscreen.SetLetterDecorationLevel(-1);
				break;

			case TypeOfLetter.AvatarLetter:

				// The dream date is filled before the text in both the read and unread cases.
				letterSubscreen.dreamDate.Populate(mailButtons[letterID].GetAvatarInfo ());

				if(mailButtons[letterID].LetterRead)
				{
					letterSubscreen.SetText(mailButtons[letterID].letterText);
				}
				else
				{
					letterSubscreen.SetupUnreadLetter(mailButtons[letterID].letterText, 0,0);
				}
				letterSubscreen.SetLetterDecorationLevel(-1);
				break;

			default:
				Debug.LogError("Wrong letter type: " + mailButtons[letterID].LetterType);
				break;
			}

			// Marking the letter read sends its next opening through SetText.
			mailButtons[letterID].ReadLetter();
			mailButtons[letterID].UpdateUI ();
			mainMenuScreen.audioSource.PlayOneShot(openMessageAudio);
		}
	}
	
	/// <summary>
	/// The first press closes an open letter and forgets its button index; with no letter open, the
	/// press leaves the mailbox.
	/// </summary>
	public void CloseButtonPressed()
	{
		if(letterSubscreenOpen)
		{
			NGUITools.SetActive(letterSubscreen.gameObject, false);
			letterSubscreenOpen = false;
			currentLetterID = -1;
		}
		else
		{
			mainMenuScreen.HideMailSubscreen();
		}		
		
		mainMenuScreen.audioSource.PlayOneShot(mainMenuScreen.backAudio);
	}
		
	/// <summary>
	/// Builds a random couple whose letter is due now and carries gift 5, then adds it to
	/// Top.lettersPastCouples. Populate redraws from lettersList, a separate list copied by the
	/// last tab method, so the couple shows up only after a tab method rebuilds that list.
	/// </summary>
	public void CreateTestCharacters()
	{
		Character client = ScriptableObject.CreateInstance<Character>();
		client.NewRandomCharacter();
		
		Character candidate = ScriptableObject.CreateInstance<Character>();
		candidate.NewRandomCharacter();
		
		MatchedCoupleInformation coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		coupleInfo.client = client;
		coupleInfo.candidate = candidate;
		coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
		coupleInfo.letterSendDateTime = System.DateTime.UtcNow;
		coupleInfo.liesTold = 1;
		coupleInfo.letterGiftID = 5;
		
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(client, candidate);
		
		coupleInfo.PopulateFromMatcher(matcher);
		
		
		coupleInfo.UpdateRelationshipStatus();
		
		
		Top.lettersPastCouples.Add(coupleInfo);
		
		Populate ();
	} 
}
