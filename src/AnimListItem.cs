/*
 * Plays the animation named by the label's text through expressTest.
 */
using UnityEngine;

public class AnimListItem : MonoBehaviour {
 	
	public UILabel animLabel;
	public ExpressionsTesting expressTest;
		
	public void PlayAnim(){
		expressTest.PlayAnimation(animLabel.text);
	}
}
