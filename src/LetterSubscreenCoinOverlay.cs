/*
 * Shows a Facebook letter's coin reward: Populate displays the amount and plays the coin clip and
 * a delayed sound on LetterSubscreen's AudioSource. The coins are added to the player only in
 * CoinReachedTally, and AnimationEnded hands control back by showing the close button.
 */
using UnityEngine;

public class LetterSubscreenCoinOverlay : MonoBehaviour
{
	public GameObject coinParentObject;
	public UILabel coinLabel;

	private LetterSubscreen letterSubscreen;

	private int coins = 0;

	private void Start()
	{
		// Expects LetterSubscreen on the same GameObject.
		letterSubscreen = GetComponent<LetterSubscreen>();
	}

	public void Populate(int coinAmount)
	{
		NGUITools.SetActive(coinParentObject, true);

		coins = coinAmount;
		coinLabel.text = coins.ToString ();

		animation.Play ("letterAnimateCoins");

		letterSubscreen.audio.loop = false;
		letterSubscreen.audio.clip = letterSubscreen.resultItem2AudioClip;
		letterSubscreen.audio.PlayDelayed(0.5f);
	}

	public void CoinReachedTally()
	{
		NGUITools.SetActiveSelf(coinParentObject, false);

		// Credits the amount stored by Populate, not any amount held by LetterSubscreen.
		Top.AddCoinsToPlayer((uint)coins);

		letterSubscreen.mailSubscreen.mainMenuScreen.audio.PlayOneShot(letterSubscreen.mailSubscreen.mainMenuScreen.moneyAudio);
	}

	public void AnimationEnded()
	{
		letterSubscreen.ShowCloseButton ();
	}
}
