/*
 * A single chocolate in the box: its clicks go to ChocolateBoxGame.ChocolateSelected, and the game
 * calls Reset from Populate, MoveToRevealPosition when the piece is picked and TakeBite once its
 * flavour is set.
 */
using UnityEngine;

public class ChocolateBoxChocolate : MonoBehaviour
{
	public ChocolateBoxGame game;

	public bool isBad;

	public int flavourNumber;

	private Transform startParentTransform;

	private Vector3 startPosition;

	private bool initialised;

	private Vector3 revealPosition = new Vector3(230f, -186f, 0f);

	private void Start()
	{
		// Captures the home parent and position once; Reset calls Start first, so the capture
		// happens even if Reset runs before Unity's own Start.
		if (!this.initialised)
		{
			this.startParentTransform = base.transform.parent;
			this.startPosition = base.transform.localPosition;
			this.initialised = true;
		}
	}

	private void OnClick()
	{
		this.game.ChocolateSelected(this);
	}

	public void Reset()
	{
		this.Start();
		base.transform.parent = this.startParentTransform;
		base.transform.localPosition = this.startPosition;
		base.transform.localScale = Vector3.one;
		NGUITools.SetActive(base.gameObject, true);
		this.isBad = false;
		base.collider.enabled = true;
		base.GetComponentInChildren<UISprite>().spriteName = "chocolate";
	}

	public void MoveToRevealPosition()
	{
		base.GetComponentInChildren<UISprite>().depth += 5;
		// Reparenting to the game lets the piece tween outside the box, and turning off the
		// collider stops it being clicked again.
		base.transform.parent = this.game.transform;
		TweenPosition tweenPosition = TweenPosition.Begin(base.gameObject, 0.7f, this.revealPosition);
		tweenPosition.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		base.collider.enabled = false;
	}

	public void TakeBite()
	{
		// flavourNumber is a row index into chocolate_names, set by the game as the flavour plus
		// 1.
		base.GetComponentInChildren<UISprite>().spriteName = ConversationData.chocolate_names[this.flavourNumber][2];
		base.animation.Play();
	}
}
