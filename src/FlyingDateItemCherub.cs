/*
 * A cherub flies across the screen and cycles a four-frame animation. Once clicked, it leaves the
 * straight path and eases to a point above centre. If the candidate has date strikes it then fires
 * an arrow at one; otherwise it asks the event to show a Kitty message. ShootAtCharacter plays a
 * separate shot at the client or the candidate. The two animation-finished methods report the hit
 * to flyingDateItemEvent and end the event, and the character shot ends it after a 2.2 s delay.
 */
using UnityEngine;
using System.Collections;

public class FlyingDateItemCherub : FlyingDateItem 
{
	public UISprite cherubSprite;

	public GameObject rotationParent;
	public GameObject arrowPivot;
	public float rotationSpeed = 5;
	
	public ParticleSystem burstParticleSystem;
	
	public AudioClip catchAudio;
	public AudioClip shootArrowAudio;
	
	private int animationFrame = 1;
	private float animationTimer;
	
	/// <summary>
	/// The point the caught cherub settles on, 50 units above the origin.
	/// </summary>
	private Vector3 centerPosition = new Vector3(0, 50.0f, 0);
	private bool moveToCenter = false;
	private bool shootAtClient = true;

	protected override void Setup()
	{
		base.Setup();
		
		if (direction == Direction.LeftToRight)
		{
			cherubSprite.transform.localScale = Vector3.one;
		}
		else
		{
			// Mirrored so the cherub faces the way it flies.
			cherubSprite.transform.localScale = new Vector3(-1, 1, 1);
		}
		
		NGUITools.SetActiveSelf(cherubSprite.gameObject, true);
		NGUITools.SetActiveSelf(rotationParent, false);
		NGUITools.SetActiveSelf(arrowPivot, false);
		NGUITools.SetActiveSelf(burstParticleSystem.gameObject, false);
		
		moveToCenter = false;
	}
	
	public void ShootAtCharacter(bool isClient)
	{		
		// Kept so that ArrowAnimationFinished can report which character was hit; the sprite and
		// arrow are mirrored to match.
		shootAtClient = isClient;
		
		if (shootAtClient)
		{
			cherubSprite.transform.localScale = new Vector3(-1, 1, 1);
			arrowPivot.transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			cherubSprite.transform.localScale = Vector3.one;
			arrowPivot.transform.localScale = Vector3.one;
		}
		
		NGUITools.SetActiveSelf(rotationParent, false);
		StartCoroutine(ShootAtCharacterCoroutine());
	}
	
	public void ArrowAnimationFinished()
	{
		if (shootAtClient)
		{
			flyingDateItemEvent.CherubHitClient();
		}
		else
		{
			flyingDateItemEvent.CherubHitCandidate();
		}

		NGUITools.SetActiveSelf(arrowPivot, false);
		StartCoroutine(EndCoroutine());
	}
	
	public void StrikeArrowAnimationFinished()
	{
		// Removes one strike and ends the event as collected at once, unlike the 2.2 s delay after
		// a character hit.
		flyingDateItemEvent.restaurantFlow.dateScoring.RemoveAStrike();
		NGUITools.SetActiveSelf(arrowPivot, false);
		EndOfEvent(true);		
	}
	
