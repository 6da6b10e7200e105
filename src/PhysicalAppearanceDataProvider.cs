/*
 * Abstract source of dialogue line IDs for one physical appearance topic; each int[] lists line
 * IDs that the conversation's SayLine plays in order, and GetScore rates a subject as seen by a
 * judge.
 */
using UnityEngine;

public abstract class PhysicalAppearanceDataProvider {
	
	public abstract int[] GetDialogueStart();
	
	public abstract int[] GetDialogueCandidateOpinion(int score);
	
	public abstract int[] GetDialogueClientOpinion(int score);
	
	public abstract int[] GetDialogueCandidateQuestion();
	
	public abstract int[] GetDialogueAlreadyAsked();
	
	public abstract int[] GetDialogueCaughtLying();
	
	public abstract int GetScore(Character judge, Character subject);
	
	public abstract int GetChoice();
	
	public abstract bool SameStyle();
	
	public abstract int[] GetSameStyle();
	
	public abstract int[] GetSameStyleReaction(bool positive);

}
