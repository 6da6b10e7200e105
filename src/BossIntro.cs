/*
 * Runs the scripted intro on the boss screen. The client enters and speaks three lines, then the
 * candidate enters and speaks one line, and finally the bios, poke buttons and date button are
 * revealed. Populate points the static MiniConvTools fields at this screen's bodies, bubbles and
 * next button, so it must run before any line is said. NextLine switches on dialogueSequence, and
 * SayLine steps lineNumber through the current array. Coroutines delay each speaker's first line
 * by an animation length.
 */
using UnityEngine;
using System.Collections;

public class BossIntro : MonoBehaviour 
{	
	public BossScreen bossScreen;
	public MiniConvTools miniConvTools;
	public UIButton skipButton;
	
	/// <summary>
	/// Line ids passed to MiniConvTools.NextLine for the client stage; candidateLines holds the
	/// single id for the candidate stage.
	/// </summary>
	private int[] clientLines = new int[] { 1, 2, 3 };
	private int[] candidateLines = new int[] { 4};
	
	/// <summary>
	/// Stage index for NextLine: 0 is client lines, 1 is candidate entrance, 2 is candidate lines,
	/// 3 is the end, and any other value prints an error.
	/// </summary>
	private int dialogueSequence;
	private int lineNumber;
	/// <summary>
	/// Set in EnterClient and reused in stage 1, so the candidate waits as long before speaking as
	/// the client did.
	/// </summary>
	private float animTime;
	
	void Populate ()
	{
		NGUITools.SetActive(skipButton.gameObject, false);
		MiniConvTools.NewConversation(ref ConversationData.boss_intro, gameObject);
		MiniConvTools.clientBody = bossScreen.clientSprites;
		MiniConvTools.candidateBody = bossScreen.candidateSprites;
		MiniConvTools.clientBubble = bossScreen.clientBubble;
		MiniConvTools.candidateBubble = bossScreen.candidateBubble;
		MiniConvTools.nextButton = bossScreen.nextButton;
		MiniConvTools.candidatePresent = true;
	}
	
	public void EnterClient ()
	{
		Populate();
		bossScreen.clientBio.Hide();
		bossScreen.candidateBio.Hide();
		NGUITools.SetActive(bossScreen.candidateSprites.gameObject, false);
		NGUITools.SetActive(bossScreen.podiumText[1].gameObject, false);
		dialogueSequence = 0;
		lineNumber = 0;
		NGUITools.SetActive(bossScreen.pokeButton[0].gameObject, false);
		NGUITools.SetActive(bossScreen.pokeButton[1].gameObject, false);
		
		MiniConvTools.AnimClient("characterAnim_enter_stand");
		MiniConvTools.AnimClientQueued("characterAnim_idle02_player");
		
		MiniConvTools.HideNextButton();
		
		// The wait is the length of the "characterAnim_enter02" clip read from the client's
		// animation.
		animTime = bossScreen.clientSprites.charAnim.anim["characterAnim_enter02"].length;
		StartCoroutine(ClientFirstLine(animTime));
	}
	
	IEnumerator ClientFirstLine ( float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		NextLine();
	}
	
	/// <summary>
	/// Calls NextSequence rather than NextLine, which moves stage 1 to stage 2 with lineNumber
	/// reset to 0.
	/// </summary>
	IEnumerator CandidateFirstLine ( float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		NextSequence();
	}
	
	/// <summary>
	/// With clientLines {1,2,3}, the first three calls say ids 1, 2 and 3. On the fourth call
	/// lineNumber is 3, which equals Length, so nothing is spoken and the next stage starts.
	/// </summary>
	void SayLine (int[] arrayUsed)
	{
		if (lineNumber < arrayUsed.Length)
		{
			MiniConvTools.NextLine(arrayUsed[lineNumber]);
			lineNumber ++;
		}
		else
		{
			print ("next");
			NextSequence();
		}
	}
	
	void NextSequence ()
	{
		dialogueSequence ++;
		lineNumber = 0;
		NextLine();
	}
	
	
	public void NextLine ()
	{
		switch (dialogueSequence)
		{	
		case 0:
			NGUITools.SetActive(skipButton.gameObject, true);
			SayLine(clientLines);
			break;
		// Stage 1 says no line; it hides the bubbles and next button and schedules stage 2 after
		// animTime.
		case 1:
			NGUITools.SetActive(bossScreen.candidateSprites.gameObject, true);
			MiniConvTools.AnimCandidate("characterAnim_enter_stand");
			MiniConvTools.AnimCandidateQueued("characterAnim_idle02_player");
			MiniConvTools.HideNextButton();
			
			MiniConvTools.HideAll();
			
			StartCoroutine(CandidateFirstLine(animTime));
			break;
		case 2:
			// The skip button is shown during client lines and hidden once the candidate speaks.
			NGUITools.SetActive(skipButton.gameObject, false);
			NGUITools.SetActive(bossScreen.podiumText[1].gameObject, true);
			SayLine(candidateLines);
			break;
		case 3:
			EndOfDialogue();
			break;
		default:
			print ("error in conversation sequence");
			break;
			
		}
	}
	
	/// <summary>
	/// Stage 3 makes NextLine call EndOfDialogue directly.
	/// </summary>
	public void SkipToEnd ()
	{
		dialogueSequence = 3;
		lineNumber = 0;
		NextLine();
	}
	
	/// <summary>
	/// Reveals the final layout no matter how far the conversation got, including the candidate
	/// sprites and name label that EnterClient hid.
	/// </summary>
	public void EndOfDialogue ()
	{	
		MiniConvTools.HideAll();
		MiniConvTools.HideNextButton();
		NGUITools.SetActive(skipButton.gameObject, false);
		NGUITools.SetActive(bossScreen.pokeButton[0].gameObject, true);
		NGUITools.SetActive(bossScreen.pokeButton[1].gameObject, true);
		NGUITools.SetActive(bossScreen.candidateSprites.gameObject, true);
		NGUITools.SetActive(bossScreen.podiumText[1].gameObject, true);
		bossScreen.clientBio.Show();
		bossScreen.candidateBio.Show();
		bossScreen.BioTabOne();
		NGUITools.SetActive(bossScreen.dateButton.gameObject, true);
	}
	
}
