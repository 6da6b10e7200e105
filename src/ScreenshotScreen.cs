/*
 * Shows a preview of a screenshot taken from the pause menu and offers saving and posting it.
 * Populate hides the buttons, has the kitty speak, plays a sound and starts TakeScreenshot.
 * TakeScreenshot captures the frame with the top camera off, sizes the preview and its frame, and
 * then shows the buttons. The Twitter button posts the preview as a PNG, and the failure event
 * shows the button again. OnDisable unsubscribes and destroys the captured texture.
 */
using UnityEngine;

public class ScreenshotScreen : MonoBehaviour
{

    const int maxHeight = 400;

    public PauseMenu pauseMenu;
    public SmallKitty kitty;
    public UITexture previewTexture;
    public UISprite pictureFrameSprite;
    public UIButton saveButton;
    public UIButton twitterButton;
    public UIButton facebookButton;

    public void Populate()
    {
        NGUITools.SetActive(saveButton.gameObject, false);
        NGUITools.SetActive(twitterButton.gameObject, false);
        NGUITools.SetActive(facebookButton.gameObject, false);

        kitty.NextLine("Isn't that a Pretty Picture!", "positive");

        pauseMenu.flowTop.sfxAudioSource.PlayOneShot(pauseMenu.screenshotAudio);
        StartCoroutine(TakeScreenshot());
    }

    public void TwitterButton()
    {
        // Posts whatever texture the preview currently shows. The button is hidden so the post
        // can't be sent twice, and only OnTwitterImageFailed shows it again.
        Texture2D tex = previewTexture.mainTexture as Texture2D;
        byte[] texBytes = tex.EncodeToPNG();
        TwitterSNS.Instance().PostImage(texBytes);

        NGUITools.SetActive(twitterButton.gameObject, false);
    }

    public void FacebookButton()
    {
        print("Post!");
    }

    public void SaveButton()
    {
        print("Saved!");
    }

    public void BackToPauseMenu()
    {
        pauseMenu.MainScreen();
        pauseMenu.flowTop.sfxAudioSource.PlayOneShot(pauseMenu.backAudio);
    }

    System.Collections.IEnumerator TakeScreenshot()
    {
        // Cant see UI
        Camera topCam = pauseMenu.flowTop.GetComponentInChildren<Camera>();
        topCam.enabled = false;

        // Waiting for the end of the frame lets it finish rendering without the top camera before
        // ReadPixels copies the screen.
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D(Screen.width, Screen.height);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        previewTexture.mainTexture = tex;

        // Height is capped at 400 and width is scaled by the same ratio. For a 1920x1080 screen
        // the ratio is 400/1080, about 0.37, giving a 711x400 preview and a 781x474 frame.
        if (tex.height > maxHeight)
        {
            float ratio = 400f / (float)Screen.height;
            int width = (int)((float)tex.width * ratio);

            previewTexture.width = width;
            previewTexture.height = maxHeight;
        }

        pictureFrameSprite.width = previewTexture.width + 70;
        pictureFrameSprite.height = previewTexture.height + 74;

        // Re-enable top cam after screenshot
        topCam.enabled = true;

        // Show Save button
        NGUITools.SetActive(saveButton.gameObject, true);

        // If Internet, Show Twitter button
        if(Top.hasInternet)
            NGUITools.SetActive(twitterButton.gameObject, true);
    }

    void OnEnable()
    {
        // These event handlers are added on every enable and removed again on disable.
        TwitterSNSAgent.OnFailedToPostImage += OnTwitterImageFailed;
        TwitterSNSAgent.OnImagePosted += OnTwitterImagePosted;
    }

    void OnDisable()
    {
        TwitterSNSAgent.OnFailedToPostImage -= OnTwitterImageFailed;
        TwitterSNSAgent.OnImagePosted -= OnTwitterImagePosted;
        // Each capture creates a new Texture2D, so it is destroyed here when the screen closes.
        Destroy(previewTexture.mainTexture);
        previewTexture.mainTexture = null;
    }

    void OnTwitterImageFailed(string err)
    {
        NGUITools.SetActive(twitterButton.gameObject, true);
    }

    void OnTwitterImagePosted()
    {
    }
}
