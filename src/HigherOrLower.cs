using UnityEngine;
using System.Collections;

/// <summary>
/// The higher or lower card game inside the fart mini-game. One card lies face up and one face
/// down; the player guesses whether the face-down card is higher or lower, the card is turned
/// over and StifleAFart.Chosen gets the result. Aces are low (1) and kings high (13). A card with
/// the same number as the card to beat is never dealt, so every guess is either right or wrong.
/// </summary>
public class HigherOrLower : MonoBehaviour {

	public StifleAFart stifleAFart;

	public PlayingCard currentCard;
	public PlayingCard nextCard;

	public UIButton higherButton;
	public UIButton lowerButton;

	/// <summary>
	/// Small kitties that react to the turned card; StifleAFart hides them before moving on.
	/// </summary>
	public GameObject happyKitty;
	public GameObject sadKitty;

	// The client's stomach noises, played by StifleAFart.
	public AudioClip failedAudio;
	public AudioClip bellyRumblingAudio;
	public AudioClip somethingHappeningAudio;
	public AudioClip andClenchAudio;
	public AudioClip[] generalRumbleAudio;

	/// <summary>
	/// Seconds the turned card shows before the kitties react and the result is reported.
	/// </summary>
	public float revealTime = 0.5f;

	/// <summary>
	/// Cards 0..51: suit is card / 13 (the CardSuits order) and number card % 13 + 1.
	/// </summary>
	private int[] deck = new int[52];
	private int deckPosition;

	private CardSuits currentSuit;
	private int currentNumber;
	private CardSuits nextSuit;
	private int nextNumber;

	private bool guessedHigher;
	private bool waitingForGuess;

	public void Populate() {
		NGUITools.SetActive( this.gameObject, true );
		HideKittys();

		ShuffleDeck();
		DealCard( 0, out currentSuit, out currentNumber );
		currentCard.FillCard( currentSuit, currentNumber );
		DealCard( currentNumber, out nextSuit, out nextNumber );
		nextCard.BackOfCard();

		ShowButtons( true );
		stifleAFart.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}

	public void Higher() {
		Guess( true );
	}

	public void Lower() {
		Guess( false );
	}

	void Guess( bool higher ) {
		// Only one guess per face-down card.
		if ( !waitingForGuess ) {
			return;
		}
		guessedHigher = higher;
		ShowButtons( false );
		stifleAFart.restaurantFlow.PlayGenericSelectSoundEffect();
		// Turns the card over; the reveal runs on the card, so it stops if the card is hidden.
		nextCard.FillCard2();
	}

	/// <summary>
	/// Shows the face-down card, then lets the kitties react and reports whether the guess was
	/// right.
	/// </summary>
	public IEnumerator FillCard2() {
		nextCard.FillCard( nextSuit, nextNumber );

		bool correct;
		if ( guessedHigher ) {
			correct = nextNumber > currentNumber;
		} else {
			correct = nextNumber < currentNumber;
		}

		yield return new WaitForSeconds( revealTime );

		if ( correct ) {
			NGUITools.SetActive( happyKitty, true );
			stifleAFart.restaurantFlow.PlayPositiveResultSoundEffect();
		} else {
			NGUITools.SetActive( sadKitty, true );
			stifleAFart.restaurantFlow.PlayNegativeResultSoundEffect();
		}

		stifleAFart.Chosen( correct );
	}

	/// <summary>
	/// Deals the next round. With keepTurnedCard the card just turned becomes the card to beat, as
	/// in the usual game; otherwise a fresh card is dealt to beat.
	/// </summary>
	public IEnumerator Next( bool keepTurnedCard ) {
		HideKittys();

		if ( keepTurnedCard ) {
			currentSuit = nextSuit;
			currentNumber = nextNumber;
		} else {
			DealCard( 0, out currentSuit, out currentNumber );
		}
		currentCard.FillCard( currentSuit, currentNumber );

		DealCard( currentNumber, out nextSuit, out nextNumber );
		nextCard.BackOfCard();

		// A short pause so the moved card is seen before the buttons come back.
		yield return new WaitForSeconds( revealTime );

		ShowButtons( true );
	}

	public void HideKittys() {
		NGUITools.SetActive( happyKitty, false );
		NGUITools.SetActive( sadKitty, false );
	}

	void ShowButtons( bool show ) {
		waitingForGuess = show;
		NGUITools.SetActive( higherButton.gameObject, show );
		NGUITools.SetActive( lowerButton.gameObject, show );
	}

	void ShuffleDeck() {
		for ( int i = 0; i < deck.Length; i++ ) {
			deck[i] = i;
		}
		ToolBox.ShuffleThisArray( ref deck );
		deckPosition = 0;
	}

	/// <summary>
	/// Takes cards off the deck until one's number differs from numberToAvoid (0 avoids none),
	/// reshuffling when the deck runs out.
	/// </summary>
	void DealCard( int numberToAvoid, out CardSuits suit, out int number ) {
		do {
			if ( deckPosition >= deck.Length ) {
				ShuffleDeck();
			}
			int card = deck[deckPosition];
			deckPosition++;
			suit = (CardSuits)( card / 13 );
			number = card % 13 + 1;
		} while ( number == numberToAvoid );
	}
}
