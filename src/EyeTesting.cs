/*
 * Drives an eye and expression test scene with two generated characters, one left and one right.
 * Start creates one Character data object per side. It then fills each with random data, builds
 * that side's body and bio from it and shows its expression name. The button handlers later step
 * expressions or set a gaze on a side's body animator, and the expression handlers also refresh
 * that side's label.
 */
using UnityEngine;

public class EyeTesting : MonoBehaviour 
{
	public Character testCharacter, testCharacter2;
	public CharacterBody leftCharacter, rightCharacter;
	
	public Bio bioLeft, bioRight;
	
	public UILabel characterExpressionLeft, characterExpressionRight;

	System.IO.StreamWriter sw;
	System.IO.StreamReader sr;

	void Start()
	{
		// Created here because the random-character methods below call into these instances and
		// reuse them on every press.
		testCharacter = ScriptableObject.CreateInstance<Character>();
		testCharacter2 = ScriptableObject.CreateInstance<Character>();
		
		RandomCharacterLeft();
		RandomCharacterRight();
	}
	
	public void ExpressionUpLeft()
	{
		leftCharacter.charAnim.ExpressionUp();
		characterExpressionLeft.text = leftCharacter.charAnim.expressionName;
	}
	public void ExpressionDownLeft()
	{
		leftCharacter.charAnim.ExpressionDown();
		characterExpressionLeft.text = leftCharacter.charAnim.expressionName;
	}
	
	public void ExpressionUpRight()
	{
		rightCharacter.charAnim.ExpressionUp();
		characterExpressionRight.text = rightCharacter.charAnim.expressionName;
	}
	
	public void ExpressionDownRight()
	{
		rightCharacter.charAnim.ExpressionDown();
		characterExpressionRight.text = rightCharacter.charAnim.expressionName;
	}
	
	public void RandomCharacterLeft()
	{
		testCharacter.NewRandomCharacter();

		//my bad, just going to quickly generate the body
		leftCharacter.character = testCharacter;
		// The body reads its data from the character assigned just above, so the assignment must
		// come first; the bio and the expression label then follow the new data.
		leftCharacter.GenerateCharacter();
			
		bioLeft.Populate(testCharacter);

		characterExpressionLeft.text = leftCharacter.charAnim.expressionName;
	}
	public void RandomCharacterRight()
	{
		testCharacter2.NewRandomCharacter();
		
		//my bad, just going to quickly generate the body
		rightCharacter.character = testCharacter2;
		rightCharacter.GenerateCharacter();
			
		bioRight.Populate(testCharacter2);
		
		characterExpressionRight.text = rightCharacter.charAnim.expressionName;
	}
	
	public void LeftLookForward() {leftCharacter.charAnim.LookForwards();}
	public void LeftLookBackward() {leftCharacter.charAnim.LookBackwards();}
	public void LeftLookCrazy() {leftCharacter.charAnim.CrazyEyed();}
	public void LeftLookCrossEyed() {leftCharacter.charAnim.CrossEyed();}
	public void LeftLookPlayer() {leftCharacter.charAnim.LookAtPlayer();}
	
	public void RightLookForward() {rightCharacter.charAnim.LookForwards();}
	public void RightLookBackward() {rightCharacter.charAnim.LookBackwards();}
	public void RightLookCrazy() {rightCharacter.charAnim.CrazyEyed();}
	public void RightLookCrossEyed() {rightCharacter.charAnim.CrossEyed();}
	public void RightLookPlayer() {rightCharacter.charAnim.LookAtPlayer();}
}
