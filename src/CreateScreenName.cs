/*
 * Collects the first and last name, birthday and gender for the creation flow and derives a
 * horoscope sign from the birthday. Populate seeds these values from createFlow, and it blanks the
 * name inputs when Player.createdCharacter is false. Each date stepper keeps dateDay valid for
 * dateMonth. Every change ends in CheckIfProgressOK, which copies the input values into the public
 * fields, recomputes the horoscope and writes its number back to createFlow, refreshes the gender
 * display, and enables Next only when both names are filled in.
 */
using System;
using UnityEngine;

public class CreateScreenName : MonoBehaviour
{
    public CreateCharacterFlow createFlow;
    public UILabel birthdayDay;
    public UILabel birthdayMonth;
    public UIInput firstNameInput;
    public UIInput lastNameInput;
    public UISprite horoscopeSprite;
    public UILabel horoscopeLabel;
    public UISprite genderSprite;
    public UILabel genderLabel;
    /// <summary>
    /// Placeholder texts: CheckIfProgressOK treats a name equal to one of these as not entered.
    /// </summary>
    private string startFirstName = "Firstname";
    private string startLastName = "Lastname";
    public int dateMonth = 1;
    public int dateDay = 1;
    public int horoscopeNumber;
    public string horoscopeText = string.Empty;
    public string firstName = "Firstname";
    public string lastName = "Lastname";
    /// <summary>
    /// 0 shows as male and any other value as female; the steppers keep it at 0 or 1.
    /// </summary>
    public int gender = 1;

    public void Populate()
    {
        NGUITools.SetActive(this.createFlow.backButton.gameObject, false);
        if (!Player.createdCharacter)
        {
            this.firstNameInput.value = string.Empty;
            this.lastNameInput.value = string.Empty;
        }
        else
        {
            this.firstNameInput.value = this.createFlow.playerFirstName;
            this.lastNameInput.value = this.createFlow.playerSurname;
        }
        this.dateDay = this.createFlow.playerBirthdayDay;
        this.dateMonth = this.createFlow.playerBirthdayMonth;
        this.birthdayDay.text = this.createFlow.playerBirthdayDay.ToString();
        // Month names come from englishText keys made of "#months" followed by the month number 1
        // to 12.
        this.birthdayMonth.text = (string) ConversationData.englishText["#months" + this.createFlow.playerBirthdayMonth];
        this.gender = this.createFlow.playerGender;
        this.CheckIfProgressOK();
    }

    /// <summary>
    /// Wraps past the month's last day back to 1. DaysInMonth is called with the leap year 2000, so
    /// February allows day 29.
    /// </summary>
    public void ChangeDayUp()
    {
        this.dateDay++;
        if (this.dateDay > DateTime.DaysInMonth(2000, this.dateMonth))
        {
            this.dateDay = 1;
        }
        this.birthdayDay.text = this.dateDay.ToString();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
        this.CheckIfProgressOK();
    }

    /// <summary>
    /// A day below 1 wraps to the month's last day; for example, 0 in April becomes 30.
    /// </summary>
    public void ChangeDayDown()
    {
        this.dateDay--;
        if (this.dateDay < 1)
        {
            this.dateDay = DateTime.DaysInMonth(2000, this.dateMonth);
        }
        this.birthdayDay.text = this.dateDay.ToString();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
        this.CheckIfProgressOK();
    }

    /// <summary>
    /// After a month change the day is clamped to the new month's length rather than wrapped.
    /// Example: 31 January stepped up becomes 29 February, because 2000 is a leap year.
    /// </summary>
    public void ChangeMonthUp()
    {
        this.dateMonth++;
        if (this.dateMonth > 12)
        {
            this.dateMonth = 1;
        }
        if (this.dateDay > DateTime.DaysInMonth(2000, this.dateMonth))
        {
            this.dateDay = DateTime.DaysInMonth(2000, this.dateMonth);
        }
        this.birthdayMonth.text = (string) ConversationData.englishText["#months" + this.dateMonth];
        this.birthdayDay.text = this.dateDay.ToString();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
        this.CheckIfProgressOK();
    }

