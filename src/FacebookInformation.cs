/*
 * Defines the Facebook letter, whose only extra state is a coin bonus, saved and restored through
 * the base class's child-data dictionary. The constructor sets the defaults, and callers create
 * instances with ScriptableObject.CreateInstance and then overwrite the text, date and bonus.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookInformation : LetterInformationBase
{
    public int bonusCoins = 0;

    private FacebookInformation()
    {
        typeOfLetter = LetterInformationBase.TypeOfLetter.FacebookLetter;
        letterSendDateTime = DateTime.UtcNow;
        letterText = "Facebook Letter!";
        letterRead = false;
    }

    #region Save-Load-Methods

    private static readonly int saveVersionNumber = 1;

    /// <summary>
    /// The keys written here must match the keys read in LoadImpl, because the base Save nests this
    /// dictionary under "childData".
    /// </summary>
    protected override Dictionary<string, object> SaveImpl()
    {
        var dict = new Dictionary<string, object>();
        dict.Add("version_number", saveVersionNumber);
        dict.Add("bonusCoins", bonusCoins);
        return dict;
    }

    protected override void LoadImpl(Dictionary<string, object> loadDict)
    {
        int version_number = Convert.ToInt32(loadDict["version_number"]);
        bonusCoins = Convert.ToInt32(loadDict["bonusCoins"]);
    }

    #endregion
}
