/*
 * Drives a five-segment personality progress bar, with one segment for each category 0 to 4. Reset
 * shows a category's default shop icon at a small scale, marks it incomplete and clears its
 * lights. FillIcon puts in the chosen answer's icon from guiAtlas at a larger scale and marks it
 * complete. SetActiveSegment moves the shared title label under one segment and sets its text.
 * Update then scales the label every frame by that segment's TweenFactor.
 */
#region Using Directives

using UnityEngine;

#endregion //Using Directives

//This object contains 5 segment objects that can be addressed separately by using the category numbers
public class PersonalityProgressBar : MonoBehaviour
{
	public CreateScreenPersonality createPersonality;
	/// <summary>
	/// Indexed by category number, so it needs at least five entries.
	/// </summary>
	public CreateCharacterProgressBarSegment[] segments;
	public UILabel label;
    public UIAtlas guiAtlas;
    public UIAtlas gameshowAtlas;
	
	private CreateCharacterProgressBarSegment currentSegment;
	/// <summary>
	/// The label's scale when the active segment's TweenFactor is 1. Left at Vector3.one, the label
	/// does not pulse.
	/// </summary>
	public Vector3 labelMaxScale = Vector3.one;
	
	public void ResetAll()
	{
		Reset(0);
		Reset(1);
		Reset(2);
		Reset(3);
		Reset(4);
	}
	
	public void Reset(int personalityCategory)
	{
        // The atlas is set before the sprite name so the name is looked up in the gameshow atlas.
        segments[personalityCategory].iconSprite.atlas = gameshowAtlas;
		switch(personalityCategory)
		{
			case 0:
			segments[personalityCategory].iconSprite.spriteName = "shop_activity";
			break;
			
			case 1:
			segments[personalityCategory].iconSprite.spriteName = "shop_controlled";
			break;
			
			case 2:
			segments[personalityCategory].iconSprite.spriteName = "shop_extrovert";
			break;
			
			case 3:
			segments[personalityCategory].iconSprite.spriteName = "shop_experimental";
			break;
			
			case 4:
			segments[personalityCategory].iconSprite.spriteName = "shop_spicy";
			break;
			
			default: 
			Debug.LogError("Error with categoryNumber: " + personalityCategory);
			break;
		}
        // Both scales are set before CommitScaleChanges. Incomplete segments use 0.4 to 0.45, and
        // completed ones use 0.75 to 0.8 in FillIcon.
        segments[personalityCategory].startScale = 0.4f;
        segments[personalityCategory].endScale = 0.45f;
		segments[personalityCategory].CommitScaleChanges();
        segments[personalityCategory].iconSprite.MakePixelPerfect();
		segments[personalityCategory].SetIncomplete();
		// A reset segment starts with no lights lit.
		FillLights(personalityCategory, 0);
	}
	
	public void FillLights(int personalityCategory, int questionNumber)
	{
		// Only 0 to 3 are accepted, and each is passed on unchanged to TurnOnLights. Any other
		// value logs an error and leaves the lights as they were.
		switch(questionNumber)
		{
			case 0:
			segments[personalityCategory].TurnOnLights(0);
			break;
			
			case 1:
			segments[personalityCategory].TurnOnLights(1);
			break;
			
			case 2:
			segments[personalityCategory].TurnOnLights(2);
			break;
			
			case 3:
			segments[personalityCategory].TurnOnLights(3);
			break;	
			
			default:
			Debug.LogError("Error with question Number: " + questionNumber);
			break;
		}
	}
	
	public void SetActiveSegment(int segmentNumber)
	{
		segments[segmentNumber].SetActive();
		currentSegment = segments[segmentNumber];
		// Places the title 64 units below the segment's local position.
		label.transform.localPosition = segments[segmentNumber].transform.localPosition + new Vector3(0f, -64f, 0f); 
		SetSegmentTitle(segmentNumber);
	}
	
	public void FillIcon(int personalityCategory, bool isTrue)
	{
        segments[personalityCategory].iconSprite.atlas = guiAtlas;
		switch(personalityCategory)
		{
			case 0: //Relaxed or Pleasure Driven
			// isTrue matches the left answer stored by ChooseLeft, and the left icon names here
			// match the spriteLeft names used for each category on the question screen.
			if(isTrue)
				segments[personalityCategory].iconSprite.spriteName = "active";
			else
				segments[personalityCategory].iconSprite.spriteName = "relaxed";
			break;
			
			case 1: //Controlled or Free Spirited
			if(isTrue)
				segments[personalityCategory].iconSprite.spriteName = "control";
			else
				segments[personalityCategory].iconSprite.spriteName = "free";
			break;
			
			case 2: //Introvert or Extrovert
			if(isTrue)
				segments[personalityCategory].iconSprite.spriteName = "introvert";
			else
				segments[personalityCategory].iconSprite.spriteName = "extrovert";
			break;
			
			case 3: //Traditional or Experimental
			if(isTrue)
                segments[personalityCategory].iconSprite.spriteName = "oldschool";
			else 
                segments[personalityCategory].iconSprite.spriteName = "experimental";
			break;

			case 4: //Romantic or Spicy
			if(isTrue)
				segments[personalityCategory].iconSprite.spriteName = "romantic";
			else
				segments[personalityCategory].iconSprite.spriteName = "spicy";
			break;
			
			default:
			Debug.LogError("Error with categoryNumber: " + personalityCategory);
			break;
		}
        segments[personalityCategory].startScale = 0.75f;
        segments[personalityCategory].endScale = 0.8f;
		segments[personalityCategory].CommitScaleChanges();
        segments[personalityCategory].iconSprite.MakePixelPerfect();
		segments[personalityCategory].SetComplete();
	}
	
	private void SetSegmentTitle(int segmentIndex)
	{
		switch(segmentIndex)
		{
		// Segments 0 to 4 take titles "#convname09" to "#convname13". Any other index leaves the
		// text unchanged.
		case 0: label.text = (string)ConversationData.englishText["#convname09"]; break;
		case 1: label.text = (string)ConversationData.englishText["#convname10"]; break;
		case 2: label.text = (string)ConversationData.englishText["#convname11"]; break;
		case 3: label.text = (string)ConversationData.englishText["#convname12"]; break;
        case 4: label.text = (string)ConversationData.englishText["#convname13"]; break;
		}
	}
	
	private void Update()
	{
		if(currentSegment != null)
		{
			// TweenFactor 0 gives a scale of one and 1 gives labelMaxScale. Nothing changes until
			// SetActiveSegment has set currentSegment.
			label.transform.localScale = Vector3.Lerp(Vector3.one, labelMaxScale, currentSegment.TweenFactor);
		}
	}
}