    /// <summary>
    /// Month 0 wraps to 12, and the day is clamped as in ChangeMonthUp; for example, 31 March
    /// stepped down becomes 29 February.
    /// </summary>
    public void ChangeMonthDown()
    {
        this.dateMonth--;
        if (this.dateMonth < 1)
        {
            this.dateMonth = 12;
        }
        if (this.dateDay > DateTime.DaysInMonth(2000, this.dateMonth))
        {
            this.dateDay = DateTime.DaysInMonth(2000, this.dateMonth);
        }
        this.birthdayMonth.text = (string) ConversationData.englishText["#months" + this.dateMonth];
        this.birthdayDay.text = this.dateDay.ToString();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
        this.CheckIfProgressOK();
    }

    /// <summary>
    /// With only two values, incrementing and wrapping above 1 toggles between 0 and 1.
    /// </summary>
    public void ChangeGenderUp()
    {
        this.gender++;
        if (this.gender > 1)
        {
            this.gender = 0;
        }
        this.CheckIfProgressOK();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[1]);
    }

    /// <summary>
    /// Also increments, so with values 0 and 1 it toggles exactly like ChangeGenderUp and differs
    /// only in the sound index.
    /// </summary>
    public void ChangeGenderDown()
    {
        this.gender++;
        if (this.gender > 1)
        {
            this.gender = 0;
        }
        this.CheckIfProgressOK();
        this.createFlow.audioSource.PlayOneShot(this.createFlow.selectionAudio[0]);
    }

    /// <summary>
    /// Clears focus from both inputs before reading them. Next stays hidden if either name is empty
    /// or still equals its placeholder text.
    /// </summary>
    public void CheckIfProgressOK()
    {
        this.firstNameInput.RemoveFocus();
        this.lastNameInput.RemoveFocus();
        if (this.firstNameInput.value != this.startFirstName && !string.IsNullOrEmpty(this.firstNameInput.value) && this.lastNameInput.value != this.startLastName && !string.IsNullOrEmpty(this.lastNameInput.value))
        {
            NGUITools.SetActive(this.createFlow.nextButton.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(this.createFlow.nextButton.gameObject, false);
        }
        this.firstName = this.firstNameInput.value;
        this.lastName = this.lastNameInput.value;
        this.GetHoroscopeNumber();
        // The label and the sprite agree only if the Horoscope enum order follows FillHoroscope's
        // numbering, which starts at 0 for Aries.
        this.horoscopeText = ((Horoscope) this.horoscopeNumber).ToString();
        this.horoscopeLabel.text = this.horoscopeText;
        if (this.gender == 0)
        {
            this.genderSprite.spriteName = "male";
            this.genderLabel.text = "male";
        }
        else
        {
            this.genderSprite.spriteName = "female";
            this.genderLabel.text = "female";
        }
    }

    /// <summary>
    /// Hides Next while a name is being typed; it reappears only when CheckIfProgressOK runs again
    /// with both names valid.
    /// </summary>
    public void InputBoxValueChanged()
    {
        NGUITools.SetActive(this.createFlow.nextButton.gameObject, false);
    }

    /// <summary>
    /// Numbers the signs from 0 (Aries) to 11 (Pisces), as FillHoroscope shows. Each month has a
    /// cutoff day, and days below it get the earlier sign. Example: 20 January gives 9 (the
    /// Capricorn sprite) and 21 January gives 10 (the Aquarius sprite). A month outside 1 to 12
    /// leaves the previous number unchanged.
    /// </summary>
    private void GetHoroscopeNumber()
    {
        if (this.dateMonth == 1)
        {
            if (this.dateDay < 21)
            {
                this.horoscopeNumber = 9;
            }
            else
            {
                this.horoscopeNumber = 10;
            }
        }
        else if (this.dateMonth == 2)
        {
            if (this.dateDay < 19)
            {
                this.horoscopeNumber = 10;
            }
            else
            {
                this.horoscopeNumber = 11;
            }
        }
        else if (this.dateMonth == 3)
        {
            if (this.dateDay < 21)
            {
                this.horoscopeNumber = 11;
            }
            else
            {
                this.horoscopeNumber = 0;
            }
        }
        else if (this.dateMonth == 4)
        {
            if (this.dateDay < 21)
            {
                this.horoscopeNumber = 0;
            }
            else
            {
                this.horoscopeNumber = 1;
            }
        }
        else if (this.dateMonth == 5)
        {
            if (this.dateDay < 21)
            {
                this.horoscopeNumber = 1;
            }
            else
            {
                this.horoscopeNumber = 2;
            }
        }
        else if (this.dateMonth == 6)
        {
            if (this.dateDay < 22)
            {
                this.horoscopeNumber = 2;
            }
            else
            {
                this.horoscopeNumber = 3;
            }
        }
        else if (this.dateMonth == 7)
        {
            if (this.dateDay < 23)
            {
                this.horoscopeNumber = 3;
            }
            else
            {
                this.horoscopeNumber = 4;
            }
        }
        else if (this.dateMonth == 8)
        {
            if (this.dateDay < 24)
            {
                this.horoscopeNumber = 4;
            }
            else
            {
                this.horoscopeNumber = 5;
            }
        }
        else if (this.dateMonth == 9)
        {
            if (this.dateDay < 24)
            {
                this.horoscopeNumber = 5;
            }
            else
            {
                this.horoscopeNumber = 6;
            }
        }
        else if (this.dateMonth == 10)
        {
            if (this.dateDay < 24)
            {
                this.horoscopeNumber = 6;
            }
            else
            {
                this.horoscopeNumber = 7;
            }
        }
        else if (this.dateMonth == 11)
        {
            if (this.dateDay < 23)
            {
                this.horoscopeNumber = 7;
            }
            else
            {
                this.horoscopeNumber = 8;
            }
        }
        else if (this.dateMonth == 12)
        {
            if (this.dateDay < 22)
            {
                this.horoscopeNumber = 8;
            }
            else
            {
                this.horoscopeNumber = 9;
            }
        }
        // Writes the sign back to the flow on every check, so the flow always holds the sign for
        // the current birthday.
        this.createFlow.horoscopeNumber = this.horoscopeNumber;
        this.FillHoroscope(this.horoscopeNumber);
    }

    /// <summary>
    /// A number outside 0 to 11 logs an error and keeps the previous sprite name, but
    /// MakePixelPerfect still runs.
    /// </summary>
    private void FillHoroscope(int horoscopeNumber)
    {
        switch (horoscopeNumber)
        {
            case 0:
                this.horoscopeSprite.spriteName = "Horoscope 1/Aries";
                break;
            case 1:
                this.horoscopeSprite.spriteName = "Horoscope 1/Taurus";
                break;
            case 2:
                this.horoscopeSprite.spriteName = "Horoscope 1/Gemini";
                break;
            case 3:
                this.horoscopeSprite.spriteName = "Horoscope 1/Cancer";
                break;
            case 4:
                this.horoscopeSprite.spriteName = "Horoscope 1/Leo";
                break;
            case 5:
                this.horoscopeSprite.spriteName = "Horoscope 1/Virgo";
                break;
            case 6:
                this.horoscopeSprite.spriteName = "Horoscope 1/Libra";
                break;
            case 7:
                this.horoscopeSprite.spriteName = "Horoscope 1/Scorpio";
                break;
            case 8:
                this.horoscopeSprite.spriteName = "Horoscope 1/Sagittarius";
                break;
            case 9:
                this.horoscopeSprite.spriteName = "Horoscope 1/Capricorn";
                break;
            case 10:
                this.horoscopeSprite.spriteName = "Horoscope 1/Aquarius";
                break;
            case 11:
                this.horoscopeSprite.spriteName = "Horoscope 1/Pisces";
                break;
            default:
                Debug.LogError("error with horoscope number");
                break;
        }
        this.horoscopeSprite.MakePixelPerfect();
    }
}
