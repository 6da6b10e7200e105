/*
 * Drives the head-accessory step of character creation: it steps glasses, earrings and facial hair
 * or makeup on the character held by characterBody. Each item index wraps within 1 to Length-1 and
 * skips entries whose probability for the character's own stereotypeNumber is below 1. Colour
 * steps skip any colour name that is not listed in column 2 of the current item row. The remove
 * handlers reset an index to 1, and GenerateButton re-rolls several groups through
 * CharacterAssets. Populate binds the character and must run before the other handlers, and every
 * handler ends by rebuilding the body with GenerateCharacter.
 */
using UnityEngine;

public class CreateScreenHeadDecor : MonoBehaviour
{
    public CreateCharacterFlow createFlow;
    public CharacterBody characterBody;
    public UILabel facialLabel;

    /// <summary>
    /// Gender 0 labels the facial control "facial hair" and any other value labels it "makeup",
    /// which matches the field that FacialUp and FacialDown edit.
    /// </summary>
    public void Populate()
    {
        NGUITools.SetActive(createFlow.backButton.gameObject, true);
        NGUITools.SetActive(createFlow.nextButton.gameObject, true);
        // Binds the body to the flow's character and rebuilds it at once, so the preview is
        // current before any button is pressed.
        characterBody.character = createFlow.playerCharacter;
        characterBody.GenerateCharacter();
        if (characterBody.character.genderNumber == 0)
        {
            this.facialLabel.text = "facial hair";
        }
        else
        {
            this.facialLabel.text = "makeup";
        }
    }

