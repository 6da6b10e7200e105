/*
 * Shows achievement notifications one at a time from a queue. ShowAchievement enqueues any ID
 * found in the achievement table and calls Popup only when the popup object is inactive. Popup
 * dequeues an ID, fills the labels and trophy, activates the object and starts DoAnimation.
 * DoAnimation fades the points and then the coins in and out, credits the coins and slides the
 * popup out. It then calls Popup for the next queued ID or deactivates the object, so IDs enqueued
 * mid-animation are shown at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementPopup : MonoBehaviour
{
	public UILabel achievementLabel;
	public UILabel descriptionLabel;
	public UILabel pointsLabel;
	public UILabel coinsLabel;
	public UISprite trophySprite;
	public TweenAlpha coinTweenAlpha;
	public TweenAlpha pointsTweenAlpha;
	private int points;
	private uint coins;
	
	Queue<string> achievementQueue = new Queue<string>();
	
	public void ShowAchievement(string achievementID)
	{
		string[] achievement = ConversationData.GetRowFromID(achievementID, ConversationData.achievements);
		
		if (achievement != null)
		{
			this.achievementQueue.Enqueue(achievementID);	
			
			if (!this.gameObject.activeSelf)
			{
				this.Popup();
			}
		}
	}
	
	private void Popup()
	{
		string achievementID = achievementQueue.Dequeue();
		string[] achievement = ConversationData.GetRowFromID(achievementID, ConversationData.achievements);
		
		if (achievement != null)
		{
			// The object is activated before StartCoroutine below, because Unity does not run
			// coroutines on an inactive object. Both tween objects start hidden.
			NGUITools.SetActiveSelf(this.gameObject, true);
			
			NGUITools.SetActiveSelf(this.coinTweenAlpha.gameObject, false);
			NGUITools.SetActiveSelf(this.pointsTweenAlpha.gameObject, false);
			
			this.achievementLabel.text = achievement[2];
			this.descriptionLabel.text = achievement[3];
			
			this.pointsLabel.text = achievement[4] + " points";
			this.coinsLabel.text = "+" + achievement[5] + " coins";
			
			// Column 4 holds points and column 5 holds coins. Parse throws here on a non-numeric
			// value, and uint.Parse also throws on a negative one.
			this.points = int.Parse(achievement[4]);
			this.coins = uint.Parse(achievement[5]);
		
			string trophyLevel = achievement[1];
			if (trophyLevel == "Bronze")
			{
				this.trophySprite.spriteName = "trophy_bronze";
			}
			else if (trophyLevel == "Silver")
			{
				this.trophySprite.spriteName = "trophy_silver";
			}
			else if (trophyLevel == "Gold")
			{
				this.trophySprite.spriteName = "trophy_gold";
			}
			else if (trophyLevel == "Platinum")
			{
				this.trophySprite.spriteName = "trophy_platinum";
			}
			
			this.animation.Play("achievementSlideIn");
			StartCoroutine(DoAnimation());
		}
	}
	
	private IEnumerator DoAnimation()
	{
		// With both tween durations at 0.5 s, one achievement takes about 6.15 s. That is 0.5
		// wait, 1.5 points shown, 1.0 fade, 0.5 coins in, 1.0 hold, 1.0 fade and 0.65 slide out.
		yield return new WaitForSeconds(0.5f);
		
		NGUITools.SetActiveSelf(this.pointsTweenAlpha.gameObject, true);
		
		this.pointsTweenAlpha.PlayForward();
		this.pointsTweenAlpha.ResetToBeginning();
		this.pointsTweenAlpha.PlayForward();
		yield return new WaitForSeconds(this.pointsTweenAlpha.duration + 1.0f);
		this.pointsTweenAlpha.PlayReverse();
		yield return new WaitForSeconds(this.pointsTweenAlpha.duration + 0.5f);
		
		NGUITools.SetActiveSelf(this.pointsTweenAlpha.gameObject, false);
		
		NGUITools.SetActiveSelf(this.coinTweenAlpha.gameObject, true);
		
		
		this.coinTweenAlpha.PlayForward();
		this.coinTweenAlpha.ResetToBeginning();
		this.coinTweenAlpha.PlayForward();
		yield return new WaitForSeconds(this.coinTweenAlpha.duration);
		
		// Coins are credited only after the coin tween has faded in. Deactivating the object
		// before this point stops the coroutine, and the credit never happens.
		Top.AddCoinsToPlayer(this.coins);
		
		yield return new WaitForSeconds(1.0f);
		this.coinTweenAlpha.PlayReverse();
		yield return new WaitForSeconds(this.coinTweenAlpha.duration + 0.5f);
		
		NGUITools.SetActiveSelf(this.coinTweenAlpha.gameObject, false);
		
		this.animation.Play("achievementSlideOut");
		yield return new WaitForSeconds(0.65f);
		
		if (this.achievementQueue.Count > 0)
		{
			Popup();
		}
		else
		{
			NGUITools.SetActiveSelf(this.gameObject, false);
		}
	}
}
