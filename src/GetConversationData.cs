/*
 * Downloads a fixed set of published spreadsheet tabs as CSV text and stores each one as a .txt
 * file under the project's data path, grouped into eight folders by kind of content. Each group is
 * a URL array and a file-name array matched by index, plus a folder string. UpdateSpreadsheets
 * checks the pairs, resets the progress fields and starts one GetSpreadsheet coroutine per URL, so
 * all downloads are in flight together and finish in any order. Each coroutine cleans the text
 * into a temp file, replaces the stored file only when it is missing or differs, and counts itself
 * in downloaded only on success. Callers can compare downloaded with totalSheets to follow
 * progress.
 */
using UnityEngine;
using System.Collections;

using System;
using System.IO;


/// <summary>
/// Must sit on a GameObject so it can run coroutines; UpdateSpreadsheets is the only public entry
/// point and can be called again to refresh every file.
/// </summary>
public class GetConversationData : MonoBehaviour 
{
	/// <summary>
	/// An instance field, not a static one, so the check in Awake reads only this component's own
	/// value; Awake sets it to this component.
	/// </summary>
	public GetConversationData Instance;

	/// <summary>
	/// Sheets fetched without a network error in the current run, whether or not their stored file
	/// changed. UpdateSpreadsheets resets it to 0. A failed sheet never adds to it, so after any
	/// failure it stays below totalSheets.
	/// </summary>
	public int downloaded;
	/// <summary>
	/// Sum of the URL counts of all eight groups, recomputed on each run; with the arrays below
	/// that is 18 + 16 + 6 + 15 + 17 + 7 + 8 + 7 = 94.
	/// </summary>
	public int totalSheets;

	/// <summary>
	/// Holds only the latest failure message, because each failing coroutine overwrites it; cleared
	/// at the start of every run.
	/// </summary>
	private string errorText = string.Empty; 

	//Conversation Folder Construction
	private string conversationInfoFolder = "/Resources/TextFiles/Conversation_Data/";
	/// <summary>
	/// The sheet at index i is saved as conversationInfoFolder + conversationInfoSheetNames[i] +
	/// ".txt", so reordering this array without the names writes content into the wrong file.
	/// </summary>
	private string[] conversationInfo = new string[]
	{ 
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=0&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=24&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=3&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=4&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=29&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=19&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=20&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=11&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=17&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=15&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=10&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=23&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=30&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=22&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=38&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=35&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=41&output=csv",
		"https://sheets.example/spreadsheet/pub?key=CONVERSATION_SHEET_KEY&single=true&gid=42&output=csv"
	};
		
	/// <summary>
	/// Eighteen names for the eighteen URLs above. A duplicate name would make two downloads target
	/// one file, and whichever finishes last decides its content.
	/// </summary>
	private string[] conversationInfoSheetNames = new string[]
	{ 
		"introduction",
		"gifts", 
		"occupation", 
		"interestA", 
		"personality", 
		"guilty_pleasure", 
		"bad_habit",
		"hairstyle",
		"clothes",
		"face",
		"horoscopes",
		"abandon_date",
		"akward_silence",
		"end_of_date",
		"hair_colour",
		"punctuality",
		"restaurant",
		"weather"
	};

	//Event Data Construction
	private string eventInfoFolder = "/Resources/TextFiles/Event_Data/";
	/// <summary>
	/// Sixteen event URLs, each saved under eventInfoFolder with the name at the same index.
	/// </summary>
	private string[] eventInfo = new string[]
	{ 
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=1&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=28&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=29&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=21&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=26&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=27&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=31&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=32&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=33&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=37&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=35&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=38&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=40&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=39&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=41&output=csv",
		"https://sheets.example/spreadsheet/pub?key=EVENT_SHEET_KEY&single=true&gid=42&output=csv"
	};
	
