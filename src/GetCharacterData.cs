/*
 * Downloads published spreadsheet sheets as CSV and saves each as a text file under
 * Application.dataPath. The sheets come in three groups, each with parallel arrays of URLs and
 * sheet names, plus a target folder. UpdateSpreadsheets resets the counters and starts one
 * GetSpreadsheet coroutine per sheet, so all requests are in flight at once. Each coroutine cleans
 * the text, writes it to a temp file and copies it over the saved file only when the contents
 * differ. downloaded counts successful sheets against totalSheets; a failed sheet is logged and
 * never counted.
 */
#pragma warning disable 0219

using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
// downloads the material used to make characters

public class GetCharacterData : MonoBehaviour
{
    /// <summary>
    /// Checked in Awake: when already set, the game object is destroyed.
    /// </summary>
    public GetCharacterData Instance;

    /// <summary>
    /// Holds the last failure message; each failing sheet overwrites it, and UpdateSpreadsheets
    /// clears it.
    /// </summary>
    private string errorText = string.Empty;

    /// <summary>
    /// Incremented only by a successful sheet, so it reaches totalSheets only when no sheet fails.
    /// </summary>
    public int downloaded;

    public int totalSheets;

    /// <summary>
    /// Relative to Application.dataPath; the sheet name plus a .txt extension is appended to form
    /// each file path.
    /// </summary>
    private string charInfoFolder = @"/Resources/TextFiles/Character_Info/";

    /// <summary>
    /// Entry i is saved under entry i of characterInfoSheetNames, so the two arrays must stay
    /// aligned.
    /// </summary>
    private string[] characterInfo = new string[] {
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=0&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=1&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=5&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=6&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=7&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=2&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=4&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_INFO_SHEET_KEY&single=true&gid=3&output=csv",
    };

    //These need to be in the same order as the urls, otherwise script breaks
    private string[] characterInfoSheetNames = new string[]
    {
            "first_names",
            "surnames",
            "stereotypes",
            "affinities",// formerly male preferences 
            "personality",
            "horoscope",
            "location",
            "restaurants"
    };

    /// <summary>
    /// Target folder for the interests, occupations and bad habits sheets.
    /// </summary>
    private string interestOccupationFolder = @"/Resources/TextFiles/Interests_Occupations/";

    private string[] interestOccupationData = new string[]
    {
            "https://spreadsheets.example/pub?key=INTERESTS_OCCUPATIONS_SHEET_KEY&single=true&gid=27&output=csv",
            "https://spreadsheets.example/pub?key=INTERESTS_OCCUPATIONS_SHEET_KEY&single=true&gid=28&output=csv",
            "https://spreadsheets.example/pub?key=INTERESTS_OCCUPATIONS_SHEET_KEY&single=true&gid=17&output=csv",

    };

    //These need to be in the same order as the urls, otherwise script breaks
    private string[] interestOccupationSheetNames = new string[]
    {
            "interests",
            "occupations",
            "bad_habits",
    };

    private string charDataFolder = @"/Resources/TextFiles/Character_Data/";

    /// <summary>
    /// Entry i is saved under entry i of characterDataSheetNames; both arrays must keep the same
    /// order and length.
    /// </summary>
    private string[] characterData = new string[]
    {
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=0&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=11&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=2&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=15&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=14&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=42&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=40&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=43&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=16&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=37&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=3&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=5&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=1&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=17&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=4&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=18&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=21&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=19&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=6&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=22&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=24&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=7&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=28&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=31&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=35&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=32&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=36&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=26&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=27&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=38&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=46&output=csv",
            "https://spreadsheets.example/pub?key=CHARACTER_DATA_SHEET_KEY&single=true&gid=45&output=csv",
    };

