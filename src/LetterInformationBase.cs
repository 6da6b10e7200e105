/*
 * Base for all letters: it holds the shared fields and a Save/Load pair that writes them to a
 * dictionary. The subclass fields are handled by SaveImpl and LoadImpl. Save nests the subclass
 * dictionary under "childData", and Load reads the same keys and passes that nested dictionary to
 * LoadImpl, so both sides must use the same key names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class LetterInformationBase : ScriptableObject
{
    public enum TypeOfLetter
    {
        None,
        ValteLinLetter,
        FacebookLetter,
        AvatarLetter,
        CoupleLetter
    }

    public DateTime letterSendDateTime;
    public string letterText = string.Empty;
    public bool letterRead = false;
    /// <summary>
    /// Save does not write this field; each subclass constructor sets it.
    /// </summary>
    public TypeOfLetter typeOfLetter;
    public int letterGiftID = -1;

    #region Save-Load-Methods

    private static readonly int saveVersionNumber = 1;

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("version_number", saveVersionNumber);
        // The date is stored as text and read back with DateTime.Parse in Load.
        dict.Add("letterSendDateTime", letterSendDateTime.ToString());
        dict.Add("letterRead", letterRead);
        dict.Add("letterGiftID", letterGiftID);
        dict.Add("letterText", letterText);
        dict.Add("childData", SaveImpl());
        return dict;
    }

    protected abstract Dictionary<string, object> SaveImpl();

    public void Load(Dictionary<string, object> dict)
    {
        int version_number = Convert.ToInt32(dict["version_number"]);
        letterSendDateTime = DateTime.Parse((string)dict["letterSendDateTime"]);
        // The direct casts need the stored value to be a bool or a string, while Convert.ToInt32
        // accepts any convertible numeric type.
        letterRead = (bool)dict["letterRead"];
        letterGiftID = Convert.ToInt32(dict["letterGiftID"]);
        letterText = (string)dict["letterText"];
        // The "as" cast gives null when childData is not a string-keyed dictionary, and that null
        // is passed to LoadImpl.
        var child_dict = dict["childData"] as Dictionary<string, object>;
        LoadImpl(child_dict);
    }

    protected abstract void LoadImpl(Dictionary<string, object> loadDict);

    #endregion
}