	/// <summary>
	/// Used directly as file names, so each must be valid in a path and unique within the group.
	/// </summary>
	private string[] eventInfoSheetNames = new string[] 
	{
		"menuGame",
		"spider", 
		"ex_partner", 
		"spotTheWaiter", 
		"splitTheBill", 
		"tipTheWaiter",
		"childhood_memories",
		"stifle_the_fart",
		"ring_taxi",
		"flirting_game",
		"spot_the_difference",
		"compliments_to_chef",
		"dessert_trolley",
		"remember_name",
		"chocolate_box",
		"find_in_picture"
	};


	//Personality Information Construction
	private string personalityQuestionsInfoFolder = "/Resources/TextFiles/Personality_Questions/";
	/// <summary>
	/// Six URLs, paired by index with the six names below.
	/// </summary>
	private string[] personalityQuestionsInfo = new string[] 
	{ 
		"https://sheets.example/spreadsheet/pub?key=PERSONALITY_SHEET_KEY&single=true&gid=3&output=csv",
		"https://sheets.example/spreadsheet/pub?key=PERSONALITY_SHEET_KEY&single=true&gid=1&output=csv",
		"https://sheets.example/spreadsheet/pub?key=PERSONALITY_SHEET_KEY&single=true&gid=2&output=csv",
		"https://sheets.example/spreadsheet/pub?key=PERSONALITY_SHEET_KEY&single=true&gid=4&output=csv",
		"https://sheets.example/spreadsheet/pub?key=PERSONALITY_SHEET_KEY&single=true&gid=5&output=csv",
		"https://sheets.example/spreadsheet/pub?key=PERSONALITY_SHEET_KEY&single=true&gid=8&output=csv"
	};
	
	/// <summary>
	/// File names for the personality URLs, in the same order as those URLs.
	/// </summary>
	private string[] personalityQuestionsInfoSheetNames = new string[] 
	{ 
		"active_relaxed", 
		"controlled_carefree",
		"introvert_extrovert",
		"oldschool_newschool",
		"romantic_spicy",
		"personality_responces"
	};
	
	
	//Food Information Construction	
	private string foodInfoFolder = "/Resources/TextFiles/Restaurant_Menu_Data/";
	/// <summary>
	/// Fifteen URLs, saved under foodInfoFolder.
	/// </summary>
	private string[] foodInfo = new string[] 
	{ 
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=0&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=2&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=4&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=3&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=8&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=7&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=10&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=5&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=9&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=1&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=6&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=13&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=11&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=14&output=csv",
		"https://sheets.example/spreadsheet/pub?key=FOOD_SHEET_KEY&single=true&gid=15&output=csv"
	};
	
	/// <summary>
	/// Index 3 here is italian, so the URL at index 3 above is written to italian.txt.
	/// </summary>
	private string[] foodInfoSheetNames = new string[] 
	{ 
		"british", 
		"french", 
		"spanish", 
		"italian", 
		"greek", 
		"german",
		"swedish",
		"indian",
		"japanese",
		"chinese",
		"american",
		"caribbean",
		"restaurant_names",
		"dessert_names",
		"chocolate_names"
	};
	    	
    //Scroing Data Construction
    private string scoringInfoFolder = "/Resources/TextFiles/Scoring_Data/";
    /// <summary>
    /// Seventeen URLs, saved under scoringInfoFolder.
    /// </summary>
    private string[] scoringInfo = new string[]
    { 
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=10&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=15&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=3&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=5&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=6&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=8&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=9&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=13&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=11&output=csv",            
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=16&output=csv",            
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=17&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=18&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=19&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=21&output=csv",
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=22&output=csv",            
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=25&output=csv",            
        "https://sheets.example/spreadsheet/pub?key=SCORING_SHEET_KEY&single=true&gid=26&output=csv"
        
    };

    /// <summary>
    /// Seventeen names in the same order as the scoring URLs.
    /// </summary>
    private string[] scoringInfoSheetNames = new string[] 
    { 
        "progression_unlocks",
        "stereotype_preferences",
        "horoscopes_scoring",
        "proposal_thresholds_scoring",
        "proposal_outcomes_scoring",
        "level_thresholds",
        "letter_thresholds_scoring",
        "letter_scoring",
        "star_rating_appearance_scoring",
        "date_event_scoring",
        "prices",
        "gift_information",
        "boss_fights",
        "type_progression",
        "minigame_names",
        "number_of_kids",
        "achievements"
    };
	
