/*
 * Runs the ex-partner encounter: a generated ex walks past, the client is asked about it and picks
 * truth or lie, and the candidate reacts before the restaurant flow moves on. Stage numbers in
 * dialogueSequence have gaps. Stages 0 to 3 cover the opening and the choice, the 10s the truth,
 * the 20s a lie, and the 30s and 40s how the lie landed. Choice reads the choice bubble, a lie
 * hands off to the wheel of fortune, and GoodLie or BadLie resume the script at stage 20.
 */
using UnityEngine;
using System.Collections;

public class ExPartner : MonoBehaviour 
{
    public RestaurantFlow restaurantFlow;
    public PersonalityIcons candidatePersIcons;
    public AudioClip exEnterAudio;
	
	private int lineNumber;
	private int dialogueSequence;
	public bool toldTheTruth = true;
	private bool badLiar = false;
	private bool showingPersonalityUI = false;
	
	private int[] start = new int[7] {1,2,3,4,5,6,7};	
	private int[] question = new int[1] {8};
	/// <summary>
	/// Passed to the choice bubble along with the options; it is not a dialogue line array.
	/// </summary>
	private int choice = 9;
	private int[] truthClient = new int[1] {10};
	private int[] truthCandidatePositive = new int[2] {11,12};
	private int[] truthCandidateNegative = new int[2] {13,14};
	private int[] lieClient = new int[1] {15};
	private int[] lieCandidatePositive = new int[2] {19,20};
	private int[] anyway = new int[1] {21};
	private int[] exIsBack = new int[1] {22}; 
	private int[] lieCandidateNegative = new int[2] {25, 26};

	public void MakeNewEx()
	{
		// A fresh Character is created for each encounter, then shaped to the client's stereotype
		// and likes, always with the old age setting.
		restaurantFlow.exBody.character = ScriptableObject.CreateInstance<Character>();
		int clientLikes = 0;

		// A likesNumber of 2 becomes a random 0 or 1, since the integer range excludes 2; any
		// other value is used as it is.
		if (Top.client.likesNumber == 2)
		{
			clientLikes = Random.Range(0,2);
		}
		else
		{
			clientLikes = Top.client.likesNumber;
		}
		restaurantFlow.exBody.character.NewSpecificCharacter(clientLikes, Top.client.stereotypeNumber, 0, (int)CharacterAge.Old );
		restaurantFlow.exBody.GenerateCharacter();
		restaurantFlow.exBody.charAnim.idleAnimate = true;
	}
	
	// start dialogue
	public void StartDialogue() {

		MakeNewEx();
		dialogueSequence = 0;
		lineNumber = 0;
		toldTheTruth = true;
		badLiar = false;
		
		// set up odd line
		lieClient[0] = Random.Range(15,19);
		exIsBack[0] = Random.Range(22,25);
		
		ConversationTools.NewConversation(ref ConversationData.ex_partner, gameObject);
		NextLine();
	}
	
	void SayLine(int[] arrayUsed) {
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else {
			NextSequence();
		}
	}
	
