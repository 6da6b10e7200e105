/*
 * Loads the game's CSV sheets from Unity Resources into static jagged string tables, and builds
 * Hashtables that map a row's first field to its row number. Initialize makes the first instance a
 * persistent singleton and runs LoadSpreadsheets. LoadSpreadsheets sets the static fileDirectory
 * before each group of FillArray calls, then builds the dictionaries with FillAccDictionary. Both
 * readers stop at the first line starting with ",," and split rows with SplitCsvLine, so an index
 * found in a dictionary addresses the same row in the matching table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;


public class CharacterData : MonoBehaviour {

	/// <summary>
	/// Set by the first Initialize call; any later instance that finds it set destroys its own
	/// GameObject, so only the first instance loads the sheets.
	/// </summary>
	static CharacterData Instance;

	//Loading spreadsheets as text
	string[] characterInfoSheetNames = {"first_names", "surnames", "stereotypes", "affinities", "personality", "horoscope", "location", "restaurants"};

	string[] interestOccupationSheetNames = {"interests", "occupations", "bad_habits", "horoscopeMatch"};

	/// <summary>
	/// LoadSpreadsheets reads these names by index 0 to 31, so their order must match the field
	/// that each call fills.
	/// </summary>
	string[] characterDataSheetNames = {"faces", "body", "noses", "colour_skin", "hairstyles_male", "hairstyles_female",  "accessories_hair_male", "accessories_hair_female", "colour_hair_male", "colour_hair_female",  "eyebrows", "facial_hair", "eyes", "colour_eyes", "mouths", "colour_lips", "make_up", "clothing_inner_male", "clothing_outer_male", "clothing_inner_female", "clothing_outer_female", "accessories_body_male", "accessories_body_female", "earrings_male", "earrings_female", "glasses_male", "glasses_female", "outfits_male", "outfits_female", "colour_clothes_male", "colour_clothes_female", "expressions"};

	/// <summary>
	/// Each table is indexed [row][field]: one row per line read before the terminator line, and
	/// one string per CSV field, so rows can differ in length.
	/// </summary>
	public static string[][] first_names;
	public static string[][] surnames;
    public static string[][] stereotypes;
    public static string[][] affinities;
    public static string[][] personality;
    public static string[][] horoscope;
    public static string[][] location;
    public static string[][] restaurants;

    public static string[][] interests;
    public static string[][] occupations;
    public static string[][] bad_habits;
    public static string[][] horoscopeMatch;

    public static string[][] faces;
    public static string[][] body;
    public static string[][] noses;
    public static string[][] colour_skin;
    public static string[][] hairstyles_male;
    public static string[][] hairstyles_female;
    public static string[][] accessories_hair_male;
    public static string[][] accessories_hair_female;
    public static string[][] colour_hair_male;
    public static string[][] colour_hair_female;
    public static string[][] eyebrows;
    public static string[][] facial_hair;
    public static string[][] eyes;
    public static string[][] colour_eyes;
    public static string[][] mouths;
    public static string[][] colour_lips;
    public static string[][] make_up;
    public static string[][] clothing_inner_male;
    public static string[][] clothing_outer_male;
    public static string[][] clothing_inner_female;
    public static string[][] clothing_outer_female;
    public static string[][] accessories_body_male;
    public static string[][] accessories_body_female;
    public static string[][] earrings_male;
    public static string[][] earrings_female;
    public static string[][] glasses_male;
    public static string[][] glasses_female;
    public static string[][] outfits_male;
    public static string[][] outfits_female;
    public static string[][] colour_clothes_male;
    public static string[][] colour_clothes_female;
    public static string[][] expressions;

    /// <summary>
    /// Each maps a sheet row's first field to that row's index as a boxed int, so callers unbox it
    /// with (int). The colour pair is built from the colour_clothes sheets.
    /// </summary>
    public static Hashtable colourDictionaryMale;
    public static Hashtable colourDictionaryFemale;
    public static Hashtable hairAccDictionaryMale;
    public static Hashtable hairAccDictionaryFemale;
    public static Hashtable clothesAccDictionaryMale;
    public static Hashtable clothesAccDictionaryFemale;

    /// <summary>
    /// interestsDictionary, occupationDictionary, badHabitDictionary and characterExpressions give
    /// row indices into interests, occupations, bad_habits and expressions.
    /// </summary>
    public static Hashtable interestsDictionary;
    public static Hashtable occupationDictionary;
    public static Hashtable badHabitDictionary;
    public static Hashtable stereotypeMetadataDictionary;
    public static Hashtable personalityMetadataDictionary;
    public static Hashtable characterExpressions;
    
    /// <summary>
    /// LoadSpreadsheets resets filesLoaded to 0, and each FillArray call increments it.
    /// </summary>
    public static int filesLoaded;
    public static int noOfTextFiles;

    
	/// <summary>
	// Setup
	/// </summary>
	public void Initialize () {
	    
		// Unity's implicit bool on a UnityEngine.Object is true while the stored instance exists,
		// so a second component destroys its whole GameObject immediately and loads nothing.
		if (Instance){
			DestroyImmediate(gameObject);
		}
		else {
			Instance = this;
			DontDestroyOnLoad(this);
	        
	        LoadSpreadsheets();
	    }	
	}
	
    
    /// <summary>
	/// Load spreadsheets as TextAssets and convert to string[][]
	/// </summary>
    
    
	public void LoadSpreadsheets(){


	    // Sums the lengths of characterInfoSheetNames (8) and characterDataSheetNames (32), giving
	    // 40.
	    noOfTextFiles = characterInfoSheetNames.Length + characterDataSheetNames.Length;
	    filesLoaded = 0;

	    // FillArray prefixes this static folder path to each sheet name, so it must be set before
	    // each group of calls that share a folder.
	    fileDirectory = "TextFiles/Character_Info/";

	    FillArray(ref first_names, characterInfoSheetNames[0]);
		FillArray(ref surnames, characterInfoSheetNames[1]);
        FillArray(ref stereotypes, characterInfoSheetNames[2]);
        FillArray(ref affinities, characterInfoSheetNames[3]);
        FillArray(ref personality, characterInfoSheetNames[4]);
        FillArray(ref horoscope, characterInfoSheetNames[5]);
        FillArray(ref location, characterInfoSheetNames[6]);
        FillArray(ref restaurants, characterInfoSheetNames[7]);

	    fileDirectory = "TextFiles/Interests_Occupations/";

        FillArray(ref interests, interestOccupationSheetNames[0]);
        FillArray(ref occupations, interestOccupationSheetNames[1]);
        FillArray(ref bad_habits, interestOccupationSheetNames[2]);
        FillArray(ref horoscopeMatch, interestOccupationSheetNames[3]);

	    fileDirectory = "TextFiles/Character_Data/";

        FillArray(ref faces,                    characterDataSheetNames[0]);
        FillArray(ref body,                     characterDataSheetNames[1]);
        FillArray(ref noses,                    characterDataSheetNames[2]);
        FillArray(ref colour_skin,              characterDataSheetNames[3]);
        FillArray(ref hairstyles_male,          characterDataSheetNames[4]);
        FillArray(ref hairstyles_female,        characterDataSheetNames[5]);
        FillArray(ref accessories_hair_male,    characterDataSheetNames[6]);
        FillArray(ref accessories_hair_female,  characterDataSheetNames[7]);
        FillArray(ref colour_hair_male,         characterDataSheetNames[8]);
        FillArray(ref colour_hair_female,       characterDataSheetNames[9]);
        FillArray(ref eyebrows,                 characterDataSheetNames[10]);
        FillArray(ref facial_hair,              characterDataSheetNames[11]);
        FillArray(ref eyes,                     characterDataSheetNames[12]);
        FillArray(ref colour_eyes,              characterDataSheetNames[13]);
        FillArray(ref mouths,                   characterDataSheetNames[14]);
        FillArray(ref colour_lips,              characterDataSheetNames[15]);
        FillArray(ref make_up,                  characterDataSheetNames[16]);
        FillArray(ref clothing_inner_male,      characterDataSheetNames[17]);
        FillArray(ref clothing_outer_male,      characterDataSheetNames[18]);
        FillArray(ref clothing_inner_female,    characterDataSheetNames[19]);
        FillArray(ref clothing_outer_female,    characterDataSheetNames[20]);
        FillArray(ref accessories_body_male,    characterDataSheetNames[21]);
        FillArray(ref accessories_body_female,  characterDataSheetNames[22]);
        FillArray(ref earrings_male,            characterDataSheetNames[23]);
        FillArray(ref earrings_female,          characterDataSheetNames[24]);
        FillArray(ref glasses_male,             characterDataSheetNames[25]);
        FillArray(ref glasses_female,           characterDataSheetNames[26]);
        FillArray(ref outfits_male,             characterDataSheetNames[27]);
        FillArray(ref outfits_female,           characterDataSheetNames[28]);
        FillArray(ref colour_clothes_male,      characterDataSheetNames[29]);
        FillArray(ref colour_clothes_female,    characterDataSheetNames[30]);
        FillArray(ref expressions,              characterDataSheetNames[31]);
        

        // Fill in hashtables for accessories
        FillAccDictionary(ref colourDictionaryMale, "TextFiles/Character_Data/colour_clothes_male");
        FillAccDictionary(ref colourDictionaryFemale, "TextFiles/Character_Data/colour_clothes_female");
        FillAccDictionary(ref hairAccDictionaryMale, "TextFiles/Character_Data/accessories_hair_male");
        FillAccDictionary(ref hairAccDictionaryFemale, "TextFiles/Character_Data/accessories_hair_female");
        FillAccDictionary(ref clothesAccDictionaryMale, "TextFiles/Character_Data/accessories_body_male");
        FillAccDictionary(ref clothesAccDictionaryFemale, "TextFiles/Character_Data/accessories_body_female");

        FillAccDictionary(ref characterExpressions, "TextFiles/Character_Data/expressions");

        // Each dictionary rereads its sheet from a full Resources path and does not use
        // fileDirectory.
        FillAccDictionary(ref interestsDictionary, "TextFiles/Interests_Occupations/interests");
        FillAccDictionary(ref occupationDictionary, "TextFiles/Interests_Occupations/occupations");
        FillAccDictionary(ref badHabitDictionary, "TextFiles/Interests_Occupations/bad_habits");
    }
    
	
	/// <summary>
	/// Loads the TextAsset at fileDirectory + sheetName (Resources paths omit the extension) and
	/// replaces the referenced table with one split row per line. Resources.Load returns null for a
	/// missing asset, and text.text then throws NullReferenceException.
	/// </summary>
	void FillArray(ref string[][] arrayName, string sheetName){
	    
		string sheetFilename = fileDirectory + sheetName;
		
		TextAsset text = (TextAsset)Resources.Load(sheetFilename);
	    
	    
	    // Get text file line by line
	    StringReader sr = new StringReader(text.text);
	    // Lines are buffered first because the row count, which sizes the outer array, is only
	    // known after reading.
	    ArrayList lineList = new ArrayList();
	    string line;
	    while ( (line = sr.ReadLine()) != null )
	    {
            // A line beginning with two commas ends the data, and it and every later line are
            // dropped. FillAccDictionary uses the same rule, so row numbers agree.
            if (line.StartsWith(",,")) break;
	        lineList.Add(line);
	    }
	    sr.Close();
	    
	    // Create the size of string[][]
	    arrayName = new string[lineList.Count][];
	    
	    // Fill string[][] witth text file
	    int i = 0;
	    foreach(string s in lineList)
	    {
	        arrayName[i] = SplitCsvLine(s);
	        i++;
	    }
	    
	    filesLoaded++;
	}
    
    
	/// <summary>
	/// Builds a fresh Hashtable that maps each line's first CSV field to its zero-based line
	/// number, up to the same ",," terminator that FillArray uses.
	/// </summary>
	void FillAccDictionary(ref Hashtable hashtable, string filename){
	    
        hashtable = new Hashtable();
	    
		TextAsset text = (TextAsset)Resources.Load(filename);
	        
	    // Get text file line by line
	    StringReader sr = new StringReader(text.text);
        // Advances for every line, repeated keys included, so the indices of later keys still
        // match the table rows.
        var i = 0;
	    string line;
	    string[] returnString;
	    while ( (line = sr.ReadLine()) != null )
	    {
            if (line.StartsWith(",,")) break;
            returnString = SplitCsvLine(line);
            try
            {
                // Hashtable.Add throws ArgumentException on an existing key; the catch keeps the
                // first row's index and only logs a warning. Example: if rows 3 and 7 both start
                // with "Chef", the key maps to 3.
                hashtable.Add(returnString[0], i);
            }
            catch
            {
                Debug.LogWarning("Repeated: " + returnString[0]);
            }
            
            i++;
	    }
	    sr.Close();
	    
	    
	}
	
    static string fileDirectory = string.Empty;

	/// <summary>
	/// Splits one line into trimmed field values; each regex match is one field, either
	/// single-quoted, double-quoted or bare, ending at a comma or the end of the line. Quotes are
	/// stripped, but backslash escapes inside them are kept as written. Example: "a, 'b c' ,,d,"
	/// gives ["a", "b c", "", "d"]. The empty field between commas is kept, while the lookahead
	/// rejects the empty value after the final comma.
	/// </summary>
	string[] SplitCsvLine(string line)
	{
	     // IgnorePatternWhitespace drops the layout and the # notes from the pattern.
	     // ExplicitCapture makes the shared name val the only numbered group, so Groups[1] reads
	     // whichever alternative matched.
	     string pattern = @"
	    # Match one value in valid CSV string.
	    (?!\s*$)                                      # Don't match empty last value.
	    \s*                                           # Strip whitespace before value.
	    (?:                                           # Group for value alternatives.
	      '(?<val>[^'\\]*(?:\\[\S\s][^'\\]*)*)'       # Either $1: Single quoted string,
	    | ""(?<val>[^""\\]*(?:\\[\S\s][^""\\]*)*)""   # or $2: Double quoted string,
	    | (?<val>[^,""\s\\]*(?:\s+[^,""\s\\]+)*)    # or $3: Non-comma, non-quote stuff.
	    )                                             # End group of value alternatives.
	    \s*                                           # Strip whitespace after value.
	    (?:,|$)                                       # Field ends on comma or EOS.
	    ";
	
	    // split the source string using the pattern, then cast and convert the result to an array
	    string[] result = System.Linq.Enumerable.ToArray( System.Linq.Enumerable.Select( Regex.Matches(line, pattern, RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline).Cast<Match>(), m => m.Groups[1].Value));
	
	    return result;
	}
}
