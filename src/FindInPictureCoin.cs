/*
 * A clickable coin that rises with its amount label, then flies to a target and pays the player.
 * Populate resets it for reuse and reads its amount from a scoring row chosen by venue difficulty.
 * OnClick starts StartAnimation, which sets moveToTarget after the rise and the label fade. Update
 * then moves the coin each frame until it arrives, when it hides itself, plays the money sound and
 * adds the coins.
 */
using UnityEngine;
using System.Collections;

public class FindInPictureCoin : MonoBehaviour
{
	public FindInPictureGame game;
	public UILabel label;
	public UISprite coinSprite;
	
	public Transform coinTargetTransform;
	
	public TweenPosition tweenPosition;
	public TweenScale tweenScale;
	public TweenAlpha labelTweenAlpha;
	
	private Transform startParent;
	public Transform gameParentTransform;
	
	private int coinAmount = 1;
	
	private bool moveToTarget = false;
	
	private bool clicked = false;
	
	private float animationTimer = 0f;
	
	private int animationFrame = 1;
	
	public void Populate()
	{
		// The first parent seen is kept so that later Populate calls can reattach a coin that
		// StartAnimation moved under gameParentTransform.
		if(startParent == null)
		{
			startParent = transform.parent;
		}
		
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(label.gameObject, false);
		
		coinSprite.MakePixelPerfect();
		
		transform.parent = startParent;
		
		tweenPosition.ResetToBeginning();
		tweenScale.ResetToBeginning();
		labelTweenAlpha.PlayForward();
		labelTweenAlpha.ResetToBeginning();
		
		moveToTarget = false;
		clicked = false;
		
		gameObject.collider.enabled = true;
		
		animationTimer = 0f;
		animationFrame = 1;
		SetCoinSprite(animationFrame);
		
		string[] temp = ConversationData.GetRowFromID("#date_jackpot_find_pic", ConversationData.date_event_scoring);
		if (temp != null)
		{
			// Column 1 holds difficulty 1, so difficulty 3 reads temp[3]; if the row is missing,
			// the coin keeps its previous amount.
			SetCoinAmount(int.Parse(temp[1+(Top.dateVenueDifficulty - 1)]));
		}
	}
	
	public void SetPosition(Vector3 position)
	{
		transform.localPosition = position;
	}
	
	public void SetCoinAmount(int amount)
	{
		coinAmount = amount;
		label.text = "+" + amount;
	}
	
	void Update()
	{
		if(moveToTarget)
		{
			Vector3 direction = coinTargetTransform.position - transform.position;
			direction.Normalize();
			
			// Moves 600 units per second toward the target along a world-space direction.
			transform.localPosition += direction * 600f * Time.deltaTime;
			
			AnimateCoinSprite();
			
			// The coin counts as arrived within 0.1 world units; clearing moveToTarget ensures the
			// coins are added only once.
			if(Vector3.Distance(transform.position, coinTargetTransform.position) < 0.1f)
			{
				NGUITools.SetActive(gameObject, false);
				moveToTarget = false;
				
				game.findInPicture.restaurantFlow.PlayMoneySoundEffect();
				
				Top.AddCoinsToPlayer((uint)coinAmount);
			}
		}
	}
	
	void OnClick()
	{
		if(!clicked)
		{
			StartCoroutine(StartAnimation());
			clicked = true;
			gameObject.collider.enabled = false;
		}
	}
	
	private IEnumerator StartAnimation()
	{
		NGUITools.SetActive(label.gameObject, true);
		transform.parent = gameParentTransform;
		NGUITools.MarkParentAsChanged(startParent.gameObject);
		NGUITools.MarkParentAsChanged(gameParentTransform.gameObject);
		
		tweenPosition.from = transform.localPosition;
		tweenPosition.to = transform.localPosition + new Vector3(0, 60, 0);
		tweenPosition.PlayForward();
		tweenScale.PlayForward();
		labelTweenAlpha.PlayForward();
		yield return new WaitForSeconds(tweenPosition.duration);
		
		labelTweenAlpha.PlayReverse();
		yield return new WaitForSeconds(0.15f);
		
		moveToTarget = true;
	}
	
	private void AnimateCoinSprite()
	{
		animationTimer += Time.deltaTime;
		// Advances one frame after more than 0.02 seconds and cycles through frames 1 to 24, so
		// frame 7 becomes "Frame-07".
		if(animationTimer > 0.02f)
		{
			animationFrame += 1;
			if(animationFrame > 24)
			{
				animationFrame = 1;
			}
			SetCoinSprite(animationFrame);
			animationTimer = 0f;
		}
	}
	
	private void SetCoinSprite(int spriteNumber)
	{
		coinSprite.spriteName = "Frame-" + spriteNumber.ToString("00");
	}
}
