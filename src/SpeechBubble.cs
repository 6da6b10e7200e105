/*
 * Shows a line of text in a bubble whose tail sprite marks speech, thought or a small line. Each
 * Next* method does the same steps: set the tail, write the text, resize the bubble to the text,
 * then show it. With animation, showing first collapses the pivot to zero scale and deactivates
 * the object, then reactivates it and plays BounceIn. Without animation, showing sets the pivot
 * scale straight to one. ScaleBubble has to run after the text is assigned, because it sizes the
 * sprite from the label's newly measured bounds.
 */
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{
	public Animation anim;
	public Transform pivot;
	public UILabel bubbleText;
	public UISprite bubbleSprite;
	public UISprite tailSprite;
	
	/// <summary>
	/// When false, ScaleBubble only recalculates the label bounds and leaves the sprite size and
	/// overflow mode as they are.
	/// </summary>
	public bool fitBubble;
	public int addedWidth = 40;
	public int addedHeight = 40;
	
	public void NextLine(string dialogue) {
		NextLine(dialogue, true);
	}
	
	public void NextLine(string dialogue, bool animate) {
		SpeechTail();
        bubbleText.text = dialogue;
		ScaleBubble();
        ShowBubble(animate);
	}
	
	public void NextThought(string thought) {
		NextThought(thought, true);
	}
	
    public void NextThought(string thought, bool animate) {
		ThoughtTail();
        bubbleText.text = thought;
		ScaleBubble();
		ShowBubble(animate);
    }
	
	public void NextLineSmall(string thought) {
		NextLineSmall(thought, true);
	}
	
    public void NextLineSmall(string thought, bool animate) {
		SmallTail();
		// Set before the text is assigned so the label's height is measured for the new line when
		// ScaleBubble runs.
		bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;
        bubbleText.text = thought;
		ScaleBubble();
		ShowBubble(animate);
    }
	
	public void NextLineSmallWhenPaused(string line) {
		SmallTail();
		bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;
        bubbleText.text = line;
		ScaleBubble();
		Hide();
		NGUITools.SetActive(gameObject, true);
		// Uses NGUI's ActiveAnimation, which advances on real time, so BounceIn plays even when
		// the time scale is zero.
		ActiveAnimation.Play(anim, "BounceIn", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
	}
	
	public void ShowBubble(bool animate) {
		if (animate) {
			// Hiding first means BounceIn always restarts from a collapsed, inactive bubble rather
			// than from whatever scale it had.
			Hide();
			NGUITools.SetActive(gameObject, true);
        	anim.Play("BounceIn");
		}
		else {
			ShowWithoutAnim();
		}
	}
	
	/// <summary>
	/// Zero x and y scale on the pivot keeps the bubble invisible even if the object is reactivated
	/// before an animation sets its scale.
	/// </summary>
	public void Hide() {
		pivot.transform.localScale = new Vector3(0f, 0f, 1f);
		NGUITools.SetActive(gameObject, false);
	}
	
	public void ThoughtTail() {
        tailSprite.spriteName = "thought_tail";
		tailSprite.MakePixelPerfect();
	}
	
	public void SpeechTail() {
        tailSprite.spriteName = "speech_tail";
		tailSprite.MakePixelPerfect();
	}
	
	public void SmallTail() {
        tailSprite.spriteName = "speech_tail02";
		tailSprite.MakePixelPerfect();
	}
	
	private void ShowWithoutAnim() {
		pivot.transform.localScale = new Vector3(1f, 1f, 1f);
		NGUITools.SetActive(gameObject, true);
	}
	
	/// <summary>
	/// Example with the default padding: a 200x60 label gives a 240x100 sprite. The sprite is sized
	/// first; if the text then doesn't fit the label, overflow switches from growing the height to
	/// shrinking the text.
	/// </summary>
	public void ScaleBubble() {
		bubbleText.CalculateBounds();
		if (fitBubble) {
			bubbleSprite.width = bubbleText.width + addedWidth;
			bubbleSprite.height = bubbleText.height + addedHeight;
			bubbleText.overflowMethod = UILabel.Overflow.ResizeHeight;
			if (!bubbleText.fitsInLabel) {
				bubbleText.overflowMethod = UILabel.Overflow.ShrinkContent;
			}
		}
	}
}
