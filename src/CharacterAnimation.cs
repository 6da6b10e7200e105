/*
 * Wraps calls on the charAnim component in public methods of this behaviour, so face, head and
 * gaze changes can be triggered by name; the reset methods chain several of them.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before any method here runs, because every method ends up calling through
	/// it with no null check.
	/// </summary>
	public CharAnim charAnim;


	/// <summary>
	/// Full reset: unlike DefaultExceptEyes, it also resets the eyes and the gaze direction.
	/// </summary>
	public void Default()
	{
		EyesDefault(); 
		EyebrowsDefault(); 
		MouthDefault (); 
		FacingForwards (); 
		HeadForwards ();
		LookForwards();
	}
	
	
	
	/// <summary>
	/// Leaves the eyes and gaze untouched, so closed or crossed eyes or a look direction survive
	/// this reset.
	/// </summary>
	public void DefaultExceptEyes()
	{
		EyebrowsDefault(); 
		MouthDefault (); 
		FacingForwards (); 
		HeadForwards ();
	}
	


	public void ExpressionChange(string expressionName)
	{
		charAnim.ChangeExpression(expressionName);
	}


	/// <summary>
	/// Just runs Default and does not go through ChangeExpression.
	/// </summary>
	public void ExpressionDefault() 
	{ 
		Default(); 
	}

	
	public void EyebrowsChange(int eyebrowNumber) 
	{ 
		charAnim.ChangeEyebrows(eyebrowNumber); 
	}
	
	public void EyebrowsDefault() 
	{ 
		charAnim.DefaultEyebrows(); 
	}
	
	
	public void EyesChange(int eyeNumber) 
	{ 
		charAnim.ChangeEyes(eyeNumber); 
	} 
	
	public void EyesClosed() 
	{ 
		charAnim.EyesClosed();
	}

	public void EyesCrazy() 
	{ 
		charAnim.CrazyEyed();
	}
	
	public void EyesCrossed() 
	{ 
		charAnim.CrossEyed();
	}
	
	public void EyesDefault() 
	{ 
		charAnim.DefaultEyes(); 
	}
	
	
	
	public void FacingForwards() 
	{ 
		charAnim.FacingForward(); 
	}
	 
	public void FacingBackwards() 
	{ 
		charAnim.FacingBackward(); 
	}
	
	
	public void HeadForwards() 
	{ 
		charAnim.HeadForward(); 
	}
	
	public void HeadBackwards() 
	{ 
		charAnim.HeadBackward(); 
	}
	

	public void LookForwards() 
	{ 
		charAnim.LookForwards(); 
	}	

	public void LookBackwards() 
	{ 
		charAnim.LookBackwards(); 
	}	

	public void LookAtPlayer()
	{
		charAnim.LookAtPlayer();
	}

	public void LookForwardsUp() 
	{ 
		charAnim.LookForwardsUp(); 
	}	

	public void LookForwardsDown() 
	{ 
		charAnim.LookForwardsDown(); 
	}	

	public void LookStraightDown() 
	{ 
		charAnim.LookStraightDown(); 
	}	

	public void LookStraightUp() 
	{ 
		charAnim.LookStraightUp(); 
	}	

	public void LookBackwardsUp() 
	{ 
		charAnim.LookBackwardsUp(); 
	}	

	public void LookBackwardsDown() 
	{ 
		charAnim.LookBackwardsDown(); 
	}	

	public void MouthChange(int mouthNumber) 
	{ 
		charAnim.ChangeMouth(mouthNumber); 
	}	

	public void MouthDefault() 
	{ 
		charAnim.DefaultMouth(); 
	}
}
