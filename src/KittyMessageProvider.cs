/*
 * Builds KittyMessageInfo objects from the ConversationData tables using string keys, and returns
 * null when a key or a row's condition fails. Comment and HUD messages take their text from
 * englishText. Tutorial messages read columns of a kitty_tutorial row found through
 * kittyTutorialDictionary, and new-player messages read a kitty_new_player row.
 * UpdateTutorialPositionFromHash uses the same tutorial row but changes only a KittyMessageUI's
 * position.
 */
using UnityEngine;

// A class to provide configured KittyMessageInfo objects that display on both KittyMessageBigUI
// and KittyMessageSmallUI, plus a KittyMessageUI class to describe the configuration for this message.
// This class also chooses random sequences of smaller messages based on IDs.
// I see no need for this to be a component.
public class KittyMessageProvider
{
    public KittyMessageInfo GetCommentInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();

        // Picks one of six variants by appending a to f to the key, since Random.Range's integer
        // upper bound is exclusive. If the chosen variant is missing, null is returned even when
        // other variants exist, and no expression is set.
        int randomPhrase = Random.Range(0, 6);
        if (randomPhrase == 0)
            hash += "a";
        else if (randomPhrase == 1)
            hash += "b";
        else if (randomPhrase == 2)
            hash += "c";
        else if (randomPhrase == 3)
            hash += "d";
        else if (randomPhrase == 4)
            hash += "e";
        else if (randomPhrase == 5)
            hash += "f";
        if (ConversationData.englishText.ContainsKey(hash))
        {
            info.messageText = (string)ConversationData.englishText[hash];
        }
        else
        {
            return null;
        }

        return info;
    }

    public KittyMessageInfo GetTutorialInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();
        // Tutorial row columns used: 2 minimum player level, 4 expression, 5 screen position, 6
        // highlight as x,y,w,h, 7 tap icon as x,y, and 8 text.
        string[] data = (string[])ConversationData.kitty_tutorial[(int)ConversationData.kittyTutorialDictionary[hash]];

        int minLevel = 0;
        // TryParse sets minLevel to 0 on failure, so an unparsable level lets the message show at
        // any level.
        int.TryParse(data[2], out minLevel);
        if (Player.level >= minLevel)
        {
            info.expression = data[4];
            info.messageText = data[8];

            if (!string.IsNullOrEmpty(data[6]))
            {
                // Expects at least four comma-separated integers; int.Parse throws on anything
                // non-numeric, and fewer parts overrun the array.
                string[] highlightPosition = data[6].Split(',');
                int x = int.Parse(highlightPosition[0]);
                int y = int.Parse(highlightPosition[1]);
                int w = int.Parse(highlightPosition[2]);
                int h = int.Parse(highlightPosition[3]);
                info.showHighlight = true;
                info.highlightRegion = new Vector4(x, y, w, h);
            }

            if (!string.IsNullOrEmpty(data[7]))
            {
                string[] tapPosition = data[7].Split(',');
                int x = int.Parse(tapPosition[0]);
                int y = int.Parse(tapPosition[1]);
                info.moveTapIcon = true;
                info.tapIconPosition = new Vector2(x, y);
            }
        }
        else
        {
            return null;
        }

        return info;
    }

    public void UpdateTutorialPositionFromHash(string hash, KittyMessageUI ui)
    {
        string[] data = (string[])ConversationData.kitty_tutorial[(int)ConversationData.kittyTutorialDictionary[hash]];

        // Only top or bottom change the position; an empty or any other value leaves the caller's
        // setting as it was.
        if (!string.IsNullOrEmpty(data[5]))
        {
            if (data[5] == "top")
            {
                ui.position = KittyMessageScreenPosition.TopCenter;
            }
            else if (data[5] == "bottom")
            {
                ui.position = KittyMessageScreenPosition.BottomCenter;
            }
        }
    }

    public KittyMessageInfo GetHUDInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();

        if (ConversationData.englishText.ContainsKey(hash))
        {
            // The expression comes from the kitty's HUD mapping, not from the table.
            info.expression = Top.Kitty.GetHUDExpression(hash);
            info.messageText = (string)ConversationData.englishText[hash];
        }
        else
        {
            return null;
        }
        
        return info;
    }

    public KittyMessageInfo GetNewPlayerInfoFromHash(string hash)
    {
        KittyMessageInfo info = new KittyMessageInfo();

        // Columns 2 and 3 of the new-player row hold the expression and the text; a missing row
        // gives null.
        string[] tutorialRow = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player);
        if (tutorialRow != null)
        {
            info.expression = tutorialRow[2];
            info.messageText = tutorialRow[3];
        }
        else
        {
            return null;
        }

        return info;
    }
}
