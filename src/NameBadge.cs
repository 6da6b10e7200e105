/*
 * Shows the player's portrait, name, level, XP bar, job title and a reputation dial, either set at
 * once from Player or animated toward Player's values each frame. FillScores(…, true) and
 * FillRepMeter(true) only start the animations. Update then moves playerXP up at xpUpSpeed and
 * reputationTotal at 50 points per second. Each level crossed pauses the XP animation and raises
 * LevelChanged, and the caller must call ResumeAnimation to continue. ScoreAnimationFinished and
 * ReputationAnimationFinished fire when each display reaches Player's value.
 */
using UnityEngine;
using System;

public class NameBadge : MonoBehaviour
{
	public delegate void EventHandler();
	public EventHandler ScoreAnimationFinished;
	public EventHandler ReputationAnimationFinished;
	public EventHandler LevelChanged, ReputationChanged;
	
	public CharacterBody characterSprites;
	
	public UISlider levelSlider;
	public GameObject   arrowRotate;
	
	public UILabel levelNumberText, levelQuoteText;
	public UILabel playerName, jobTitle;
	public UILabel reputationText;
	
	public Color[] levelColour;
	
	public GameObject hiParentObject;
	
	public GameObject prestigeParentObject;
	public UILabel prestigeLabel;
	
	public Animation levelHeartAnimation;
	public Animation reputationTextAnimation;
	public Animation reputationMeterAnimation;
	
	string jobTitleLevel = "";
	
	/// <summary>
	/// XP added per second while the bar animates.
	/// </summary>
	float xpUpSpeed = 60;
	/// <summary>
	/// lastLevelXPScore is the lower XP bound of the player's real level. uiLastLevelXPScore is the
	/// bound of the level currently shown during animation, and the bar spans from it to
	/// nextLevelXP.
	/// </summary>
	int lastLevelXPScore;
	float playerXP;
	int playerLevel = 1;
	int nextLevelXP;
	int uiLastLevelXPScore;
	
	/// <summary>
	/// Value shown on the dial, which moves toward Player.reputationTotal while animating.
	/// </summary>
	float reputationTotal;
	int previousReputationLevel = 1;
	
	float reputationChangeRate;
	
	bool animateRep = false, animateXP = false;
	
	/// <summary>
	/// Set on each level crossed and cleared by ResumeAnimation. While it is set, Update advances
	/// neither animation.
	/// </summary>
	bool animationPaused = false;
	
	
	void Update()
	{
		if (animationPaused == false)
		{
			FillScoresAnimated();
			FillRepMeterAnimated();
			
			if (animateXP == true)
			{
				// Restarts the bar's pulse whenever it ends, so the bar keeps pulsing for as long
				// as XP animates.
				if (animation.isPlaying == false)
				{
					PlayXPBarPulsateAnimation();
				}
			}
		}
	}
	
	/// <summary>
	/// Copies Player's state into the display fields, then FillScores draws everything without
	/// animation. Once the game has been completed at least once, the completion count replaces
	/// hiParentObject.
	/// </summary>
	public void Populate()
	{
		characterSprites.character = Player.character;
		characterSprites.GenerateCharacter();
		characterSprites.charAnim.idleAnimate = false;
		characterSprites.charAnim.DontBlink();
		
		playerName.text = Player.playerName;
		
		nextLevelXP = Player.nextLevelXP;
		playerXP = Player.xpTotal;
		playerLevel = Player.level;
		reputationTotal = Player.reputationTotal;
		previousReputationLevel = Player.reputationLevel;
		
		if (Player.level > 1)
		{
			// Column 2 of a level_thresholds row is read as the XP at which that level starts.
			lastLevelXPScore = int.Parse(ConversationData.level_thresholds[ Player.level ][ 2 ]);
		}
		uiLastLevelXPScore = lastLevelXPScore;
		
		FillScores();
		
		if (Player.gameCompletedCount > 0) {
			NGUITools.SetActive(hiParentObject, false);
			NGUITools.SetActive(prestigeParentObject,true);
			
			prestigeLabel.text = Player.gameCompletedCount.ToString();
		} else {
			NGUITools.SetActive (hiParentObject,true);
			NGUITools.SetActive (prestigeParentObject,false);
		}
	}
	
	public void FillScores()
	{
		FillScores (true, false);
	}
	
