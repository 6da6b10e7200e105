/*
 * Tells PersonalityProgressionSubscreen which numbered choice was clicked.
 */
using UnityEngine;

public class ProgressionPersonalityButton : MonoBehaviour
{

    public PersonalityProgressionSubscreen personalityScreen;
    public GameObject tickObject;

    public int buttonNumber;

    private void Start()
    {
        // The tick starts hidden; this script never shows it.
        NGUITools.SetActive(tickObject, false);
    }

    /// <summary>
    /// Invoked by NGUI's OnClick message when the button's collider is clicked.
    /// </summary>
    private void OnClick()
    {
        personalityScreen.ButtonSelected(buttonNumber);
    }
}
