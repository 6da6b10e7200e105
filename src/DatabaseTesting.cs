/*
 * Provides a manual test harness around a single player character: it generates random characters,
 * renders them through CharacterBody, Bio and OnlineAvatarGUI, simulates dates that feed the
 * character's stats, and uploads characters with OnlineCharacter components. playerCharacter is
 * shared by most methods, and PopulateCharacter redraws every view from it after each change.
 * Update adds keyboard controls: q toggles a timer that refreshes the views every
 * timeBetweenGeneration seconds, and y runs FillDatabase. FillDatabase and FillCharacterWithDates
 * build separate characters and send them without touching playerCharacter.
 */
using UnityEngine;

public class DatabaseTesting : MonoBehaviour
{
	public CharacterBody body;
	public Bio bio;
	public Character playerCharacter;
	public Character playerCharacter2;
	public OnlineAvatarGUI avatarGUI;

	private OnlineCharacter onlineCharacter;

	public UILabel genderLabel;
	public UILabel sexualityLabel;
	public UILabel stereotypeLabel;

	/// <summary>
	/// Counters behind the gender, sexuality and stereotype labels, stepped and wrapped by the
	/// buttons further down.
	/// </summary>
	private int genderNumber;
	private int sexualityNumber;
	private int stereotypeNumber;

	/// <summary>
	/// Ten-character stereotype counter range and three-way sexuality range are enforced by the
	/// step methods, not here.
	/// </summary>
	public string token = string.Empty;

	private float generateTimer;
	public float timeBetweenGeneration= 1f;
	private bool generateCharacters;

	/// <summary>
	/// Holds the date type chosen by the latest simulated date, overwritten on every call to
	/// SendOnADate or on each iteration of FillCharacterWithDates.
	/// </summary>
	public DateType datetype= DateType.PairedOff;
	public int starRating= 0;

	public MatchedCoupleInformation coupleInfo;

	/// <summary>
	/// Copied from the displayed character's _rev field by PopulateCharacter.
	/// </summary>
	public string rev= string.Empty;

	private void Start()
	{
		// Progression is reset before the unlock flags are set, so the flags are not wiped by the
		// new game.
		Progression.NewGame();

		playerCharacter = ScriptableObject.CreateInstance<Character>();
		body.character = playerCharacter;

		Progression.characterSecretsUnlocked= true;
		Progression.badHabitsUnlocked = true;
		Progression.guiltyPleasuresUnlocked= true;
		Progression.personalityConversationsUnlocked = true;

		// Each label shows the enum name for its counter, starting at value 0.
		genderLabel.text = ((Gender)genderNumber).ToString();
		stereotypeLabel.text = ((StereoType)stereotypeNumber).ToString();
		sexualityLabel.text = ((Sexuality)sexualityNumber).ToString();

		NewCharacter();

		// NewCharacter only randomises the data; PopulateCharacter is what renders it into the
		// body, bio and stats panel.
		PopulateCharacter();

		bio.bioTabs.TabOne();
	}

	private void Update ()
	{
		if (Input.GetKeyUp("q"))
		{
			generateCharacters = !generateCharacters;
		}

		if (Input.GetKeyUp("y"))
		{
			FillDatabase();
		}

		// The timer only advances while generation is on and keeps its value when toggled off;
		// with timeBetweenGeneration 1 and frames of 0.016 s, it passes 1 on the 63rd frame and is
		// reset to 0.
		if (generateCharacters)
		{
			generateTimer += Time.deltaTime;

			if (generateTimer > timeBetweenGeneration)
			{
				// This re-renders the current playerCharacter; it does not create a new one.
				PopulateCharacter();

				generateTimer = 0f;

				Download();
			}
		}
	}

	public void GenerateCharacter ()
	{
		NewCharacter();
		PopulateCharacter();
	}