    /// <summary>
    /// A row with probability below 1 is skipped by recursing. Each recursive call returns into
    /// this method, so the randomise, rebuild and sound at the end run once for every step taken,
    /// including skipped ones. Example: from index 2, with row 3 disallowed and row 4 allowed, the
    /// tail runs twice, both times at index 4. At least one allowed row must exist for the
    /// recursion to stop.
    /// </summary>
    public void GlassesUp()
    {
        this.characterBody.character.glasses++;
        if (this.characterBody.character.genderNumber == 0)
        {
            if (this.characterBody.character.glasses >= CharacterData.glasses_male.Length)
            {
                // Row 0 is never reached by wrapping. Example: in a male table of length 5, index
                // 4 steps to 5 and wraps to 1.
                this.characterBody.character.glasses = 1;
            }
            // Columns are indexed by the character's own stereotypeNumber; any value below 1
            // excludes that glasses row for this stereotype.
            if (ProbabilityData.glasses_male[this.characterBody.character.glasses][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.GlassesUp();
            }
        }
        else
        {
            if (this.characterBody.character.glasses >= CharacterData.glasses_female.Length)
            {
                this.characterBody.character.glasses = 1;
            }
            if (ProbabilityData.glasses_female[this.characterBody.character.glasses][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.GlassesUp();
            }
        }
        // Passes 22 once the glasses index has settled, and GenerateCharacter follows so the
        // rebuilt body reflects both changes.
        CharacterAssets.RandomiseCharacterAssets(22, this.characterBody.character);
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
    }

    /// <summary>
    /// Mirror of GlassesUp: an index below 1 wraps to Length-1 of the gender's glasses table.
    /// </summary>
    public void GlassesDown()
    {
        this.characterBody.character.glasses--;
        if (this.characterBody.character.genderNumber == 0)
        {
            if (this.characterBody.character.glasses < 1)
            {
                this.characterBody.character.glasses = CharacterData.glasses_male.Length - 1;
            }
            if (ProbabilityData.glasses_male[this.characterBody.character.glasses][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.GlassesDown();
            }
        }
        else
        {
            if (this.characterBody.character.glasses < 1)
            {
                this.characterBody.character.glasses = CharacterData.glasses_female.Length - 1;
            }
            if (ProbabilityData.glasses_female[this.characterBody.character.glasses][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.GlassesDown();
            }
        }
        CharacterAssets.RandomiseCharacterAssets(22, this.characterBody.character);
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
    }

    /// <summary>
    /// Sets the lowest index the steppers can reach and does not check the probability table.
    /// </summary>
    public void RemoveGlasses()
    {
        this.characterBody.character.glasses = 1;
        this.characterBody.GenerateCharacter();
        // Index 6 is the sound shared by all three remove handlers.
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[6]);
    }

    /// <summary>
    /// Advances the glasses colour until it reaches one listed in column 2 of the current glasses
    /// row, which is split on "/". The glasses row comes from the table for the character's gender;
    /// colour names come from the male colour table. If no colour
    /// name matches, the recursion never ends.
    /// </summary>
    public void GlassesColourUp()
    {
        this.characterBody.character.colour_glasses++;
        if (this.characterBody.character.colour_glasses >= CharacterData.colour_clothes_male.Length)
        {
            this.characterBody.character.colour_glasses = 1;
        }
        bool colourAllowed = false;
        string[] allowedColours = (this.characterBody.character.genderNumber == 0 ? CharacterData.glasses_male : CharacterData.glasses_female)[this.characterBody.character.glasses][2].Split(new char[]
        {
            "/"[0]
        });
        for (int i = 0; i < allowedColours.Length; i++)
        {
            string colourName = allowedColours[i];
            if (CharacterData.colour_clothes_male[this.characterBody.character.colour_glasses][0] == colourName)
            {
                colourAllowed = true;
                break;
            }
        }
        if (colourAllowed)
        {
            this.characterBody.GenerateCharacter();
            this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
        }
        else
        {
            this.GlassesColourUp();
        }
    }

    /// <summary>
    /// Mirror of GlassesColourUp stepping downward. An index below 1 wraps to
    /// colour_clothes_male.Length-1, and stepping repeats until column 0 of the colour row appears
    /// in the glasses row's slash-separated list. Example: with list "A/B", A at index 2 and B at
    /// index 5, stepping down from 4 skips 3 and stops at 2.
    /// </summary>
    public void GlassesColourDown()
    {
        this.characterBody.character.colour_glasses--;
        if (this.characterBody.character.colour_glasses < 1)
        {
            this.characterBody.character.colour_glasses = CharacterData.colour_clothes_male.Length - 1;
        }
        bool colourAllowed = false;
        // Only membership is tested, so the order of names in the list does not matter, and the
        // loop stops at the first match.
        string[] allowedColours = (this.characterBody.character.genderNumber == 0 ? CharacterData.glasses_male : CharacterData.glasses_female)[this.characterBody.character.glasses][2].Split(new char[]
        {
            "/"[0]
        });
        for (int i = 0; i < allowedColours.Length; i++)
        {
            string colourName = allowedColours[i];
            if (CharacterData.colour_clothes_male[this.characterBody.character.colour_glasses][0] == colourName)
            {
                colourAllowed = true;
                break;
            }
        }
        if (colourAllowed)
        {
            this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
            this.characterBody.GenerateCharacter();
        }
        else
        {
            this.GlassesColourDown();
        }
    }

    /// <summary>
    /// Same pattern as GlassesUp for the earring index, using the earring probability tables. The
    /// tail that passes 23 runs once per step, including skipped ones.
    /// </summary>
    public void EarringUp()
    {
        this.characterBody.character.earring++;
        if (this.characterBody.character.genderNumber == 0)
        {
            if (this.characterBody.character.earring >= CharacterData.earrings_male.Length)
            {
                this.characterBody.character.earring = 1;
            }
            if (ProbabilityData.earrings_male[this.characterBody.character.earring][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.EarringUp();
            }
        }
        else
        {
            if (this.characterBody.character.earring >= CharacterData.earrings_female.Length)
            {
                this.characterBody.character.earring = 1;
            }
            if (ProbabilityData.earrings_female[this.characterBody.character.earring][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.EarringUp();
            }
        }
        CharacterAssets.RandomiseCharacterAssets(23, this.characterBody.character);
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
    }

    /// <summary>
    /// Mirror of EarringUp: an index below 1 wraps to Length-1 of the gender's earring table.
    /// </summary>
    public void EarringDown()
    {
        this.characterBody.character.earring--;
        if (this.characterBody.character.genderNumber == 0)
        {
            if (this.characterBody.character.earring < 1)
            {
                this.characterBody.character.earring = CharacterData.earrings_male.Length - 1;
            }
            if (ProbabilityData.earrings_male[this.characterBody.character.earring][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.EarringDown();
            }
        }
        else
        {
            if (this.characterBody.character.earring < 1)
            {
                this.characterBody.character.earring = CharacterData.earrings_female.Length - 1;
            }
            if (ProbabilityData.earrings_female[this.characterBody.character.earring][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.EarringDown();
            }
        }
        CharacterAssets.RandomiseCharacterAssets(23, this.characterBody.character);
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
    }

    /// <summary>
    /// Same as RemoveGlasses for the earring index, with no probability check.
    /// </summary>
    public void RemoveEarrings()
    {
        this.characterBody.character.earring = 1;
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[6]);
    }

    /// <summary>
    /// Works the same way as GlassesColourUp, using column 2 of the earring table for the
    /// character's gender as the allowed colour list.
    /// </summary>
    public void EarringColourUp()
    {
        this.characterBody.character.colour_earring++;
        if (this.characterBody.character.colour_earring >= CharacterData.colour_clothes_male.Length)
        {
            this.characterBody.character.colour_earring = 1;
        }
        bool colourAllowed = false;
        // The row comes from the gender's earring table, but colour names still come from
        // colour_clothes_male, so a list naming a colour that is absent from that table never
        // matches.
        string[] allowedColours = (this.characterBody.character.genderNumber == 0 ? CharacterData.earrings_male : CharacterData.earrings_female)[this.characterBody.character.earring][2].Split(new char[]
        {
            "/"[0]
        });
        for (int i = 0; i < allowedColours.Length; i++)
        {
            string colourName = allowedColours[i];
            if (CharacterData.colour_clothes_male[this.characterBody.character.colour_earring][0] == colourName)
            {
                colourAllowed = true;
                break;
            }
        }
        if (colourAllowed)
        {
            this.characterBody.GenerateCharacter();
            this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
        }
        else
        {
            this.EarringColourUp();
        }
    }

    /// <summary>
    /// Mirror of EarringColourUp stepping down: an index below 1 wraps to the male colour table's
    /// Length-1.
    /// </summary>
    public void EarringColourDown()
    {
        this.characterBody.character.colour_earring--;
        if (this.characterBody.character.colour_earring < 1)
        {
            this.characterBody.character.colour_earring = CharacterData.colour_clothes_male.Length - 1;
        }
        bool colourAllowed = false;
        string[] allowedColours = (this.characterBody.character.genderNumber == 0 ? CharacterData.earrings_male : CharacterData.earrings_female)[this.characterBody.character.earring][2].Split(new char[]
        {
            "/"[0]
        });
        for (int i = 0; i < allowedColours.Length; i++)
        {
            string colourName = allowedColours[i];
            if (CharacterData.colour_clothes_male[this.characterBody.character.colour_earring][0] == colourName)
            {
                colourAllowed = true;
                break;
            }
        }
        if (colourAllowed)
        {
            this.characterBody.GenerateCharacter();
            this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
        }
        else
        {
            this.EarringColourDown();
        }
    }

    /// <summary>
    /// Gender 0 steps facial_hair and any other value steps make_up, leaving the other field
    /// unchanged. Each field wraps within 1 to Length-1 of a single table that both genders share,
    /// and skips entries below 1 for the character's stereotype. Unlike the glasses and earring
    /// steppers, nothing is randomised here, but the rebuild and the sound still repeat once per
    /// skipped step.
    /// </summary>
    public void FacialUp()
    {
        if (this.characterBody.character.genderNumber == 0)
        {
            this.characterBody.character.facial_hair++;
            if (this.characterBody.character.facial_hair >= CharacterData.facial_hair.Length)
            {
                this.characterBody.character.facial_hair = 1;
            }
            if (ProbabilityData.facial_hair[this.characterBody.character.facial_hair][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.FacialUp();
            }
        }
        else
        {
            this.characterBody.character.make_up++;
            if (this.characterBody.character.make_up >= CharacterData.make_up.Length)
            {
                this.characterBody.character.make_up = 1;
            }
            if (ProbabilityData.make_up[this.characterBody.character.make_up][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.FacialUp();
            }
        }
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
    }

    /// <summary>
    /// Mirror of FacialUp: an index below 1 wraps to Length-1 of the facial_hair or make_up table.
    /// </summary>
    public void FacialDown()
    {
        if (this.characterBody.character.genderNumber == 0)
        {
            this.characterBody.character.facial_hair--;
            if (this.characterBody.character.facial_hair < 1)
            {
                this.characterBody.character.facial_hair = CharacterData.facial_hair.Length - 1;
            }
            if (ProbabilityData.facial_hair[this.characterBody.character.facial_hair][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.FacialDown();
            }
        }
        else
        {
            this.characterBody.character.make_up--;
            if (this.characterBody.character.make_up < 1)
            {
                this.characterBody.character.make_up = CharacterData.make_up.Length - 1;
            }
            if (ProbabilityData.make_up[this.characterBody.character.make_up][this.characterBody.character.stereotypeNumber] < 1)
            {
                this.FacialDown();
            }
        }
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
    }

    /// <summary>
    /// Resets both fields whatever the gender, although the steppers edit only one of them for a
    /// given gender.
    /// </summary>
    public void RemoveFacial()
    {
        this.characterBody.character.facial_hair = 1;
        this.characterBody.character.make_up = 1;
        this.characterBody.GenerateCharacter();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[6]);
    }

    /// <summary>
    /// Passes six group numbers to RandomiseCharacterAssets in turn and rebuilds the body once at
    /// the end. The probability tables used by the steppers are not consulted here, and the flow's
    /// generate sound plays instead of a selectionAudio clip.
    /// </summary>
    public void GenerateButton()
    {
        CharacterAssets.RandomiseCharacterAssets(10, this.characterBody.character);
        CharacterAssets.RandomiseCharacterAssets(11, this.characterBody.character);
        CharacterAssets.RandomiseCharacterAssets(16, this.characterBody.character);
        CharacterAssets.RandomiseCharacterAssets(17, this.characterBody.character);
        CharacterAssets.RandomiseCharacterAssets(22, this.characterBody.character);
        CharacterAssets.RandomiseCharacterAssets(23, this.characterBody.character);
        this.characterBody.GenerateCharacter();
        this.createFlow.GenerateCharacterSFX();
    }
}
