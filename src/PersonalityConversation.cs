/*
 * Runs one personality topic as a staged dialogue over ConversationData.personality. StartDialogue
 * picks the category's traits, a random question and the candidate's voiced responses, publishes
 * them to ConversationTools and brings in the icons. NextLine then steps through stages, with
 * SayLine playing row arrays and jumping to stage 75, 100 or 50 on their flags. A truthful answer
 * or a lie through the wheel sets clientPersonalityChoice, and comparing it with the candidate's
 * trait picks positive or negative rows. Both endings hide the icons and mark conversation 7 plus
 * the category as had.
 */
using UnityEngine;

public class PersonalityConversation : MonoBehaviour {
	public RestaurantFlow restaurantFlow;
	
	public PersonalityIcons clientPersIcons;
	public PersonalityIcons candidatePersIcons;

	/// <summary>
	/// Ranges from 1 to 5. It is used as personalityCategory-1 to index talkedAboutBefore, the
	/// icons and personalityRevealed, and as 7+personalityCategory for hadConversation entries 8 to
	/// 12.
	/// </summary>
	public int personalityCategory = 1;
	
	private string[][] categoryData;
	
	/// <summary>
	/// A true trait pairs with answerA and a false one with answerB. clientPersonalityChoice is the
	/// trait the client claims, which differs from the real one after a lie.
	/// </summary>
	private bool clientPersonality;
	private bool clientPersonalityChoice;
	private bool candidatePersonality;
	
	private int lineNumber = 0;
	private int dialogueSequence = 0;
	
	private string question = string.Empty;
	private string answerA = string.Empty;
	private string answerB = string.Empty;
	private string clientAnswer = string.Empty;
	private string candidateAnswer = string.Empty;
	private string positiveResponce = string.Empty;
	private string negativeResponce = string.Empty;
	
	private string questionHash = string.Empty;
	private string responceAPosHash = string.Empty;
	private string responceANegHash = string.Empty;
	private string responceBPosHash = string.Empty;
	private string responceBNegHash = string.Empty;
	
	/// <summary>
	/// Copies of hadConversation entries 8 to 12, one per category.
	/// </summary>
	public bool[] talkedAboutBefore = new bool[5];
	
	private int[] start1 = {1, 2, 3};
	private int[] start2 = {4};
	private int[] start3 = {5, 6};
	
	private int[] answer = {8};
	
	private int[] personalityPositive = {9};
	
	private int[] personalityNegative = {11};
	
	private int[] sharedBefore = {13};
	private int[] lying = {14};
	
	/// <summary>
	/// Each visit to stage 6 plays one row chosen at random from one of these arrays.
	/// </summary>
	private int[] clientReactionG = {10, 15, 16, 17, 18};
	private int[] clientReactionR = {12, 19, 20, 21, 22};
	
	private int choice1 = 7;
	private bool badLiar = false;
	
	private bool skipToEnd = false;
	
	private bool akwardSilence = false;
	
	/// <summary>
	/// Set by stage 6; makes SayLine advance dialogueSequence without running the new stage.
	/// </summary>
	private bool forceNextSequence = false;
	
