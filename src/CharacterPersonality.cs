/*
 * Gives a Character random personality flags, preference flags and a birthday with its star sign,
 * all drawn with Unity's Random. CreatePersonality draws five signed values within ranges chosen
 * by the stereotype and turns each into a boolean flag. MakePersonalityPreferences turns integer
 * cells of ConversationData.stereotype_preferences into biased coin flips through
 * SpreadsheetValue. MakeBirthdayHoroscope picks a month and day, then maps them to a Horoscope
 * value by per-month cut-off days. The methods share no state and can run in any order, except
 * that SpreadsheetPersonalityValue reads the flags that CreatePersonality sets.
 */
using UnityEngine;

/// <summary>
/// It derives from ScriptableObject, but every member shown is static and works only on the
/// Character passed in.
/// </summary>
public class CharacterPersonality: ScriptableObject {

    /// <summary>
    /// Creates the personality.
    /// </summary>
    /// <param name="character">Character.</param>
    public static void CreatePersonality(Character character){



        // These stay 0 when stereotypeNumber matches none of the branches below, and 0 is not
        // negative, so all five flags then end up false.
        float v1 = 0;
        float v2 = 0;
        float v3 = 0;
        float v4 = 0;
        float v5 = 0;

        //Subculture
        if (character.stereotypeNumber == (int)Character.Reputation.jock){
            // Unity's float Random.Range includes both ends. A full -10..10 range gives a flag
            // roughly even odds. A range ending at 0 makes its flag true unless the draw is
            // exactly 0, and a range starting at 0 always makes it false.
            v1 = Random.Range(-10f, 10f);
            v2 = Random.Range(-10f, 10f);
            v3 = Random.Range(-10f, 10f);
            v4 = Random.Range(0f, 10f);
            v5 = Random.Range(0f, 10f);
        }else if (character.stereotypeNumber == (int)Character.Reputation.posh){
            v1 = Random.Range(-10f, 10f);
            v2 = Random.Range(-10f, 10f);
            v3 = Random.Range(-10f, 10f);
            v4 = Random.Range(-10f, 0f);
            v5 = Random.Range(-10f, 0f);
        }else if (character.stereotypeNumber == (int)Character.Reputation.geek){
            // For example, a geek draws v1 from -10..0 and v2 from 0..10, so pActive is almost
            // always true and pControl is always false.
            v1 = Random.Range(-10f, 0f);
            v2 = Random.Range(0f, 10f);
            v3 = Random.Range(-10f, 10f);
            v4 = Random.Range(-10f, 10f);
            v5 = Random.Range(-10f, 10f);
        }else if (character.stereotypeNumber == (int)Character.Reputation.normie){
            v1 = Random.Range(-10f, 10f);
            v2 = Random.Range(-10f, 0f);
            v3 = Random.Range(-10f, 0f);
            v4 = Random.Range(-10f, 10f);
            v5 = Random.Range(-10f, 10f);

            //Interests
        }else if (character.stereotypeNumber == (int)Character.Reputation.hipster){
            v1 = Random.Range(0f, 10f);
            v2 = Random.Range(-10f, 10f);
            v3 = Random.Range(-10f, 10f);
            v4 = Random.Range(-10f, 10f);
            v5 = Random.Range(-10f, 0f);
        }else if (character.stereotypeNumber == (int)Character.Reputation.emo){
            v1 = Random.Range(-10f, 10f);
            v2 = Random.Range(-10f, 0f);
            v3 = Random.Range(-10f, 10f);
            v4 = Random.Range(-10f, 0f);
            v5 = Random.Range(-10f, 10f);
        }else if (character.stereotypeNumber == (int)Character.Reputation.rock){
            v1 = Random.Range(-10f, 0f);
            v2 = Random.Range(-10f, 10f);
            v3 = Random.Range(0f, 10f);
            v4 = Random.Range(-10f, 10f);
            v5 = Random.Range(-10f, 10f);

        }else if (character.stereotypeNumber == (int)Character.Reputation.pop){
            v1 = Random.Range(-10f, 10f);
            v2 = Random.Range(-10f, 10f);
            v3 = Random.Range(0f, 10f);
            v4 = Random.Range(-10f, 10f);
            v5 = Random.Range(0f, 10f);
        }else if (character.stereotypeNumber == (int)Character.Reputation.crunchy){
            v1 = Random.Range(0f, 10f);
            v2 = Random.Range(-10f, 10f);
            v3 = Random.Range(-10f, 0f);
            v4 = Random.Range(-10f, 10f);
            v5 = Random.Range(-10f, 10f);
        }else if (character.stereotypeNumber == (int)Character.Reputation.surf){
            v1 = Random.Range(-10f, 10f);
            v2 = Random.Range(0f, 10f);
            v3 = Random.Range(-10f, 10f);
            v4 = Random.Range(0f, 10f);
            v5 = Random.Range(-10f, 10f);
        }

        //Personality
        if (v1 < 0){
            // A negative value sets the flag; zero or positive clears it.
            character.pActive = true;
        }else{
            character.pActive = false;
        }

        if (v2 < 0){
            character.pControl = true;
        }else{
            character.pControl = false;
        }

        if (v3 < 0){
            character.pIntro = true;
        }else{
            character.pIntro = false;
        }

        if (v4 < 0){
            character.pOld = true;
        }else{
            character.pOld = false;
        }

        if (v5 < 0){
            character.pRom = true;
        }else{
            character.pRom = false;
        }
    }

