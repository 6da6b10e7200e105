/*
 * Holds the boss screen's widgets and character bodies. Populate fills them from Top.client and
 * Top.candidate, then hands control to BossIntro.EnterClient. Handlers play poke animations, keep
 * both bios on the same tab, and move the flow on with Date.
 */
using UnityEngine;

public class BossScreen : MonoBehaviour 
{
	public FlowDatingAgency flowDatingAgency;
	public BossIntro bossIntro;
	
	public CharacterBody clientSprites;
	public CharacterBody candidateSprites;
	public SpeechBubble clientBubble;
	public SpeechBubble candidateBubble;
	public SmallKitty kitty;
	public Bio clientBio;
	public Bio candidateBio;
	/// <summary>
	/// Index 0 shows the client's first name and index 1 the candidate's, as set in Populate.
	/// </summary>
	public UILabel[] podiumText;
	public UIButton dateButton;
	public UIButton[] pokeButton;
	public UIButton nextButton;
	
	/// <summary>
	/// Runs every frame, so debug mode alone decides whether both stereotype labels are visible.
	/// </summary>
	void Update()
	{
		if (Top.isDebug)
		{
			NGUITools.SetActive(clientBio.stereoType.gameObject, true);
			NGUITools.SetActive(candidateBio.stereoType.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(clientBio.stereoType.gameObject, false);
			NGUITools.SetActive(candidateBio.stereoType.gameObject, false);
		}
	}
	
	public void Populate ()
	{
		NGUITools.SetActive(nextButton.gameObject, false);
		NGUITools.SetActive(dateButton.gameObject, false);
		
		// The character must be assigned before GenerateCharacter builds from it.
		clientSprites.character = Top.client;
		candidateSprites.character = Top.candidate;
		clientSprites.GenerateCharacter();
		
		candidateSprites.GenerateCharacter();
		clientSprites.charAnim.SnapPlayer();
		candidateSprites.charAnim.SnapPlayer();
		clientBubble.Hide();
		candidateBubble.Hide();
		
		podiumText[0].text = Top.client.firstName;
		podiumText[1].text = Top.candidate.firstName;
		
		clientBio.Populate(Top.client);
		candidateBio.Populate(Top.candidate);
		// Only the client bio is shown here, and EnterClient hides both bios right after.
		clientBio.Show();
		
		// Called last because EnterClient reads clientSprites' animation and the bubbles set up
		// above.
		bossIntro.EnterClient();
	}
	
	public void PokeClient ()
	{
		clientSprites.charAnim.anim.Play("characterAnim_poked01");
	}
	
	public void PokeCandidate ()
	{
		candidateSprites.charAnim.anim.Play("characterAnim_poked01");
	}
	
	public void Date ()
	{
		flowDatingAgency.NextArea();
	}
	
	/// <summary>
	/// Each tab handler switches both bios together so they show the same section.
	/// </summary>
	public void BioTabOne ()
	{
		clientBio.bioTabs.TabOne();
		candidateBio.bioTabs.TabOne();
	}
	
	public void BioTabTwo ()
	{
		clientBio.bioTabs.TabTwo();
		candidateBio.bioTabs.TabTwo();
	}
	
	public void BioTabThree ()
	{
		clientBio.bioTabs.TabThree();
		candidateBio.bioTabs.TabThree();
	}
	
	public void BioTabFour ()
	{
		clientBio.bioTabs.TabFour();
		candidateBio.bioTabs.TabFour();
	}
}
