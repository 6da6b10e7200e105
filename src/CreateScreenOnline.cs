/*
 * Copies the opt-in toggle into Player.onlineOptIn on entry, so an untouched default also counts,
 * and again with a sound on each change.
 */
using UnityEngine;

public class CreateScreenOnline : MonoBehaviour
{
    public CreateCharacterFlow flow;
    public UIToggle toggle;

    public void Populate()
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(this.flow.backButton.gameObject, false);
        NGUITools.SetActive(this.flow.nextButton.gameObject, true);
        Player.onlineOptIn = this.toggle.value;
    }

    public void OnToggleChanged()
    {
        Player.onlineOptIn = this.toggle.value;
        this.flow.MakeSelectionSFX();
    }
}