    //These need to be in the same order as the urls, otherwise the script breaks
    private string[] characterDataSheetNames = new string[]
    {
            "faces",
            "body",

            "noses",
            "colour_skin",

            "hairstyles_male",
            "hairstyles_female",
            "accessories_hair_male",
            "accessories_hair_female",
            "colour_hair_male",
            "colour_hair_female",

            "eyebrows",
            "facial_hair",

            "eyes",
            "colour_eyes",

            "mouths",
            "colour_lips",

            "make_up",

            "clothing_inner_male",
            "clothing_outer_male",
            "clothing_inner_female",
            "clothing_outer_female",
            "accessories_body_male",
            "accessories_body_female",
            "earrings_male",
            "earrings_female",
            "glasses_male",
            "glasses_female",
            "outfits_male",
            "outfits_female",
            "colour_clothes_male",
            "colour_clothes_female",

            "expressions",
    };
    // get CSV sheets from the online spreadsheets
    void Awake()
    {

        // When Instance is already set, the game object is destroyed at once; otherwise the
        // component records itself, and DontDestroyOnLoad keeps it across scene loads.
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
    public void UpdateSpreadsheets()
    {
        // Length mismatches are only logged; the downloads still start, and GetSpreadsheet indexes
        // the URL and name arrays with the same index.
        if (characterInfo.Length != characterInfoSheetNames.Length)
        {
            Debug.LogError("CharInfo: # of sheet names != # of urls");
        }
        if (interestOccupationData.Length != interestOccupationSheetNames.Length)
        {
            Debug.LogError("CharData: # of sheet names != # of urls");
        }
        if (characterData.Length != characterDataSheetNames.Length)
        {
            Debug.LogError("CharData: # of sheet names != # of urls");
        }
        // totalSheets and downloaded are reset before any coroutine starts, so progress is counted
        // per call.
        totalSheets = characterInfo.Length + characterData.Length + interestOccupationData.Length;
        downloaded = 0;
        errorText = string.Empty;

        // Coroutines start in order but finish as responses arrive, so files may be written in any
        // order.
        for (int i = 0; i < characterInfo.Length; i++)
        {
            StartCoroutine(GetSpreadsheet(characterInfo, characterInfoSheetNames, charInfoFolder, i));
        }
        for (int i = 0; i < interestOccupationData.Length; i++)
        {
            StartCoroutine(GetSpreadsheet(interestOccupationData, interestOccupationSheetNames, interestOccupationFolder, i));
        }
        for (int i = 0; i < characterData.Length; i++)
        {
            StartCoroutine(GetSpreadsheet(characterData, characterDataSheetNames, charDataFolder, i));
        }
    }
    /// <summary>
    /// Fetches url[sheet] and, on success, saves the cleaned lines as sheetName[sheet] in folder.
    /// </summary>
    IEnumerator GetSpreadsheet(string[] url, string[] sheetName, string folder, int sheet)
    {
        WWW www = new WWW(url[sheet]);
        // Suspends until the request finishes. From here on the coroutine runs on the main thread
        // with no further yield, so two sheets never write the shared temp file at the same time.
        yield return www;

        if (www.error == null)
        {
            string filePath = Application.dataPath + folder + sheetName[sheet] + ".txt";
            string tempPath = Application.dataPath + folder + "temp.txt";

            // Empties any old temp file first, because File.OpenWrite does not truncate, and
            // shorter text would otherwise leave old bytes at the end.
            File.WriteAllText(tempPath, string.Empty);

            System.IO.FileStream fs = System.IO.File.OpenWrite(tempPath);
            System.IO.BufferedStream bs = new System.IO.BufferedStream(fs);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(bs);

            string[] textFile = www.text.Split("\n"[0]);
            // Character 160 is the Unicode non-breaking space; each one is replaced with a normal
            // space.
            char incorrectSpaceChar = Convert.ToChar(160);
            for (int i = 0; i < textFile.Length; i++)
            {
                // A line starting with two commas ends the data, and it and every later line are
                // dropped. Example: the lines a,b then c,d then ,, then e,f save only the first
                // two.
                if (textFile[i].StartsWith(",,"))
                {
                    break;
                }
                string stringToWrite = textFile[i].Replace(incorrectSpaceChar, ' ');
                sw.WriteLine(stringToWrite);
            }
            // Closing the writer, the buffer and the stream in that order flushes the buffered
            // text before the comparison below reads the file.
            sw.Close();
            bs.Close();
            fs.Close();

            // The saved file is overwritten only when ToolBox.FileEquals reports a difference, so
            // an unchanged sheet leaves it untouched; updates are logged as warnings so they stand
            // out.
            if (!ToolBox.FileEquals(tempPath, filePath))
            {
                File.Copy(tempPath, filePath, true);

                Debug.LogWarning(sheetName[sheet] + " updated!");
            }
            else
            {
                Debug.Log(sheetName[sheet] + " same");
            }

            downloaded++;
        }
        else
        {
            // A failed sheet leaves its saved file as it was and does not count toward downloaded.
            errorText = "Error with sheet " + sheet + ": " + sheetName[sheet];
            Debug.LogError(errorText);
            Debug.LogError(www.error);
        }
    }
}//end of class
