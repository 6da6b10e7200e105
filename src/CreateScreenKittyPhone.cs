/*
 * Shows Next on entry; PopulateCoins gives the player 100 coins and shows 100 on the button.
 */
using UnityEngine;

public class CreateScreenKittyPhone : MonoBehaviour
{
    public CreateCharacterFlow createFlow;
    public KittyButton flowKittyButton;

    public void Populate()
    {
        NGUITools.SetActive(this.createFlow.nextButton.gameObject, true);
    }

    public void PopulateCoins()
    {
        Top.AddCoinsToPlayer(100u);
        this.flowKittyButton.UpdateCoinTotal(100);
    }
}