	public void StartDialogue (int category) {
		dialogueSequence = 0;
		lineNumber = 0;
		badLiar = false;
		skipToEnd = false;
		akwardSilence = false;
		forceNextSequence = false;
		
		talkedAboutBefore[0] = Top.candidate.hadConversation[8];
		talkedAboutBefore[1] = Top.candidate.hadConversation[9];
		talkedAboutBefore[2] = Top.candidate.hadConversation[10];
		talkedAboutBefore[3] = Top.candidate.hadConversation[11];
		talkedAboutBefore[4] = Top.candidate.hadConversation[12];
		
		ConversationTools.NewConversation(ref ConversationData.personality, this.gameObject);
		personalityCategory = category;
		
		Debug.LogWarning("Category: " + category);
		
		// Each category sets its table, the client's and candidate's trait, and four response keys
		// covering answer A or B with a positive or negative response.
		switch (category) {
		
		case 1:
			categoryData = ConversationData.active_relaxed;
			clientPersonality = Top.client.pActive;
			candidatePersonality = Top.candidate.pActive;
			
			responceAPosHash = "#presponse01";
			responceANegHash = "#presponse02";
			responceBPosHash = "#presponse03";
			responceBNegHash = "#presponse04";
			break;
		case 2:
			categoryData = ConversationData.controlled_carefree;
			clientPersonality = Top.client.pControl;
			candidatePersonality = Top.candidate.pControl;
			
			responceAPosHash = "#presponse05";
			responceANegHash = "#presponse06";
			responceBPosHash = "#presponse07";
			responceBNegHash = "#presponse08";
			break;
		case 3:
			categoryData = ConversationData.introvert_extrovert;
			clientPersonality = Top.client.pIntro;
			candidatePersonality = Top.candidate.pIntro;
			
			responceAPosHash = "#presponse09";
			responceANegHash = "#presponse10";
			responceBPosHash = "#presponse11";
			responceBNegHash = "#presponse12";
			break;
		case 4:
			categoryData = ConversationData.oldschool_newschool;
			clientPersonality = Top.client.pOld;
			candidatePersonality = Top.candidate.pOld;
			
			responceAPosHash = "#presponse13";
			responceANegHash = "#presponse14";
			responceBPosHash = "#presponse15";
			responceBNegHash = "#presponse16";
			break;
		case 5:
			categoryData = ConversationData.romantic_spicy;
			clientPersonality = Top.client.pRom;
			candidatePersonality = Top.candidate.pRom;
			
			Debug.LogWarning("Rom/Spicy: " + Top.candidate.hadConversation[12]);
			
			responceAPosHash = "#presponse17";
			responceANegHash = "#presponse18";
			responceBPosHash = "#presponse19";
			responceBNegHash = "#presponse20";
			break;
		default:
			Debug.LogError("error in category");
			break;
		
		}
		
		// Row 0 is never chosen. The question's column 0 is a key whose "a", "b" and "c" variants
		// are the question and the two answers.
		int random = Random.Range(1, categoryData.Length);
		
		questionHash = categoryData[random][0];
		question = ConversationData.englishText[questionHash + "a"] as string;
		answerA = ConversationData.englishText[questionHash + "b"] as string;
		answerB = ConversationData.englishText[questionHash + "c"] as string;
			
		// The candidate answers A when their trait is true, and the responses are the ones keyed
		// to that answer, in the candidate's voice.
		if (candidatePersonality == true) {
			candidateAnswer = answerA;
			positiveResponce = getResponce(responceAPosHash);
			negativeResponce = getResponce(responceANegHash);
		} else {
			candidateAnswer = answerB;
			positiveResponce = getResponce(responceBPosHash);
			negativeResponce = getResponce(responceBNegHash);
		}
			
		ConversationTools.personalityQuestion = question;
		ConversationTools.personalityAnswerA = answerA;
		ConversationTools.personalityAnswerB = answerB;
		ConversationTools.personalityCandidateAnswer = candidateAnswer;
		ConversationTools.personalityPositive = positiveResponce;
		ConversationTools.personalityNegative = negativeResponce;
		
		clientPersIcons.Fill(Top.client);
		candidatePersIcons.Fill(Top.candidate);
		
		InitialIconSetup();
		clientPersIcons.Enter();
		candidatePersIcons.Enter();
		
		NextLine();
	}
	
	/// <summary>
	/// Voices 0 to 3 add a to d to the key; any other voice reads the bare key.
	/// </summary>
	private string getResponce (string responceHash) {
	
	string spriteIndexString = string.Empty;
				//candidate lingo
				if (Top.candidate.speechVoice == 0) {
					spriteIndexString = "a";
				} else if (Top.candidate.speechVoice == 1) {
					spriteIndexString = "b";
				} else if (Top.candidate.speechVoice == 2) {
					spriteIndexString = "c";
				} else if (Top.candidate.speechVoice == 3) {
					spriteIndexString = "d";
				}
		
		return ConversationData.englishText[responceHash + spriteIndexString] as string;
	}
	
