/*
 * Keeps one persistent object that downloads the character and conversation spreadsheets and, once
 * both have fully arrived, reloads the character, conversation and probability data.
 * UpdateSpreadsheets starts the downloads and sets a flag, and Update polls both downloaders each
 * frame until they report completion.
 */
using UnityEngine;

public class GetNewSpreadsheets : MonoBehaviour
{
    private static GetNewSpreadsheets Instance;

	public GetCharacterData getCharData;
	public GetConversationData getConvData;

	public CharacterData charData;
	public ConversationData convData;
	public ProbabilityData probData;

	private bool downloadData;

	public UILabel debugLabel;

    private void Awake()
    {
        // A second instance destroys its own GameObject at once, so only the first one survives
        // scene loads.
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

	private void Update()
	{
		// Both downloads must report at least one sheet and reach their totals; the flag is then
		// cleared so the reload runs once per request.
		if (downloadData && getCharData.downloaded != 0f && getCharData.downloaded == getCharData.totalSheets && getConvData.downloaded != 0f && getConvData.downloaded == getConvData.totalSheets)
		{
			downloadData = false;

			DebugPrint("updating character data");

			LoadSpreadsheets();
		}
	}

	public void LoadSpreadsheets ()
	{
		charData.LoadSpreadsheets();
		convData.LoadSpreadsheets();
		probData.GetProbabilities();

		DebugPrint("character data Updated!");
	}

	public void UpdateSpreadsheets()
	{
		downloadData = true;
		
		DebugPrint("downloading character data");

		getCharData.UpdateSpreadsheets();
		getConvData.UpdateSpreadsheets();
	}

	public void DebugPrint (string text)
	{
		debugLabel.text = text;
	}

}
