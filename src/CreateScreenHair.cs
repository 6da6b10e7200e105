/*
 * Drives the hair step of character creation by editing the character held by characterBody and
 * mirroring each change in the length label, the colour label and the colour swatch. Populate must
 * run first: it binds the character and sets shortHair and shortOrLong from column 5 of the
 * current hairstyle row. A length change lets CharacterAssets pick a new style, style stepping
 * skips rows whose column 5 differs from shortOrLong, and colour stepping skips colours whose
 * probability for the chosen stereotype is below 1. Every change rebuilds the body through
 * FillCharacter before any label reads from it.
 */
using UnityEngine;

public class CreateScreenHair : MonoBehaviour
{
    public CreateCharacterFlow createFlow;
    public CharacterBody characterBody;
    public UISprite hairColourSprite;
    public UILabel hairColourLabel;
    public UILabel hairLengthLabel;

    /// <summary>
    /// Kept in step with shortOrLong: shortHair is what RandomizeCharacterHairLength receives, and
    /// shortOrLong is what hairstyle rows are compared against.
    /// </summary>
    private bool shortHair = false;
    /// <summary>
    /// Holds "short" or "long" once Populate or a length change has run, and stays empty before
    /// that.
    /// </summary>
    private string shortOrLong = string.Empty;

    public void Populate()
    {
        NGUITools.SetActive(createFlow.backButton.gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);
        // Every later handler edits characterBody.character, so this binding must happen before
        // any of them runs.
        characterBody.character = createFlow.playerCharacter;
        // Gender 0 reads the male hairstyle table and any other value reads the female one; any
        // column-5 value other than "short" is treated as long.
        if (characterBody.character.genderNumber == 0)
        {
            if (CharacterData.hairstyles_male[characterBody.character.hairstyle][5] == "short")
            {
                this.hairLengthLabel.text = "short hair";
                this.shortOrLong = "short";
                this.shortHair = true;
            }
            else
            {
                this.hairLengthLabel.text = "long hair";
                this.shortOrLong = "long";
                this.shortHair = false;
            }
        }
        else if (CharacterData.hairstyles_female[characterBody.character.hairstyle][5] == "short")
        {
            this.hairLengthLabel.text = "short hair";
            this.shortOrLong = "short";
            this.shortHair = true;
        }
        else
        {
            this.hairLengthLabel.text = "long hair";
            this.shortOrLong = "long";
            this.shortHair = false;
        }
        // Rebuilds the body and fills the colour label and swatch, so the screen is current on
        // entry.
        this.FillHairColour();
    }

    /// <summary>
    /// With only two lengths, up and down both flip the flag; the two handlers differ only in the
    /// selectionAudio index they play.
    /// </summary>
    public void ChangeHairLengthUp()
    {
        this.shortHair = !this.shortHair;
        if (this.shortHair)
        {
            this.hairLengthLabel.text = "short hair";
            this.shortOrLong = "short";
        }
        else
        {
            this.hairLengthLabel.text = "long hair";
            this.shortOrLong = "long";
        }
        // CharacterAssets picks a hairstyle for the new length first, so the FillCharacter call
        // that follows shows it.
        CharacterAssets.RandomizeCharacterHairLength(this.characterBody.character, this.shortHair);
        this.FillCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
    }

    public void ChangeHairLengthDown()
    {
        this.shortHair = !this.shortHair;
        if (this.shortHair)
        {
            this.hairLengthLabel.text = "short hair";
            this.shortOrLong = "short";
        }
        else
        {
            this.hairLengthLabel.text = "long hair";
            this.shortOrLong = "long";
        }
        CharacterAssets.RandomizeCharacterHairLength(this.characterBody.character, this.shortHair);
        this.FillCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
    }

    /// <summary>
    /// Index wraps from Length-1 back to 1, so row 0 is never chosen, and a row whose column 5 is
    /// not shortOrLong is skipped by recursing one step further. Example: in a male table of length
    /// 6, index 5 becomes 6, wraps to 1, and moves on again if row 1 has the other length. At least
    /// one row of the current length must exist for the recursion to stop.
    /// </summary>
    public void HairStyleUp()
    {
        this.characterBody.character.hairstyle++;
        if (this.characterBody.character.genderNumber == 0)
        {
            if (this.characterBody.character.hairstyle >= CharacterData.hairstyles_male.Length)
            {
                this.characterBody.character.hairstyle = 1;
            }
            if (CharacterData.hairstyles_male[this.characterBody.character.hairstyle][5] != this.shortOrLong)
            {
                this.HairStyleUp();
            }
            else
            {
                this.FillCharacter();
                this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
            }
        }
        else
        {
            if (this.characterBody.character.hairstyle >= CharacterData.hairstyles_female.Length)
            {
                this.characterBody.character.hairstyle = 1;
            }
            if (CharacterData.hairstyles_female[this.characterBody.character.hairstyle][5] != this.shortOrLong)
            {
                this.HairStyleUp();
            }
            else
            {
                this.FillCharacter();
                this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
            }
        }
    }