    /// <summary>
    /// Makes the personality preferences.
    /// </summary>
    /// <param name="character">Character.</param>
    public static void MakePersonalityPreferences(Character character){


        //Vegetarian
        int readInt = int.Parse(ConversationData.stereotype_preferences[11][character.stereotypeNumber + 1]);
        // Rows 11 to 15 hold the preference scores. The column is stereotypeNumber + 1, so
        // stereotype 0 reads column 1. int.Parse throws if the cell is not integer text.
        character.vegetarian = SpreadsheetValue(readInt);

        //Fussy Eater

        readInt = int.Parse(ConversationData.stereotype_preferences[12][character.stereotypeNumber + 1]);
        character.fussyEater = SpreadsheetValue(readInt);

        //Horoscope Believer:
        readInt = int.Parse(ConversationData.stereotype_preferences[13][character.stereotypeNumber + 1]);
        character.horoscopeBelief = SpreadsheetValue(readInt);

        //Gold Digger:
        readInt = int.Parse(ConversationData.stereotype_preferences[14][character.stereotypeNumber + 1]);
        character.impressedByMoney = SpreadsheetValue(readInt);

        //Likes the same outfit for several days:
        readInt = int.Parse(ConversationData.stereotype_preferences[15][character.stereotypeNumber + 1]);
        // Each of the five preferences is an independent random draw, so two calls for the same
        // character can give different results.
        character.likesSameOutfit = SpreadsheetValue(readInt);


    }

    /// <summary>
    /// Maps a cell score to a boolean: 2 or more is always true, 1 is usually true, 0 is decided by
    /// ToolBox.RandomBool, -1 is usually false, and -2 or less is always false.
    /// </summary>
    private static bool SpreadsheetValue(int score){

        if (score >= 2){
            return true;
        }else if (score == 1){
            // The int overload of Random.Range excludes the maximum, so r is 0..99. The test r <=
            // 80 passes for 81 of those 100 values, which gives true 81% of the time.
            int r = Random.Range(0, 100);
            if (r <= 80){
                return true;
            }else{
                return false;
            }
        }else if (score == 0){
            // These odds come from ToolBox.RandomBool, not from this method.
            return ToolBox.RandomBool();
        }else if (score == -1){
            // Mirror of score 1: it returns false for 81 of 100 draws and true for the rest.
            int r = Random.Range(0, 100);
            if (r <= 80){
                return false;
            }else{
                return true;
            }
        }else if (score <= -2){
            return false;
        }
        Debug.LogError("Error: " + score);
        return false;
    }

    /// <summary>
    /// Scans columns 1 to 10 of the given row. Each pair of columns is tied to one flag: the odd
    /// column applies when the flag is true and the even column when it is false, in the order
    /// pActive, pControl, pIntro, pOld, pRom. The first nonzero cell whose condition holds decides
    /// the result: positive gives true and negative gives false.
    /// </summary>
    private static bool SpreadsheetPersonalityValue(int row, Character character){
        for (int i = 1; i < 11; i++){
            int readInt = int.Parse(ConversationData.stereotype_preferences[row][i]);
            // Zero cells are skipped, so an earlier matching column always wins. For example, with
            // column 1 = 0, column 2 = -1 and pActive false, the scan returns false at i = 2 and
            // never looks at columns 3 to 10.
            if (readInt != 0){
                if (i == 1){
                    if (character.pActive){
                        return readInt > 0;
                    }
                }else if (i == 2){
                    if (!character.pActive){
                        return readInt > 0;
                    }
                }else if (i == 3){
                    if (character.pControl){
                        return readInt > 0;
                    }
                }else if (i == 4){
                    if (!character.pControl){
                        return readInt > 0;
                    }
                }else if (i == 5){
                    if (character.pIntro){
                        return readInt > 0;
                    }
                }else if (i == 6){
                    if (!character.pIntro){
                        return readInt > 0;
                    }
                }else if (i == 7){
                    if (character.pOld){
                        return readInt > 0;
                    }
                }else if (i == 8){
                    if (!character.pOld){
                        return readInt > 0;
                    }
                }else if (i == 9){
                    if (character.pRom){
                        return readInt > 0;
                    }
                }else if (i == 10){
                    if (!character.pRom){
                        return readInt > 0;
                    }
                }

            }
        }

        // Reached when every cell is zero or no nonzero cell matches the character's flags.
        return ToolBox.RandomBool();
    }

