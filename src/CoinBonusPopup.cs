/*
 * Runs a popup that awards bonus coins. Populate shows it, stores the amount, poses the fly
 * animation at its first frame and starts the intro: bounce in, wait 1 s, animate the kitty
 * button, wait 1.5 s, play the fly. CoinFlyAnimationComplete then credits the stored coins, plays
 * a sound and starts the exit: bounce out, wait 0.5 s, return to the main screen and hide. Update
 * keeps the coin sprite cycling.
 */
using System;
using System.Collections;
using UnityEngine;

public class CoinBonusPopup : MonoBehaviour {	
	
	public 	MainMenu1 	mainMenu;
	public 	UILabel 	coinLabel;
	public 	UISprite	coinSprite;
	public 	GameObject	coinParentObject;
	public 	AudioClip 	moneyAudio;
	
	private float		animationTimer;
	private	int			bonusCoins;
	
	private	int			animationFrame = 1;
	
	public void Populate( int coinAmount){
		SetActive( true );
		NGUITools.SetActive(coinParentObject, true);
		 
		bonusCoins = coinAmount;
		coinLabel.text =  coinAmount.ToString();
		
		// Playing, rewinding to 0 and sampling fixes the pose at the first frame.
		animation.Play( "coinBonusFly" );
		AnimationState animState =  animation[ "coinBonusFly" ];
		animState.time = 0;
		animation.Sample();
		// disable the state, so it doesn't move
		animState.enabled = false;
		
		StartCoroutine( IntroAnimateCoroutine() );
	}
	
	public void CoinFlyAnimationComplete(){
		NGUITools.SetActive(coinParentObject, false );
		Top.AddCoinsToPlayer( ( UInt32 )bonusCoins );
		mainMenu.audioSource.PlayOneShot( moneyAudio );
		StartCoroutine( ExitAnimateCoroutine() );
	}
	
	void Update(){
		AnimateSprite();
	}
	
	private void AnimateSprite(){
		animationTimer += Time.deltaTime;
		// animation interval
		if( animationTimer > 0.01f ){	
			
			animationFrame ++;
			if( animationFrame > 24 )
				animationFrame = 1;
			
			SetCoinSprite( animationFrame );
			animationTimer = 0f;		
		}
	}
	
	private void SetCoinSprite( int spriteNumber ){
		// Frame 7 gives "Frame-07"; 24 gives "Frame-24".
		coinSprite.spriteName = "Frame-" + spriteNumber.ToString( "00" );
	}
	
	private void SetActive(bool active){
		// Only the parent's own active flag changes here, then the popup itself.
		NGUITools.SetActiveSelf( gameObject.transform.parent.gameObject, active );
		NGUITools.SetActive( gameObject, active );
	}
	
	IEnumerator IntroAnimateCoroutine(){
		animation.Play( "generalBounceIn");
		yield return new WaitForSeconds( 1f );
		Top.kittyButton.PlayAnimateIn();
		yield return new WaitForSeconds( 1.5f );
		animation.Play( "coinBonusFly" );
	}
	
	IEnumerator ExitAnimateCoroutine(){
		animation.Play( "generalBounceOut");
		yield return new WaitForSeconds( 0.5f );
		//Call the Main Menu Back
		mainMenu.BackToMainScreen( true );
		//Hide the popup;
		SetActive(false);
	}
}
