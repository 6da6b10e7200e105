/*
 * A collectible coin in the date fly-by. While movingAcrossScreen is set, it updates its position
 * and loops a 24-frame sprite. A click stops the trail, plays a burst and tweens the coin 70 units
 * up with its value label showing. When that tween ends, the label fades over 0.8 seconds. When
 * the fade ends, flyToCoinTally is set, so Update steers the sprite to the tally, pays the coins
 * and ends the event.
 */
using UnityEngine;

public class FlyingDateItemCoin : FlyingDateItem
{
	protected override void Setup()
	{
		base.Setup();
		// The delegates are created and registered only while null, so calling Setup again on a
		// reused coin does not add a second finish handler to the tween.
		if (this.tweenPositionEventDelegate == null)
		{
			this.tweenPositionEventDelegate = new EventDelegate(new EventDelegate.Callback(this.OnCoinEnd));
			TweenPosition component = base.GetComponent<TweenPosition>();
			component.AddOnFinished(this.tweenPositionEventDelegate);
		}
		if (this.tweenAlphaEventDelegate == null)
		{
			this.tweenAlphaEventDelegate = new EventDelegate(new EventDelegate.Callback(this.OnCoinAlphaEnd));
		}
		string[] rowFromID = ConversationData.GetRowFromID("#date_score_flyby_coin", ConversationData.date_event_scoring);
		if (rowFromID != null)
		{
			// The row has one column per difficulty after the ID: difficulty 1 reads column 1 and
			// difficulty 3 reads column 3. Without a row the previous value stays, which is 5 by
			// default.
			this.coins = int.Parse(rowFromID[1 + (Top.dateVenueDifficulty - 1)]);
		}
		this.coinLabel.text = "+" + this.coins;
		NGUITools.SetActive(this.coinSprite.gameObject, true);
		NGUITools.SetActive(this.coinLabel.gameObject, false);
		this.coinLabel.alpha = 1f;
		this.coinSprite.transform.localPosition = Vector3.zero;
		this.trailPS.Play();
		this.flyToCoinTally = false;
	}

	private void Update()
	{
		if (this.movingAcrossScreen)
		{
			this.NormalPositionUpdate();
			this.AnimateSprite();
		}
		else if (this.flyToCoinTally)
		{
			Vector3 normalized = (this.clickedTargetCoinTransform.localPosition - base.transform.localPosition).normalized;
			this.coinSprite.transform.localPosition += normalized * 1000f * Time.deltaTime;
			this.AnimateSprite();
			// Arrival is tested on world positions. Within 0.15 units the sprite hides and the
			// coins are paid, and clearing flyToCoinTally keeps this branch from paying twice.
			if (Vector3.Distance(this.coinSprite.transform.position, this.clickedTargetCoinTransform.position) < 0.15f)
			{
				NGUITools.SetActive(this.coinSprite.gameObject, false);
				Top.AddCoinsToPlayer((uint)this.coins);
				this.flyToCoinTally = false;
				base.EndOfEvent(true);
				this.flyingDateItemEvent.restaurantFlow.PlayMoneySoundEffect();
			}
		}
	}

	protected override void Clicked()
	{
		this.trailPS.Stop();
		this.trailPS.Clear();
		this.burstPS.Play();
		this.animationFrame = 1;
		this.SetCoinSprite(this.animationFrame);
		NGUITools.SetActive(this.coinLabel.gameObject, true);
		TweenPosition component = base.GetComponent<TweenPosition>();
		component.from = base.transform.localPosition;
		component.to = base.transform.localPosition + new Vector3(0f, 70f, 0f);
		component.ResetToBeginning();
		component.PlayForward();
		this.movingAcrossScreen = false;
		this.flyingDateItemEvent.PlayGrabbedAnimation();
		this.flyingDateItemEvent.PlaySoundEffect(this.catchAudio);
		Top.Stats.UpdateStat("Coins caught");
	}

	private void OnCoinEnd()
	{
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.coinLabel.gameObject, 0.8f, 0f);
		tweenAlpha.AddOnFinished(this.tweenAlphaEventDelegate);
	}

	private void OnCoinAlphaEnd()
	{
		this.flyToCoinTally = true;
	}

	private void AnimateSprite()
	{
		this.animationTimer += Time.deltaTime;
		// At most one frame advances per Update, since the timer resets after each step; frames
		// wrap from 24 back to 1.
		if (this.animationTimer > 0.01f)
		{
			this.animationFrame++;
			if (this.animationFrame > 24)
			{
				this.animationFrame = 1;
			}
			this.SetCoinSprite(this.animationFrame);
			this.animationTimer = 0f;
		}
	}

	private void SetCoinSprite(int spriteNumber)
	{
		// Frame 7 gives "Frame-07".
		this.coinSprite.spriteName = "Frame-" + spriteNumber.ToString("00");
	}

	public UISprite coinSprite;

	public UILabel coinLabel;

	public Transform clickedTargetCoinTransform;

	public ParticleSystem trailPS;

	public ParticleSystem burstPS;

	public AudioClip catchAudio;

	private int coins = 5;

	private EventDelegate tweenPositionEventDelegate;

	private EventDelegate tweenAlphaEventDelegate;

	private float animationTimer;

	private int animationFrame = 1;

	private bool flyToCoinTally;
}
