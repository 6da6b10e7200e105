/*
 * Loads the game's text and data tables, stored as CSV text assets under Resources, into static
 * jagged string arrays (one row per line, one cell per field), then builds lookup tables from
 * them. Initialize keeps a single instance alive across scenes and runs LoadSpreadsheets once.
 * That method calls FillArray group by group, switching the shared fileDirectory before each
 * group, then FillAccDictionary for id-to-row maps, and finally FillConversationDictionary.
 * FillConversationDictionary copies selected cells of rows whose id starts with '#' into
 * englishText under id-plus-suffix keys. Other code reads the static arrays and tables directly,
 * or finds a row with GetRowFromID.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;

public class ConversationData : MonoBehaviour 
{	
	/// <summary>
	/// Set by the first Initialize call; any later instance that finds it set destroys its own
	/// GameObject instead of loading again.
	/// </summary>
	private static ConversationData Instance;
	
	/// <summary>
	/// Each table is indexed [row][cell] and filled by FillArray from the sheet paired with it in
	/// LoadSpreadsheets. They stay null until that runs, and being static, every caller shares the
	/// same data; a new table needs a field here, a sheet name below and a FillArray call.
	/// </summary>
	public static string[][] introduction,
	occupation, interestA, guilty_pleasure, bad_habit, personality, hairstyle, face, gifts, clothes, horoscopes,
	proposal1, abandon_date, end_of_date,
	post_date_comments1, akward_silence, hair_colour, punctuality, pre_date1, restaurant, weather,  
			menuGame, spider, ex_partner, spotTheWaiter, splitTheBill, tipTheWaiter, childhood_memories, stifle_the_fart, 
			ring_taxi, flirting_game, spot_the_difference, compliments_to_chef, dessert_trolley, remember_name, chocolate_box, find_in_picture,
	active_relaxed, controlled_carefree, introvert_extrovert, oldschool_newschool, romantic_spicy, personality_responces,
	british, french, spanish, italian, greek, german, swedish, indian, japanese, chinese, american, caribbean, restaurant_names, dessert_names, chocolate_names,
	
	progression_unlocks, stereotype_preferences, horoscopes_scoring, proposal_thresholds_scoring, proposal_outcomes_scoring, level_thresholds,
		letter_thresholds_scoring, letter_scoring, star_rating_appearance_scoring, date_event_scoring, prices, gift_information, boss_fights,
		type_progression, minigame_names, number_of_kids, achievements,
	
	kitty_introduction, kitty_tutorial, kitty_tips, kitty_hud_messages, kitty_level_unlock, kitty_new_player,
		loading_lines,
	
	letters_positive, letters_client_negative, letters_candidate_negative, letters_both_negative, letters_avatar,
		letters_facebook_change, letters_facebook_same, letters_facebook_weekly,
	
	new_client_intro, between_dates, pre_date, proposal, post_date_comments, other_text, boss_intro;

	/// <summary>
	/// filesLoaded goes up by one per FillArray call; both counters are reset only at the start of
	/// LoadSpreadsheets.
	/// </summary>
	public static int filesLoaded, noOfTextFiles;
	
	/// <summary>
	/// Sheet file names are read by position: LoadSpreadsheets pairs each index with a specific
	/// static array, so reordering or inserting an entry changes which file lands in which array
	/// unless those calls change too.
	/// </summary>
	string[] conversationInfoSheetNames = new string[] {
		"introduction", "gifts",
		"occupation", "interestA", 
		"personality", "guilty_pleasure", "bad_habit", "hairstyle", "clothes", "face", "horoscopes",
		"abandon_date", 
		"akward_silence", "end_of_date", "hair_colour", "punctuality", 
		"restaurant", "weather"};
	
	string[] eventInfoSheetNames = new string[] {
		"menuGame", "spider", "ex_partner", "spotTheWaiter", "splitTheBill", "tipTheWaiter", "childhood_memories", 
		"stifle_the_fart", "ring_taxi", "flirting_game", "spot_the_difference", "compliments_to_chef", "dessert_trolley",
		"remember_name", "chocolate_box", "find_in_picture" };
	
	string[] personalityQuestionsInfoSheetNames = new string[] {
		"active_relaxed", "controlled_carefree", "introvert_extrovert", "oldschool_newschool", "romantic_spicy",
		"personality_responces"};

	string[] foodInfoSheetNames = 	new string[] {
		"british", "french", "spanish", "italian", "greek", "german", "swedish", "indian", "japanese", "chinese", "american", 
		"caribbean", "restaurant_names", "dessert_names", "chocolate_names"};
	
	string[] scoringInfoSheetNames = new string[] {
		"progression_unlocks", "stereotype_preferences", "horoscopes_scoring", 
		"proposal_thresholds_scoring", "proposal_outcomes_scoring", "level_thresholds", "letter_thresholds_scoring", 
		"letter_scoring", "star_rating_appearance_scoring", "date_event_scoring", "prices", "gift_information",
		"boss_fights", "type_progression", "minigame_names", "number_of_kids", "achievements"};
	
	/// <summary>
	/// These file names differ from the array names (entry 1 loads into kitty_tutorial, and so on);
	/// entries 0 and 1 are also opened a second time by FillAccDictionary.
	/// </summary>
	string[] kittySpeechInfoSheetNames = new string[] {
		"kitty_introduction", "tutorial", "tips", "hud_messages", "level_unlock", "new_player", "loading_lines"};
	
	/// <summary>
	/// Entries 0 to 3 load into letters_positive, letters_client_negative,
	/// letters_candidate_negative and letters_both_negative in that order.
	/// </summary>
	string[] lettersInfoSheetNames = new string[] {"positive", "client_negative", "candidate_negative", "both_negative", 
		"letters_avatar", "letters_facebook_change", "letters_facebook_same", "letters_facebook_weekly"};
	
	string[] dialogueOtherSheetNames = new string[] {
		"new_client_intro", "between_dates", "pre_date", "proposal", "post_date_comments", "other_text",
		"boss_intro"};

	/// <summary>
	/// englishText maps a '#' id plus a suffix to display text; the other three map a sheet's
	/// first-column value to that row's index in the matching array.
	/// </summary>
	public static System.Collections.Hashtable englishText, britishDictionary, kittyDictionary, kittyTutorialDictionary;
	
	/// <summary>
	/// FillArray prepends this to every sheet name, so it must hold the right folder, with trailing
	/// slash, before each FillArray call.
	/// </summary>
	static string fileDirectory = String.Empty;
	
	public void Initialize()
	{
		// A second object, or a second call, ends here: the duplicate GameObject is removed at
		// once and the static data already loaded is kept as it is.
		if(ConversationData.Instance)
		{
			DestroyImmediate (gameObject);
		}
		else
		{
			ConversationData.Instance = this;
			
			// Keeps this object, and with it the Instance reference, alive across scene loads.
			DontDestroyOnLoad(this);
			LoadSpreadsheets();
		}
	}
	
	/// <summary>
	/// Every FillArray call must run before FillConversationDictionary, which reads the arrays. If
	/// any sheet is missing from Resources, FillArray throws on the null asset and nothing after
	/// that sheet is loaded.
	/// </summary>
	public void LoadSpreadsheets()
	{
		//check how many text files exist			
		noOfTextFiles = conversationInfoSheetNames.Length + foodInfoSheetNames.Length;	
		// noOfTextFiles above counts only the conversation and food sheets, 18 + 15 = 33;
		// filesLoaded restarts at zero and each FillArray call below adds one.
		filesLoaded = 0;				
		
		// Set text file directories.

		fileDirectory = "TextFiles/Conversation_Data/";
		//Save all Values from registers into dynamic strings containing each conversation type
		FillArray(ref ConversationData.introduction, 	conversationInfoSheetNames[0]);			
		FillArray(ref ConversationData.gifts, 			conversationInfoSheetNames[1]);			
		FillArray(ref ConversationData.occupation, 		conversationInfoSheetNames[2]);			
		FillArray(ref ConversationData.interestA, 		conversationInfoSheetNames[3]);			
		FillArray(ref ConversationData.personality, 		conversationInfoSheetNames[4]);			
		FillArray(ref ConversationData.guilty_pleasure, 	conversationInfoSheetNames[5]);			
		FillArray(ref ConversationData.bad_habit, 		conversationInfoSheetNames[6]);			
		FillArray(ref ConversationData.hairstyle, 		conversationInfoSheetNames[7]);			
		FillArray(ref ConversationData.clothes, 			conversationInfoSheetNames[8]);			
		FillArray(ref ConversationData.face, 				conversationInfoSheetNames[9]);			
		FillArray(ref ConversationData.horoscopes, 		conversationInfoSheetNames[10]);			
		FillArray(ref ConversationData.abandon_date, 		conversationInfoSheetNames[11]);			
		FillArray(ref ConversationData.akward_silence, 	conversationInfoSheetNames[12]);			
		FillArray(ref ConversationData.end_of_date, 		conversationInfoSheetNames[13]);			
		FillArray(ref ConversationData.hair_colour, 		conversationInfoSheetNames[14]);			
		FillArray(ref ConversationData.punctuality, 		conversationInfoSheetNames[15]);			
		FillArray(ref ConversationData.restaurant, 		conversationInfoSheetNames[16]);			
		FillArray(ref ConversationData.weather, 			conversationInfoSheetNames[17]);			
		
		// Because FillArray reads this shared path, each group switches it before its own calls; a
		// FillArray moved under another group's heading would look in that group's folder.
		fileDirectory = "TextFiles/Event_Data/";
		
		FillArray(ref ConversationData.menuGame, 				eventInfoSheetNames[0]);			
		FillArray(ref ConversationData.spider, 				eventInfoSheetNames[1]);			
		FillArray(ref ConversationData.ex_partner, 			eventInfoSheetNames[2]);			
		FillArray(ref ConversationData.spotTheWaiter, 		eventInfoSheetNames[3]);			
		FillArray(ref ConversationData.splitTheBill, 			eventInfoSheetNames[4]);			
		FillArray(ref ConversationData.tipTheWaiter, 			eventInfoSheetNames[5]);			
		FillArray(ref ConversationData.childhood_memories,		eventInfoSheetNames[6]);			
		FillArray(ref ConversationData.stifle_the_fart, 		eventInfoSheetNames[7]);			
		FillArray(ref ConversationData.ring_taxi, 				eventInfoSheetNames[8]);			
		FillArray(ref ConversationData.flirting_game,			eventInfoSheetNames[9]);			
		FillArray(ref ConversationData.spot_the_difference,	eventInfoSheetNames[10]);			
		FillArray(ref ConversationData.compliments_to_chef,	eventInfoSheetNames[11]);			
		FillArray(ref ConversationData.dessert_trolley,		eventInfoSheetNames[12]);			
		FillArray(ref ConversationData.remember_name, 		eventInfoSheetNames[13]);			
		FillArray(ref ConversationData.chocolate_box, 		eventInfoSheetNames[14]);	
		FillArray(ref ConversationData.find_in_picture, 		eventInfoSheetNames[15]);	
		
		fileDirectory = "TextFiles/Personality_Questions/";
		
		FillArray(ref ConversationData.active_relaxed,				personalityQuestionsInfoSheetNames[0]);
		FillArray(ref ConversationData.controlled_carefree,		personalityQuestionsInfoSheetNames[1]);
		FillArray(ref ConversationData.introvert_extrovert,		personalityQuestionsInfoSheetNames[2]);
		FillArray(ref ConversationData.oldschool_newschool,		personalityQuestionsInfoSheetNames[3]);
		FillArray(ref ConversationData.romantic_spicy,				personalityQuestionsInfoSheetNames[4]);
		FillArray(ref ConversationData.personality_responces,		personalityQuestionsInfoSheetNames[5]);
		
		fileDirectory = "TextFiles/Restaurant_Menu_Data/";
		
		FillArray(ref ConversationData.british, 			foodInfoSheetNames[0]);
		FillArray(ref ConversationData.french, 			foodInfoSheetNames[1]);		
		FillArray(ref ConversationData.spanish, 			foodInfoSheetNames[2]);			
		FillArray(ref ConversationData.italian, 			foodInfoSheetNames[3]);			
		FillArray(ref ConversationData.greek, 				foodInfoSheetNames[4]);			
		FillArray(ref ConversationData.german, 			foodInfoSheetNames[5]);			
		FillArray(ref ConversationData.swedish, 			foodInfoSheetNames[6]);			
		FillArray(ref ConversationData.indian, 			foodInfoSheetNames[7]);			
		FillArray(ref ConversationData.japanese, 			foodInfoSheetNames[8]);			
		FillArray(ref ConversationData.chinese, 			foodInfoSheetNames[9]);			
		FillArray(ref ConversationData.american, 			foodInfoSheetNames[10]);		
		FillArray(ref ConversationData.caribbean, 			foodInfoSheetNames[11]);			
		FillArray(ref ConversationData.restaurant_names, 	foodInfoSheetNames[12]);			
		FillArray(ref ConversationData.dessert_names, 		foodInfoSheetNames[13]);			
		FillArray(ref ConversationData.chocolate_names,		foodInfoSheetNames[14]);			
		
		fileDirectory = "TextFiles/Scoring_Data/";
		
		FillArray(ref ConversationData.progression_unlocks,				scoringInfoSheetNames[0]);
		FillArray(ref ConversationData.stereotype_preferences,			scoringInfoSheetNames[1]);
		FillArray(ref ConversationData.horoscopes_scoring,				scoringInfoSheetNames[2]);
		FillArray(ref ConversationData.proposal_thresholds_scoring,	scoringInfoSheetNames[3]);
		FillArray(ref ConversationData.proposal_outcomes_scoring,		scoringInfoSheetNames[4]);
		FillArray(ref ConversationData.level_thresholds,				scoringInfoSheetNames[5]);
		FillArray(ref ConversationData.letter_thresholds_scoring,		scoringInfoSheetNames[6]);
		FillArray(ref ConversationData.letter_scoring,					scoringInfoSheetNames[7]);
		FillArray(ref ConversationData.star_rating_appearance_scoring,	scoringInfoSheetNames[8]);
		FillArray(ref ConversationData.date_event_scoring,				scoringInfoSheetNames[9]);
		FillArray(ref ConversationData.prices,							scoringInfoSheetNames[10]);
		FillArray(ref ConversationData.gift_information,				scoringInfoSheetNames[11]);
		FillArray(ref ConversationData.boss_fights,						scoringInfoSheetNames[12]);
		FillArray(ref ConversationData.type_progression,				scoringInfoSheetNames[13]);
		FillArray(ref ConversationData.minigame_names,					scoringInfoSheetNames[14]);
		FillArray(ref ConversationData.number_of_kids,					scoringInfoSheetNames[15]);
		FillArray(ref ConversationData.achievements,					scoringInfoSheetNames[16]);
		
		fileDirectory = "TextFiles/Kitty_Speech/";
		
		FillArray(ref ConversationData.kitty_introduction,	kittySpeechInfoSheetNames[0]);
		FillArray(ref ConversationData.kitty_tutorial, 		kittySpeechInfoSheetNames[1]);
		FillArray(ref ConversationData.kitty_tips, 			kittySpeechInfoSheetNames[2]);
		FillArray(ref ConversationData.kitty_hud_messages, 	kittySpeechInfoSheetNames[3]);
		FillArray(ref ConversationData.kitty_level_unlock, 	kittySpeechInfoSheetNames[4]);	
		FillArray(ref ConversationData.kitty_new_player, 	kittySpeechInfoSheetNames[5]);
		FillArray(ref ConversationData.loading_lines, 		kittySpeechInfoSheetNames[6]);	
		
		fileDirectory = "TextFiles/Letters/";
		
		FillArray(ref ConversationData.letters_positive, 						lettersInfoSheetNames[0]);//positive letters
		FillArray(ref ConversationData.letters_client_negative, 				lettersInfoSheetNames[1]);//negative for client
		FillArray(ref ConversationData.letters_candidate_negative, 				lettersInfoSheetNames[2]);//negative for candidate	
		FillArray(ref ConversationData.letters_both_negative, 					lettersInfoSheetNames[3]);//negative for both	
		FillArray(ref ConversationData.letters_avatar, 							lettersInfoSheetNames[4]);//letters about dress and hair styles	
		FillArray(ref ConversationData.letters_facebook_change, 				lettersInfoSheetNames[5]);//letters about facebook status	
		FillArray(ref ConversationData.letters_facebook_same,					lettersInfoSheetNames[6]);//letters about facebook status	
		FillArray(ref ConversationData.letters_facebook_weekly,					lettersInfoSheetNames[7]);//letters about facebook status	
		
		fileDirectory = "TextFiles/DialogueOther/";
		
		FillArray(ref ConversationData.new_client_intro, 			dialogueOtherSheetNames[0]);
		FillArray(ref ConversationData.between_dates, 				dialogueOtherSheetNames[1]);
		FillArray(ref ConversationData.pre_date, 					dialogueOtherSheetNames[2]);
		FillArray(ref ConversationData.proposal, 					dialogueOtherSheetNames[3]);
		FillArray(ref ConversationData.post_date_comments, 			dialogueOtherSheetNames[4]);
		FillArray(ref ConversationData.other_text, 					dialogueOtherSheetNames[5]);
		FillArray(ref ConversationData.boss_intro, 					dialogueOtherSheetNames[6]);			
		
		// Built from the full british menu path rather than through fileDirectory; each
		// first-column value maps to its row index, which is also its row in
		// ConversationData.british because both readers stop at the same ',,' line.
		FillAccDictionary(ref ConversationData.britishDictionary, "TextFiles/Restaurant_Menu_Data/" + foodInfoSheetNames[0]);
		
		// Must come last, since it reads the arrays filled above.
		FillConversationDictionary();
	}

	/// <summary>
	/// Scans rows in order and returns the first one whose first cell equals id exactly
	/// (case-sensitive). It returns null when the table is not loaded or no row matches; for
	/// example it returns t[2] when t[2][0] equals id and no earlier row's first cell does.
	/// </summary>
	public static string[] GetRowFromID(string id, string[][] array)
	{
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				// A row with no cells, which SplitCSV returns for a blank line, is skipped instead
				// of throwing on [0].
				if (array[i].Length > 0 && array[i][0] == id)
				{
					return array[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Each helper reads a fixed cell layout, and the number passed is the first text cell.
	/// Hashtable.Add throws on a key already present, so a '#' id repeated across any of these
	/// sheets stops the build, except in AddTextToDictionary, which catches it.
	/// </summary>
	void FillConversationDictionary()
	{
		// A new table on every call, so keys from an earlier run cannot collide with this one.
		ConversationData.englishText = new System.Collections.Hashtable();
		
		// Conversation and event rows keep their four texts in cells 6 to 9.
		AddConversationToDictionary(ref ConversationData.introduction, 6);
		AddConversationToDictionary(ref ConversationData.occupation, 6);
		AddConversationToDictionary(ref ConversationData.interestA, 6);
		AddConversationToDictionary(ref ConversationData.guilty_pleasure, 6);
		AddConversationToDictionary(ref ConversationData.bad_habit, 6);
		AddConversationToDictionary(ref ConversationData.personality, 6);
		AddConversationToDictionary(ref ConversationData.hairstyle, 6);
		AddConversationToDictionary(ref ConversationData.face, 6);
		AddConversationToDictionary(ref ConversationData.clothes, 6);
		AddConversationToDictionary(ref ConversationData.horoscopes, 6);
		AddConversationToDictionary(ref ConversationData.abandon_date, 6);
		AddConversationToDictionary(ref ConversationData.akward_silence, 6);
		AddConversationToDictionary(ref ConversationData.end_of_date, 6);
		AddConversationToDictionary(ref ConversationData.hair_colour, 6);
		AddConversationToDictionary(ref ConversationData.punctuality, 6);
		AddConversationToDictionary(ref ConversationData.restaurant, 6);
		AddConversationToDictionary(ref ConversationData.gifts, 6);
		AddConversationToDictionary(ref ConversationData.weather, 6);
		
		AddConversationToDictionary(ref ConversationData.menuGame, 6);
		AddConversationToDictionary(ref ConversationData.spider, 6);
		AddConversationToDictionary(ref ConversationData.ex_partner, 6);
		AddConversationToDictionary(ref ConversationData.spotTheWaiter, 6);
		AddConversationToDictionary(ref ConversationData.splitTheBill, 6);
		AddConversationToDictionary(ref ConversationData.tipTheWaiter, 6);
		AddConversationToDictionary(ref ConversationData.childhood_memories, 6);
		AddConversationToDictionary(ref ConversationData.stifle_the_fart, 6);
		AddConversationToDictionary(ref ConversationData.ring_taxi, 6);
		AddConversationToDictionary(ref ConversationData.flirting_game, 6);
		AddConversationToDictionary(ref ConversationData.spot_the_difference, 6);
		AddConversationToDictionary(ref ConversationData.compliments_to_chef, 6);
		AddConversationToDictionary(ref ConversationData.dessert_trolley, 6);
		AddConversationToDictionary(ref ConversationData.remember_name, 6);
		AddConversationToDictionary(ref ConversationData.chocolate_box, 6);
		AddConversationToDictionary(ref ConversationData.find_in_picture, 6);
		
		// personality_responces keeps its four texts in cells 3 to 6, while the five question
		// sheets use a helper that reads five cells each.
		AddConversationToDictionary(ref ConversationData.personality_responces, 3);
		AddPersonalityQuestionsToDictionary(ref ConversationData.active_relaxed);
		AddPersonalityQuestionsToDictionary(ref ConversationData.controlled_carefree);
		AddPersonalityQuestionsToDictionary(ref ConversationData.introvert_extrovert);
		AddPersonalityQuestionsToDictionary(ref ConversationData.oldschool_newschool);
		AddPersonalityQuestionsToDictionary(ref ConversationData.romantic_spicy);
		
		AddKittyToDictionary(ref ConversationData.kitty_introduction);	
		// These two maps re-read the introduction and tutorial files to index rows by first-column
		// id; the indices match rows of kitty_introduction and kitty_tutorial.
		FillAccDictionary(ref ConversationData.kittyDictionary, "TextFiles/Kitty_Speech/" + kittySpeechInfoSheetNames[0]);
		FillAccDictionary(ref ConversationData.kittyTutorialDictionary, "TextFiles/Kitty_Speech/" + kittySpeechInfoSheetNames[1]);
		
		// Only these four letter sheets feed englishText; the avatar and facebook letter arrays
		// are not passed to any helper here.
		AddLettersToDictionary(ref ConversationData.letters_positive);
		AddLettersToDictionary(ref ConversationData.letters_client_negative);
		AddLettersToDictionary(ref ConversationData.letters_candidate_negative);
		AddLettersToDictionary(ref ConversationData.letters_both_negative);
		
		// Single-text sheets: the key is the bare id with no suffix, and the text comes from cell
		// 2.
		AddTextToDictionary(ref ConversationData.other_text, 2);
		AddTextToDictionary(ref ConversationData.kitty_hud_messages, 2);
		
		AddPostDateConversationToDictionary(ref ConversationData.post_date_comments, 6);
		AddConversationToDictionary(ref ConversationData.proposal, 6);		
		AddConversationToDictionary(ref ConversationData.new_client_intro, 6);
		AddConversationToDictionary(ref ConversationData.between_dates, 6);
		// pre_date texts start at cell 4, so cells 4 to 7 are read.
		AddConversationToDictionary(ref ConversationData.pre_date, 4);
		AddConversationToDictionary(ref ConversationData.boss_intro, 6);
	}
	
	/// <summary>
	/// For each row whose id starts with '#', stores four consecutive cells under id+'a' to id+'d'.
	/// With columnNumber 6 and a row id "#x1", cells 6, 7, 8 and 9 become "#x1a" to "#x1d". A '#'
	/// row with fewer than columnNumber + 4 cells throws IndexOutOfRangeException, and trailing
	/// empty cells count against that because SplitCSV drops them.
	/// </summary>
	void AddConversationToDictionary(ref string[][] conversationArray, int columnNumber)
	{
		for(int i = 0; i < conversationArray.Length; i++)
		{
			// Header rows and other rows without a leading '#' are skipped. Blank lines before the
			// ',,' terminator cannot appear in these sheets: their split row has no cell 0, so
			// this test throws.
			if(conversationArray[i][0].StartsWith("#"))
			{	
				englishText.Add(conversationArray[i][0] + "a", conversationArray[i][columnNumber]);
				englishText.Add(conversationArray[i][0] + "b", conversationArray[i][columnNumber + 1]);
				englishText.Add(conversationArray[i][0] + "c", conversationArray[i][columnNumber + 2]);
				englishText.Add(conversationArray[i][0] + "d", conversationArray[i][columnNumber + 3]);
			}
		}
	}
	
	/// <summary>
	/// Each row holds two blocks: good texts in cells columnNumber to columnNumber + 3 under a_good
	/// to d_good, and bad texts from columnNumber + 5 under a_bad to d_bad. Cell columnNumber + 4
	/// is not read; with 6 this means cells 6 to 9, then 11 to 14.
	/// </summary>
	void AddPostDateConversationToDictionary(ref string[][] conversationArray, int columnNumber)
	{
		// Starts at row 1, so row 0 is never added even if its id starts with '#'.
		for(int i = 1; i < conversationArray.Length; i++)
		{
			if(conversationArray[i][0].StartsWith("#"))
			{	
				englishText.Add(conversationArray[i][0] + "a_good", conversationArray[i][columnNumber]);
				englishText.Add(conversationArray[i][0] + "b_good", conversationArray[i][columnNumber + 1]);
				englishText.Add(conversationArray[i][0] + "c_good", conversationArray[i][columnNumber + 2]);
				englishText.Add(conversationArray[i][0] + "d_good", conversationArray[i][columnNumber + 3]);
				
				englishText.Add(conversationArray[i][0] + "a_bad", conversationArray[i][columnNumber + 5]);
				englishText.Add(conversationArray[i][0] + "b_bad", conversationArray[i][columnNumber + 6]);
				englishText.Add(conversationArray[i][0] + "c_bad", conversationArray[i][columnNumber + 7]);

				// The last bad text is optional: when that cell is blank and last on the line,
				// SplitCSV returns no element for it, the row is shorter, and no d_bad key is
				// added.
				if(columnNumber + 8 < conversationArray[i].Length)
				{
					englishText.Add(conversationArray[i][0] + "d_bad", conversationArray[i][columnNumber + 8]);
				}
			}
		}
	}
	
	/// <summary>
	/// Letter rows keep their four texts in cells 1 to 4, stored under id+'a' to id+'d'.
	/// </summary>
	void AddLettersToDictionary(ref string[][] conversationArray)
	{
		int columnNumber = 1;
		
		for(int i = 0; i < conversationArray.Length; i++)
		{
			if(conversationArray[i][0].StartsWith("#"))
			{	
				englishText.Add(conversationArray[i][0] + "a", conversationArray[i][columnNumber]);
				englishText.Add(conversationArray[i][0] + "b", conversationArray[i][columnNumber + 1]);
				englishText.Add(conversationArray[i][0] + "c", conversationArray[i][columnNumber + 2]);
				englishText.Add(conversationArray[i][0] + "d", conversationArray[i][columnNumber + 3]);
			}
		}
	}
	
	/// <summary>
	/// Kitty introduction rows carry six texts, cells 4 to 9, stored under suffixes 'a' to 'f'.
	/// </summary>
	void AddKittyToDictionary(ref string[][] conversationArray)
	{
		for(int i = 0; i < conversationArray.Length; i++)
		{
			if(conversationArray[i][0].StartsWith("#"))
			{	
				englishText.Add(conversationArray[i][0] + "a", conversationArray[i][4]);
				englishText.Add(conversationArray[i][0] + "b", conversationArray[i][5]);
				englishText.Add(conversationArray[i][0] + "c", conversationArray[i][6]);
				englishText.Add(conversationArray[i][0] + "d", conversationArray[i][7]);
				englishText.Add(conversationArray[i][0] + "e", conversationArray[i][8]);
				englishText.Add(conversationArray[i][0] + "f", conversationArray[i][9]);
			}
		}
	}	
	
	/// <summary>
	/// Each personality question row supplies five texts from cells 2 to 6, stored under suffixes
	/// 'a' to 'e'.
	/// </summary>
	void AddPersonalityQuestionsToDictionary(ref string[][] conversationArray)
	{
		for(int i = 0; i < conversationArray.Length; i++)
		{
			if(conversationArray[i][0].StartsWith("#"))
			{	
				englishText.Add(conversationArray[i][0] + "a", conversationArray[i][2]);
				englishText.Add(conversationArray[i][0] + "b", conversationArray[i][3]);
				englishText.Add(conversationArray[i][0] + "c", conversationArray[i][4]);
				englishText.Add(conversationArray[i][0] + "d", conversationArray[i][5]);
				englishText.Add(conversationArray[i][0] + "e", conversationArray[i][6]);
			}
		}
	}	
	
	/// <summary>
	/// Stores one cell per '#' row under the bare id, so these ids must not also appear elsewhere
	/// in englishText without a suffix.
	/// </summary>
	void AddTextToDictionary(ref string[][] conversationArray, int columnNumber)
	{
		
		for(int i = 0; i < conversationArray.Length; i++)
		{
			if(conversationArray[i][0].StartsWith("#"))
			{
				// A duplicate key or a row too short for columnNumber lands in the catch, which
				// logs the id and continues with the next row rather than stopping the build.
				try
				{
					englishText.Add(conversationArray[i][0], conversationArray[i][columnNumber]);
				}
				catch
				{
					Debug.LogWarning("Empty: " + conversationArray[i][0]);
				}
			}
		}
	}
	
	/// <summary>
	/// Loads the text asset at fileDirectory + sheetName and stores it in arrayName as one cell
	/// array per line. Reading stops at the end or at the first line starting with ',,', which is
	/// not kept. Lines are buffered first so the outer array can be sized exactly, and the ref
	/// assignment replaces the caller's static field with a new array each call.
	/// </summary>
	void FillArray(ref string[][] arrayName, string sheetName)
	{
		string directory = fileDirectory + sheetName;
	
		// The path has no extension, as Resources.Load expects; if no asset is found the cast
		// yields null and the next line throws.
		TextAsset textAsset = (TextAsset)Resources.Load(directory);
		
		System.IO.StringReader reader = new System.IO.StringReader(textAsset.text);

		System.Collections.ArrayList list = new System.Collections.ArrayList();
		string temp;
		
		while((temp = reader.ReadLine()) != null)
		{
			// A line whose first two cells are empty marks the end of the data, and anything below
			// it in the file is ignored.
			if(temp.StartsWith(",,"))
			{
				break;
			}
			
			list.Add(temp);
		}
		
		reader.Close();
		
		arrayName = new string[list.Count][];
		
		int l = 0;
		foreach(string s in list)
		{
			// Rows may differ in length, since SplitCSV keeps interior empty cells but not
			// trailing ones.
			arrayName[l] = SplitCSV(s);
			l++;
		}
		
		filesLoaded ++;
	}
	
	/// <summary>
	/// Builds a fresh table mapping each line's first cell to its line index, reading the full path
	/// given rather than fileDirectory. Line counting and the ',,' stop match FillArray, so for a
	/// sheet read by both, hashtable[id] is the index of that id's row in the array.
	/// </summary>
	void FillAccDictionary(ref System.Collections.Hashtable hashtable, string filename)
	{
		hashtable = new System.Collections.Hashtable();
		
		TextAsset textAsset = (TextAsset)Resources.Load(filename);
		
		System.IO.StringReader reader = new System.IO.StringReader(textAsset.text);
		
		int l = 0;
		string temp;
		while((temp = reader.ReadLine()) != null)
		{
			if(temp.StartsWith(",,"))
			{
				break;
			}
			
			string[] accString = SplitCSV(temp);
			
			try
			{	
				// When an id repeats, Add throws and the first index stays; the warning names the
				// repeated id.
				hashtable.Add(accString[0], l);
			}
			catch
			{
				Debug.LogWarning("Repeated: " + accString[0]);
			}
			// Counted even for repeated ids, so later indices still match row positions.
			l++;
		}

		reader.Close();
	}
	
	/// <summary>
	/// Splits one CSV line into cell values. Each regex match is one field, and Groups[1] is the
	/// named group x, the only capturing group under ExplicitCapture.
	/// </summary>
	public static string[] SplitCSV(string line)
	{
		// Three alternatives per field: an empty field (zero-width, just before a comma or line
		// break); a double-quoted field whose value is the text between the quotes, with doubled
		// quotes left doubled; or a run of characters up to the next comma. An optional comma then
		// ends the match. For the line a,"b, c",,d this gives four cells: a, then b, c, then an
		// empty string, then d. A line ending in a comma gives no final empty cell.
		var values = System.Text.RegularExpressions.Regex.Matches(line, @"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)",
			System.Text.RegularExpressions.RegexOptions.ExplicitCapture)
				.Cast<System.Text.RegularExpressions.Match>()
				.Select(m => m.Groups[1].Value)
				.ToArray();
		return values;
	}
}