    /// <summary>
    /// Mirror of HairStyleUp: an index below 1 wraps to Length-1 of the gender's table.
    /// </summary>
    public void HairStyleDown()
    {
        this.characterBody.character.hairstyle--;
        if (this.characterBody.character.genderNumber == 0)
        {
            if (this.characterBody.character.hairstyle < 1)
            {
                this.characterBody.character.hairstyle = CharacterData.hairstyles_male.Length - 1;
            }
            if (CharacterData.hairstyles_male[this.characterBody.character.hairstyle][5] != this.shortOrLong)
            {
                this.HairStyleDown();
            }
            else
            {
                this.FillCharacter();
                this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
            }
        }
        else
        {
            if (this.characterBody.character.hairstyle < 1)
            {
                this.characterBody.character.hairstyle = CharacterData.hairstyles_female.Length - 1;
            }
            if (CharacterData.hairstyles_female[this.characterBody.character.hairstyle][5] != this.shortOrLong)
            {
                this.HairStyleDown();
            }
            else
            {
                this.FillCharacter();
                this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
            }
        }
    }

    /// <summary>
    /// The wrap bound is the female colour table's length for both genders. A colour whose
    /// probability entry is below 1 is skipped by recursing, so at least one allowed colour must
    /// exist. Only the step that lands on an allowed colour refreshes the display and plays a
    /// sound.
    /// </summary>
    public void HairColourUp()
    {
        this.characterBody.character.colour_hair++;
        if (this.characterBody.character.colour_hair >= CharacterData.colour_hair_female.Length)
        {
            this.characterBody.character.colour_hair = 1;
        }
        if (this.characterBody.character.genderNumber == 0)
        {
            // Rows are indexed by colour and columns by the stereotypeNumber from the flow's
            // stereotype screen, not by the character's own field.
            if (ProbabilityData.colour_hair_male[this.characterBody.character.colour_hair][this.createFlow.screenStereotype.stereotypeNumber] < 1)
            {
                this.HairColourUp();
            }
            else
            {
                this.FillHairColour();
                this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
            }
        }
        else if (ProbabilityData.colour_hair_female[this.characterBody.character.colour_hair][this.createFlow.screenStereotype.stereotypeNumber] < 1)
        {
            this.HairColourUp();
        }
        else
        {
            this.FillHairColour();
            this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
        }
    }

    /// <summary>
    /// Mirror of HairColourUp: an index below 1 wraps to the female colour table's Length-1.
    /// </summary>
    public void HairColourDown()
    {
        this.characterBody.character.colour_hair--;
        if (this.characterBody.character.colour_hair < 1)
        {
            this.characterBody.character.colour_hair = CharacterData.colour_hair_female.Length - 1;
        }
        if (this.characterBody.character.genderNumber == 0)
        {
            if (ProbabilityData.colour_hair_male[this.characterBody.character.colour_hair][this.createFlow.screenStereotype.stereotypeNumber] < 1)
            {
                this.HairColourDown();
            }
            else
            {
                this.FillHairColour();
                this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
            }
        }
        else if (ProbabilityData.colour_hair_female[this.characterBody.character.colour_hair][this.createFlow.screenStereotype.stereotypeNumber] < 1)
        {
            this.HairColourDown();
        }
        else
        {
            this.FillHairColour();
            this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
        }
        this.FillHairColour();
    }

    /// <summary>
    /// FillCharacter runs first so that hair[0] already carries the new colour when it is copied to
    /// the swatch. The label is column 0 of the gender's colour row followed by " hair".
    /// </summary>
    private void FillHairColour()
    {
        this.FillCharacter();
        this.hairColourSprite.color = this.characterBody.hair[0].color;
        if (this.characterBody.character.genderNumber == 0)
        {
            this.hairColourLabel.text = CharacterData.colour_hair_male[this.characterBody.character.colour_hair][0] + " hair";
        }
        else
        {
            this.hairColourLabel.text = CharacterData.colour_hair_female[this.characterBody.character.colour_hair][0] + " hair";
        }
    }

    /// <summary>
    /// Picks a random length and lets CharacterAssets choose a matching style. It then passes 8 to
    /// RandomiseCharacterAssets, and FillHairColour rebuilds the body again and refreshes the
    /// colour display.
    /// </summary>
    public void GenerateButton()
    {
        this.shortHair = ToolBox.RandomBool();
        if (this.shortHair)
        {
            this.hairLengthLabel.text = "short hair";
            this.shortOrLong = "short";
        }
        else
        {
            this.hairLengthLabel.text = "long hair";
            this.shortOrLong = "long";
        }
        CharacterAssets.RandomizeCharacterHairLength(this.characterBody.character, this.shortHair);
        this.FillCharacter();
        CharacterAssets.RandomiseCharacterAssets(8, this.characterBody.character);
        this.FillHairColour();
        this.createFlow.GenerateCharacterSFX();
    }

    /// <summary>
    /// GenerateCharacter rebuilds the body from the character data, and Naked is applied to the
    /// rebuilt body; every handler updates the preview through this method.
    /// </summary>
    private void FillCharacter()
    {
        this.characterBody.GenerateCharacter();
        this.characterBody.Naked();
    }
}
