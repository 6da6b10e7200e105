/*
 * Two-line kitty message whose bubble widens to fit its text. SetTextAndExpression fills the
 * labels and face, then hides the face while UpdateBubble waits two frame ends, resizes the
 * bubble, places the face and raises CanAnimate.
 */
using UnityEngine;
using System.Collections.Generic;

public class KittyMessageMultiline : MonoBehaviour
{
    public delegate void EventHandler();
    /// <summary>
    /// Raised once UpdateBubble has finished the layout; a listener may unsubscribe itself while
    /// handling it.
    /// </summary>
    public EventHandler CanAnimate;

    public GameObject kittyFaceObject;
    public GameObject textParent;
    public SmallKitty smallKitty;
    public UILabel labelSmall;
    public UILabel labelBig;
    public UISprite bubbleSprite;

    public void SetTextAndExpression(string line1, string line2, string expression)
    {
        labelSmall.text = line1;
        labelBig.text = line2;
        smallKitty.ChangeFace(expression);

        NGUITools.SetActive(kittyFaceObject, false);
        StartCoroutine(UpdateBubble());
    }

    System.Collections.IEnumerator UpdateBubble()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        NGUITools.SetActive(kittyFaceObject, true);

        // The bubble width is the text width plus 50, so 300 becomes 350. The face is then placed
        // left of centre by a third of the whole widget's resized width.
        Bounds textBounds = NGUIMath.CalculateRelativeWidgetBounds(textParent.transform);
        bubbleSprite.width = (int)textBounds.size.x + 50;

        Bounds outerBounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        float newX = -outerBounds.size.x / 3f;

        kittyFaceObject.transform.localPosition = new Vector3(newX, 
                                                              kittyFaceObject.transform.localPosition.y,
                                                              0f);

        if (CanAnimate != null)
        {
            CanAnimate();
        }
    }
}
