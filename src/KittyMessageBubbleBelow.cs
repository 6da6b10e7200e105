/*
 * Speech bubble shown below a small kitty: it sets the text and face, and recolours the label and
 * its effect colour green or red for positive or negative results.
 */
using UnityEngine;

public class KittyMessageBubbleBelow : MonoBehaviour
{
    public SmallKitty smallKitty;
    public UILabel label;

    public void SetTextAndExpression(string text, string expression)
    {
        label.text = text;
        smallKitty.ChangeFace(expression);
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
}
