/*
 * Fades a widget out at fadeRate alpha per second once FadeOut is called, then hides the object
 * and raises FadeOutFinished. AnalysisAnimation uses it for the level and reputation messages.
 */
using System;
using UnityEngine;

public class FadeOutWidget : MonoBehaviour
{
    public delegate void EventHandler();
    public FadeOutWidget.EventHandler FadeOutFinished;

    public float fadeRate = 5f; // alpha per second

    private bool fadingOut;    
    private UIWidget widget;

    void Awake()
    {
        // Falls back to a child widget when the object itself has none.
        widget = GetComponent<UIWidget>();
        if (widget == null)
        {
            widget = GetComponentInChildren<UIWidget>();
        }
    }

    void Update()
    {
        if (fadingOut)
        {
            widget.alpha -= (this.fadeRate * Time.deltaTime);
            if (widget.alpha <= 0)
            {
                // Alpha is restored before hiding so the widget is fully visible the next time it
                // is activated; at a fadeRate of 5, a full fade takes 0.2 s.
                widget.alpha = 1f;
                fadingOut = false;
                NGUITools.SetActive(gameObject, false);
                if (FadeOutFinished != null)
                {
                    FadeOutFinished();
                }
            }
        }
    }

    public void FadeOut()
    {
        fadingOut = true;
    }
}
