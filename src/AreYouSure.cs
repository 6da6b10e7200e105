using UnityEngine;

public class AreYouSure : MonoBehaviour {
	public FlowDatingAgency flowDatingAgency;
	public AreYouSureDiscussedUI alreadyDiscussedUI;
	public CharacterBody clientSprites;
	public CharacterBody candidateSprites;
	public UILabel clientName;
	public UILabel candidateName;
	public AudioSource audioSource;
	public AudioClip[] pokeSFX;

	private int[] selectionAudioSFX = {0,1,2,3};
	private int selectionSFXPlayed = 0;

	/// <summary>
	/// Populate the date confirmation screen.
	/// </summary>
	public void Populate(){
		clientSprites.character = Top.client;
		clientSprites.GenerateCharacter();
		clientSprites.charAnim.SnapPlayer();
		clientSprites.charAnim.ChangeExpression("content player");
		candidateSprites.character = Top.candidate;
		candidateSprites.GenerateCharacter();
		candidateSprites.charAnim.SnapPlayer();
		candidateSprites.charAnim.ChangeExpression("content player");
		if(Top.client.facebookFriend){
			clientName.text = Top.client.customFirstName;
		}else{
			clientName.text = Top.client.firstName;
		}
		if(Top.candidate.facebookFriend){
			candidateName.text = Top.candidate.customFirstName;
		}else{
			candidateName.text = Top.candidate.firstName;
		}
		bool showDiscusssed = false;
		for (int i = 0; i < Top.candidate.hadConversation.Length; i++) {
			// The candidate-matching conversation does not count as a discussed topic. Only other
			// topics make the discussed panel appear.
			if(Top.candidate.hadConversation[i] && i != (int)ConvSubjects.candidateMatching){
				showDiscusssed = true;
				break;
			}
		}
		if(showDiscusssed){
			alreadyDiscussedUI.Populate();
		}else{
			NGUITools.SetActive(alreadyDiscussedUI.gameObject, false);
		}
	}

	/// <summary>
	/// Timer function to return back to the database.
	/// </summary>
	public void BackToDatabase(){
		flowDatingAgency.DateConfirmAudio(0);
		flowDatingAgency.Flow(1);
	}

	/// <summary>
	/// Timer function to be called to animate poked client.
	/// </summary>
	public void PokeClient(){
		clientSprites.charAnim.anim.Stop();
		clientSprites.charAnim.anim.Play("characterAnim_poked01");
		flowDatingAgency.vocalTools.PlayClient("characterAnim_poked_");
		if(ToolBox.RandomBool()){
			audioSource.PlayOneShot(pokeSFX[0]);
		}else{
			audioSource.PlayOneShot(pokeSFX[1]);
		}
		Top.Stats.UpdateStat("Characters Poked");
		// Since the check uses at least 1000, the achievement call repeats on every poke after the
		// threshold.
		if(Top.Stats.GetStatValue("Characters Poked") >= 1000){
			Top.UnlockAchievement("#achievement25");
		}
	}
	
	/// <summary>
	/// Timer function to be called to animate poked Candidate.
	/// </summary>
	public void PokeCandidate(){
		candidateSprites.charAnim.anim.Stop();
		candidateSprites.charAnim.anim.Play("characterAnim_poked01");
		flowDatingAgency.vocalTools.PlayCandidate("characterAnim_poked_");
		if(ToolBox.RandomBool()){
			audioSource.PlayOneShot(pokeSFX[0]);
		}else{
			audioSource.PlayOneShot(pokeSFX[1]);
		}
		Top.Stats.UpdateStat("Characters Poked");
		if(Top.Stats.GetStatValue("Characters Poked") >= 1000){
			Top.UnlockAchievement("#achievement25");
		}
	}

	/// <summary>
	/// Chooses the random SFX.
	/// </summary>
	/// <returns>A random SFX index number.</returns>
	public int ChooseSFX(){
		// A shuffled cycle of four indices is used. After a reshuffle, if the first index equals
		// the one just played, the method recurses to skip it, so no index plays twice in a row.
		int lastRand = selectionAudioSFX[selectionSFXPlayed];
		selectionSFXPlayed++;
		if(selectionSFXPlayed > selectionAudioSFX.Length-1){ // Reshuffle the array.
			ToolBox.ShuffleThisArray(ref selectionAudioSFX);
			selectionSFXPlayed = 0; // Start the list from the begining.
		}
		if(selectionAudioSFX[selectionSFXPlayed] == lastRand){// Check to make sure sounds don't play twice in a row.
			return ChooseSFX();
		}
		return selectionAudioSFX[selectionSFXPlayed];
	}

	/// <summary>
	/// Next screen in current flow.
	/// </summary>
	public void NextScreenInFlow(){
		// Both flags make the back action skip the lobby once the client is chosen.
		Top.clientChosen = true; // Because the client is chosen, when "back" is pressed the system will skip the lobby.
		Top.skipLobby = true; // Tell the system to skip lobby.
		Player.SaveGame();
		flowDatingAgency.DateConfirmAudio(1);
		// The client's conversation history is cleared for the new date, while the candidate's
		// history is kept.
		for (int i = 0; i < Top.client.hadConversation.Length; i++) {
			Top.client.hadConversation[i] = false; // Clean the client for conversations for the new date.
		}
		if(!Top.candidate.usedInGame){ // If the speech type in the profile isn't used, make a new speech type.
			// The speech type is regenerated until it differs from the previous candidate's voice,
			// so two candidates in a row never share one. This only happens the first time a
			// candidate is used.
			while (Top.lastCandidateSpeechType == Top.candidate.speechVoice){
				SpeechType.CreateSpeechType(Top.candidate);
			}
		    Top.candidate.usedInGame = true;
		}
		Top.lastCandidateSpeechType = Top.candidate.speechVoice;
		if(Top.client.IsKittyPowers()){
			SmallKitty.kittyAway = true;
		}
		flowDatingAgency.NextScreen();
	}
	
	/// <summary>
	/// Next area in current flow.
	/// </summary>
	public void NextAreaInFlow(){
		flowDatingAgency.NextArea();
	}
}