	//Kitty Talking Construction
	private string kittySpeechInfoFolder = "/Resources/TextFiles/Kitty_Speech/";
	/// <summary>
	/// Seven URLs, saved under kittySpeechInfoFolder.
	/// </summary>
	private string[] kittySpeechInfo = new string[] 
	{ 
		"https://sheets.example/spreadsheet/pub?key=KITTY_SPEECH_SHEET_KEY&single=true&gid=0&output=csv",
		"https://sheets.example/spreadsheet/pub?key=KITTY_SPEECH_SHEET_KEY&single=true&gid=2&output=csv",
		"https://sheets.example/spreadsheet/pub?key=KITTY_SPEECH_SHEET_KEY&single=true&gid=4&output=csv",
		"https://sheets.example/spreadsheet/pub?key=KITTY_SPEECH_SHEET_KEY&single=true&gid=6&output=csv",
		"https://sheets.example/spreadsheet/pub?key=KITTY_SPEECH_SHEET_KEY&single=true&gid=5&output=csv",
		"https://sheets.example/spreadsheet/pub?key=KITTY_SPEECH_SHEET_KEY&single=true&gid=7&output=csv",
		"https://sheets.example/spreadsheet/pub?key=KITTY_SPEECH_SHEET_KEY&single=true&gid=8&output=csv"
	};
	
	/// <summary>
	/// File names for the seven URLs above, matched by position.
	/// </summary>
	private string[] kittySpeechInfoSheetNames = new string[] 
	{ 
		"kitty_introduction", 
		"tutorial",
		"tips",
		"hud_messages",
		"level_unlock",
		"new_player",
		"loading_lines"
	};
	
	
	//Project Letters Text Construction
    private string lettersInfoFolder = "/Resources/TextFiles/Letters/";
	/// <summary>
	/// Eight URLs, saved under lettersInfoFolder.
	/// </summary>
	private string[] lettersInfo = new string[] 
	{ 
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=0&output=csv",
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=1&output=csv",
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=2&output=csv",
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=3&output=csv",
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=5&output=csv",
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=6&output=csv",
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=8&output=csv",
		"https://sheets.example/spreadsheet/pub?key=LETTERS_SHEET_KEY&single=true&gid=9&output=csv"
	};
	
	/// <summary>
	/// Eight names in the same order as the letter URLs.
	/// </summary>
	private string[] lettersInfoSheetNames = new string[] 
	{ 
		"positive", 
		"client_negative",
		"candidate_negative",
		"both_negative",
		"letters_avatar",
		"letters_facebook_change",
		"letters_facebook_same",
		"letters_facebook_weekly"
	};
	
	
	//Dialogue other Construction	
    private string dialogueOtherFolder = "/Resources/TextFiles/DialogueOther/";
	/// <summary>
	/// Seven URLs, saved under dialogueOtherFolder.
	/// </summary>
	private string[] dialogOtherInfo = new string[] 
	{ 
		"https://sheets.example/spreadsheet/pub?key=DIALOGUE_OTHER_SHEET_KEY&single=true&gid=1&output=csv",
		"https://sheets.example/spreadsheet/pub?key=DIALOGUE_OTHER_SHEET_KEY&single=true&gid=2&output=csv",
		"https://sheets.example/spreadsheet/pub?key=DIALOGUE_OTHER_SHEET_KEY&single=true&gid=3&output=csv",
		"https://sheets.example/spreadsheet/pub?key=DIALOGUE_OTHER_SHEET_KEY&single=true&gid=4&output=csv",
		"https://sheets.example/spreadsheet/pub?key=DIALOGUE_OTHER_SHEET_KEY&single=true&gid=5&output=csv",
		"https://sheets.example/spreadsheet/pub?key=DIALOGUE_OTHER_SHEET_KEY&single=true&gid=6&output=csv",
		"https://sheets.example/spreadsheet/pub?key=DIALOGUE_OTHER_SHEET_KEY&single=true&gid=7&output=csv"
	};
	
