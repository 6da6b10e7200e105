/*
 * Tracks the candidate's strike count, from 0 to 4, on three icons. AddStrike plays the candidate
 * strike animation, and the icons refresh only when CandidateAnimationFinished calls Fill.
 * RemoveStrike and Reset refill the icons at once.
 */
using UnityEngine;

public class Strikes : MonoBehaviour
{
	public UISprite[] strikeIcons;
	public UISprite candidateStrikeIcon;
	public int noOfStrikes;
	public Animation strikeAnim;
    public AudioSource source;
	
	//Adds strike
	public void AddStrike()
	{
		noOfStrikes++;
		// Capped at 4; Fill treats every count of 3 or more the same.
		if( noOfStrikes > 4 ) noOfStrikes = 4;
		CandidateAnimateAndFill();
	}
	
	//Removes strike
	public void RemoveStrike()
	{
		if( noOfStrikes > 0 )
		{
			noOfStrikes--;
			Fill();
		}
	}

	//Resets strikes
	public void Reset()
	{
		noOfStrikes= 0;
		Fill();
	}
	
    public void CandidateAnimateAndFill()
    {
        NGUITools.SetActive(candidateStrikeIcon.gameObject, true);
        strikeAnim.Play("candidateStrike");
    }
	
	/// <summary>
	/// Hides the candidate icon and updates the strike icons, so the new count shows only after
	/// this call.
	/// </summary>
	public void CandidateAnimationFinished()
	{
		NGUITools.SetActive(candidateStrikeIcon.gameObject, false);
		Fill();
	}
	
	// Animate 
	public void Fill()
	{
		// Earned strikes show opaque red and the rest 0.25 alpha. For example, 2 strikes play "2"
		// with icons 0 and 1 solid and icon 2 faded; 0 strikes play no animation.
		if(noOfStrikes >= 3)
		{
			strikeAnim.Play("3");
			strikeIcons[0].color = new Color(1,0,0,1);
			strikeIcons[1].color = new Color(1,0,0,1);
			strikeIcons[2].color = new Color(1,0,0,1);
		}
		else if(noOfStrikes >= 2) // bring in the second
		{
			strikeAnim.Play("2");
			strikeIcons[0].color = new Color(1,0,0,1);
			strikeIcons[1].color = new Color(1,0,0,1);
			strikeIcons[2].color = new Color(1,0,0,.25f);
		}
		else if(noOfStrikes >= 1) // bring in the first
		{
			strikeAnim.Play("1");
			strikeIcons[0].color = new Color(1,0,0,1);
			strikeIcons[1].color = new Color(1,0,0,.25f);
			strikeIcons[2].color = new Color(1,0,0,.25f);
		}
		else
		{
			strikeIcons[0].color = new Color(1,0,0,.25f);
			strikeIcons[1].color = new Color(1,0,0,.25f);
			strikeIcons[2].color = new Color(1,0,0,.25f);
		}
	}
}
