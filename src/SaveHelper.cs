/*
 * Reads and writes a single-line save file named after the given name plus ".txt" under
 * Application.persistentDataPath, encrypting on save and decrypting on load through Cryptography.
 * Loading a missing file returns an empty string.
 */
using UnityEngine;
using System.IO;

public static class SaveHelper
{
    public static string LoadJSONFile( string saveFileName )
    {
        string filePath = Application.persistentDataPath + "/" + saveFileName + ".txt";
        StreamReader reader = null;
        string json = string.Empty;
        if ( File.Exists (filePath)) 
        {
            reader = new StreamReader( filePath );
            // Only the first line is read, matching the single WriteLine in SaveJSONFile.
            json = reader.ReadLine();
            try
            {
                // If decryption throws, the first line is returned as read, so a plain-text save
                // still loads.
                json = Cryptography.Decrypt( json );      //<--- Here's the decrypt function
            }
            catch
            {
                Debug.LogWarning("Save File Not Encrypted");
            }
            reader.Close();
        }
        return json;
    }

    public static void SaveJSONFile(string saveFileName, string json)
    {
        string filePath = Application.persistentDataPath + "/" + saveFileName + ".txt";
        StreamWriter writer = null;

        writer = File.CreateText( filePath );
        if(writer == null)
        {
            Debug.LogWarning( "SaveHelper::SaveJSONFile() opening file for writing failed: " + filePath );
        }
        string saveFile = Cryptography.Encrypt( json );   //<--- Here's the encrypt function
        writer.WriteLine( saveFile );
        writer.Close();
    }
}