	/// <summary>
	/// With animated true, only the XP animation is started and fillRepMeter is not used. Otherwise
	/// the level fields are reset from Player, and the bar, title and level number are drawn at
	/// once.
	/// </summary>
	public void FillScores( bool fillRepMeter, bool animated )
	{
		if (animated == true)
		{
			animateXP = true;
			PlayXPBarPulsateAnimation();
		}
		else
		{
			playerLevel = Player.level;
			nextLevelXP = Player.nextLevelXP; ;
			playerXP    = Player.xpTotal;
			
			lastLevelXPScore = int.Parse(ConversationData.level_thresholds[Player.level][2]);
			uiLastLevelXPScore = lastLevelXPScore;
			
			LevelUp();
			
			levelNumberText.text = Player.level + "";
			// Fraction of the current level done: if the level starts at 100 XP, the next at 300,
			// and the player holds 200, the value is 0.5.
			levelSlider.value = ((long) Player.xpTotal - lastLevelXPScore)/((float)Player.nextLevelXP - lastLevelXPScore);
		
			if (fillRepMeter)
			{
				FillRepMeter (animated);
			}
		}
	}
	
	/// <summary>
	/// Each frame adds xpUpSpeed * deltaTime. Crossing nextLevelXP below level 20 raises the bar's
	/// lower bound and loads the next threshold, or Player.nextLevelXP at level 20. It then updates
	/// the title and pauses. Passing Player.xpTotal instead clamps the value and stops the
	/// animation; the two cases never happen in the same frame.
	/// </summary>
	void FillScoresAnimated()
	{
		if (animateXP == true)
		{
			playerXP += xpUpSpeed * Time.deltaTime;
			
			if (playerXP >= nextLevelXP && playerLevel < 20)
			{
				playerLevel ++;
				
				uiLastLevelXPScore = nextLevelXP;
				
				nextLevelXP = playerLevel < 20 ? int.Parse(ConversationData.level_thresholds[playerLevel + 1][2]) : Player.nextLevelXP;
				
				if (levelHeartAnimation != null)
				{
					levelHeartAnimation.Play("pulsate");
				}
				
				LevelUp();
				
				animationPaused = true;
				if (LevelChanged != null)
				{
					LevelChanged ();
				}
			}
			else if (playerXP > Player.xpTotal)
			{
				playerXP = Player.xpTotal;
				animateXP = false;
				if(ScoreAnimationFinished != null)
				{
					ScoreAnimationFinished();
				}
				
				
			}
			levelNumberText.text = playerLevel + "";

			levelSlider.value = ((float)  playerXP - uiLastLevelXPScore)/((float)nextLevelXP - uiLastLevelXPScore);
		}
	}
	
	/// <summary>
	/// Changes the stored reputation and redraws the dial at once, with no animation.
	/// </summary>
	public void AddReputation( int amount )
	{
		Player.reputationTotal += amount;
		FillRepMeter();
	}
	
	/// <summary>
	/// Takes the job title from column 1 and the quote from column 3 of the row for playerLevel. A
	/// level above 20 is reset to 1 before lookup.
	/// </summary>
	public void LevelUp()
	{	
		if (playerLevel > 20)
		{ //fail safe in case cap raised
			playerLevel = 1;
		}
		
		jobTitleLevel       = ConversationData.level_thresholds[ playerLevel ][ 1 ];
        jobTitle.text       = jobTitleLevel;
		levelQuoteText.text = ConversationData.level_thresholds[ playerLevel ][ 3 ];
	}
	
	public void FillRepMeter()
	{
		FillRepMeter( false );
	}
	
	/// <summary>
	/// When animated, picks +50 or -50 per second toward Player.reputationTotal and leaves the
	/// motion to Update; otherwise it sets the text, colour, expression and dial directly.
	/// </summary>
	public void FillRepMeter( bool animated )
	{
		
		if (animated == true)
		{
			if (Player.reputationTotal >= reputationTotal)
			{
				reputationChangeRate = 50;
			}
			else
			{
				reputationChangeRate = -50;
			}
			animateRep = true;
			
			if (reputationMeterAnimation != null)
			{
				reputationMeterAnimation.Play("pulsate");
			}
		}
		else
		{
			reputationTotal = Player.reputationTotal;
			previousReputationLevel = Player.reputationLevel;
			UpdateReputationTextFromLevel( Player.reputationLevel );
			// The arrow turns -1.8 degrees per point, so 50 points gives -90 and 100 gives -180.
			arrowRotate.transform.localEulerAngles = new Vector3(0,0,Player.reputationTotal * -1.8f);
		}
	}
	
