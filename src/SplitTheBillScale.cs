/*
 * Reports each collider entering its trigger to the game as a landed coin, and sets its rotation
 * back to identity every LateUpdate.
 */
using UnityEngine;

public class SplitTheBillScale : MonoBehaviour
{
	public SplitTheBillGame game;
	
	void OnTriggerEnter2D(Collider2D collider) {
		game.CoinLandedInScale(this, collider.gameObject);
	}
	
	void LateUpdate() {
		transform.rotation = Quaternion.identity;
	}
	
}
