/// <summary>
/// Suit of a PlayingCard.
/// </summary>
public enum CardSuits
{
	Hearts,
	Diamonds,
	Clubs,
	Spades
}
