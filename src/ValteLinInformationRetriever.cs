/*
 * Downloads one JSON message with Unity's WWW and MiniJSON. If its "text" differs from every
 * stored ValteLin letter, it is added as a new unread letter. RetrieveMessage starts a coroutine
 * that repeats download attempts until one succeeds or ten have been made. The component destroys
 * itself when it cannot start, or once a response without a network error has been handled.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class ValteLinInformationRetriever : MonoBehaviour
{
    private bool isDownloaded = false;
    private int downloadAttempts = 0;
    
    public void RetrieveMessage()
    {
        StartCoroutine(TryToDownloadMessage());
    }

    private IEnumerator TryToDownloadMessage()
    {
        // Both the internet flag and Application.genuine are required. Otherwise the component
        // logs a warning and removes itself.
        if (Top.hasInternet && Application.genuine&& downloadAttempts < 10)
        {
            // Each pass is one attempt. A network error leaves isDownloaded false, so the loop
            // retries until downloadAttempts reaches 10.
            while (!isDownloaded && downloadAttempts < 10)
            {
                yield return StartCoroutine(DownloadMessage());
            }
        }
        else
        {
            Debug.LogWarning("Can't download");
            Destroy(this);
        }
    }

    private IEnumerator DownloadMessage()
    {
        // The count goes up before the request, so failed attempts also count toward the limit of
        // ten.
        downloadAttempts++;
        Debug.Log("Trying to get ValteLin Letter");
        WWW www = new WWW("http://letters.example/messages/message");
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError( www.error );

        }
        else
        {
            string jsonText = www.text;
            try
            {
                // If the JSON is not an object or has no "text" key, an exception is thrown here.
                // The empty catch leaves isDownloaded false, and the component is still destroyed
                // below.
                var dict = Json.Deserialize( jsonText ) as Dictionary<string,object>;

                bool newLetter = true;
                string newLetterText = (string)dict["text"];

                // A letter counts as a duplicate only when its text matches exactly.
                foreach (ValteLinInformation info in Top.lettersValteLin)
                {
                    if (info.letterText.Equals(newLetterText))
                    {
                        newLetter = false;
                    }
                }

                if (newLetter)
                {
                    ValteLinInformation newMNLetter = ScriptableObject.CreateInstance<ValteLinInformation>();
                    newMNLetter.letterText = (string)dict["text"];
                    newMNLetter.letterRead = false;
                    Top.lettersValteLin.Add(newMNLetter);
                    Debug.Log("New Letter: " + newMNLetter.letterText);
                }
                
                isDownloaded = true;
                Debug.Log("Checked ValteLin Letters");
            }
            catch { }

            // This is reached after every response without a network error, whether or not it
            // parsed.
            Destroy(this);
        }
    }
}
