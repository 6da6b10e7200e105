/*
 * Shows a paid button for the RememberName minigame. Populate reads the price and hides the
 * button, then shows it with a bounce 0.6 seconds later. A click with enough coins charges the
 * player, hides the button and calls RemoveName. Without enough coins it shows a not-enough-coins
 * comment.
 */
using UnityEngine;
using System.Collections;

public class RememberNameUI : MonoBehaviour
{

    public RememberName rememberName;

    public UIButton removeNameButton;
    public UILabel removeNameCostLabel;

    public AudioClip managerEnterAudio;

    /// <summary>
    /// The 5 is overwritten by the price lookup in Populate before the button can be used.
    /// </summary>
    private uint removeNameCost = 5;

    public void Populate()
    {
        NGUITools.SetActive(this.gameObject, true);
        removeNameCost = PriceHelper.GetPriceFromHash("#price_remember_name_remove");
        // HideButton stops all coroutines, so it must run before ShowButtonAfterDelay is started
        // or it would cancel the delayed show.
        HideButton();
        StartCoroutine(ShowButtonAfterDelay());
        SetCost(removeNameCost);
    }

    public void RemoveNameButtonClicked()
    {
        // The cost is cast to int for the coin check but charged and logged as uint.
        if ( Player.HasEnoughCoins( (int)removeNameCost ) ) {
            Top.RemoveCoinsFromPlayer(removeNameCost);
            HideButton();
            rememberName.RemoveName();
            rememberName.restaurantFlow.PlayMoneySoundEffect();

            Top.Stats.Analytics.CheatUsed("Remember Name");
            Top.Stats.UpdateStat("Times Cheated");
            Top.Stats.UpdateStat("Coins spent on Cheating", removeNameCost);
        } else {
            KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
            kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI );
        }
    }

    public void ShowButton()
    {
        NGUITools.SetActive(removeNameButton.gameObject, true);
        removeNameButton.animation.Play("generalBounceIn");
    }

    public void HideButton()
    {
        // Cancels any pending delayed show so a hidden button cannot reappear.
        StopAllCoroutines();
        NGUITools.SetActive(removeNameButton.gameObject, false);
    }

    public void SetCost(uint cost)
    {
        removeNameCostLabel.text = cost.ToString();
    }

    private IEnumerator ShowButtonAfterDelay()
    {
        yield return new WaitForSeconds(0.6f);
        ShowButton();
    }

}
