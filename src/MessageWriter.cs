/*
 * Keeps one shared text message in step between an input field and a remote JSON document store. A
 * download fetches the document and stores its text and _rev. An upload posts the field's text
 * with that _rev and keeps the rev that comes back, so each request depends on the last successful
 * one. Button labels are reset when a request starts and show success only when its coroutine
 * completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;
using System.Text;

public class MessageWriter : MonoBehaviour {

    public UIInput inputField;
    public UILabel downloadButtonLabel;
    public UILabel uploadButtonLabel;
    string messageText = string.Empty;
    string _rev = string.Empty;
    // Use this for initialization
    void Start()
    {
        ResetButtons();
        // The field's starting text is kept until a download replaces it.
        messageText = inputField.value;
        DownloadMessage();
    }
    
    public void EnterKey()
    {
        inputField.value += "\n";
        inputField.UpdateLabel();
    }

    public void ResetButtons()
    {
        uploadButtonLabel.text = "Upload";
        downloadButtonLabel.text = "Download";
    }

    public void DownloadMessage()
    {
        StartCoroutine(GetMessage());
        // StartCoroutine runs the coroutine only up to its first yield. The labels therefore reset
        // before the response arrives, and "Downloaded!" is set later.
        ResetButtons();
    }

    IEnumerator GetMessage()
    {
        WWW www = new WWW("http://studio-notes.example/messages/message");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string responseString = www.text;
            // The response must be a JSON object with string entries text and _rev. On an error,
            // the field and _rev keep their old values.
            var dict = Json.Deserialize(responseString) as Dictionary<string, object>;
            messageText = (string)dict["text"];
            _rev = (string)dict["_rev"];
            Debug.Log("Text: " + messageText);
            this.inputField.value = messageText;
            downloadButtonLabel.text = "Downloaded!";
        }
        else
        {
            Debug.LogError(www.error);
        }
    }



    public void UploadMessage()
    {
        StartCoroutine(SendMessage());
        ResetButtons();
    }

    IEnumerator SendMessage()
    {
        var messageDictionary = new Dictionary<string, object>();
        messageDictionary.Add("_id", "message");
        messageDictionary.Add("text", inputField.value);
        // The document store uses _rev to tell which version is being replaced, so this must be
        // the latest downloaded or uploaded value.
        messageDictionary.Add("_rev", _rev);
        var characterJSON = Json.Serialize(messageDictionary);

        // ASCII encoding turns any character outside ASCII into a question mark.
        byte[] encodedJSON = System.Text.Encoding.ASCII.GetBytes(characterJSON);
        Hashtable headers = new Hashtable();
        headers["Content-Type"] = "application/json";
        WWW www = new WWW("http://studio-notes.example/messages", encodedJSON, headers);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Upload Sucessful!");
            uploadButtonLabel.text = "Uploaded!";
            var responseDict = Json.Deserialize(www.text) as Dictionary<string, object>;
            // The reply names the new revision rev, without the underscore.
            _rev = (string)responseDict["rev"];
        }
        else
        {
            Debug.LogError("Error: " + www.error);
        }
    }
}
