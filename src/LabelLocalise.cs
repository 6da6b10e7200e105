using UnityEngine;

/// <summary>
/// Swaps the UILabel text for the entry under key at Start; a missing label or key leaves the text
/// as set in the editor.
/// </summary>
public class LabelLocalise : MonoBehaviour // This script is a port from old script where it used NGUI ReplacementComponent to change to a UILabel specifically.
{
#region Public Fields
	public string key;
#endregion
#region Unity Methods
    void Start()
    {
        UILabel label = GetComponent<UILabel>();
        if(label != null && ConversationData.englishText.ContainsKey(key))
		{
            label.text = (string)ConversationData.englishText[key];
		}
    }
#endregion
}