	private void SayLine (int[] arrayUsed) {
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
				badLiar = false;
				dialogueSequence = 50;
				lineNumber = 0;
				NextLine();
			} else {
				NextSequence();
			}
		}
		
		// This runs after any jump above. In the call from stage 5, stage 6 plays its reaction in
		// the inner NextLine, and this outer frame then moves dialogueSequence to 7, so the
		// following press ends the topic.
		if (forceNextSequence == true) {
			print("force next");
			dialogueSequence++;
			lineNumber = 0;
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
			SayLine(start1);
			
			break;
		case 1:
			// A topic had before plays sharedBefore; on the next press, SayLine's skipToEnd check
			// ends it.
			if (talkedAboutBefore[personalityCategory-1] == true) {
				SayLine(sharedBefore);
				skipToEnd = true;
			} else {
				SayLine(start2);
			}
			break;
		case 2:
			// Reveals the candidate's trait and compares both sides; these calls repeat on every
			// press while this stage plays its rows.
			candidatePersIcons.Reveal(Top.candidate, personalityCategory);
			clientPersIcons.ComparePersonality(personalityCategory-1);
			candidatePersIcons.ComparePersonality(personalityCategory-1);
			clientPersIcons.StopPulse();
			candidatePersIcons.StopPulse();
			
			SayLine(start3);
			break;
		case 3:
			
			// Matching traits need no choice: the client's true answer is used and the stage moves
			// on at once.
			if (clientPersonality == candidatePersonality) {
				clientPersonalityChoice = clientPersonality;
				if (clientPersonalityChoice == true) {
					clientAnswer = answerA;
					ConversationTools.personalityClientAnswer = clientAnswer;
				} else {
					clientAnswer = answerB;
					ConversationTools.personalityClientAnswer = clientAnswer;
				}
				
				NextSequence();
			} else {
				// Otherwise the choice bubble waits until Choice resumes the stage.
				restaurantFlow.choiceBubble.Populate(personalityCategory, clientPersonality, questionHash, this.gameObject, choice1);
			}
			break;
		case 4:
			SayLine(answer);
			break;
		case 5:
			// Compares the candidate's trait with the answer the client gave, not with the
			// client's real trait.
			if (candidatePersonality == clientPersonalityChoice) {
				SayLine(personalityPositive);
			} else {
				SayLine(personalityNegative);
			}
			break;
		case 6:
			int[] reactionArray = null;
			if (candidatePersonality == clientPersonalityChoice) {
				reactionArray = clientReactionG;
			} else {
				reactionArray = clientReactionR;
			}
			// Random.Range(0, length) with ints gives 0 to length-1, so SayLine always has a row
			// to play at that index.
			lineNumber = Random.Range(0, reactionArray.Length);
			SayLine(reactionArray);
			forceNextSequence = true;
			break;
		case 7:
			EndOfDialogue();
			break;
		// Reached from stage 4 after BadLie; skipToEnd ends the topic after the lying row.
		case 50:
			skipToEnd = true;
			SayLine(lying);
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
	
	public void AkwardSilence () {
		print("Akward");
		clientPersIcons.Exit();
		candidatePersIcons.Exit();
		// 7+category maps categories 1 to 5 to conversation flags 8 to 12.
		Top.candidate.hadConversation[7+personalityCategory] = true;
		restaurantFlow.AkwardSilence();
	}
	
	public void EndOfDialogue () {
		print("EndOfDialogue");
		clientPersIcons.Exit();
		candidatePersIcons.Exit();
		Top.candidate.hadConversation[7+personalityCategory] = true;
		restaurantFlow.MoveFlowOn();
	}
	
	public void GoodLie () {
		NextSequence();
	}
	
	public void BadLie () {
		badLiar = true;
		NextSequence();
	}
	
	/// <summary>
	/// Only stage 3 has a choice to return to.
	/// </summary>
	public void CancelLie () {
		switch (dialogueSequence) {
		case 3:
			NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
			break;
		}
	}
	
	/// <summary>
	/// Truth sets the claimed trait to the real one and continues. A lie claims the opposite
	/// answer, publishes it and hands over to the wheel; GoodLie and BadLie each advance to stage
	/// 4.
	/// </summary>
	public void Choice () {
		if (restaurantFlow.choiceBubble.chosenButtonTruth == true) {
			clientPersonalityChoice = clientPersonality;
			if (clientPersonalityChoice == true) {
				clientAnswer = answerA;
				ConversationTools.personalityClientAnswer = clientAnswer;
			} else {
				clientAnswer = answerB;
				ConversationTools.personalityClientAnswer = clientAnswer;
			}
			
			NextSequence();
			} else {
			clientPersonalityChoice = !clientPersonality;
			if (clientPersonalityChoice == true) {
				clientAnswer = answerA;
				ConversationTools.personalityClientAnswer = clientAnswer;
			} else {
				clientAnswer = answerB;
				ConversationTools.personalityClientAnswer = clientAnswer;
			}
			
			restaurantFlow.wheelOfFortune.Populate(this.gameObject);
			}
		}
	
	/// <summary>
	/// Backings are cleared first. An unrevealed trait pulses its icon on both sides, while a
	/// revealed one is compared straight away.
	/// </summary>
	void InitialIconSetup () {
		clientPersIcons.TurnOffBackings();
		candidatePersIcons.TurnOffBackings();
		
		if (Top.candidate.personalityRevealed[personalityCategory-1] == false) {
			clientPersIcons.PulseIcon(personalityCategory-1);
			candidatePersIcons.PulseIcon(personalityCategory-1);
		} else {
			clientPersIcons.ComparePersonality(personalityCategory-1);
			candidatePersIcons.ComparePersonality(personalityCategory-1);
		}
	}
}
