/*
 * Drives one checklist row. Empty, Tick, Cross and QuestionMark each show at most one of the three
 * marks and hide the rest, and the Smiley methods toggle the rating icon. FillText shows the label
 * with new text and picks the smiley sprite, while FillSmiley hides the label and shows the smiley
 * instead.
 */
using UnityEngine;

public class CheckBox : MonoBehaviour {
	
	public UISprite tick;
	public UISprite cross;
	public UISprite question;
	
	public UISprite smileySprite;
	
	public UILabel label;

    public void Empty() {
		NGUITools.SetActive(tick.gameObject, false);
		NGUITools.SetActive(cross.gameObject, false);
        NGUITools.SetActive(question.gameObject, false);
    }

	public void Tick() {
		NGUITools.SetActive(tick.gameObject, true);
		NGUITools.SetActive(cross.gameObject, false);
        NGUITools.SetActive(question.gameObject, false);
	}
	
	public void Cross() {
		NGUITools.SetActive(tick.gameObject, false);
		NGUITools.SetActive(cross.gameObject, true);
		NGUITools.SetActive(question.gameObject, false);
	}

    public void QuestionMark() {
        NGUITools.SetActive(question.gameObject, true);
        NGUITools.SetActive(tick.gameObject, false);
        NGUITools.SetActive(cross.gameObject, false);
    }
	
	public void SmileyOff() {
		NGUITools.SetActive(smileySprite.gameObject, false);
	}
	
	public void SmileyOn() {
		NGUITools.SetActive(smileySprite.gameObject, true);
	}

    /// <summary>
    /// Ratings 0 to 3 map to the hate, dislike, like and love icons, and any other value keeps the
    /// previous sprite. This method does not change whether the smiley is visible.
    /// </summary>
    public void FillText(string text, int smiley) {
        NGUITools.SetActive(label.gameObject, true);
        label.text = text;

        if (smiley == 0) {
            smileySprite.spriteName = "icon_hate";
        }
        else if (smiley == 1) {
            smileySprite.spriteName = "icon_dislike.tga";
        }
        else if (smiley == 2) {
            smileySprite.spriteName = "icon_like.tga";
        }
        else if (smiley == 3) {
            smileySprite.spriteName = "icon_loves.tga";
        }
    }
    
    /// <summary>
    /// Uses the same 0 to 3 mapping as FillText, but also forces the smiley visible and the label
    /// hidden.
    /// </summary>
    public void FillSmiley(int smiley) {
        NGUITools.SetActive(label.gameObject, false);
        NGUITools.SetActive(smileySprite.gameObject, true);

        if (smiley == 0) {
            smileySprite.spriteName = "icon_hate";
        }
        else if (smiley == 1) {
            smileySprite.spriteName = "icon_dislike.tga";
        }
        else if (smiley == 2) {
            smileySprite.spriteName = "icon_like.tga";
        }
        else if (smiley == 3) {
            smileySprite.spriteName = "icon_loves.tga";
        }
    }
}
