/*
 * Marks a peg gold. The first collision after Populate turns it back into a plain peg and spawns
 * its bonus coin at the peg's position.
 */
using UnityEngine;

public class SplitTheBillGoldPeg : MonoBehaviour
{
	public SplitTheBillCoin bonusCoin;
	
	private UISprite sprite;
	
	private bool beenHit;
	
	public void Populate() {
		sprite = GetComponent<UISprite>();
		sprite.spriteName = "peg_gold";
		beenHit = false;
	}
	
	void OnCollisionEnter2D(Collision2D collision) {
		if (!beenHit) {
			beenHit = true;
			sprite.spriteName = "peg";
			bonusCoin.Spawn(transform.position);
		}
	}
}
