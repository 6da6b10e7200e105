/*
 * Runs the dessert trolley mini game as numbered dialogue stages: dialogueSequence picks the stage
 * in NextLine and lineNumber walks through that stage's array of conversation line ids. SayLine
 * speaks one id per call, and once the array runs out NextSequence moves to the next stage and
 * runs it at once. Some stages hand off instead of speaking: the waiter's entrance advances after
 * a one-second coroutine, the trolley and DessertChoice panels are opened, and the last stage
 * reports the result and passes control to RestaurantFlow. StartDialogue must run first, since it
 * resets both counters and reads the difficulty that DessertChoice lays its buttons out by.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DessertTrolley : MonoBehaviour {
	
	// components
	public RestaurantFlow restaurantFlow;
	public Trolley trolley;
	public DessertChoice choice;
	public PersonalityIcons candidatePersIcons;
	// variables
	int lineNumber = 0;
	int dialogueSequence = 0;
	public int gameScore = 0;
	bool waiterGone = false;
	public bool ateDessert = false;
	bool showingPersonalityUI = false;
	
	// line number arrays
	int[] start1 = {1,2,3};
	int[] start2 = {4,5};
	int[] middle1 = {6,7,8};
	int[] middle2 = {9};
	int[] clientChoice = {10};
	int[] goodReaction1 = {11};
	int[] goodReaction2 = {12,13};
	int[] badReaction1 = {14,15,16};
	int[] badReaction2 = {17};
	
	public string dessertName = string.Empty;
	public int difficultyLevel = 1;
	
	
		
	public void StartDialogue()
	{
		NGUITools.SetActive(trolley.gameObject, false);
		NGUITools.SetActive(choice.gameObject, false);
		dialogueSequence = 0;
		lineNumber = 0;
		
		difficultyLevel = Top.dateVenueDifficulty;
	
		waiterGone = false;

		ConversationTools.NewConversation(ref ConversationData.dessert_trolley, this.gameObject);
		NextLine();  				
	}
		
	// sequence functions
	void SayLine(int[] arrayUsed)
	{
		if (lineNumber < arrayUsed.Length)
		{	
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber ++;
		}
		else
		{
			NextSequence();
		}
	}
	
	public void JumpToSequence(int sequenceNumber)
	{
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
	}
	
	
	public void NextSequence()
	{
		dialogueSequence ++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
		case 0:
			// waiter approaches
			EnterWaiter();
			break;
			
		case 1:
			// client line
			SayLine(start1);	
			break;
			
		case 2:
			ExitWaiter();
			SayLine(start2);	
			break;
			
		case 3:
			// open dessert trolley
			trolley.Populate();
			break;
			
		case 4:
			// close desesert trolley
			Top.Kitty.ForceHide(false);
			trolley.Hide();
			// waiter approaches
			EnterWaiter();
			break;

		case 5:
			SayLine(middle1);	
			break;
			
		case 6:
			SayLine(middle2);	
			
			// candidate choice
			choice.Populate();
			// The personality icons appear only if the candidate has a revealed trait, and
			// showingPersonalityUI records this so stage 7 can remove them.
			if (Top.candidate.AnyPersonalityTraitsRevealed() == true)
			{
				candidatePersIcons.Fill(Top.candidate);
				candidatePersIcons.TurnOffBackings();
				candidatePersIcons.Enter();
				candidatePersIcons.PulseIcon(0);
				showingPersonalityUI = true;
			}
			waiterGone = false;
			break;
		
		case 7:
			// The earpiece and the icon exit run once, on the first line of the stage, not on
			// every line.
			if(lineNumber == 0) 
			{
				restaurantFlow.earpiece.Play();

				if(showingPersonalityUI == true)
				{
					candidatePersIcons.Exit();
				}
			}
			
			SayLine(clientChoice);
			break;
		
		case 8:
			// Good or bad reaction lines depend on whether the player picked the candidate's
			// dessert.
			if (trolley.candidateDessert == choice.dessertSelected)
				SayLine(goodReaction1);				
			else
				SayLine(badReaction1);			
			break;
			
		case 9:
			ExitWaiter();
			if (trolley.candidateDessert == choice.dessertSelected)
				SayLine(goodReaction2);				
			else
				SayLine(badReaction2);			
			break;
			
		case 10:
			EndOfDialogue();	
			break;
			
		default:
			print("error in conversation sequence :"+dialogueSequence);
			break;
		}
	}

	void EnterWaiter()
	{
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		restaurantFlow.waiter.Note();
		restaurantFlow.waiter.Enter();
		restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
		StartCoroutine(WaiterEnteredSequence());
	}
	
	void ExitWaiter()
	{
		// Keeps the waiter from leaving more than once per visit, since stages 2 and 9 call this
		// for every line they say.
		if (waiterGone == false)
		{
			waiterGone = true;
			restaurantFlow.waiter.charAnim.ChangeExpression("default");
			restaurantFlow.waiter.Neutral();
			restaurantFlow.waiter.Exit();
		}
	}
	
	IEnumerator WaiterEnteredSequence()
	{
		// show waiter mesh and wait a second
		yield return new WaitForSeconds(1);
		// goto next Sentence
		dialogueSequence ++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
			
	
	public void EndOfDialogue()
	{
		if (trolley.candidateDessert == choice.dessertSelected)
		{
			ateDessert = true;
			Top.Stats.Analytics.MiniGamePlayed("Dessert_Trolley",true);
		}
		else
		{
			ateDessert = false;
			
			Top.Stats.Analytics.MiniGamePlayed("Dessert_Trolley",false);
			
			// A wrong pick also records the failure in Progression and checks the matching
			// achievement.
			Progression.miniGamesFailed[7] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
		
		NGUITools.SetActive(choice.gameObject, false);				
		restaurantFlow.MoveFlowOn();
	}
	
	
}
