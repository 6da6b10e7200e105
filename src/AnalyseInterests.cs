/*
 * A single persistent instance starts a spreadsheet download through getCharData. It then polls
 * each frame until every sheet has arrived, and reloads the character data and probabilities. It
 * can also count the slash-separated tags in column 1 of the CharacterData occupations and
 * interests tables, and writes each count as a "tag,count" line to a text file under the project's
 * Resources folder. UpdateSpreadsheets must be called to arm the polling. The two tag methods read
 * CharacterData tables that must already be loaded.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AnalyseInterests : MonoBehaviour {

	private static AnalyseInterests Instance;
	public  static SortedList interestsMetaDictionary;
	public  static SortedList occupationsMetaDictionary;

	public GetCharacterData getCharData;
	public CharacterData charData;
	public ProbabilityData probData;

	bool downloadData = false;

	public UILabel debugLabel;

	void Awake(){
		
		//((if this instance is not empty, then I trash the instance...))
		if (Instance){
			// A second copy destroys its own GameObject, so only the first instance survives scene
			// loads.
			DestroyImmediate(gameObject);
		}else{
			Instance = this;
			DontDestroyOnLoad(this);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( downloadData ){
			// Requiring a nonzero count keeps a state with nothing downloaded from counting as
			// finished. For example, 3 of 3 sheets triggers the load, while 2 of 3 keeps waiting.
			if ((getCharData.downloaded != 0)&&(getCharData.downloaded == getCharData.totalSheets)){
				// The flag is cleared before loading, so the load runs only once per download.
				downloadData = false;
				
				DebugPrint("updating character data");
				
				LoadSpreadsheets();			
			}
			
			
		}		
	}
	
	
	public void LoadSpreadsheets(){
		charData.LoadSpreadsheets();
		probData.GetProbabilities();
		
		DebugPrint("character data Updated!");	
	}	
	
	public void SpitOutOccupationMetaData(){
		occupationsMetaDictionary = new SortedList();
		
		// Row 0 is skipped, and only rows from index 1 are counted.
		for (int i=1; i<CharacterData.occupations.Length; i++){
			string val = CharacterData.occupations[i][1];
			string[] splitArray = val.Split("/"[0]);
			
			for (int j=0; j<splitArray.Length; j++){
				// Add throws when the tag is already a key, and the catch then increments its
				// count. For example, rows "A/B" and "A" give A=2 and B=1.
				try{
					occupationsMetaDictionary.Add (splitArray[j], 1);
				}catch{
					int temp = (int)occupationsMetaDictionary[splitArray[j]];
					temp++;
					occupationsMetaDictionary[splitArray[j]] = temp;
				}
			}
		}
		
		
		
		string fileName = Application.dataPath + "/Resources/TextFiles/Interests_Analysis/occupationMetadata.txt";
		// Emptying the file first matters because OpenWrite alone writes from the start and would
		// leave old trailing text behind when the new content is shorter.
		File.WriteAllText(fileName,string.Empty);	
		FileStream writers = File.OpenWrite(fileName);
		BufferedStream io_stream = new BufferedStream(writers);
		StreamWriter sw = new StreamWriter(io_stream);
		
		print ("NumberOfTags," + occupationsMetaDictionary.Count);
		sw.WriteLine ("NumberOfTags," + occupationsMetaDictionary.Count);
		
		print ("\n");
		sw.WriteLine (string.Empty);
		
		// SortedList enumerates its keys in sorted order, so the file lists the tags sorted.
		foreach(string key in occupationsMetaDictionary.Keys) {
			print(string.Format("{0},{1}",key,occupationsMetaDictionary[key]));
			sw.WriteLine (string.Format("{0},{1}",key,occupationsMetaDictionary[key]));
		}
		
		sw.Close();
		
		io_stream.Close();
		writers.Close();
	}
	
	public void SpitOutInterestsMetaData(){
		interestsMetaDictionary = new SortedList();
		
		// Same tally as the occupations version, with row 0 skipped here too.
		for (int i=1; i<CharacterData.interests.Length; i++){
			string val = CharacterData.interests[i][1];
			string[] splitArray = val.Split("/"[0]);
			
			for (int j=0; j<splitArray.Length; j++){
				try{
					interestsMetaDictionary.Add (splitArray[j], 1);
				}catch{
					int temp = (int)interestsMetaDictionary[splitArray[j]];
					temp++;
					interestsMetaDictionary[splitArray[j]] = temp;
				}
			}
		}
		
		string fileName = Application.dataPath + "/Resources/TextFiles/Interests_Analysis/interestsMetadata.txt";
		File.WriteAllText(fileName,string.Empty);	
		FileStream writers = File.OpenWrite(fileName);
		BufferedStream io_stream = new BufferedStream(writers);
		StreamWriter sw = new StreamWriter(io_stream);
		
		print ("NumberOfTags," + interestsMetaDictionary.Count);
		sw.WriteLine ("NumberOfTags," + interestsMetaDictionary.Count);
		
		print ("\n");
		sw.WriteLine (string.Empty);
		
		foreach(string key in interestsMetaDictionary.Keys) {
			print(string.Format("{0},{1}",key,interestsMetaDictionary[key]));
			sw.WriteLine (string.Format("{0},{1}",key,interestsMetaDictionary[key]));
		}
		
		sw.Close();
		
		io_stream.Close();
		writers.Close();
	}	
	

	public void UpdateSpreadsheets(){
		// Arms the check in Update, which reloads the data once the download count is complete.
		downloadData = true;
		
		DebugPrint("downloading character data");
		
		getCharData.UpdateSpreadsheets();
	}
	
	public void DebugPrint(string text){
		debugLabel.text = text;
	}
}
