/*
 * Final identity-card step of character creation. Populate hides the Next button, the character
 * panel and the badge, and copies the created character into Player. It then builds playerName
 * from the custom first and last names joined by a space, saves, fills the badge and starts
 * ScreenAnimation. ScreenAnimation reveals the badge, then the panel, then Next, with timed waits
 * in between.
 */
using UnityEngine;
using System.Collections;

public class CreateScreenIDCard : MonoBehaviour
{
    public CreateCharacterFlow createFlow;
    public NameBadge namebadge;
    public GameObject nameBadgeAnimationObject;
    public UIPanel characterPanel;

    public void Populate()
    {
        NGUITools.SetActive(this.createFlow.nextButton.gameObject, false);
        NGUITools.SetActive(this.characterPanel.gameObject, false);
        NGUITools.SetActive(this.nameBadgeAnimationObject, false);
        Player.character = this.createFlow.playerCharacter;
        Player.playerName = Player.character.customFirstName + " " + Player.character.customLastName;
        Player.SaveGame();
        this.namebadge.Populate();
        base.StartCoroutine(this.ScreenAnimation());
    }

    private IEnumerator ScreenAnimation()
    {
        yield return new WaitForSeconds(0.75f);
        NGUITools.SetActive(this.nameBadgeAnimationObject, true);
        this.nameBadgeAnimationObject.animation.Play("generalBounceIn");
        // Waits for the length of the Animation component's clip property rather than for a clip
        // looked up by name.
        yield return new WaitForSeconds(this.nameBadgeAnimationObject.animation.clip.length);
        NGUITools.SetActive(this.characterPanel.gameObject, true);
        yield return new WaitForSeconds(0.5f);
        NGUITools.SetActive(this.createFlow.nextButton.gameObject, true);
        yield break;
    }
}