	void Update () 
	{
		if (movingAcrossScreen == true)
		{
			NormalPositionUpdate();
		}
		else if (moveToCenter == true)
		{
			//springy move to center.
			float distance = Vector3.Distance(transform.localPosition, centerPosition);
			
			//finish it off
			if (distance < verticalOffsetSpeed*2.0f)
			{
				// verticalOffsetSpeed doubles as the easing rate and the snap distance; at
				// difficulty 2 (3.5) the cherub snaps once it is within 7 units.
				moveToCenter = false;
				transform.localPosition = centerPosition;
				
				//if there are any strikes shoot at one of them to remove it
				if (flyingDateItemEvent.restaurantFlow.dateScoring.candidateStrikes > 0)
				{
					//make the characters look at the player
					flyingDateItemEvent.CharactersLookAtPlayer();
					
					//shoot...
					StartCoroutine(ShootAtStrikesCoroutine(flyingDateItemEvent.restaurantFlow.dateScoring.candidateStrikes));
				}
				else
				{
					flyingDateItemEvent.ShowKittyCherubMessage();
				}
			}
			else
			{
				// Each frame covers deltaTime times the speed of the remaining distance, doubled
				// inside 50 units; at 60 fps and 3.5 that is about 5.8%, then 11.7%.
				if (distance > 50)
				{
					transform.localPosition = Vector3.Lerp(transform.localPosition, centerPosition, Time.deltaTime*verticalOffsetSpeed);
				}
				else
				{
					transform.localPosition = Vector3.Lerp(transform.localPosition, centerPosition, Time.deltaTime*verticalOffsetSpeed*2.0f);
				}
			}
		}
		
		animationTimer += Time.deltaTime;
		if (animationTimer > 0.05f)
		{
			// Advances every 0.05 s through frames 1 to 4, which SetCherubSprite's two-digit
			// format names "cherubs_frame01" to "cherubs_frame04".
			animationFrame++;
			
			if (animationFrame > 4)
			{
				animationFrame = 1;
			}
			
			SetCherubSprite(animationFrame);
			
			animationTimer = 0;
		}
		
		if (rotationParent.activeSelf)
		{
			// While the rotation parent is shown, it turns around z by rotationSpeed degrees per
			// second.
			float rotVal = rotationParent.transform.eulerAngles.z;
			rotVal += rotationSpeed*Time.deltaTime;
			rotationParent.transform.rotation = Quaternion.Euler(0, 0, rotVal);
		}
	}
	
	protected override void Clicked()
	{
		// With movingAcrossScreen false, NormalPositionUpdate no longer runs, so the cherub can no
		// longer end as a miss.
		movingAcrossScreen = false;
		moveToCenter = true;
		
		NGUITools.SetActiveSelf(rotationParent, true);
		
		// Faces the cherub toward the centre it is about to move to; at exactly the centre x the
		// facing is left unchanged.
		if (transform.localPosition.x > centerPosition.x)
		{
			cherubSprite.transform.localScale = new Vector3(-1, 1, 1);
		}
		else if (transform.localPosition.x < centerPosition.x)
		{
			cherubSprite.transform.localScale = Vector3.one;
		}
		
		flyingDateItemEvent.PlaySoundEffect(catchAudio);
		
		//stat
		Top.Stats.UpdateStat("Cherubs caught");
	}
	
	private void SetCherubSprite(int spriteNumber)
	{
		cherubSprite.spriteName = "cherubs_frame" + spriteNumber.ToString("00");
	}
	
	private IEnumerator ShootAtCharacterCoroutine()
	{
		yield return new WaitForSeconds(0.5f);
		
		NGUITools.SetActiveSelf(arrowPivot, true);
		animation.Play("flyingArrow");
			
		NGUITools.SetActiveSelf(burstParticleSystem.gameObject, true);
		burstParticleSystem.Play();
		flyingDateItemEvent.PlaySoundEffect(shootArrowAudio);
		NGUITools.SetActiveSelf(cherubSprite.gameObject, false);
	}
	
	private IEnumerator ShootAtStrikesCoroutine(int strikeNumber)
	{
		cherubSprite.transform.localScale = Vector3.one;
		arrowPivot.transform.localScale = Vector3.one;
		NGUITools.SetActiveSelf(rotationParent, false);
		
		yield return new WaitForSeconds(0.5f);

		NGUITools.SetActiveSelf(arrowPivot, true);
		
		// One strike uses the first arrow path; any larger count uses the second.
		if(strikeNumber == 1)
		{
			animation.Play("flyingArrowToStrike1");
		}
		else
		{
			animation.Play("flyingArrowToStrike2");
		}
			
		NGUITools.SetActiveSelf(burstParticleSystem.gameObject, true);
		burstParticleSystem.Play();
		flyingDateItemEvent.PlaySoundEffect(shootArrowAudio);
		NGUITools.SetActiveSelf(cherubSprite.gameObject, false);
	}
	
	private IEnumerator EndCoroutine ()
	{
		// Pause after a character hit before the event is ended as collected.
		yield return new WaitForSeconds(2.2f);
		flyingDateItemEvent.EndOfEvent(true);
	}
}