	public void ResumeAnimation()
	{
		animationPaused = false;
		PlayXPBarPulsateAnimation();
	}
	
	/// <summary>
	/// When the shown level changes this frame, the pulse and ReputationChanged fire, and the end
	/// check waits for a later frame. Otherwise the animation stops once the value passes
	/// Player.reputationTotal in its direction, and the value is clamped there. A level of 0 on
	/// either side never counts as a change.
	/// </summary>
	void FillRepMeterAnimated()
	{
		if (animateRep == true)
		{
			reputationTotal += reputationChangeRate * Time.deltaTime;
			
			int currentReputationLevel = Player.GetReputationLevelFromTotal ((int)reputationTotal);
			UpdateReputationTextFromLevel (currentReputationLevel);
		
			if (previousReputationLevel > 0 && currentReputationLevel > 0 && currentReputationLevel != previousReputationLevel)
			{
				if (reputationTextAnimation != null)
				{
					reputationTextAnimation.Play("pulsate");
				}
				if( ReputationChanged != null ) 
				{
					ReputationChanged();
				}
			}
			else if (reputationChangeRate > 0)
			{
				if (reputationTotal > Player.reputationTotal)
				{
					animateRep = false;
					reputationTotal = Player.reputationTotal;
					if (ReputationAnimationFinished != null)
					{
						ReputationAnimationFinished();
					}
				}
			}
			else if (reputationChangeRate < 0)
			{
				if (reputationTotal < Player.reputationTotal)
				{
					animateRep = false;
					reputationTotal = Player.reputationTotal;
					
					if (ReputationAnimationFinished != null)
					{
						ReputationAnimationFinished();
					}
				}
			}
			
			previousReputationLevel = currentReputationLevel;
			arrowRotate.transform.localEulerAngles = new Vector3(0,0,reputationTotal * -1.8f);
		}
	}

	void PlayXPBarPulsateAnimation()
	{
		if (animation != null)
		{
			animation.Play ("xpBarPulsate");
		}
	}
	
	public void UpdateReputationTextFromLevel ( int reputationLevel )
	{
		reputationText.text = GetReputationTextFromLevel( reputationLevel );
		reputationText.color = GetReputationColourFromLevel( reputationLevel );
		CharacterExpressionFromLevel( reputationLevel );
	}
	
	/// <summary>
	/// Levels 0 and 1 and any unknown level share #title01. The colour and expression maps below
	/// use the same grouping, so levelColour needs at least five entries.
	/// </summary>
	public string GetReputationTextFromLevel( int reputationLevel )
	{
		switch( reputationLevel ) {
			case 0:  return ( string )ConversationData.englishText[ "#title01" ];
			case 1:  return ( string )ConversationData.englishText[ "#title01" ];
			case 2:  return ( string )ConversationData.englishText[ "#title02" ];
			case 3:  return ( string )ConversationData.englishText[ "#title03" ];
			case 4:  return ( string )ConversationData.englishText[ "#title04" ];
			case 5:  return ( string )ConversationData.englishText[ "#title05" ];
			default: return ( string )ConversationData.englishText[ "#title01" ];
		}
	}
	
	public Color GetReputationColourFromLevel( int reputationLevel )
	{
		switch( reputationLevel ) {
			case 0:  return levelColour[ 0 ];
			case 1:  return levelColour[ 0 ];
			case 2:  return levelColour[ 1 ];
			case 3:  return levelColour[ 2 ];
			case 4:  return levelColour[ 3 ];
			case 5:  return levelColour[ 4 ];
			default: return levelColour[ 0 ];
		}
	}

	void CharacterExpressionFromLevel( int reputationLevel )
	{
		switch( reputationLevel ) {
			case 0:  characterSprites.charAnim.ChangeExpression( "sad"       ); break;
			case 1:  characterSprites.charAnim.ChangeExpression( "sad"       ); break;
			case 2:  characterSprites.charAnim.ChangeExpression( "default"   ); break;
			case 3:  characterSprites.charAnim.ChangeExpression( "content"   ); break;
			case 4:  characterSprites.charAnim.ChangeExpression( "happy"     ); break;
			case 5:  characterSprites.charAnim.ChangeExpression( "ecstatic"  ); break;
			default: characterSprites.charAnim.ChangeExpression( "sad"       ); break;
		}
		characterSprites.charAnim.DontBlink();
	}
}
