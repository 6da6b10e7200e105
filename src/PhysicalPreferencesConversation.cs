using UnityEngine;

/// <summary>
/// Plays lines about eye and hair colour preferences. Each step plays its lines only if the
/// matching like is set, and otherwise skips ahead.
/// </summary>
public class PhysicalPreferencesConversation : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	
	public bool candidateLikesClientEyes;
	public bool candidateLikesClientHair;
	public bool clientLikesCandidateEyes;
	public bool clientLikesCandidateHair;
	
	int lineNumber;
	int dialogueSequence;
	int[] eyes1 = {1, 2};
	int[] eyes2 = {3, 4};
	int[] hair1 = {5, 6};
	int[] hair2 = {7, 8};
	int[] hair3 = {9, 10};
	int[] hair4 = {11, 12};
	

	/// <summary>
	/// The colour strings must be set before NewConversation so the lines can insert them.
	/// </summary>
	public void StartDialogue() {
		
		SetupLikes();
		
		if (ShouldHaveConversation()) {
		lineNumber = 0;
		dialogueSequence = 0;
		ConversationTools.candidateEyeColour = CharacterData.colour_eyes[Top.candidate.colour_eyes][0];
		ConversationTools.clientEyeColour = CharacterData.colour_eyes[Top.client.colour_eyes][0];
		if (Top.client.genderNumber == 0) {
			ConversationTools.clientHairColour = CharacterData.colour_hair_male[Top.client.colour_hair][0];
		} else {
			ConversationTools.clientHairColour = CharacterData.colour_hair_female[Top.client.colour_hair][0];			
		}	
		if (Top.candidate.genderNumber == 0) {
			ConversationTools.candidateHairColour = CharacterData.colour_hair_male[Top.candidate.colour_hair][0];
		} else {
			ConversationTools.candidateHairColour = CharacterData.colour_hair_female[Top.candidate.colour_hair][0];			
		}			
		ConversationTools.NewConversation(ref ConversationData.hair_colour, gameObject);
		// The flag is set at the start, so a later date with this candidate will not repeat the
		// hair remark.
		Top.candidate.hadConversation[16] = true;		
		NextLine(); 
		} else {
			EndOfDialogue();
		}
				
	}
	
	void SayLine(int[] arrayUsed) {
			if (lineNumber < arrayUsed.Length) { // checks if the conversation has already played any lines using this array		
		    	int lineID = arrayUsed[lineNumber]; 
		   		ConversationTools.NextLine(lineID);	 
			    lineNumber++;
			} else {
				NextSequence();
			}
	}
	
	void NextSequence() {
		lineNumber = 0;
		dialogueSequence++;
		NextLine();
	}
	
	public void NextLine() {
		switch (dialogueSequence) {
		case 0: // sequence checks for some combinations of liking and talks about eyes
			if (clientLikesCandidateEyes) {
				SayLine(eyes1);
			} else {
				NextSequence();
			}
			break;
		case 1:
			if (candidateLikesClientEyes) {
				SayLine(eyes2);
			} else {
				NextSequence();
			}
			break;
		// When the eyes are liked as well, hair3 replaces hair1. The same holds for hair4 in the
		// next step.
		case 2: // checks if the client fancies the candidate and if they fancy his eyes as well to say its doubly important
			if (clientLikesCandidateHair && clientLikesCandidateEyes) {
				SayLine(hair3);
			} else if (clientLikesCandidateHair) {
				SayLine(hair1);
			} else {
				NextSequence();
			}
			break;
		case 3: // same as last line but for candidate towards client
			if (candidateLikesClientHair && candidateLikesClientEyes) {
				SayLine(hair4);
			} else if (candidateLikesClientHair) {
				SayLine(hair2);
			} else {
				NextSequence();
			}
			break;
		case 4:
			EndOfDialogue();
			break;
		}
	}// end of dialogue sequence
	
	void EndOfDialogue() {
		restaurantFlow.MoveFlowOn();
	}
	
	// method sets the bool values above for the dialogue evaluation above
	void SetupLikes() {
		clientLikesCandidateEyes = false;
		clientLikesCandidateHair = false;
		candidateLikesClientEyes = false;
		candidateLikesClientHair = false;
		if (Top.candidate.candidateNoOfDates == 0) {
			if (Top.client.eyeColourPreference == Top.candidate.colour_eyes) {
				clientLikesCandidateEyes = true;
			}
			if (Top.client.hairColourPreference == Top.candidate.colour_hair) {
				clientLikesCandidateHair = true;
			}		
			if (Top.candidate.eyeColourPreference == Top.client.colour_eyes) {
				candidateLikesClientEyes = true;
			}
			if (Top.candidate.hairColourPreference == Top.client.colour_hair) {
				candidateLikesClientHair = true;
			}
		} else if (Top.candidate.hairColourPreference == Top.client.colour_hair) {
			candidateLikesClientHair = true;
		}
			
	}// end of setup likes
	
	// there is only one character evaluation (hair) that gets repeated for each of the candidate's dates, so this needs evaluating
	bool ShouldHaveConversation() {
		if (clientLikesCandidateEyes || clientLikesCandidateHair || candidateLikesClientEyes || candidateLikesClientHair) {
			if(Top.candidate.candidateNoOfDates == 0) {
				return true;
			} else {
				if (candidateLikesClientHair && !Top.candidate.hadConversation[16]) {
					return true;
				}
			}
		}
		return false;
	}
}