	public void SendOnADate ()
	{
		//generate random candidate
		Character candidate= ScriptableObject.CreateInstance<Character>();
		candidate.NewRandomCharacter();

		//make a date type
		datetype= DateType.Failed;

		// Range(0, 4) yields 0 to 3, one value per date type; only a Failed date also randomises
		// candidateBadDate.
		int ranNum= UnityEngine.Random.Range(0, 4);

		if (ranNum == 0)
		{
			datetype = DateType.Failed;
			candidate.candidateBadDate = ToolBox.RandomBool();
		}
		else if (ranNum == 1)
		{
			datetype = DateType.Rejected;
		}
		else if (ranNum == 2)
		{
			datetype = DateType.Sucessful;
		}
		else if (ranNum == 3)
		{
			datetype = DateType.PairedOff;
		}

		//make couple info
		coupleInfo= ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		coupleInfo.client = playerCharacter;
		coupleInfo.candidate = candidate;
		coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
		coupleInfo.letterSendDateTime = System.DateTime.UtcNow;

		//match characters
		CharacterMatcher matcher= new CharacterMatcher();
		matcher.MatchCharacters(playerCharacter, candidate);
		coupleInfo.PopulateFromMatcher(matcher);

		coupleInfo.UpdateRelationshipStatus();

		//update avatar stats
		AvatarStats clientStats= ScriptableObject.CreateInstance<AvatarStats>();
		// Stats are applied to playerCharacter, then PopulateCharacter re-reads its avatarStats
		// string to show the result.
		clientStats.UpdateDateStats(playerCharacter, candidate, datetype, coupleInfo, candidate);

		//populate
		PopulateCharacter();
	}

	public void PopulateCharacter ()
	{
		Debug.Log("Player character: " + playerCharacter.firstName + " " + playerCharacter.lastName);
		body.character = playerCharacter;
		body.GenerateCharacter();

		bio.Populate(body.character);

		// Mirrors the displayed character's _rev into the public rev field.
		rev = body.character._rev;

		AvatarStats charStats= ScriptableObject.CreateInstance<AvatarStats>();
		charStats.ResetStats();
		charStats.GetStatsFromString(body.character.avatarStats);

		avatarGUI.Populate(charStats);
	}

	public void NewCharacter ()
	{
		playerCharacter.NewRandomCharacter();
		MonoBehaviour.print("New Characteer: " + playerCharacter.firstName + " " + playerCharacter.lastName);
	}

	public void Download ()
	{
	}

	public void Upload ()
	{
		// Each call adds another OnlineCharacter component to this GameObject.
		OnlineCharacter onlineCharacter= this.gameObject.AddComponent<OnlineCharacter>();

		onlineCharacter.UploadDatabaseCharacter(playerCharacter);
	}

	public void SwapGender ()
	{
		genderNumber++;
		// Gender cycles 0, 1, 0; sexuality wraps within 0 to 2 and stereotype within 0 to 9 in
		// both directions, for example StereotypeDown from 0 gives 9.
		if (genderNumber > 1)
		{
			genderNumber = 0;
		}

		genderLabel.text = ((Gender)genderNumber).ToString();
	}

	public void SexualityUp ()
	{
		sexualityNumber++;
		if (sexualityNumber > 2)
		{
			sexualityNumber = 0;
		}

		sexualityLabel.text = ((Sexuality)sexualityNumber).ToString();
	}

	public void SexualityDown ()
	{
		sexualityNumber--;
		if (sexualityNumber < 0)
		{
			sexualityNumber = 2;
		}

		sexualityLabel.text = ((Sexuality)sexualityNumber).ToString();
	}

	public void StereotypeUp ()
	{
		stereotypeNumber++;
		if (stereotypeNumber > 9)
		{
			stereotypeNumber = 0;
		}

		stereotypeLabel.text = ((StereoType)stereotypeNumber).ToString();
	}

	public void StereotypeDown ()
	{
		stereotypeNumber--;
		if (stereotypeNumber < 0)
		{
			stereotypeNumber = 9;
		}

		stereotypeLabel.text = ((StereoType)stereotypeNumber).ToString();
	}

