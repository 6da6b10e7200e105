/*
 * Tracks a mailbox flag: FlagUp raises it and ToggleFlag flips it, showing the flag sprite only
 * while flagUp is true.
 */
using UnityEngine;

public class MailBox : MonoBehaviour
{
    public UISprite flag;
    public bool flagUp;

    public void FlagUp()
    {
        flagUp = true;
        NGUITools.SetActive(flag.gameObject, true);
    }
    
    public void ToggleFlag()
    {
        print("FlagUp: " + flagUp);
        flagUp = !flagUp;
        NGUITools.SetActive(flag.gameObject, flagUp);
    }
}
