/*
 * Drives a kitty face and speech bubble. NextLine sets an expression, fills the dialogue's
 * placeholders and passes the text to the bubble, while TipTween sets text directly and replays a
 * scale tween. An expression string maps to a face type. Repeating the same type steps through its
 * numbered sprites, while switching to a different type keeps that type's stored number. The
 * sprite counters are static and shared by every instance, while the current face type belongs to
 * each instance.
 */
using UnityEngine;
using TopFlow = Top.TopFlow;

public class SmallKitty : MonoBehaviour 
{
	public static bool kittyAway;
	private const float animationInterval = 0.9f;
	
	public bool autoUpdateKitty = true;
	public TweenScale scaleTween;
	public SpeechBubble bubble;
	public UISprite kittyFace;
    public bool pauseMenu;
    public bool noSFX;

	// face sprites
	private static readonly int neutralFaceCount = 3;
	private static readonly int positiveFaceCount = 3;
	private static readonly int superPositiveFaceCount = 3;
	private static readonly int negativeFaceCount = 3;
	private static readonly int superNegativeFaceCount = 3;
	private static readonly int ridiculousFaceCount = 3;
	
	private KittyFaceType kittyFaceType;
	/// <summary>
	/// Current sprite number for each face type, from 1 to 3. It is shared by all instances and
	/// kept when the type changes.
	/// </summary>
	private static int kittyNeutralFaceNumber = 1;
	private static int kittyPositiveFaceNumber = 1;
	private static int kittySuperPositiveFaceNumber = 1;
	private static int kittyNegativeFaceNumber = 1;
	private static int kittySuperNegativeFaceNumber = 1;
	private static int kittyRidiculousFaceNumber = 1;
	
	public void NextLine(string dialogue, string expression)
	{
		ChangeFace(expression);

		// Replace is case-sensitive, so placeholders must match exactly, e.g. lower-case
		// @playerfirstname but camel-case @clientFirstName.
		dialogue = dialogue.Replace("@playerfirstname", Player.character.customFirstName);
		
		// The custom name is used only when both realAvatar and facebookFriend are true; otherwise
		// the default firstName is used.
		if (Top.client.realAvatar && Top.client.facebookFriend)
			dialogue = dialogue.Replace("@clientFirstName", Top.client.customFirstName);
		else
			dialogue = dialogue.Replace("@clientFirstName", Top.client.firstName);
		
		if (Top.candidate.realAvatar && Top.candidate.facebookFriend)
			dialogue = dialogue.Replace("@candidateFirstName", Top.candidate.customFirstName);
		else
			dialogue = dialogue.Replace("@candidateFirstName", Top.candidate.firstName);
		
		dialogue = dialogue.Replace("@stereotype1", TopKittyMessage.stereotypeText1);
		dialogue = dialogue.Replace("@stereotype2", TopKittyMessage.stereotypeText2);
		dialogue = dialogue.Replace("@stereotype3", TopKittyMessage.stereotypeText3);
		
		// The object is activated before the bubble gets its text, since Hide deactivates it.
		if(!NGUITools.GetActive(gameObject))
			NGUITools.SetActive(gameObject, true);
		
		if(bubble != null) 
		{
			if (!pauseMenu)
				bubble.NextLineSmall(dialogue, true);
			else
				bubble.NextLineSmallWhenPaused(dialogue);

			// The text is re-centred horizontally before its anchors update.
			bubble.bubbleText.transform.localPosition = new Vector3(0, bubble.bubbleText.transform.localPosition.y, 0);
			bubble.bubbleText.UpdateAnchors();
		}
	}

	public void TipTween(string speech, string expression)
	{
		ChangeFace(expression);
		// ResizeHeight lets the label grow vertically to fit the tip before ScaleBubble sizes the
		// bubble. The tween restarts from its first value on every call.
		bubble.bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;
		bubble.bubbleText.text = speech;
		bubble.ScaleBubble();
		scaleTween.ResetToBeginning();
		scaleTween.PlayForward();
	}

	public void Hide()
	{
		if(bubble != null) bubble.Hide();
		NGUITools.SetActive(gameObject, false);
	}