	/// <summary>
	/// File names for the seven URLs above, matched by position.
	/// </summary>
	private string[] dialogueOtherSheetNames = new string[] 
	{ 
		"new_client_intro", 
		"between_dates",
		"pre_date",
		"proposal",
		"post_date_comments",
		"other_text",
		"boss_intro"
	};
	
	/// <summary>
	/// If Instance already refers to a live object, the whole GameObject is removed in this same
	/// frame; otherwise Instance is set to this component and the object is kept across scene
	/// loads, so running downloads and the progress fields outlive a scene change.
	/// </summary>
	private void Awake()
	{
		if (Instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
	}

		/// <summary>
		/// Returns as soon as every download has been started; results arrive over later frames
		/// through GetSpreadsheet.
		/// </summary>
		public void UpdateSpreadsheets()
		{
		// Each pair must be the same length because GetSpreadsheet indexes both arrays with one
		// number. A mismatch is only logged; the run still goes ahead, with loops bounded by the
		// URL count.
		if(conversationInfo.Length != conversationInfoSheetNames.Length)
		{
								Debug.LogError("CharInfo: # of sheet names != # of urls");
		}

		if(eventInfo.Length != eventInfoSheetNames.Length)
		{
								Debug.LogError("CharData: # of sheet names != # of urls");
		}

		if(personalityQuestionsInfo.Length != personalityQuestionsInfoSheetNames.Length)
		{
								Debug.LogError("CharData: # of sheet names != # of urls");
		}

		if(foodInfo.Length != foodInfoSheetNames.Length)
		{
								Debug.LogError("CharData: # of sheet names != # of urls");
		}

        if (scoringInfo.Length != scoringInfoSheetNames.Length)
        {
                                Debug.LogError("CharData: # of sheet names != # of urls");
        }

		if(kittySpeechInfo.Length != kittySpeechInfoSheetNames.Length)
		{
								Debug.LogError("CharData: # of sheet names != # of urls");
		}
		
		if(lettersInfo.Length != lettersInfoSheetNames.Length)
		{
								Debug.LogError("CharData: # of sheet names != # of urls");
		}
		 		
		if(dialogOtherInfo.Length != dialogueOtherSheetNames.Length)
		{
								Debug.LogError("CharData: # of sheet names != # of urls");
		}
		 
		 // Counts URLs, not names, matching the number of coroutines started below.
		 totalSheets = conversationInfo.Length + eventInfo.Length + personalityQuestionsInfo.Length + foodInfo.Length + scoringInfo.Length + kittySpeechInfo.Length + lettersInfo.Length + dialogOtherInfo.Length;
		 // Reset before any coroutine starts. StartCoroutine runs each one only up to its first
		 // yield, which comes before its increment, so no sheet is counted while this method is
		 // still running.
		 downloaded = 0;
		 errorText = string.Empty;
		 

		
		// One coroutine per URL in every group; all requests wait at the same time rather than one
		// after another.
		for(int i = 0; i < conversationInfo.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(conversationInfo, conversationInfoSheetNames, conversationInfoFolder, i));
		}
		
		for(int i = 0; i < eventInfo.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(eventInfo, eventInfoSheetNames, eventInfoFolder, i));
		}
		
