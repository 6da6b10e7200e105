/*
 * Adds a test Facebook letter with the default text to the shared Facebook letter list, unless a
 * letter with identical text is already there, so repeated calls add at most one.
 */
using System;
using UnityEngine;

public class FacebookInformationRetriever : MonoBehaviour
{
    public void MakeDebugLetter()
    {
        FacebookInformation newFBLetter = ScriptableObject.CreateInstance<FacebookInformation>();
        bool newLetter = true;
        string newLetterText = newFBLetter.letterText;

        foreach (FacebookInformation info in Top.lettersFacebook)
        {
            if (info.letterText.Equals(newLetterText))
            {
                newLetter = false;
            }
        }

        if (newLetter)
        {
            Top.lettersFacebook.Add(newFBLetter);
            Debug.Log("New FB Letter: " + newFBLetter.letterText);
        }
    }
}
