/*
 * Draws one playing card for the HigherOrLower game. FillCard maps the suit to sprite names and a
 * colour, and the rank to a corner letter and a centre sprite, then shows the face. BackOfCard
 * hides the face parts and shows the back. FillCard2 starts HigherOrLower's FillCard2 coroutine on
 * this card's component.
 */
using UnityEngine;

public class PlayingCard : MonoBehaviour
{

    public HigherOrLower higherOrLower;

    public UISprite background;
    public UILabel[] cardLetter;
    public UISprite[] suitSymbol;
    public UISprite center;
    public UISprite back;

    public int cardNumber;
    public CardSuits cardSuit;

    /// <summary>
    /// Red suits (hearts, diamonds) use redColour and black suits (clubs, spades) use blackColor
    /// for the corner letters.
    /// </summary>
    public Color redColour = Color.red;
    public Color blackColor = Color.black;

    /// <summary>
    /// These fields keep their values between calls, so an unmatched suit or rank reuses what the
    /// previous FillCard set.
    /// </summary>
    private string letterText = string.Empty;
    private string suitSpriteName = string.Empty;
    private string jackSpriteName = string.Empty;
    private string queenSpriteName = string.Empty;
    private string kingSpriteName = string.Empty;
    private Color suitColor = Color.white;

    public void BackOfCard()
    {
        // Turns on only the back sprite; FillCard reverses each of these switches.
        NGUITools.SetActive(back.gameObject, true);
        NGUITools.SetActive(center.gameObject, false);
        NGUITools.SetActive(background.gameObject, false);
        NGUITools.SetActive(suitSymbol[0].gameObject, false);
        NGUITools.SetActive(suitSymbol[1].gameObject, false);
        NGUITools.SetActive(cardLetter[0].gameObject, false);
        NGUITools.SetActive(cardLetter[1].gameObject, false);
    }

    public void FillCard2()
    {
        // The coroutine runs on this MonoBehaviour, so deactivating the card's GameObject stops
        // it.
        StartCoroutine(higherOrLower.FillCard2());
    }

    public void FillCard(CardSuits suit, int number)
    {
        cardNumber = number;
        cardSuit = suit;

        switch (suit) {
            case CardSuits.Hearts:
                suitSpriteName = "hearts_symbol";
                jackSpriteName = "hearts_jack";
                queenSpriteName = "hearts_queen";
                kingSpriteName = "hearts_king";
                suitColor = redColour;
                break;
            case CardSuits.Diamonds:
                suitSpriteName = "diamonds_symbol";
                jackSpriteName = "diamonds_jack";
                queenSpriteName = "diamonds_queen";
                kingSpriteName = "diamonds_king";
                suitColor = redColour;
                break;
            case CardSuits.Clubs:
                suitSpriteName = "clubs_symbol";
                jackSpriteName = "clubs_jack";
                queenSpriteName = "clubs_queen";
                kingSpriteName = "clubs_king";
                suitColor = blackColor;
                break;
            case CardSuits.Spades:
                suitSpriteName = "spades_symbol";
                jackSpriteName = "spades_jack";
                queenSpriteName = "spades_queen";
                kingSpriteName = "spades_king";
                suitColor = blackColor;
                break;
        }

        // Ranks 1 and 11 to 13 show A, J, Q or K; the face cards use the suit's own jack, queen or
        // king art in the centre. Ranks 2 to 10 show the number and the suit symbol, e.g. 7 of
        // clubs gives "7" over clubs_symbol.
        switch (number) {
            case 1:
                letterText = "A";
                center.spriteName = suitSpriteName;
                break;
            case 11:
                letterText = "J";
                center.spriteName = jackSpriteName;
                break;
            case 12:
                letterText = "Q";
                center.spriteName = queenSpriteName;
                break;
            case 13:
                letterText = "K";
                center.spriteName = kingSpriteName;
                break;
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                letterText = number + "";
                center.spriteName = suitSpriteName;
                break;
            default:
                // An out-of-range rank only logs; the card is still shown with the previous letter
                // and centre sprite.
                Debug.LogError("error with card number: " + number);
                break;
        }

        suitSymbol[0].spriteName = suitSpriteName;
        suitSymbol[1].spriteName = suitSpriteName;
        cardLetter[0].text = letterText;
        cardLetter[1].text = letterText;
        cardLetter[0].color = suitColor;
        cardLetter[1].color = suitColor;

        // Resizes the sprites to their new images' native size, since the different sprite names
        // can have different dimensions.
        suitSymbol[0].MakePixelPerfect();
        suitSymbol[1].MakePixelPerfect();
        center.MakePixelPerfect();

        NGUITools.SetActive(back.gameObject, false);
        NGUITools.SetActive(center.gameObject, true);
        NGUITools.SetActive(background.gameObject, true);
        NGUITools.SetActive(suitSymbol[0].gameObject, true);
        NGUITools.SetActive(suitSymbol[1].gameObject, true);
        NGUITools.SetActive(cardLetter[0].gameObject, true);
        NGUITools.SetActive(cardLetter[1].gameObject, true);
    }
}