	public void ChangeFace(string face)
	{
		KittyFaceType faceType = KittyFaceType.Neutral;

        // Kitty powers override any requested expression with the blank face and also silence the
        // voice below.
        if (Top.client.IsKittyPowers())
        {
            faceType = KittyFaceType.NoKitty;
        }
        else if (face == "neutral" || face == "neutral01")
        {
            faceType = KittyFaceType.Neutral;
        }
        else if (face == "positive" || face == "positive01")
        {
            faceType = KittyFaceType.Positive;
        }
        else if (face == "superpositive" || face == "superpositive01")
        {
            faceType = KittyFaceType.SuperPositive;
        }
        else if (face == "negative" || face == "negative01")
        {
            faceType = KittyFaceType.Negative;
        }
        else if (face == "supernegative" || face == "supernegative01")
        {
            faceType = KittyFaceType.SuperNegative;
        }
        else if (face == "ridiculous" || face == "ridiculous01" )
		{
			faceType = KittyFaceType.Ridiculous;
		}
		else 
		{
			// Unknown names are logged and shown as neutral, but the original string is still
			// passed to PlayKitty below.
			Debug.LogWarning("wrong face type: " + face);			
			faceType = KittyFaceType.Neutral;
		}
		
		ChangeFace (faceType);

        if (!noSFX && !Top.client.IsKittyPowers())
        {
            // Only the main menu, dating agency and date stages have vocal tools. Any other stage
            // logs an error and plays nothing.
            switch ((TopFlow)Top.Instance.topStage)
            {
                case TopFlow.MainMenu: Top.Instance.flowMainMenu.vocalTools.PlayKitty(face); break;
                case TopFlow.DatingAgency: Top.Instance.flowDatingAgency.vocalTools.PlayKitty(face); break;
                case TopFlow.Date: Top.Instance.flowDate.vocalTools.PlayKitty(face); break;
                default: Debug.LogError("No vocal Tools in stage : " + Top.Instance.topStage); break;
            }
        }
	}

	/// <summary>
	/// explicitlyChanged is true only when the new type equals the current one, which makes
	/// UpdateFaceSprite advance that type's number. For example, starting from neutral with the
	/// positive counter at 1, three positive lines in a row show Positive_1, Positive_2 and
	/// Positive_3, and a fourth wraps to Positive_1.
	/// </summary>
	private void ChangeFace(KittyFaceType faceType)
	{
		bool explicitlyChanged = true;
		
		if (faceType != kittyFaceType) 
			explicitlyChanged = false;
		
		kittyFaceType = faceType;
		UpdateFaceSprite(explicitlyChanged);
	}
	
	private void UpdateFaceSprite(bool updateIndex)
	{
		switch(kittyFaceType)
		{
		case KittyFaceType.Neutral:
		{
			if (updateIndex) 
			{
				// The counter wraps from the type's count back to 1, so numbers stay within 1 to
				// 3.
				kittyNeutralFaceNumber++;			
				if (kittyNeutralFaceNumber > neutralFaceCount) 
					kittyNeutralFaceNumber = 1;				
			}
			
			SetFaceSprite("Neutral", kittyNeutralFaceNumber);
			break;
		}
		case KittyFaceType.Positive:
		{
			if (updateIndex) 
			{
				kittyPositiveFaceNumber++;			
				if (kittyPositiveFaceNumber > positiveFaceCount) 
					kittyPositiveFaceNumber = 1;
			}
			
			SetFaceSprite("Positive", kittyPositiveFaceNumber);
			break;
		}
		case KittyFaceType.SuperPositive:
		{
			if (updateIndex) 
			{
				kittySuperPositiveFaceNumber++;			
				if (kittySuperPositiveFaceNumber > superPositiveFaceCount) 
					kittySuperPositiveFaceNumber = 1;
			}
			
			SetFaceSprite("SuperPositive", kittySuperPositiveFaceNumber);
			break;
		}
		case KittyFaceType.Negative:
		{
			if (updateIndex) 
			{
				kittyNegativeFaceNumber++;			
				if (kittyNegativeFaceNumber > negativeFaceCount) 
					kittyNegativeFaceNumber = 1;				
			}
			
			SetFaceSprite("Negative", kittyNegativeFaceNumber);
			break;
		}
		case KittyFaceType.SuperNegative:
		{
			if (updateIndex) 
			{
				kittySuperNegativeFaceNumber++;			
				if (kittySuperNegativeFaceNumber > superNegativeFaceCount) 
					kittySuperNegativeFaceNumber = 1;
			}
			
			SetFaceSprite("SuperNegative", kittySuperNegativeFaceNumber);
			break;
		}
		case KittyFaceType.Ridiculous:
		{
			if (updateIndex) 
			{
				kittyRidiculousFaceNumber++;			
				if (kittyRidiculousFaceNumber > ridiculousFaceCount) 
					kittyRidiculousFaceNumber = 1;
			}
			
			SetFaceSprite("Ridiculous", kittyRidiculousFaceNumber);
			break;
		}
		
		case KittyFaceType.NoKitty:
        {
            // NoKitty has no counter and shows the blank sprite at the same scale as the other
            // faces.
            kittyFace.spriteName = "blank";
            kittyFace.MakePixelPerfect();
            kittyFace.transform.localScale = new Vector3(0.8f, 0.8f, 1);
            break;
        }
		}
	}
	
	/// <summary>
	/// Builds names such as "Neutral_2". The 0.8 scale is applied after MakePixelPerfect resizes
	/// the widget to the sprite.
	/// </summary>
	private void SetFaceSprite(string name, int number)
	{
		kittyFace.spriteName = string.Format("{0}_{1}", name,  number);
		kittyFace.MakePixelPerfect();
		kittyFace.transform.localScale = new Vector3(0.8f, 0.8f, 1);
	}
}
