/*
 * Plays a randomly chosen two-line farewell, then sends both characters out with happy exit
 * animations. After a delay it moves the date flow to its next screen. dialogueSequence selects
 * the stage, and the flags checked in SayLine can send the end of a line array to other stage
 * numbers.
 */
using UnityEngine;
using System.Collections;

public class EndOfDate : MonoBehaviour 
{
    public RestaurantFlow restaurantFlow;
    public AudioClip exitAudio;
	
	private int lineNumber;
	private int dialogueSequence;
	private bool skipToEnd = false;
	private bool badLiar = false;
	private int whichDialogue;
	
	private int[] end1 = new int[2] {1,2};
	private int[] end2 = new int[2] {4,5};
	private int[] end3 = new int[2] {7,8};
	private int[] end4 = new int[2] {10,11};
	private int[] end5 = new int[2] {13,14};
	
	public float timeTillGoOutside = 3.0f;
	
	// start dialogue
	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		ConversationTools.NewConversation(ref ConversationData.end_of_date, gameObject);
		// Integer Random.Range excludes 6, so one of end1 to end5 is picked.
		whichDialogue = Random.Range(1, 6);
		NextLine();
	}

	void SayLine(int[] arrayUsed) {
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		// for bad liars, where we add to a dialogue to end the date differently
		else if (skipToEnd) {
			dialogueSequence = 100;
			lineNumber = 0;
			NextLine();
		}
		else if (badLiar) {
			badLiar = false;
			dialogueSequence = 20;
			lineNumber = 0;
			NextLine();
		}
		else {
			NextSequence();
		}
	}
	
	void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine() {
		switch (dialogueSequence) {
		// normal
		case 0:
			switch(whichDialogue) {
			case 1:
				SayLine(end1);
				break;
			case 2:
				SayLine(end2);
				break;
			case 3:
				SayLine(end3);
				break;
			case 4:
				SayLine(end4);
				break;
			case 5:
				SayLine(end5);
				break;
			default:
				Debug.LogError("Wrong Dialogue");
				break;
			}
			break;
		//all
		case 1:
			ConversationTools.AnimClient("characterAnim_exit_happy");
			ConversationTools.AnimCandidate("characterAnim_exit_happy");
			restaurantFlow.clientBody.charAnim.idleAnimate = false;
			restaurantFlow.candidateBody.charAnim.idleAnimate = false;
			// have to wait to go outside
			StartCoroutine(GoOutside(timeTillGoOutside));
			// Stage 2 is set directly instead of through NextSequence, so the next NextLine call
			// ends the dialogue while the coroutine runs on its own.
			dialogueSequence++;
			break;
		case 2:
			EndOfDialogue();
			break;
		default:
			print("error in conversation sequence");
			break;
		}
	}

	IEnumerator GoOutside(float waitTime) {
        restaurantFlow.PlaySoundEffect(exitAudio);
		// The exit sound starts before the wait, so it plays while the characters leave.
		yield return new WaitForSeconds(waitTime);
		restaurantFlow.flowDate.NextScreen();
	}
	
	public void EndOfDialogue() {
		print ("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}
	
}
