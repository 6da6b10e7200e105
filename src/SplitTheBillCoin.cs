/*
 * A bonus coin released when a gold peg is hit. Spawn places it at the peg and tweens it up 60
 * units while its label fades in. It then fades the label and, 0.15 s later, starts moving toward
 * coinTargetTransform. While moving, each Update advances it at 800 units per second and steps a
 * 24-frame spin. On arrival it deactivates, adds coinAmount to the player and plays the money
 * sound. Populate sets the amount label and runs before Spawn.
 */
using System.Collections;
using UnityEngine;

public class SplitTheBillCoin : MonoBehaviour
{
	public SplitTheBillGame game;
	
	public UILabel label;
	public UISprite coinSprite;
	public TweenPosition tweenPosition;
	public TweenAlpha labelTweenAlpha;
	public Transform coinTargetTransform;
	
	private int coinAmount = 1;
	private int animationFrame = 1;
	private bool moveToTarget;
	private float animationTimer;
	
	public void Populate() {
		string[] coinRow = ConversationData.GetRowFromID("#date_jackpot_split_bill", ConversationData.date_event_scoring);
		if (coinRow != null) {
			// The column is offset by venue difficulty; for example, difficulty 2 reads
			// coinRow[2].
			coinAmount = int.Parse(coinRow[1+(Top.dateVenueDifficulty-1)]);
		}
		coinAmount = 2;
		label.text = "+" + coinAmount;
	}
	
	public void Spawn(Vector3 position) {
		NGUITools.SetActive(gameObject, true);
		collider.enabled = true;
		animationTimer = 0;
		animationFrame = 1;
		SetCoinSprite(animationFrame);
		tweenPosition.ResetToBeginning();
		labelTweenAlpha.PlayForward();
		labelTweenAlpha.ResetToBeginning();
		moveToTarget = false;
		transform.position = position;
		// StartAnimation reads the position set just above as the tween start, so the position
		// must be assigned before it begins.
		StartCoroutine(StartAnimation());
		game.splitTheBill.restaurantFlow.PlaySoundEffect(game.bonusPinAudio);
	}
	
	void Update() {
		if (moveToTarget) {
			
			Vector3 targetDirection = coinTargetTransform.position - transform.position;
			targetDirection.Normalize();
			
			transform.localPosition += targetDirection * 800 * Time.deltaTime;
			
			AnimateCoinSprite();
			
			// Arrival means within 0.1 world units; the object is then deactivated, so Update
			// stops moving it.
			if (Vector3.Distance(transform.position, coinTargetTransform.position) < 0.1f) {  
				
				NGUITools.SetActive(gameObject, false);
				moveToTarget = false;
				Top.AddCoinsToPlayer((uint)coinAmount);
				game.splitTheBill.restaurantFlow.PlayMoneySoundEffect();
			}
			
		}
	}
	
	IEnumerator StartAnimation() {
		NGUITools.SetActive(label.gameObject, true);
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = transform.localPosition + new Vector3(0f, 60f, 0f);
		tweenPosition.PlayForward();
		labelTweenAlpha.PlayForward();
		yield return new WaitForSeconds(tweenPosition.duration);
		labelTweenAlpha.PlayReverse();
		yield return new WaitForSeconds(0.15f);
		moveToTarget = true;
	}
	
	private void AnimateCoinSprite() {
		
		animationTimer += Time.deltaTime;
		
		// One frame every 0.02 s, so a full 24-frame spin takes about 0.48 s before it wraps from
		// 24 back to 1.
		if (animationTimer > 0.02f) {
			animationFrame ++;
			if (animationFrame > 24) {
				animationFrame = 1;
			}
			SetCoinSprite(animationFrame);
			animationTimer = 0;
		}
	}

	private void SetCoinSprite(int spriteNumber) {
		// The number is zero-padded to two digits, so 7 gives Frame-07.
		coinSprite.spriteName = "Frame-"+spriteNumber.ToString("00");
	}
}
