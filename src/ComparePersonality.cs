/*
 * Colours paired client and candidate background sprites to show whether each of five personality
 * traits matches. Compare checks each trait index against Top.client and Top.candidate. When both
 * sides have revealed the trait, both sprites turn green if the values are equal and red if not;
 * otherwise both get a translucent black. Empty resets all five pairs to that translucent black.
 */
using UnityEngine;

public class ComparePersonality : MonoBehaviour
{
	public UISprite[] clientPersonalityBackgrounds;
	public UISprite[] candidatePersonalityBackgrounds;
	
	/// <summary>
	/// Index 0 compares pActive, 1 pControl, 2 pIntro, 3 pOld and 4 pRom. Both sprite arrays and
	/// both personalityRevealed arrays need at least five entries.
	/// </summary>
	public void Compare ()
	{
		if (Top.client.personalityRevealed[0] && Top.candidate.personalityRevealed[0])
		{
			if (Top.client.pActive == Top.candidate.pActive)
			{
				clientPersonalityBackgrounds[0].color = Color.green;
				candidatePersonalityBackgrounds[0].color = Color.green;
			}
			else
			{
				clientPersonalityBackgrounds[0].color = Color.red;
				candidatePersonalityBackgrounds[0].color = Color.red;
			}
		}
		else
		{
			// Alpha 92/255 is about 0.36. This is the same value Empty uses, so an unrevealed
			// trait looks the same as a cleared one.
			clientPersonalityBackgrounds[0].color = new Color(0, 0, 0, 92f/255);
			candidatePersonalityBackgrounds[0].color = new Color(0, 0, 0, 92f/255);
		}
		
		if (Top.client.personalityRevealed[1] && Top.candidate.personalityRevealed[1])
		{
			if (Top.client.pControl == Top.candidate.pControl)
			{
				clientPersonalityBackgrounds[1].color = Color.green;
				candidatePersonalityBackgrounds[1].color = Color.green;
			}
			else
			{
				clientPersonalityBackgrounds[1].color = Color.red;
				candidatePersonalityBackgrounds[1].color = Color.red;
			}
		}
		else
		{
			clientPersonalityBackgrounds[1].color = new Color(0, 0, 0, 92f/255);
			candidatePersonalityBackgrounds[1].color = new Color(0, 0, 0, 92f/255);
		}
		if (Top.client.personalityRevealed[2] && Top.candidate.personalityRevealed[2])
		{
			if (Top.client.pIntro == Top.candidate.pIntro)
			{
				clientPersonalityBackgrounds[2].color = Color.green;
				candidatePersonalityBackgrounds[2].color = Color.green;
			}
			else
			{
				clientPersonalityBackgrounds[2].color = Color.red;
				candidatePersonalityBackgrounds[2].color = Color.red;
			}
		}
		else
		{
			clientPersonalityBackgrounds[2].color = new Color(0, 0, 0, 92f/255);
			candidatePersonalityBackgrounds[2].color = new Color(0, 0, 0, 92f/255);
		}
		if (Top.client.personalityRevealed[3] && Top.candidate.personalityRevealed[3])
		{
			if (Top.client.pOld == Top.candidate.pOld)
			{
				clientPersonalityBackgrounds[3].color = Color.green;
				candidatePersonalityBackgrounds[3].color = Color.green;
			}
			else
			{
				clientPersonalityBackgrounds[3].color = Color.red;
				candidatePersonalityBackgrounds[3].color = Color.red;
			}
		}
		else
		{
			clientPersonalityBackgrounds[3].color = new Color(0, 0, 0, 92f/255);
			candidatePersonalityBackgrounds[3].color = new Color(0, 0, 0, 92f/255);
		}
		if (Top.client.personalityRevealed[4] && Top.candidate.personalityRevealed[4])
		{
			if (Top.client.pRom == Top.candidate.pRom)
			{
				clientPersonalityBackgrounds[4].color = Color.green;
				candidatePersonalityBackgrounds[4].color = Color.green;
			}
			else
			{
				clientPersonalityBackgrounds[4].color = Color.red;
				candidatePersonalityBackgrounds[4].color = Color.red;
			}
		}
		else
		{
			clientPersonalityBackgrounds[4].color = new Color(0, 0, 0, 92f/255);
			candidatePersonalityBackgrounds[4].color = new Color(0, 0, 0, 92f/255);
		}
	}
	
	/// <summary>
	/// Clears all five pairs regardless of what has been revealed.
	/// </summary>
	public void Empty ()
	{
		for (int i = 0; i < 5; i++)
		{
			clientPersonalityBackgrounds[i].color = new Color(0, 0, 0, 92f/255);
			candidatePersonalityBackgrounds[i].color = new Color(0, 0, 0, 92f/255);
		}
	}
}
