/*
 * Shows kitty messages in a speech bubble with a kitty image, and reports each dismissal through a
 * single MessageFinished callback set by the public Show methods. Message text is column 4 of the
 * kitty_level_unlock row for a hash, with "@playerfirstname" replaced by the character's first
 * name. The advance button appears 0.5 seconds after each message. Tapping it either steps the
 * game-complete chain from "#kittylevel41" to 42 to 43, or invokes the callback with the current
 * hash. A new Show call replaces the callback of the one before it.
 */
#region Using Directives

using UnityEngine;
using System.Collections;

#endregion //Using Directives

public class KittySubscreen : MonoBehaviour
{
	public delegate void MessageEventHandler(string hash);
	/// <summary>
	/// Only the public Show methods set this, and AdvanceColliderClicked is the only place that
	/// invokes it.
	/// </summary>
	private MessageEventHandler MessageFinished;
	
	public UISprite kittySprite;
	public SpeechBubble speechBubble;
	public GameObject uiParentObject;
	public UIAtlas kittyUnlocksAtlas1;
	public UIAtlas kittyUnlocksAtlas2;
    public GameObject advanceButtonObject;
    public TweenScale lightRaysTweenScale;

	/// <summary>
	/// The sprite now shown. It is cleared on Hide so the next message plays the bounce-in again.
	/// </summary>
	private string currentImageName;
	private string hashString;

	/// <summary>
	/// True while the three-step game-complete chain is running. It makes advance taps move the
	/// chain on instead of calling back.
	/// </summary>
	private bool showingGameCompleteMessage;

    public void ShowProgressionMessage(int progressionIndex, MessageEventHandler finishedCallback)
    {
		MessageFinished = finishedCallback;

		UIAtlas atlas = kittyUnlocksAtlas1;
		string spriteName = null;
		string hash = null;

		// Indices 0 to 9 use the second unlock atlas and all others use the first. An index with
		// no case below leaves hash and spriteName null.
		if (progressionIndex < 10)
		{
			atlas = kittyUnlocksAtlas2;
		}

		switch(progressionIndex)
		{
			case 0: 
			hash = "#kittylevel20";
			spriteName = "unlock_edgy";
			break;
			case 1: 
			hash = "#kittylevel21";
			spriteName = "unlock_vintage";
			break;
			case 2: 
			hash = "#kittylevel22";
			spriteName = "unlock_hippy";
			break;
			case 3: 
			hash = "#kittylevel23";
			spriteName = "unlock_chic";
			break;
			case 4: 
			hash = "#kittylevel24";
			spriteName = "unlock_arty";
			break;
			case 5: 
			hash = "#kittylevel25";
			spriteName = "unlock_practical";
			break;
			case 6: 
			hash = "#kittylevel26";
			spriteName = "unlock_sporty";
			break;
			case 7: 
			hash = "#kittylevel27";
			spriteName = "unlock_glam";
			break;
			case 8: 
			hash = "#kittylevel28";
			spriteName = "unlock_geeky";
			break;
			case 9: 
			hash = "#kittylevel29";
			spriteName = "unlock_hipster";
			break;

			// Key numbers here do not follow index order: 11 uses 34, 12 uses 33, 13 uses 36 and
			// 14 uses 35.
			case 10: 
			hash = "#kittylevel32";
			spriteName = "unlock_activity";
			break;
			case 11: 
			hash = "#kittylevel34";
			spriteName = "unlock_organisation";
			break;
			case 12: 
			hash = "#kittylevel33";
			spriteName = "unlock_social";
			break;
			case 13: 
			hash = "#kittylevel36";
			spriteName = "unlock_tradition";
			break;
			case 14: 
			hash = "#kittylevel35";
			spriteName = "unlock_spice";
			break;

			case 17: 
			hash = "#kittylevel30";
            spriteName = "unlock_security";
			break;
			case 18: 
			hash = "#kittylevel31";
			spriteName = "unlock_radio";
			break;
			case 15: 
			hash = "#kittylevel37";
			spriteName = "unlock_guiltypleasure";
			break;
			case 16: 
			hash = "#kittylevel38";
			spriteName = "unlock_badhabbit";
			break;
		}

		hashString = hash;
		string line = ConversationData.GetRowFromID(hashString, ConversationData.kitty_level_unlock)[4];
		ShowMessage(atlas, spriteName, line);
	}

