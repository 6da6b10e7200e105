/*
 * Letter type for messages downloaded by ValteLinInformationRetriever. It has no extra saved
 * state: its child dictionary holds only a version number, and loading reads nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ValteLinInformation : LetterInformationBase
{
    private ValteLinInformation()
    {
        typeOfLetter = LetterInformationBase.TypeOfLetter.ValteLinLetter;
        letterSendDateTime = DateTime.UtcNow;
        letterText = "Empty!";
        letterRead = false;
    }
    
    /// <summary>
    /// Returns true once letterText is non-empty. The constructor sets placeholder text, so a new
    /// instance already returns true.
    /// </summary>
    public bool IsDownloaded()
    {
        return !string.IsNullOrEmpty(letterText);
    }

    #region Save-Load-Methods
    
    private static readonly int saveVersionNumber = 1;
    
    protected override Dictionary<string, object> SaveImpl()
    {
        var dict = new Dictionary<string, object>();
        dict.Add("version_number", saveVersionNumber);
        return dict;
    }
    
    protected override void LoadImpl(Dictionary<string, object> loadDict)
    {
        
    }
    
    #endregion
}
