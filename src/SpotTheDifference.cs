using UnityEngine;
using System.Collections;

/// <summary>
/// Scripts spot the difference: the date leaves the table, the player plays the game, and the date
/// comes back to react.
/// </summary>
public class SpotTheDifference : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;

	public SpotTheDifferenceGame spotTheDifferenceGame;
	
	int lineNumber;
	int dialogueSequence;

	bool spotTheDifferenceSuccess;

/*	GREAT FIND
		Thank you so much for helping me to find that!
	
	CANDIDATE RE-ENTER
		Is everything okay? I'm just going to the bathroom to freshen up.
						  
		I'm just going to the bathroom to freshen up.
		
		Everything okay?
		So did you find the difference?

	NICE TRY
		Thanks for trying, I suppose I'll just have to keep looking for it myself.
*/
	int[] start = new int[]{ 1,2 };
	int[] candidateReEnter = new int[]{ 3, 4, 5 };
	int[] goodResult = new int[]{ 6, 7 };
	int[] badResult = new int[]{ 8, 9 };
	
	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;

		spotTheDifferenceSuccess = false;
		
		ConversationTools.NewConversation( ref ConversationData.spot_the_difference, this.gameObject );
	    NextLine();
	}

	void SayLine( int[] arrayUsed ) {
		if ( lineNumber < arrayUsed.Length ) {
	        ConversationTools.NextLine( arrayUsed[lineNumber] );
			lineNumber++;
		} else {
			NextSequence();
		}
	}
	
	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine()
	{
		int sequence = dialogueSequence;
		
		switch( sequence ) 
		{
		case 0:
			SayLine( start );
			break;
		case 1:
			ConversationTools.HideNextButton();
			restaurantFlow.candidateBody.charAnim.idleAnimate = false;
			restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_exit_happy");
			restaurantFlow.PlaySoundEffect( spotTheDifferenceGame.candidateLeaveAudio );
			// The 2 second delay lets the exit animation and sound play before the fade starts.
			StartCoroutine( FadeOut() );
			break;
		case 2:
			SayLine( candidateReEnter );
			break;
		case 3:
			// The flow waits until the game calls GameFinishedFade, and the CandidateReEnter
			// coroutine then calls GameResult's NextSequence path.
			spotTheDifferenceGame.Populate();
			break;
		case 4:
			if ( spotTheDifferenceSuccess ) {
				SayLine( goodResult );
			} else {
				SayLine( badResult );
			}
			break;
		case 5: 
			EndOfDialogue();
            
			break;
		default:
			print( "error in conversation sequence" );
			break;
		}	
	}
	
	public void EndOfDialogue() {
		restaurantFlow.MoveFlowOn();
	}

	public void GameFinishedFade() {
		StartCoroutine( CandidateReEnter() );
	}
	
	/// <summary>
	/// The candidate body is reactivated before NextSequence, so the result lines are spoken with
	/// the date visible.
	/// </summary>
	public void  GameResult( bool result ) {
		spotTheDifferenceSuccess = result;
		NGUITools.SetActive( restaurantFlow.candidateBody.gameObject, true );
		NextSequence();
		Top.Stats.Analytics.MiniGamePlayed( "Spot the Difference", result );
		if ( !result ) {
			Progression.miniGamesFailed[5] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();			
		}
	}	
	
	IEnumerator FadeOut() {
		yield return new WaitForSeconds( 2f );
		spotTheDifferenceGame.DoFadeAndCharacterRegen();
	}	

	/// <summary>
	/// After 2 seconds this advances from case 2 to case 3, then the game is populated. Idle
	/// animation stays off while the entrance plays.
	/// </summary>
	IEnumerator CandidateReEnter() {
        
		restaurantFlow.candidateBody.charAnim.anim.Play("characterAnim_enter02");
		restaurantFlow.PlaySoundEffect( spotTheDifferenceGame.candidateReturnAudio );
		yield return new WaitForSeconds( 2f );
		restaurantFlow.candidateBody.charAnim.idleAnimate = true;
		NextSequence();
	}
}
