/*
 * Displays one character from the database checker as a table row, with its id, custom and
 * generated names, stereotype, use count, and sprites for gender and for the gender it likes. The
 * character passed to Populate is kept so a click can hand this row to
 * DatabaseCheckerScene.ShowDetailView, which reads that character back.
 */
using UnityEngine;

public class DatabaseTestingTableItem : MonoBehaviour
{
    public DatabaseCheckerScene dbScene;

	public UILabel idLabel;
	public UILabel nameLabel;
	public UILabel genNameLabel;
	public UILabel stereotypeLabel;
	public UILabel usedLabel;

	public UISprite genderSprite;
	public UISprite sexualitySprite;

	public Character character;


	public void Populate (Character character)
	{
		this.character = character;

		idLabel.text = character.onlineID;
		nameLabel.text = character.customFirstName + " " + character.customLastName;
		genNameLabel.text = character.firstName + " " + character.lastName;
		stereotypeLabel.text = character.stereotypeText;
		usedLabel.text = character.timesUsed.ToString();

		// Gender 0 shows the male sprite and any other value shows female.
		if (character.genderNumber == 0)
		{
			genderSprite.spriteName = "male";
		}
		else
		{
			genderSprite.spriteName = "female";
		}

		// likesNumber 0 shows male, 1 shows female, and any other value shows the both-genders
		// sprite.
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
	}

    /// <summary>
    /// NGUI sends OnClick to the clicked object, so dbScene must be assigned on the prefab for rows
    /// to open the detail view.
    /// </summary>
    private void OnClick ()
    {
        dbScene.ShowDetailView(this);
    }

}