    /// <summary>
    /// Draws a birthday and stores the matching sign in horoscopeNumber. It does not read the
    /// character's other fields.
    /// </summary>
    public static void MakeBirthdayHoroscope(Character character){

        character.birthdayMonth = Random.Range(1, 13);
        // The month is 1..12 because the int maximum 13 is excluded. DaysInMonth is asked about a
        // non-leap year, so February gives days 1..28 and the day range is always valid.
        character.birthdayDay = Random.Range(1, System.DateTime.DaysInMonth(2013, character.birthdayMonth) + 1);

        int newHoroscopeNumber = 0;

        // Each month has one cut-off day: days before it get the earlier sign and days from it
        // onward get the next sign. For example, January 20 gives Capricorn and January 21 gives
        // Aquarius.
        if (character.birthdayMonth == 1){
            if (character.birthdayDay < 21){
                newHoroscopeNumber = (int)Horoscope.Capricorn;
            }else{
                newHoroscopeNumber = (int)Horoscope.Aquarius;
            }
        }else if (character.birthdayMonth == 2){
            if (character.birthdayDay < 19){
                newHoroscopeNumber = (int)Horoscope.Aquarius;
            }else{
                newHoroscopeNumber = (int)Horoscope.Pisces;
            }
        }else if (character.birthdayMonth == 3){
            if (character.birthdayDay < 21){
                newHoroscopeNumber = (int)Horoscope.Pisces;
            }else{
                newHoroscopeNumber = (int)Horoscope.Aries;
            }
        }else if (character.birthdayMonth == 4){
            if (character.birthdayDay < 21){
                newHoroscopeNumber = (int)Horoscope.Aries;
            }else{
                newHoroscopeNumber = (int)Horoscope.Taurus;
            }
        }else if (character.birthdayMonth == 5){
            if (character.birthdayDay < 21){
                newHoroscopeNumber = (int)Horoscope.Taurus;
            }else{
                newHoroscopeNumber = (int)Horoscope.Gemini;
            }
        }else if (character.birthdayMonth == 6){
            if (character.birthdayDay < 22){
                newHoroscopeNumber = (int)Horoscope.Gemini;
            }else{
                newHoroscopeNumber = (int)Horoscope.Cancer;
            }
        }else if (character.birthdayMonth == 7){
            if (character.birthdayDay < 23){
                newHoroscopeNumber = (int)Horoscope.Cancer;
            }else{
                newHoroscopeNumber = (int)Horoscope.Leo;
            }
        }else if (character.birthdayMonth == 8){
            // For example, August 23 gives Leo, while August 24 fails the < 24 test and gives
            // Virgo.
            if (character.birthdayDay < 24){
                newHoroscopeNumber = (int)Horoscope.Leo;
            }else{
                newHoroscopeNumber = (int)Horoscope.Virgo;
            }
        }else if (character.birthdayMonth == 9){
            if (character.birthdayDay < 24){
                newHoroscopeNumber = (int)Horoscope.Virgo;
            }else{
                newHoroscopeNumber = (int)Horoscope.Libra;
            }
        }else if (character.birthdayMonth == 10){
            if (character.birthdayDay < 24){
                newHoroscopeNumber = (int)Horoscope.Libra;
            }else{
                newHoroscopeNumber = (int)Horoscope.Scorpio;
            }
        }else if (character.birthdayMonth == 11){
            if (character.birthdayDay < 23){
                newHoroscopeNumber = (int)Horoscope.Scorpio;
            }else{
                newHoroscopeNumber = (int)Horoscope.Sagittarius;
            }
        }else if (character.birthdayMonth == 12){
            if (character.birthdayDay < 22){
                newHoroscopeNumber = (int)Horoscope.Sagittarius;
            }else{
                newHoroscopeNumber = (int)Horoscope.Capricorn;
            }
        }
        // Every month from 1 to 12 assigns a sign, so the starting value 0 is always overwritten
        // before it is stored.
        character.horoscopeNumber = newHoroscopeNumber;
    }
}
