/*
 * Sets a wheel slice's sprites for a bad, good or coin outcome. Only coin slices show the label,
 * written as "+" and the amount, so 5 gives "+5".
 */
using UnityEngine;

public class WheelOfFortuneSegment : MonoBehaviour {
	public UISprite segmentSprite;
	public UISprite iconSprite;
	public UILabel coinLabel;
	
	public void SetupAsGood() {
		segmentSprite.spriteName = "section_green";
		iconSprite.spriteName = "good_icon";
		NGUITools.SetActive(coinLabel.gameObject, false);
	}
	
	public void SetupAsBad() {
		segmentSprite.spriteName = "section_red";
		iconSprite.spriteName = "bad_icon";
		NGUITools.SetActive(coinLabel.gameObject, false);
	}
	
	public void SetupAsCoins(int amount, bool jackpot) {
		segmentSprite.spriteName = "section_green";
		iconSprite.spriteName = "coin";
		NGUITools.SetActive(coinLabel.gameObject, true);
		coinLabel.text = "+" + amount;
	}
}
