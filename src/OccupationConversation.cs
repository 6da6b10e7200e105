/*
 * Runs the occupation topic of a date as a staged dialogue over the rows of
 * ConversationData.occupation. dialogueSequence names the stage that NextLine handles, and
 * lineNumber steps through that stage's array of row indices. SayLine plays one row per call; once
 * the array is used up, it jumps to stage 75, 100 or 50 if the matching flag is set, or else to
 * the next stage. Choice stages show the choice bubble and wait for Choice, and lies go through
 * the wheel before GoodLie or BadLie resume. Both endings mark conversation 4 as had and hand
 * control back to restaurantFlow.
 */
using UnityEngine;

public class OccupationConversation : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	
	private string[] fakeJobs;
	private string chosenClientJob = string.Empty;
	private int clientJobScore;
	private int candidateJobScore;
	
	private int lineNumber = 0;
	private int dialogueSequence = 0;
	
	/// <summary>
	/// These arrays hold row indices into the occupation table, played in order by SayLine. A stage
	/// with one row plays it once, then moves on at the next call.
	/// </summary>
	private int[] start = {1, 2};
	
	private int[] askedAlready = {3};
	
	private int[] responceDR = {5, 6};
	private int[] responceR = {7, 8};
	private int[] responceY = {9, 10};
	private int[] responceG = {11, 12};
	private int[] responceDG = {13, 14};
	
	private int[] moreMoney = {15};
	private int[] loadsAMoney = {16};
	
	private int[] middle1 = {17};
	
	private int[] middle2 = {19};
	
	private int[] reactionDR = {20, 21};
	private int[] reactionR = {22, 23};
	private int[] reactionY = {24, 25};
	private int[] reactionG = {26, 27};
	private int[] reactionDG = {28, 29};
	
	private int[] sharedJob = {30, 31};
	
	private int[] money1 = {32};
	private int[] money2 = {33};
	private int[] money3 = {34};
	private int[] money4 = {35};
	
	private int[] lying = {36};
	
	/// <summary>
	/// Row indices passed to the choice bubble for stage 2 and for the client's job choice in stage
	/// 5.
	/// </summary>
	private int choice1 = 4;
	private int choice2 = 18;
	private bool badLiar = false;
	private bool skipToEnd = false;
	public bool talkedAboutBefore = false;
	
	private bool akwardSilence = false;
	
	/// <summary>
	/// Resets the flags and reads whether conversation 4 was had with this candidate. It then
	/// registers the table and publishes the candidate's job and its article from column 16 before
	/// the first line.
	/// </summary>
	public void StartDialogue () {
		dialogueSequence = 0;
		lineNumber = 0;
		badLiar = false;
		skipToEnd = false;
		akwardSilence = false;
		
		talkedAboutBefore = Top.candidate.hadConversation[4];
		
		ConversationTools.NewConversation(ref ConversationData.occupation, this.gameObject);
		
		ConversationTools.chosenCandidateJob = Top.candidate.occupation;
		int index = (int)CharacterData.occupationDictionary[Top.candidate.occupation];
		int articleIndex = 16;
		ConversationTools.chosenCandidateJobArticle = CharacterData.occupations[index][articleIndex];
		
		NextLine();
	}
	
	//A very yuck State machine to allow for random events
	private void SayLine (int[] arrayUsed) {
		// Each call plays at most one row. When none are left, the flag checks pick the next stage
		// and NextLine runs it at once, so the press that exhausts an array already plays the next
		// stage's first row.
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		} else {
			if (akwardSilence == true) {
				dialogueSequence = 75;
				lineNumber = 0;
				NextLine();
			} else
			if (skipToEnd == true) {
				dialogueSequence = 100;
				lineNumber = 0;
				NextLine();
			} else
			if (badLiar == true) {
				// badLiar is cleared before the jump so the flag does not fire again after the
				// lying row.
				badLiar = false;
				dialogueSequence = 50;
				lineNumber = 0;
				NextLine();
			} else {
				NextSequence();
			}
		}
	}
	
	private void NextSequence () {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
		
		
	public void NextLine () {
		
			switch (dialogueSequence) {
			case 0:
				// When the topic was had before, only the first start row plays. The next call
				// sees lineNumber 1 and jumps to stage 25, which plays row 3 and then ends.
				if (talkedAboutBefore == true && lineNumber > 0) {
				dialogueSequence = 25;
				lineNumber = 0;
				NextLine();
				} else {
				SayLine(start);
				}
				break;
			case 1:
				// A shared job plays sharedJob and then goes straight to the end. skipToEnd is
				// read only once the array is used up, so setting it after SayLine is early
				// enough.
				if (Top.client.occupation == Top.candidate.occupation) {
					SayLine(sharedJob);
					skipToEnd = true;
					break;
				}
				
				// successLevel 3 or 4 matters only if the client is impressed by money; otherwise
				// the stage is skipped with no line.
				if (Top.candidate.successLevel == 3 && Top.client.impressedByMoney == true) {
					SayLine(moreMoney);
				} else
				if (Top.candidate.successLevel == 4 && Top.client.impressedByMoney == true) {
					SayLine(loadsAMoney);
				} else {
					NextSequence();
				}
				break;
			case 2:
				//Dialogue Choice
				candidateJobScore = CharacterScoring.ScoreJob(Top.candidate.occupation, Top.client);
				ConversationTools.choiceBubble.Populate(candidateJobScore, this.gameObject, choice1);
				break;
			case 3:
				// After BadLie, lineNumber is 1 once the response's first row has played.
				// SayLine(lying) then finds that index past its one-row array, clears badLiar and
				// jumps to stage 50. A bad lie therefore cuts the response to its first row, plays
				// the lying row and ends.
				if (lineNumber == 1 && badLiar == true) {
					SayLine(lying);
				} else {
				// A score of 2 picks responceDG, 1 responceG, 0 responceY, -1 responceR and -2
				// responceDR; any other value only prints.
				switch (ConversationTools.choiceBubble.chosenButtonScore) {
				case 2:
					SayLine(responceDG);
					break;
				case 1:
					SayLine(responceG);
					break;
				case 0:
					SayLine(responceY);  //Just Middle
					break;
				case -1:
					SayLine(responceR);
					break;
				case -2:
					SayLine (responceDR);
					break;
				default:
					print("error in job category");
					break;
				}
				}
				break;
			case 4:
				//If lied 3 times exit dialogue
				if (restaurantFlow.dateScoring.candidateStrikes >= 3) {
					EndOfDialogue();
				} else {
					SayLine(middle1);
				}
				break;
			case 5:
				//Bad Lie Chance - Choice Job
				//Dialogue Choice
				string[] otherJobs = new string[3];
				// The real job is always option 0 and the only one flagged true. The other two are
				// random jobs that differ from it, from the candidate's job and from each other.
				otherJobs[0] = Top.client.occupation;
				otherJobs[1] = RandomJob(otherJobs);
				otherJobs[2] = RandomJob(otherJobs);
				bool[] truthBool = {true, false, false};
				ConversationTools.choiceBubble.Populate(ref otherJobs, ref truthBool, gameObject, choice2);
				break;
			case 6:
				SayLine(middle2);
				break;
			case 7:
				// Scores the job the client claimed, true or not, against the candidate.
				clientJobScore = CharacterScoring.ScoreJob(chosenClientJob, Top.candidate);
				switch (clientJobScore) {
				case 2:
					SayLine(reactionDG);
					break;
				case 1:
					SayLine(reactionG);
					break;
				case 0:
					SayLine(reactionY);  //Just Middle
					break;
				case -1:
					SayLine(reactionR);
					break;
				case -2:
					SayLine (reactionDR);
					break;
				default:
					print("error in job category");
					break;
				}
				break;
			case 8:
					// Wealth is column 1 of the claimed job's row. With a score of 1 or more,
					// levels 3 and 4 pick money1 and money3; otherwise they pick money2 and
					// money4. Any other case skips the stage.
					int wealth = WealthScore(chosenClientJob);
					if (clientJobScore >= 1) {
						if (wealth == 3 && Top.candidate.impressedByMoney == true) {
							SayLine(money1);
						} else
						if (wealth == 4 && Top.candidate.impressedByMoney == true) {
							SayLine(money3);
						} else {
							NextSequence();
						}
					} else {

					if (wealth == 3 && Top.candidate.impressedByMoney == true) {
						SayLine(money2);
					} else
					if (wealth == 4 && Top.candidate.impressedByMoney == true) {
						SayLine(money4);
					} else {
						NextSequence();
					}
					}
				break;
			case 9:
				EndOfDialogue();
				break;
			case 25:
				SayLine(askedAlready);
				skipToEnd = true;
				break;
			case 50:
				SayLine(lying);
				skipToEnd = true;
				break;
			case 75:
				AkwardSilence();
				break;
			case 100:
				EndOfDialogue();
				break;
			default:
				print("error in conversation sequence");
				break;
			}
			}
			
	/// <summary>
	/// Marks conversation 4 as had, as EndOfDialogue does, but hands over through
	/// restaurantFlow.AkwardSilence.
	/// </summary>
	public void AkwardSilence () {
		print("Akward");
		Top.candidate.hadConversation[4] = true;
		restaurantFlow.AkwardSilence();
	}
	
	public void EndOfDialogue () {
		Top.candidate.hadConversation[4] = true;
		restaurantFlow.MoveFlowOn();
	}
	
	public void Truth () {
		NextSequence();
	}
	
	/// <summary>
	/// A lie goes through the wheel populated with this object.
	/// </summary>
	public void Lie () {
		restaurantFlow.wheelOfFortune.Populate(this.gameObject);
	}
	
	public void GoodLie () {
		NextSequence();
	}
	
	/// <summary>
	/// Sets badLiar so that stage 3, and then stage 50 through SayLine, plays the lying row.
	/// </summary>
	public void BadLie () {
		badLiar = true;
		NextSequence();
	}
	
	/// <summary>
	/// Re-shows the choice bubble in stages 2 and 5 so another option can be picked; other stages
	/// do nothing.
	/// </summary>
	public void CancelLie () {
		switch (dialogueSequence) {
		case 2:
			NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
			break;
		case 5:
			NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
			break;
		}
	}
	
	public void Choice () {
		switch (dialogueSequence) {
		case 2:
			if (restaurantFlow.choiceBubble.chosenButtonTruth == true) {
				Truth();
			} else {
				Lie();
			}
			break;
		case 5:
			// Publishes the claimed job and its article from column 16. Any option other than the
			// real job is a lie and goes through the wheel.
			chosenClientJob = restaurantFlow.choiceBubble.chosenButtonName;
			ConversationTools.chosenClientJob = chosenClientJob;
			int index = (int)CharacterData.occupationDictionary[chosenClientJob];
			int articleIndex = 16;
			ConversationTools.chosenClientJobArticle = CharacterData.occupations[index][articleIndex];
			
			if (chosenClientJob != Top.client.occupation) {
				restaurantFlow.wheelOfFortune.Populate(this.gameObject);
			} else {
				NextSequence();
			}
			break;
		}
	}
	
	private string RandomJob(string[] otherJobs) {
		// Range's int upper bound is exclusive, so the index runs from 1 to the last row and row 0
		// is never picked. The method retries until the job differs from the candidate's job and
		// from both earlier entries; a null entry never matches.
		int index = UnityEngine.Random.Range(1, CharacterData.occupations.Length);
		
		string randJob = CharacterData.occupations[index][0];
		
		if (randJob == Top.candidate.occupation || randJob == otherJobs[0] || randJob == otherJobs[1]) {
			return RandomJob(otherJobs);
		} else {
		return randJob;
		}
	}
	
	private int WealthScore (string job) {
		// Parses column 1 of the job's row; the job must be a key in occupationDictionary.
		int wealth = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[job]][1]);
		return wealth;
	}
}
