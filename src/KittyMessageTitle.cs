using UnityEngine;
using System.Collections.Generic;

// A message widget that displays a 'title' text bubble beside a small kitty face, attached to a sprite.
// Kitty messages can have their veracity confirmed, making the text appear green or red.
// Reasoning behind why this isn't a V3 -- I couldn't easily get the NGUI components to react to transforms.
public class KittyMessageTitle : MonoBehaviour
{
    public delegate void EventHandler();
    public EventHandler CanAnimate;

    /// <summary>
    /// Unused in the shown code; the face is placed by the measured width instead.
    /// </summary>
    private const int halfKittyWidth = 97;

    public GameObject kittyFaceObject;
    public SmallKitty smallKitty;
    public UILabel label;
    public UISprite bubbleSprite;

    public void SetTextAndExpression(string text, string expression)
    {
        label.text = text;
        smallKitty.ChangeFace(expression);

        NGUITools.SetActive(kittyFaceObject, false);
        StartCoroutine(UpdatePosition());
    }

    public void SetToPositiveColour()
    {
        label.color = new Color(0f, 1f, 0f);
        label.effectColor = new Color(0f, 0.35f, 0.07f);
    }

    public void SetToNegativeColour()
    {
        label.color = new Color(1f, 0.13f, 0.13f);
        label.effectColor = new Color(0.38f, 0f, 0f);
    }

    System.Collections.IEnumerator UpdatePosition()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        NGUITools.SetActive(kittyFaceObject, true);

        Bounds outerBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        float newX = -outerBounds.size.x / 3f;

        kittyFaceObject.transform.localPosition = new Vector3(newX,
                                                              kittyFaceObject.transform.localPosition.y,
                                                              0f);

        // Refreshes the bubble's anchors after moving the face, so listeners see its final size.
        bubbleSprite.Update();
        bubbleSprite.UpdateAnchors();

        if (CanAnimate != null)
        {
            CanAnimate();
        }
    }
}