    public void ShowKittyLevel20Message(MessageEventHandler finishedCallback)
    {
		MessageFinished = finishedCallback;
        hashString = "#kittylevel39";
        string line = ConversationData.GetRowFromID(hashString, ConversationData.kitty_level_unlock)[4];
        ShowMessage(kittyUnlocksAtlas1, "level20", line);
	}

    public void ShowGameCompleteMessage(MessageEventHandler finishedCallback)
    {
		MessageFinished = finishedCallback;
        // Calls the private bool overload with true, which starts the chain at "#kittylevel41".
        ShowGameCompleteMessage(true);
        Top.UnlockAchievement("#achievement27");    // unlock achievement - tada!
    }

	public void ShowKittyClipboard(string hash, string line, MessageEventHandler finishedCallback)
	{
		MessageFinished = finishedCallback;
		hashString = hash;
		ShowMessage(kittyUnlocksAtlas1, "welcome", line);
	}

	public void Hide()
	{
		Hide(true);
	}

	/// <summary>
	/// Clearing currentImageName makes ShowMessage swap the image and play the bounce-in even when
	/// the same sprite is shown next.
	/// </summary>
	public void Hide(bool animate)
	{
		currentImageName = null;

		if (animate)
		{
			uiParentObject.animation.Play("generalBounceOut");
			// The object is only deactivated 0.5 seconds later. A ShowMessage within that time
			// stops this coroutine, so the object stays active.
			StartCoroutine(HideCoroutine());
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	private IEnumerator HideCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(gameObject, false);
	}

	public void AdvanceColliderClicked()
	{
		// The chain gets the first chance to handle the tap. The callback runs only when no chain
		// is active, or when the chain has just ended after "#kittylevel43".
		if (!ShowGameCompleteMessage(false))
		{
			if(MessageFinished != null)
				MessageFinished.Invoke(hashString);
		}

		NGUITools.SetActive(advanceButtonObject, false);
	}
	
	private void ShowMessage(UIAtlas atlas, string spriteName, string line)
	{
		// Cancels a pending HideCoroutine or EnableTap left over from an earlier message before
		// new ones are scheduled.
		StopAllCoroutines();

		if (!gameObject.activeSelf)
		{
			NGUITools.SetActive(gameObject, true);
		}

		// Dodgy, for sure, but we don't use this dialog for anything else, and it's hard to do in the conversation editor
		// and rather than force everything in the conversation editor (and data files) to use [@playerfirstname], we'll just replace it here
		line = line.Replace("@playerfirstname", Player.character.customFirstName);

        speechBubble.NextLineSmall(line);
        lightRaysTweenScale.ResetToBeginning();
        lightRaysTweenScale.PlayForward();

		// The image is swapped and bounced in only when the sprite changes, so the three chain
		// messages, which all use "kittylove", bounce in once.
		if(spriteName != currentImageName)
        {
            kittySprite.atlas = atlas;
            kittySprite.spriteName = spriteName;
			currentImageName = spriteName;
            uiParentObject.animation.Play("generalBounceIn");
        }

		Top.Instance.flowMainMenu.vocalTools.PlayKitty("superpositive");

		NGUITools.SetActive(advanceButtonObject, false);
		StartCoroutine(EnableTap());
	}

	/// <summary>
	/// start true sets "#kittylevel41". Each later tap moves it to 42 and then 43. The tap after 43
	/// clears the flag and returns false, so the caller invokes the callback with "#kittylevel43".
	/// </summary>
	private bool ShowGameCompleteMessage(bool start)
	{
		// A tap outside the chain returns false at once and changes nothing.
		if (!start && !showingGameCompleteMessage)
		{
			return false;
		}

		showingGameCompleteMessage = true;

		if (start)
        {
			hashString = "#kittylevel41";
		}
		else if (hashString == "#kittylevel41")
		{
			hashString = "#kittylevel42";
		}
		else if (hashString == "#kittylevel42")
		{
			hashString = "#kittylevel43";
		}
		else if (hashString == "#kittylevel43")
		{
			showingGameCompleteMessage = false;
			return false;
		}
		
		string line = ConversationData.GetRowFromID(hashString, ConversationData.kitty_level_unlock)[4];
		ShowMessage(kittyUnlocksAtlas1, "kittylove", line);
		return true;
	}

	private IEnumerator EnableTap()
	{
		// Delays the advance button so an early tap cannot skip a message before it has appeared.
		yield return new WaitForSeconds(0.5f);
		NGUITools.SetActive(advanceButtonObject, true);
	}
}