	public void FillDatabase ()
	{
		int testNo= 0;

		// Walks every combination of 10 stereotypes, 2 genders and 3 sexualities, 60 characters in
		// all; testNo equals i*6 + j*3 + k, so i=1, j=0, k=2 gives "Johnson 8".
		for (int i = 0; i < 10; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				for (int k = 0; k < 3; k++)
				{
					AddCharacterToDB(i, j, k, testNo);
					testNo++;
				}
			}
		}
	}

	public void AddCharacterToDB(int stereotypeNumber, int genderNumber, int sexualityNumber, int testNo)
	{
		Character newCharacter= ScriptableObject.CreateInstance<Character>();
		// The arguments are reordered here: gender first, then stereotype, then sexuality, plus a
		// random value from 0 to 3.
		newCharacter.NewSpecificCharacter(genderNumber, stereotypeNumber, sexualityNumber, UnityEngine.Random.Range(0, 4));
		newCharacter.realAvatar = true;
		newCharacter.customFirstName = "Test";
		newCharacter.customLastName = "Johnson " + testNo;

		OnlineCharacter onlineCharacter= this.gameObject.AddComponent<OnlineCharacter>();
		// Each character gets its own OnlineCharacter component, and the send runs as a coroutine
		// started on this behaviour.
		StartCoroutine(onlineCharacter.SendAvatarCharacter(newCharacter));
	}

	public void FillCharacterWithDates ()
	{
		//make new character to add the stats to
		Character newCharacter= ScriptableObject.CreateInstance<Character>();
		newCharacter.NewRandomCharacter();
		newCharacter.realAvatar = true;
		newCharacter.customFirstName = "Dated";
		newCharacter.customLastName = "LOADS";
		// A fixed onlineID is set before the upload.
		newCharacter.onlineID = "datedLOADS";

		//generate random candidate
		for (int i = 0; i < 1000; i++)
		{
			Character candidate= ScriptableObject.CreateInstance<Character>();
			candidate.NewRandomCharacter();
			// Integer Range(1, 4) gives one to three dates per candidate.
			candidate.candidateNoOfDates = UnityEngine.Random.Range(1, 4);
			candidate.candidateReallyGoodDate = ToolBox.RandomBool();

			//make a date type
			datetype= DateType.Failed;

			int ranNum= UnityEngine.Random.Range(0, 4);

			if (ranNum == 0)
			{
				datetype = DateType.Failed;
				candidate.candidateBadDate = ToolBox.RandomBool();
			}
			else if (ranNum == 1)
			{
				datetype = DateType.Rejected;
			}
			else if (ranNum == 2)
			{
				datetype = DateType.Sucessful;
			}
			else if (ranNum == 3)
			{
				datetype = DateType.PairedOff;
			}

			//make couple info
			coupleInfo= ScriptableObject.CreateInstance<MatchedCoupleInformation>();
			coupleInfo.client = newCharacter;
			coupleInfo.candidate = candidate;
			coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
			coupleInfo.letterSendDateTime = System.DateTime.UtcNow;

			//match characters
			CharacterMatcher matcher= new CharacterMatcher();
			matcher.MatchCharacters(newCharacter, candidate);
			coupleInfo.PopulateFromMatcher(matcher);

			coupleInfo.UpdateRelationshipStatus();

			//update avatar stats
			AvatarStats clientStats= ScriptableObject.CreateInstance<AvatarStats>();
			clientStats.UpdateDateStats(newCharacter, candidate, datetype, coupleInfo, candidate);
		}

		Debug.Log("Avatar Stats: " + newCharacter.avatarStats);

		OnlineCharacter onlineCharacter= this.gameObject.AddComponent<OnlineCharacter>();
		StartCoroutine(onlineCharacter.SendAvatarCharacter(newCharacter));
	}

}
