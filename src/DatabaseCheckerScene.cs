/*
 * Runs a scene for browsing characters fetched by an OnlineDatabaseChecker, inspecting one in a
 * detail view, simulating a date for it and uploading it again. SearchDB starts the checker and a
 * coroutine that polls it; when the checker stops running, SetupTable builds one table row per
 * entry in checker.characterList. Clicking a row calls ShowDetailView, which stores that row in
 * selectedTableItem. SendOnDate, Upload and PopulateCharacter all read selectedTableItem, so they
 * need a row to have been chosen first; BackToTable clears it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DatabaseCheckerScene : MonoBehaviour
{
	public OnlineDatabaseChecker checker;

	public CharacterData charData;
	public ConversationData convData;
	public ProbabilityData probData;

	public UIGrid tableGrid;
	public GameObject tableObject;
	public GameObject tableItemPrefab;
	public GameObject tableLoadingObject;

	public UILabel urlLabel;
	public UIInput urlInput;

	public GameObject detailViewObject;
	public OnlineAvatarGUI avatarGUI;
	public Bio bio;
	public CharacterBody characterBody;

	public UIButton uploadButton;
	public UIButton sendOnDateButton;
	public UIButton backButton;

	/// <summary>
	/// The row whose character is shown in the detail view; set by ShowDetailView and reset to null
	/// by BackToTable.
	/// </summary>
	private DatabaseTestingTableItem selectedTableItem;

	/// <summary>
	/// Rows made by SetupTable, kept so ClearTableItems can destroy them before the next search
	/// builds new ones.
	/// </summary>
	private List<DatabaseTestingTableItem> tableItems = new List<DatabaseTestingTableItem>();

	private void Start()
	{
		// The three data sets are initialized before anything else in the scene runs.
		charData.Initialize();
		convData.Initialize();
		probData.Initialize();

		NGUITools.SetActive(tableObject, true);
		NGUITools.SetActive(tableLoadingObject, false);
		// The prefab stays inactive as a hidden template; SetupTable clones it and activates only
		// the clones.
		NGUITools.SetActive(tableItemPrefab, false);
		NGUITools.SetActive(detailViewObject, false);

		// The label and the input's placeholder both start with the checker's current url, and
		// SearchDB later copies the label text back into checker.url.
		urlLabel.text = checker.url;

        urlInput.defaultText = checker.url;

		// Starts a fresh progression, then unlocks conversations 8 to 12 and the four content
		// flags so everything they gate is available for the test characters.
		Progression.NewGame();
		Progression.conversationsUnlocked.Add(8);
		Progression.conversationsUnlocked.Add(9);
		Progression.conversationsUnlocked.Add(10);
		Progression.conversationsUnlocked.Add(11);
		Progression.conversationsUnlocked.Add(12);
		Progression.characterSecretsUnlocked= true;
		Progression.badHabitsUnlocked = true;
		Progression.guiltyPleasuresUnlocked= true;
		Progression.personalityConversationsUnlocked = true;

		Top.hasInternet = true;
	}

	public void SearchDB ()
	{
		// Ignored while a check is already running, so a second click cannot start a parallel
		// search or a second polling coroutine.
		if (!checker.IsRunning)
		{
			checker.url = urlLabel.text;
			checker.StartCheck();

			StartCoroutine(WaitForEndOfSearch());
			NGUITools.SetActive(tableLoadingObject, true);
		}
	}

    public void ClearURL()
    {
        urlLabel.text = string.Empty;
        urlInput.value = string.Empty;
    }

	/// <summary>
	/// Clearing selectedTableItem means SendOnDate and Upload need a new row to be chosen before
	/// they are used again.
	/// </summary>
	public void BackToTable ()
	{
		NGUITools.SetActive(tableObject, true);
		NGUITools.SetActive(detailViewObject, false);
        selectedTableItem = null;
	}

	public void ShowDetailView (DatabaseTestingTableItem item)
	{
		selectedTableItem= item;
		NGUITools.SetActive(tableObject, false);
		NGUITools.SetActive(detailViewObject, true);

		PopulateCharacter();
	}

	public void SendOnDate ()
	{
		//generate random candidate
		Character candidate= ScriptableObject.CreateInstance<Character>();
		candidate.NewRandomCharacter();

		//make a date type
		DateType dateType= DateType.Failed;

		// Random.Range with ints excludes the upper bound, so ranNum is 0 to 3 and each of the
		// four date types has an equal chance; for example 0 gives Failed, and only then is
		// candidateBadDate randomised.
		int ranNum= UnityEngine.Random.Range(0, 4);

		if (ranNum == 0)
		{
			dateType = DateType.Failed;
			candidate.candidateBadDate = ToolBox.RandomBool();
		}
		else if (ranNum == 1)
		{
			dateType = DateType.Rejected;
		}
		else if (ranNum == 2)
		{
			dateType = DateType.Sucessful;
		}
		else if (ranNum == 3)
		{
			dateType = DateType.PairedOff;
		}

		//make couple info
		MatchedCoupleInformation coupleInfo= ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		coupleInfo.client = selectedTableItem.character;
		coupleInfo.candidate = candidate;
		coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
		coupleInfo.letterSendDateTime = System.DateTime.UtcNow;

		//match characters
		CharacterMatcher matcher= new CharacterMatcher();
		matcher.MatchCharacters(selectedTableItem.character, candidate);
		coupleInfo.PopulateFromMatcher(matcher);

		// The matcher results must be copied into coupleInfo before the relationship status is
		// updated from them.
		coupleInfo.UpdateRelationshipStatus();

		//update avatar stats
		AvatarStats clientStats= ScriptableObject.CreateInstance<AvatarStats>();
		// The same candidate is passed twice, as the date partner and as the final argument.
		clientStats.UpdateDateStats(selectedTableItem.character, candidate, dateType, coupleInfo, candidate);

		//populate
		PopulateCharacter();
	}

	public void Upload()
	{
		// The three buttons stay hidden while the upload coroutine runs and are shown again when
		// it finishes.
		NGUITools.SetActive(sendOnDateButton.gameObject, false);
		NGUITools.SetActive(backButton.gameObject, false);
		NGUITools.SetActive(uploadButton.gameObject, false);

		StartCoroutine(UploadCharacter(selectedTableItem.character));
	}

	private void PopulateCharacter ()
	{
		// A fresh AvatarStats is reset and then filled by parsing the character's avatarStats
		// string, so nothing from earlier calls carries over.
		AvatarStats charStats= ScriptableObject.CreateInstance<AvatarStats>();
		charStats.ResetStats();
		charStats.GetStatsFromString(selectedTableItem.character.avatarStats);
		avatarGUI.Populate(charStats);

		bio.Populate(selectedTableItem.character);

		characterBody.character = selectedTableItem.character;
		characterBody.GenerateCharacter();
	}

	private void SetupTable ()
	{
		ClearTableItems();

		for (int i = 0; i < checker.characterList.Count; i++)
		{
			GameObject itemObj= (GameObject)Instantiate(tableItemPrefab);
			// Parenting to the prefab's parent puts each clone under the same grid; scale and
			// local position are then reset so each clone starts at a neutral transform before
			// Reposition lays the rows out.
			itemObj.transform.parent = tableItemPrefab.transform.parent;
			itemObj.transform.localScale = new Vector3(1f, 1f, 1f);
			itemObj.transform.localPosition = new Vector3(0f, 0f, 0f);

			DatabaseTestingTableItem databaseTestingTableItem= itemObj.GetComponent<DatabaseTestingTableItem>();
			databaseTestingTableItem.Populate(checker.characterList[i]);
			tableItems.Add(databaseTestingTableItem);

			// Naming the object after onlineID makes each row identifiable by that id in the
			// hierarchy.
			itemObj.name = checker.characterList[i].onlineID;

			NGUITools.SetActive(itemObj, true);
		}

		tableGrid.Reposition();
	}

	private void ClearTableItems ()
	{
		for (int i = 0; i < tableItems.Count; i++)
		{
			NGUITools.Destroy(tableItems[i].gameObject);
		}

		tableItems.Clear();

		var childList= tableGrid.GetChildList();
		childList.Clear();
	}

	private IEnumerator WaitForEndOfSearch ()
	{
		// Polls the checker four times a second rather than every frame; the table is only built
		// once IsRunning turns false.
		while (checker.IsRunning)
		{
			yield return new WaitForSeconds(0.25f);
		}

		NGUITools.SetActive(tableLoadingObject, false);

		SetupTable();
	}

	private IEnumerator UploadCharacter (Character character)
	{
		MonoBehaviour.print("Uploading character");

		character.realAvatar = true;

		GameObject uploader= new GameObject("OC");
		OnlineCharacter onlineCharacter= uploader.AddComponent<OnlineCharacter>();

		onlineCharacter.UploadDatabaseCharacter(character);

		// Unity's overloaded equality makes a destroyed component compare equal to null, so this
		// loop waits until the OnlineCharacter is destroyed.
		while (onlineCharacter != null)
		{
			yield return new WaitForSeconds(0.25f);
		}

		MonoBehaviour.print("Finished character upload");

		NGUITools.SetActive(sendOnDateButton.gameObject, true);
		NGUITools.SetActive(backButton.gameObject, true);
		NGUITools.SetActive(uploadButton.gameObject, true);

		// Refreshes the row's labels from the uploaded character, which now has realAvatar set.
		selectedTableItem.Populate(character);
	}
}