		for(int i = 0; i < personalityQuestionsInfo.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(personalityQuestionsInfo, personalityQuestionsInfoSheetNames, personalityQuestionsInfoFolder, i));
		}
		
		for(int i = 0; i < foodInfo.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(foodInfo, foodInfoSheetNames, foodInfoFolder, i));
		}
		
		 		
        for (int i = 0; i < scoringInfo.Length; i++)
        {
            StartCoroutine(GetSpreadsheet(scoringInfo, scoringInfoSheetNames, scoringInfoFolder, i));
        }
		
		for(int i = 0; i < kittySpeechInfo.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(kittySpeechInfo, kittySpeechInfoSheetNames, kittySpeechInfoFolder, i));
		}
		
		for(int i = 0; i < lettersInfo.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(lettersInfo, lettersInfoSheetNames, lettersInfoFolder, i));
		}
		
		for(int i = 0; i < dialogOtherInfo.Length; i++)
		{
			StartCoroutine(GetSpreadsheet(dialogOtherInfo, dialogueOtherSheetNames, dialogueOtherFolder, i));
		}
	}
	/// <summary>
	/// Fetches url[sheet] and on success writes its cleaned lines to folder + sheetName[sheet] +
	/// ".txt" under Application.dataPath. The folder strings begin and end with a slash because
	/// paths are built by plain concatenation.
	/// </summary>
	private IEnumerator GetSpreadsheet(string[] url, string[] sheetName, string folder, int sheet)
	{
			WWW www = new WWW(url[sheet]);
			// Suspends until the request completes; everything below runs in a later frame.
			yield return www;
			// A null error means the text arrived; any error skips all file work.
			if (www.error == null)
			{
					// In the editor Application.dataPath is the project's Assets folder; the
					// target folder must already exist or the file calls below throw.
					string filePath = Application.dataPath + folder + sheetName[sheet] + ".txt";
					
					// One temp file is shared by every sheet of the same folder. The steps from
					// here to the copy contain no yield, so each coroutine writes, compares and
					// copies it completely before another one resumes on Unity's main thread.
					string tempPath = Application.dataPath + folder + "temp.txt";
					// File.OpenWrite does not truncate, so emptying the file first keeps bytes
					// from a longer earlier sheet from trailing the new text.
					System.IO.File.WriteAllText(tempPath, string.Empty);
					FileStream fs = File.OpenWrite(tempPath);
					BufferedStream bs = new BufferedStream(fs);
					StreamWriter sw = new StreamWriter(bs);
			
					
					// Splits on '\n' only, so a '\r' from CRLF line ends stays at the end of each
					// line and is written out with it. Text ending in '\n' yields a final empty
					// line, which is also written.
					string[] textFile = www.text.Split("\n"[0]);
					// Character 160 is the non-breaking space; every written line has it swapped
					// for an ordinary space.
					char incorrectSpaceChar = Convert.ToChar(160);
				
					for(int i = 0; i < textFile.Length; i++)
					{						
							// The first row starting with two empty cells ends the copy, and every
							// later row is dropped. Example: rows "a,b", ",,x", "c,d" give a file
							// holding only "a,b".
							if(textFile[i].StartsWith(",,"))
							{
									break;
							}
							else
							{
									string stringToWrite = textFile[i].Replace(incorrectSpaceChar,' ');
									// WriteLine adds Environment.NewLine, so the stored file's
									// line ends follow the platform running the editor, not the
									// download.
									sw.WriteLine(stringToWrite);
							}
					}
				
					// Closing in this order flushes the writer and buffer into the temp file
					// before it is read back for the comparison; closing the writer also closes
					// the streams beneath it.
					sw.Close();
					bs.Close();
					fs.Close();
					
					// The stored file is replaced only when it is missing or ToolBox.FileEquals
					// returns false, so a sheet whose content did not change leaves its file
					// untouched.
					if(!System.IO.File.Exists(filePath) || !ToolBox.FileEquals(tempPath, filePath))					
					{
						// Overwrite is true so an existing file can be replaced; the temp file
						// stays in the folder afterwards.
						System.IO.File.Copy(tempPath, filePath, true);
						Debug.LogWarning(sheetName[sheet] + " updated!");
					}				
					else
					{
						Debug.Log(sheetName[sheet] + " same");
					}
					
					// Counted for both updated and unchanged sheets.
					downloaded++;
			}	
			else 
			{
					// Nothing is written and downloaded is not raised. The number is the
					// zero-based index within its group, so a failed food sheet 3 logs "Error with
					// sheet 3: italian".
					errorText = "Error with sheet " + sheet + ": " + sheetName[sheet];
					Debug.LogError(errorText);
					// Logged separately so the request's own error text follows the sheet name.
					Debug.LogError(www.error);
			}
	}
}
