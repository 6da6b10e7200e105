using UnityEngine;

/// <summary>
/// One candidate slot on a page of the candidate database: name, stereotype, gender and who they
/// like, hearts from earlier dates and an unsuitable mark. Clicking it opens that candidate in the
/// hot seat at its place in the list.
/// </summary>
public class DatabaseButton : MonoBehaviour
{
	public CandidateDatabase database;

	public UILabel nameLabel;
	public UILabel stereotypeLabel;

	public UISprite genderSprite;
	public UISprite sexualitySprite;
	public UISprite unsuitableSprite;

	public HotSeatHearts hearts;

	public Character character;
	/// <summary>
	/// Position of the character in Top.databaseList, which the hot seat browses from.
	/// </summary>
	public int listIndex;

	public void Populate(Character character, int index)
	{
		this.character = character;
		listIndex = index;

		// Friend profiles show the custom name pair, as in the bio.
		if (character.facebookFriend)
		{
			nameLabel.text = character.customFirstName + " " + character.customLastName;
		}
		else
		{
			nameLabel.text = character.firstName + " " + character.lastName;
		}
		stereotypeLabel.text = character.stereotypeText;

		if (character.genderNumber == 0)
		{
			genderSprite.spriteName = "male";
		}
		else
		{
			genderSprite.spriteName = "female";
		}

		if (character.likesNumber == 0)
		{
			sexualitySprite.spriteName = "male";
		}
		else if (character.likesNumber == 1)
		{
			sexualitySprite.spriteName = "female";
		}
		else
		{
			sexualitySprite.spriteName = "both_gender";
		}

		// Same rule as the hot seat: a bad date shows three strikes, otherwise the hearts won so far.
		if (character.candidateBadDate)
		{
			NGUITools.SetActive(hearts.gameObject, true);
			hearts.ThreeStrikes();
		}
		else if (character.candidateHearts > 0)
		{
			NGUITools.SetActive(hearts.gameObject, true);
			hearts.noOfHearts = character.candidateHearts;
			hearts.Fill();
		}
		else
		{
			NGUITools.SetActive(hearts.gameObject, false);
		}

		// candidateSuitableMatch is set by CandidateDatabase.ScoreDatabase before the pages fill.
		NGUITools.SetActive(unsuitableSprite.gameObject, !character.candidateSuitableMatch || character.candidateBadDate);
	}

	private void OnClick()
	{
		HotSeatScreen hotSeatScreen = database.hotSeatScreen;
		hotSeatScreen.candidateSortNumber = listIndex;
		Top.candidate = character;
		// FillCandidate hides the database and shows the candidate beside the client.
		hotSeatScreen.FillCandidate();
		hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.genderAudio[character.genderNumber]);
	}
}
