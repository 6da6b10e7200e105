/*
 * Drives one row of a mail list for four letter kinds: couple, avatar, Facebook and ValteLin. Each
 * SetupLetter overload stores its info object, records the kind in letterType and takes the letter
 * text, then calls UpdateUI. UpdateUI uses letterType to pick the stored info, copies its read
 * flag and send time into this button, and sets the icon, sender name, read sprite and age label.
 * ReadLetter and RemoveGift change the info object itself, so UpdateUI must run again before the
 * row shows the change.
 */
using UnityEngine;
using System;
using TypeOfLetter = LetterInformationBase.TypeOfLetter;

public class MailItemButton : MonoBehaviour
{
    public UISprite letterSprite;
    public UISprite giftSprite;
    public UILabel nameLabel;
    public UILabel dateLabel;
    public string letterText;
    bool letterRead;
    DateTime letterSendDateTime;
    TypeOfLetter letterType;
    MatchedCoupleInformation coupleInfo;
    AvatarInformation avatarInfo;
    FacebookInformation facebookInfo;
    ValteLinInformation valteLinInfo;

    public bool LetterRead
    {
        get { return letterRead; }
    }

    public DateTime LetterSendDateTime
    {
        get { return letterSendDateTime; }
    }

    public TypeOfLetter LetterType
    {
        get{ return letterType; }
    }

    /// <summary>
    /// Couple letters build their text from the info object, while the other three overloads copy a
    /// ready-made letterText.
    /// </summary>
    public void SetupLetter(MatchedCoupleInformation info)
    {
        coupleInfo = info;
        letterType = TypeOfLetter.CoupleLetter;
        letterText = coupleInfo.BuildLetterString();

        UpdateUI();
    }

    public void SetupLetter(AvatarInformation info)
    {
        avatarInfo = info;
        letterType = TypeOfLetter.AvatarLetter;
        letterText = info.letterText;

        UpdateUI();
    }

    public void SetupLetter(FacebookInformation info)
    {
        facebookInfo = info;
        letterType = TypeOfLetter.FacebookLetter;
        letterText = info.letterText;

        UpdateUI();
    }

    public void SetupLetter(ValteLinInformation info)
    {
        valteLinInfo = info;
        letterType = TypeOfLetter.ValteLinLetter;
        letterText = info.letterText;

        UpdateUI();
    }

    /// <summary>
    /// Only the info field that matches letterType is read, so fields left from an earlier setup of
    /// another kind are ignored.
    /// </summary>
    public void UpdateUI()
    {
        switch (letterType)
        {            
            case TypeOfLetter.CoupleLetter:
                // A gift ID of -1 means no gift, so RemoveGift hides this icon on the next
                // UpdateUI.
                if (coupleInfo.letterGiftID > -1)
                {
                    giftSprite.spriteName = "gift_icon";
                    giftSprite.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                    NGUITools.SetActive(giftSprite.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(giftSprite.gameObject, false);
                }

                nameLabel.text = coupleInfo.client.firstName + " " + coupleInfo.client.lastName;
                letterRead = coupleInfo.letterRead;
                letterSendDateTime = coupleInfo.letterSendDateTime;
                break;                
                
            case TypeOfLetter.AvatarLetter:
                giftSprite.spriteName = "online_avatar";
                giftSprite.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                NGUITools.SetActive(giftSprite.gameObject, true);
                nameLabel.text = "Kitty Powers";
                letterRead = avatarInfo.letterRead;
                letterSendDateTime = avatarInfo.letterSendDateTime;
                break;
                
            case TypeOfLetter.FacebookLetter:
                giftSprite.spriteName = "facebook";
                giftSprite.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
                NGUITools.SetActive(giftSprite.gameObject, true);
                nameLabel.text = "Kitty Powers";
                letterRead = facebookInfo.letterRead;
                letterSendDateTime = facebookInfo.letterSendDateTime;
                break;
                
            case TypeOfLetter.ValteLinLetter:
                giftSprite.spriteName = "MN icon";
                giftSprite.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                NGUITools.SetActive(giftSprite.gameObject, true);
                nameLabel.text = "ValteLin";
                letterRead = valteLinInfo.letterRead;
                letterSendDateTime = valteLinInfo.letterSendDateTime;
                break;
        }

        if(letterRead) 
        {
            letterSprite.spriteName = "mail_read";            
        } 
        else 
        {
            letterSprite.spriteName = "mail_unread";
        }
        
        // TimeSpan.Days keeps only whole days, so 47 hours gives 1 and "1 day ago", and under 24
        // hours gives "0 days ago".
        TimeSpan daysSinceLetterSend = DateTime.UtcNow - letterSendDateTime;
        
        // The check is strictly greater, so exactly 200 days still reads "200 days ago" and 201
        // reads "Over 200 days ago.".
        if(daysSinceLetterSend.Days > 200) {
            dateLabel.text = "Over 200 days ago.";
        }
        else if(daysSinceLetterSend.Days == 1) {
            dateLabel.text = "1 day ago";
        }
        else {
            dateLabel.text = daysSinceLetterSend.Days + " days ago";
        }
    }

    /// <summary>
    /// The read flag is set both on the stored info and in this button's cached letterRead, but the
    /// mail sprite stays unchanged until UpdateUI runs.
    /// </summary>
    public void ReadLetter()
    {
        
        switch( letterType )
        {
        
        case TypeOfLetter.CoupleLetter:
            coupleInfo.letterRead = true;
            break;
            
        case TypeOfLetter.AvatarLetter:
            avatarInfo.letterRead = true;
            break;
            
        case TypeOfLetter.FacebookLetter:
            facebookInfo.letterRead = true;          
            break;
            
        case TypeOfLetter.ValteLinLetter:
            valteLinInfo.letterRead = true;
            break;
            
        default:
            break;
        }

        letterRead = true;
    }

    /// <summary>
    /// Only couple letters can hold a gift, so other kinds just log an error and change nothing.
    /// </summary>
    public void RemoveGift()
    {
        if( letterType == TypeOfLetter.CoupleLetter)
        {
            coupleInfo.letterGiftID = -1;
        }
        else
        {
            Debug.LogError( "No Gift in letter: " + letterType );
        }
    }

    /// <summary>
    /// Returns null, with a logged error, for any other letter kind, so callers must check for
    /// null.
    /// </summary>
    public MatchedCoupleInformation GetCoupleInfo()
    {
        if(letterType == TypeOfLetter.CoupleLetter)
            return coupleInfo;

        Debug.LogError( "No Couple Info in letter: " + letterType );
        return null;
    }

    public AvatarInformation GetAvatarInfo()
    {
        if(letterType == TypeOfLetter.AvatarLetter)
            return avatarInfo;
        
        Debug.LogError( "No Avatar Info in letter: " + letterType );
        return null;
    }
    
    /// <summary>
    /// Only Facebook letters carry bonus coins, and every other kind reports 0.
    /// </summary>
    public int GetCoins()
    {
        if(letterType == TypeOfLetter.FacebookLetter)
            return facebookInfo.bonusCoins;
        
        return 0;
    }
}
