using UnityEngine;

/// <summary>
/// Drives one appearance conversation as a state machine over dialogueSequence; each NextLine call
/// plays one line ID or moves on to the next step.
/// </summary>
public class PhysicalAppearanceConversation : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	
	PhysicalAppearanceDataProvider dataProvider;
	
	int lineNumber;
	int dialogueSequence;
	bool likeSamePhysical;
	bool talkedAboutBefore;
	bool badLiar;
	bool skipToEnd;
	int clientResponseScore;
	int clientTrueScore;
	int hadConversationIndex;
	int currentCategory;
	int dialogueLineOffset;	
	
	/// <summary>
	/// Category 1 is hairstyle, 2 is face and 3 is clothes. Any other value leaves dataProvider and
	/// hadConversationIndex unset, so the first NextLine call uses a stale or null provider.
	/// </summary>
	public void StartDialogue(int category) {
		
		// This is rolled before the switch so it is fixed for the whole conversation. It only
		// matters on the same-style branch.
		likeSamePhysical = ToolBox.RandomBool();
		
		lineNumber = 0;
		dialogueSequence = 0;
		dialogueLineOffset = 0; 
		badLiar = false;
		skipToEnd = false;
		currentCategory = category;
		
		switch (category) {
			// the category represents the conversation subject
			case 1:
				ConversationTools.NewConversation(ref ConversationData.hairstyle, gameObject); 
				dataProvider = new PhysicalAppearanceDataProviderHairstyle();
				hadConversationIndex = 14; // 14 is the index in the had conversation array used by RestaurantFlow
				break;
			case 2:	
				ConversationTools.NewConversation(ref ConversationData.face, gameObject);
				dataProvider = new PhysicalAppearanceDataProviderFace();
				hadConversationIndex = 13;
				SetupFaceDecorationStrings();
				break;
			case 3:
				ConversationTools.NewConversation(ref ConversationData.clothes, gameObject);
				dataProvider = new PhysicalAppearanceDataProviderClothes();
				hadConversationIndex = 15;
				break;
			default:
				print("error in physical appearance convo");
				break;
		}
		
		// This must be read before any line plays, because EndOfDialogue sets the same flag to
		// true.
		talkedAboutBefore = Top.candidate.hadConversation[hadConversationIndex]; 			
			NextLine(); 
	}
	
	// individual lines are stored by ID, this method takes the array of line IDs and plays them in order
	void SayLine(int[] arrayUsed) {
			if (lineNumber < arrayUsed.Length) { // checks if the conversation has already played any lines using this array		
		    	// The offset lets the face data use odd and even IDs per gender. For example, base
		    	// 3 plus offset 1 plays line 4 for a female speaker.
		    	int lineID = arrayUsed[lineNumber] + dialogueLineOffset;
		   		ConversationTools.NextLine(lineID);	 
			    lineNumber++;
		    } else {
				// When the array runs out, the order of checks matters. A pending bad lie jumps to
				// step 50 first, then skipToEnd goes to step 100, and otherwise the next step
				// follows.
				if (badLiar) {
					badLiar = false;
					dialogueSequence = 50;
					lineNumber = 0;
					NextLine();
				} else if (skipToEnd) {
					dialogueSequence = 100;
					lineNumber = 0;
					NextLine();
				} else {
					NextSequence();
				}
		    }
	}
	
	void NextSequence() {
			dialogueSequence++;
		    lineNumber = 0;
			NextLine();
	}
	
	// this method is called by a notification from the conversation holder object when a line is said
	public void NextLine() {
		switch (dialogueSequence) {
		case 0: // say the first dialogue segment that comments generally on the date's physical appearance
			SetDialogueLineOffset(Top.client);
			SayLine(dataProvider.GetDialogueStart());
			break;
		// Step 1 branches three ways. A topic already discussed plays one line and then ends. A
		// matching style jumps to step 10. Otherwise the candidate scores the client.
		case 1:// the candidate has either already discussed, or agrees with the player on this topic so it gets skipped to the end.
			if (talkedAboutBefore) {						
				SetDialogueLineOffset(Top.client);
				SayLine(dataProvider.GetDialogueAlreadyAsked());
				skipToEnd = true;						
			} else if (dataProvider.SameStyle()) {		
				// The jump to 10 resets lineNumber, so the same-style array starts from its first
				// ID.
				dialogueSequence = 10;
				lineNumber = 0;
				NextLine();				
			} else { // evaluates how the client physical appearance score is different to candidate, and gives segment options to match using an array to each score
				SetDialogueLineOffset(Top.client);
				int candidateScore = dataProvider.GetScore(Top.candidate, Top.client);
				SayLine(dataProvider.GetDialogueCandidateOpinion(candidateScore));				
			}
			break;
		case 2: // candidate question
			// With three or more strikes the candidate skips the question and the conversation
			// ends at once.
			if (restaurantFlow.dateScoring.candidateStrikes >= 3) {
				EndOfDialogue();
			} else {
				SetDialogueLineOffset(Top.candidate);
				SayLine(dataProvider.GetDialogueCandidateQuestion());
			}
			break;
		case 3: // client choice
			// The true score is computed from the client's side. Choice compares the picked button
			// against it to decide whether the player is lying.
			clientTrueScore = dataProvider.GetScore(Top.client, Top.candidate);
			restaurantFlow.choiceBubble.Populate(clientTrueScore, gameObject, dataProvider.GetChoice());
			break;
		case 4: // candidate answers the question or repeats the player's statement
			// lineNumber is 1 only after the first opinion line has played. A bad liar is caught
			// at that point instead of hearing the rest.
			if (lineNumber == 1 && badLiar) {
				SayLine(dataProvider.GetDialogueCaughtLying());
			} else {
				SetDialogueLineOffset(Top.candidate);
				SayLine(dataProvider.GetDialogueClientOpinion(clientResponseScore));
			}
			break;
		case 5: // end of conversation
			EndOfDialogue();
			break;
		case 10: // same style as player implies both like each other
			SayLine(dataProvider.GetSameStyle());
			break;
		case 11:
			SayLine(dataProvider.GetSameStyleReaction(likeSamePhysical));
			break;
		case 12:
			EndOfDialogue();
			break;
		case 50:
			// The caught-lying lines are shared across genders, so the offset is zeroed. skipToEnd
			// sends the flow to step 100 afterwards.
			skipToEnd = true;
			dialogueLineOffset = 0;
			SayLine(dataProvider.GetDialogueCaughtLying());
			break;
		case 100:
			EndOfDialogue();
			break;
		}
	}//end of the dialogue sequence 
		
	public void EndOfDialogue() {
		// Marking the topic here makes a later date with this candidate take the already-asked
		// branch.
		Top.candidate.hadConversation[hadConversationIndex] = true;
		restaurantFlow.MoveFlowOn();
	}
	
	public void GoodLie() {
		NextSequence();
	}
	
	public void BadLie() {
		badLiar = true;
		NextSequence();
	}
	
	/// <summary>
	/// This reopens the choice bubble so the player can pick again instead of lying.
	/// </summary>
	public void CancelLie() {
		NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
	}
	
	/// <summary>
	/// An honest answer continues straight away. Any other score opens the wheel of fortune, which
	/// calls back GoodLie or BadLie.
	/// </summary>
	public void Choice() {
		clientResponseScore = restaurantFlow.choiceBubble.chosenButtonScore;
		if (clientResponseScore == clientTrueScore) {
			NextSequence(); 
		} else {
			restaurantFlow.wheelOfFortune.Populate(gameObject);
		}
	}
	
	/// <summary>
	/// Gender 0 uses facial hair and gender 1 uses make-up; any other value sets neither string.
	/// </summary>
	void SetupFaceDecorationStrings() {
		// sets the strings possible for the player to mention in the conversation
		if (Top.client.genderNumber == 0) {
			ConversationTools.clientFacialHair = CharacterData.facial_hair[Top.client.facial_hair][2];
		} else if (Top.client.genderNumber == 1) {
			ConversationTools.clientMakeUp = CharacterData.make_up[Top.client.make_up][0];
		}
		
		if (Top.candidate.genderNumber == 0) {
			ConversationTools.candidateFacialHair = CharacterData.facial_hair[Top.candidate.facial_hair][2];
		} else if (Top.candidate.genderNumber == 1) {
			ConversationTools.candidateMakeUp = CharacterData.make_up[Top.candidate.make_up][0];
		}	
	}
	
	/// <summary>
	/// A null character stands for the player. Only the face category offsets IDs by gender, 0 or
	/// 1; a gender outside 0 or 1 keeps the previous offset.
	/// </summary>
	void SetDialogueLineOffset(Character character) {
		if (character == null) { // if it's the player
			dialogueLineOffset = 0;
		} else if (currentCategory == 2) { // face category distinguishes between the genders
			if (character.genderNumber == 0) {
				dialogueLineOffset = 0;
			} else if (character.genderNumber == 1) {
				dialogueLineOffset = 1;
			}
		} else {
			dialogueLineOffset = 0;
		}
	}
}
