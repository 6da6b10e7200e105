/*
 * Fades the restaurant scene to black with a line of text and uses the dark moment to reset the
 * scene. Fade plays the black and text tweens forward, and each HalfWay call alternates between
 * two roles, tracked by fadeUp. The first call schedules the reverse fade and, if target is the
 * RestaurantFlow object, hides and resets the characters and prepares the current stage. The
 * second call hides the fader and sends FinishedFade to target.
 */
using System.Collections;

public class FadeAnim : UnityEngine.MonoBehaviour
{
    public RestaurantFlow restaurantFlow;
    public TweenAlpha blackTween;
    public TweenAlpha textTween;
    public UILabel fadeText;
    public Plates plates;
    public GiftEvent giftEvent;

    public UnityEngine.GameObject target;

    private bool fadeUp = true;

    public void Fade(string text)
    {
        NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
        this.fadeText.text = text;
        this.fadeUp = true;
        NGUITools.SetActive(this.gameObject, true);
        this.blackTween.PlayForward();
        this.textTween.PlayForward();
    }

    public void HalfWay()
    {
        if (this.fadeUp)
        {
            this.fadeUp = false;
            this.StartCoroutine(this.FadeUp());

            // Scene resets apply only when the fade was requested for RestaurantFlow.
            if (target == this.restaurantFlow.gameObject)
            {
                this.restaurantFlow.HideAll();
                this.restaurantFlow.waiter.Hide();
                this.restaurantFlow.clientBody.charAnim.characterAnimation.Default();
                this.restaurantFlow.candidateBody.charAnim.characterAnimation.Default();
                NGUITools.SetActive(this.restaurantFlow.exBody.gameObject, false);

                switch (this.restaurantFlow.stageNumber)
                {
                    //	final date rating
                    case 8:
                        this.plates.Show();
                        NGUITools.SetActive(this.giftEvent.gameObject, false);
                        break;

                    //	mini game
                    case 11:
                        this.plates.HideFood();
                        var miniGameIndex = Progression.GetMiniGame(true);
                        if (miniGameIndex == 8 || DebugPauseScreen.midDateEvent == 8)
                        {
                            Top.PortraitMaker.RemoveAtlasTexture();
                        }
                        break;

                    default:
                        break;
                }
            }
        }
        else
        {
            this.fadeUp = true;
            NGUITools.SetActive(this.gameObject, false);
            // target is cleared before the message is sent, so a new target set while FinishedFade
            // runs is not wiped out.
            var temp = this.target;
            this.target = null;
            temp.SendMessage("FinishedFade");
        }
    }

    private IEnumerator FadeUp()
    {
        // The screen stays black for one second before fading back.
        yield return new UnityEngine.WaitForSeconds(1.0f);
        this.blackTween.PlayReverse();
        this.textTween.PlayReverse();
    }
}