	public void JumpToSequence(int sequenceNumber) {
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
	}

	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine() {

		switch (dialogueSequence) {
		// ex enters
		case 0:
			NGUITools.SetActive(restaurantFlow.exBody.gameObject, true);
			ConversationTools.AnimExPartner("characterAnim_enter_ex");
			ConversationTools.HideNextButton();
            restaurantFlow.PlaySoundEffect(exEnterAudio);
			// The coroutine waits two seconds, advances to stage 1, says its first line and shows
			// the next button again.
			StartCoroutine(ExEnterSequence());
			break;
		// client's opening line
		case 1:
			SayLine(start);
			break;
		case 2:
			restaurantFlow.exBody.charAnim.idleAnimate = false;
			ConversationTools.AnimExPartner("characterAnim_exit_ex");
			SayLine(question);
			// The question is the only line here, and the direct increment sends the next call to
			// stage 3 instead of back through SayLine.
			dialogueSequence++;
			break;
		// They put up UI as they're thinking
		case 3:
			// The personality icons appear only when some trait has been revealed.
			// showingPersonalityUI records this so stages 10 and 20 can remove the icons on their
			// first line.
			if ( Top.candidate.AnyPersonalityTraitsRevealed() )
			{
				candidatePersIcons.Fill( Top.candidate );
				candidatePersIcons.TurnOffBackings();
				candidatePersIcons.Enter();
				candidatePersIcons.PulseIcon((int)PersonalityIndex.OpenMinded);
				showingPersonalityUI = true;
			}
			string[] options = new string[2];
			options[0] = (string)ConversationData.englishText["#expartner01"];
			options[1] = (string)ConversationData.englishText["#expartner02"];
			// The first option is flagged as the truthful one; Choice branches on
			// chosenButtonTruth from the bubble.
			bool[] choices = new bool[2] {true, false};

			restaurantFlow.choiceBubble.Populate(ref options, ref choices, gameObject, choice);
			
			break;
		// they tell the truth
		case 10:
			if (lineNumber == 0 && showingPersonalityUI) 
			{
				candidatePersIcons.Exit();
			}
			SayLine(truthClient);
			break;
		case 11:
			// Without pRom, the candidate reacts well and a played result is logged once, on the
			// first line. With pRom, the negative pair plays and nothing is logged.
			if (!Top.candidate.pRom) {
                if (lineNumber == 0) {
				    Top.Stats.Analytics.MiniGamePlayed("Ex Partner", true);
                }
				SayLine(truthCandidatePositive);
			}
			else {
				SayLine(truthCandidateNegative);
			}
			break;
		case 12:
			EndOfDialogue();
			break;
		// they lie
		case 20:
			if (lineNumber == 0 && showingPersonalityUI) 
			{
				candidatePersIcons.Exit();
			}
			SayLine(lieClient);
			break;
		case 21:
			// A good lie goes to the positive candidate reaction at 30, and a bad lie goes to 40,
			// where the ex comes back.
			if (!badLiar) {
				JumpToSequence(30);
			}
			else {
				JumpToSequence(40);
			}
			break;
		// positive response
		case 30:
			SayLine(lieCandidatePositive);
			break;
		case 31:
			EndOfDialogue();
			break;
		// negative response
		case 40:
			SayLine(anyway);
			break;
		case 41:
			// The ex re-enters with the next button hidden; ExEnterSequence then advances to 42
			// for the ex-is-back line.
			ConversationTools.AnimExPartner("characterAnim_enter_ex");
			ConversationTools.HideNextButton();
			StartCoroutine(ExEnterSequence());
			break;
		case 42:
			SayLine(exIsBack);
			break;
		case 43:
			SayLine(lieCandidateNegative);
			break;
		case 44:
			EndOfDialogue();
			break;
		default:
			print("error in conversation sequence");
			break;
		}
	}
	
	public void EndOfDialogue() {
		print ("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}
	
	IEnumerator ExEnterSequence() {
		yield return new WaitForSeconds(2.0f);
		// Increments without resetting lineNumber, which is already 0 in both uses: StartDialogue
		// sets it for stage 0, and NextSequence resets it on the way into stage 41.
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive (restaurantFlow.nextButton.gameObject, true);
	}
	
	public void GoodLie() {
		JumpToSequence(20);
		Top.Stats.Analytics.MiniGamePlayed("Ex Partner", true);
	}
	
	public void BadLie() {
		badLiar = true;
		JumpToSequence(20);
		Top.Stats.Analytics.MiniGamePlayed("Ex Partner", false);
        // Slot 0 of the failed-mini-game flags marks this game.
        Progression.miniGamesFailed[0] = true;
        Progression.CheckAndUnlockMiniGameFailedAchievement();
	}
	
	public void CancelLie() {
		switch (dialogueSequence) {
		case 3:
			// Only at stage 3 does cancelling show the choice bubble again; at any other stage it
			// does nothing.
			NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
			break;
		}
	}
	
	public void Choice() {
		if (restaurantFlow.choiceBubble.chosenButtonTruth) {
			toldTheTruth = true;
			JumpToSequence(10);
		}
		else {
			toldTheTruth = false;
			restaurantFlow.wheelOfFortune.Populate(gameObject);
		}
	}
}
