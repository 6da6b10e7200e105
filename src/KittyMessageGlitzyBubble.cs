/*
 * Overlays a flashing neon frame with a ring of chasing lamps on an existing kitty speech bubble.
 * Each Attach overload reparents this object under the target's bubble and hides the frame, then
 * AttachImpl sizes and places it. For small-kitty and bubble-below targets this happens after
 * three end-of-frame waits; for title and multiline widgets it happens when they raise CanAnimate
 * after their own layout. AttachImpl copies the target's tail and hides the original, which is
 * restored on the next Setup and on OnDisable. Update then alternates the neon sprites and steps
 * the lamp pattern on separate timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KittyMessageGlitzyBubble : MonoBehaviour
{
    public UISprite backingSprite;
    public UISprite outerNeonSprite;
    public UISprite innerNeonSprite;
    public UISprite tailSprite;
    public GameObject uiParent;
    public GameObject lightsParent;

    /// <summary>
    /// Seconds between neon swaps and between lamp pattern steps respectively.
    /// </summary>
    public float neonInterval = 0.5f;
    public float lightInterval = 0.25f;

    private float neonTimer;
    private float lightTimer;
    private bool borderNeon;

    /// <summary>
    /// Parent of the target bubble's own tail, hidden while this frame shows its copy.
    /// </summary>
    private GameObject lastTailObject;

    private KittyMessageTitle titleMessage;
    private KittyMessageMultiline multilineMessage;

    /// <summary>
    /// Filled on the first SetupLights call; the lamps in use always form a contiguous run starting
    /// at index 0.
    /// </summary>
    private UISprite[] lightSprites;
    SpeechBubble otherBubble;

    /// <summary>
    /// Start of the lit pattern; each SetLightsState call moves it down by one.
    /// </summary>
    int activeLightIndex;

    public void Attach(SmallKitty smallKitty)
    {
        Transform parentTransform = smallKitty.bubble.bubbleSprite.transform.parent;
        otherBubble = smallKitty.bubble;
        Setup(parentTransform, true);
    }

    public void Attach(KittyMessageTitle titleKitty)
    {
        Transform parentTransform = titleKitty.label.transform.parent;
        otherBubble = titleKitty.smallKitty.bubble;
        Setup(parentTransform, false);

        titleKitty.CanAnimate += OnTitleKittyCanAnimate;
        titleMessage = titleKitty;
    }

    public void Attach(KittyMessageMultiline multilineKitty)
    {
        Transform parentTransform = multilineKitty.bubbleSprite.transform.parent;
        otherBubble = multilineKitty.smallKitty.bubble;
        Setup(parentTransform, false);

        // Removing the handler first keeps a repeated Attach on the same widget from subscribing
        // twice.
        multilineKitty.CanAnimate -= OnMultilineKittyCanAnimate;
        multilineKitty.CanAnimate += OnMultilineKittyCanAnimate;
        multilineMessage = multilineKitty;
    }

    public void Attach(KittyMessageBubbleBelow bubbleBelowKitty)
    {
        Transform parentTransform = bubbleBelowKitty.label.transform.parent;
        otherBubble = bubbleBelowKitty.smallKitty.bubble;
        Setup(parentTransform, true);
    }

    /// <summary>
    /// Restores any tail hidden by an earlier attachment, then keeps the frame hidden until
    /// AttachImpl runs. When startCoroutine is false, the layout waits for the widget's CanAnimate
    /// event instead.
    /// </summary>
    void Setup(Transform parentTransform, bool startCoroutine)
    {
        EnableLastSpeechBubbleTail();

        transform.parent = parentTransform;
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(uiParent, false);

        if (startCoroutine)
        {
            StartCoroutine(AttachCoroutine(parentTransform));
        }
    }

    void AttachImpl(Transform parentTransform)
    {
        NGUITools.SetActive(uiParent, true);
        transform.localScale = Vector3.one;
        UISprite speechBubble = null;

        UISprite[] allSprites = parentTransform.GetComponentsInChildren<UISprite>();

        // Uses the first child sprite named speechbubble; if there is none, the frame is shown but
        // not sized or moved.
        for (int i = 0; i < allSprites.Length; i++)
        {
            if (allSprites[i].spriteName == "speechbubble")
            {
                speechBubble = allSprites[i];
                break;
            }
        }

        if (speechBubble != null)
        {
            Vector3 offset = Vector3.zero;

            // Centres the frame on the bubble. With a Bottom pivot the bubble's position is its
            // bottom edge, so the frame moves up half the height; BottomLeft also moves it right
            // half the width. For example, a 200x80 BottomLeft bubble gives an offset of (100,
            // 40).
            if (speechBubble.pivot == UIWidget.Pivot.Bottom)
            {
                offset = new Vector3(0, speechBubble.height / 2, 0);
            }
            else if (speechBubble.pivot == UIWidget.Pivot.BottomLeft)
            {
                offset = new Vector3(speechBubble.width / 2, speechBubble.height / 2, 0);
            }

            transform.localPosition = speechBubble.transform.localPosition + offset;

            // The frame is 42 wider and 26 taller than the bubble, so 200x80 becomes 242x106, and
            // its parts sit at depths 1 to 3 above the bubble.
            backingSprite.width = speechBubble.width + 42;
            backingSprite.height = speechBubble.height + 26;

            outerNeonSprite.width = speechBubble.width + 42;
            outerNeonSprite.height = speechBubble.height + 26;

            innerNeonSprite.width = speechBubble.width + 42;
            innerNeonSprite.height = speechBubble.height + 26;

            backingSprite.depth = speechBubble.depth + 1;
            outerNeonSprite.depth = speechBubble.depth + 2;
            innerNeonSprite.depth = speechBubble.depth + 3;
            // The tail copy is drawn one depth above the lamps, which SetLightsState puts at outer
            // neon depth plus 2.
            if (SetupTailSprite())
                tailSprite.depth = outerNeonSprite.depth + 3;
            else
                NGUITools.SetActive(tailSprite.gameObject, false);

            SetupLights();
        }
    }

    /// <summary>
    /// Matches the frame's tail to the target's tail in pivot, world rotation and world position,
    /// then hides the original tail's parent and remembers it so it can be restored.
    /// </summary>
    private bool SetupTailSprite()
    {
        tailSprite.pivot = otherBubble.tailSprite.pivot;
        tailSprite.transform.rotation = otherBubble.tailSprite.transform.rotation;
        tailSprite.transform.position = otherBubble.tailSprite.transform.position;

        lastTailObject = otherBubble.tailSprite.transform.parent.gameObject;
        NGUITools.SetActive(lastTailObject, false);

        return true;
    }

    private void SetupLights()
    {
        // First call only: collects the lamp sprites, snaps each to pixel-perfect size and scales
        // it to 80%.
        if (lightSprites == null)
        {
            lightSprites = lightsParent.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < lightSprites.Length; i++)
            {
                lightSprites[i].MakePixelPerfect();
                lightSprites[i].transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
        }

        for (int i = 0; i < lightSprites.Length; i++)
        {
            NGUITools.SetActive(lightSprites[i].gameObject, false);
        }

        // Lamps per horizontal edge (h) and per side (v): 13 across, or 5 when the frame is
        // narrower than 250; 1 per side, 3 when taller than 150, and none when shorter than 100.
        int horizLightCount = 13;
        int vertLightCount = 1;

        if (backingSprite.width < 250) horizLightCount = 5;
        if (backingSprite.height > 150) vertLightCount = 3;
        if (backingSprite.height < 100) vertLightCount = 0;

        int halfHoriz = Mathf.FloorToInt(horizLightCount / 2);

        float borderEdgeGap = 17f;

        float yTop = backingSprite.height / 2 - borderEdgeGap;
        float yBottom = -backingSprite.height / 2 + borderEdgeGap;

        // The lamps form one loop in index order: 0 to h-1 run left to right along yBottom, the
        // next v run up the right side, the next h run right to left along yTop, and the last v
        // run down the left side. This needs at least 2h+2v lamp sprites.
        int j = 0;
        int topStart = j;
        int bottomStart = j + horizLightCount + vertLightCount;
        NGUITools.SetActive(lightSprites[j + halfHoriz].gameObject, true);
        NGUITools.SetActive(lightSprites[bottomStart + halfHoriz].gameObject, true);
        lightSprites[j + halfHoriz].transform.localPosition = new Vector3(0f, yBottom, 0f);
        lightSprites[bottomStart + halfHoriz].transform.localPosition = new Vector3(0f, yTop, 0f);

        // Spacing across the edge, inset 17 on each side. For example, width 242 with 5 lamps
        // gives (242-34)/4 = 52, putting lamps at -104, -52, 0, 52 and 104.
        float gap = (backingSprite.width - borderEdgeGap * 2) / (horizLightCount - 1);

        for (int i = 0; i < halfHoriz; i++)
        {
            NGUITools.SetActive(lightSprites[topStart + i].gameObject, true);
            lightSprites[topStart + i].transform.localPosition = new Vector3((halfHoriz - i) * -gap, yBottom, 0f);

            NGUITools.SetActive(lightSprites[bottomStart + horizLightCount - i - 1].gameObject, true);
            lightSprites[bottomStart + horizLightCount - i - 1].transform.localPosition = new Vector3((halfHoriz - i) * -gap, yTop, 0f);
        }

        for (int i = 0; i < halfHoriz; i++)
        {
            NGUITools.SetActive(lightSprites[halfHoriz + i + 1].gameObject, true);
            lightSprites[halfHoriz + i + 1].transform.localPosition = new Vector3((i + 1) * gap, yBottom, 0f);

            NGUITools.SetActive(lightSprites[bottomStart + halfHoriz - i - 1].gameObject, true);
            lightSprites[bottomStart + halfHoriz - i - 1].transform.localPosition = new Vector3((i + 1) * gap, yTop, 0f);
        }

        if (vertLightCount > 0)
        {
            // The side lamps split the inset height into v+1 equal gaps around zero. For example,
            // height 106 gives yTop 36 and yBottom -36, so the single lamp on each side sits at y
            // 0.
            float vertRangeLocal = yTop - yBottom;

            float vertGap = vertRangeLocal / (vertLightCount + 1);
            float vertLeftEdge = -vertRangeLocal / 2f + vertGap;
            float vertRightEdge = vertRangeLocal / 2f - vertGap;

            float xLeft = -backingSprite.width / 2 + borderEdgeGap;
            float xRight = backingSprite.width / 2 - borderEdgeGap;

            for (int i = 0; i < vertLightCount; i++)
            {
                NGUITools.SetActive(lightSprites[topStart + horizLightCount + i].gameObject, true);
                lightSprites[topStart + horizLightCount + i].transform.localPosition = new Vector3(xRight, vertLeftEdge + vertGap * i, 0f);

                NGUITools.SetActive(lightSprites[bottomStart + horizLightCount + i].gameObject, true);
                lightSprites[bottomStart + horizLightCount + i].transform.localPosition = new Vector3(xLeft, vertRightEdge - vertGap * i, 0f);
            }
        }

        // The pattern starts at the middle lamp of the yBottom edge.
        activeLightIndex = topStart + halfHoriz;

        SetLightsState();
    }

    /// <summary>
    /// Turns every lamp in the active run off and counts the run as n. It then moves the start back
    /// by one (wrapping to n at 0) and lights n/3 lamps at every third index, wrapping modulo n.
    /// For example, n = 28 lights 9 lamps; a start of 5 lights 5, 8, ... 26, then 29 wraps to 1.
    /// </summary>
    private void SetLightsState()
    {
        if (lightSprites == null) return;

        int firstInactiveIndex = lightSprites.Length;

        for (int i = 0; i < lightSprites.Length; i++)
        {
            if (lightSprites[i].gameObject.activeSelf)
            {
                lightSprites[i].spriteName = "Speech Bubble/lamp_off";
                lightSprites[i].depth = outerNeonSprite.depth + 2;
            }
            else
            {
                firstInactiveIndex = i;
                break;
            }
        }

        activeLightIndex--;
        if (activeLightIndex <= 0) activeLightIndex = firstInactiveIndex;

        int lightDivider = firstInactiveIndex / 3;

        for (int i = 0; i < lightDivider; i++)
        {
            int lightIndex = activeLightIndex + i * 3;
            if (lightIndex >= firstInactiveIndex) lightIndex %= firstInactiveIndex;
            lightSprites[lightIndex].spriteName = "Speech Bubble/lamp_on";
        }
    }

    IEnumerator AttachCoroutine(Transform parentTransform)
    {
        // AttachImpl reads the bubble's size only after three frame ends have passed.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        AttachImpl(parentTransform);
    }

    void OnTitleKittyCanAnimate()
    {
        // One-shot: the handler unsubscribes, then lays out under the parent set in Setup.
        titleMessage.CanAnimate -= OnTitleKittyCanAnimate;
        AttachImpl(transform.parent);
    }

    void OnMultilineKittyCanAnimate()
    {
        multilineMessage.CanAnimate -= OnMultilineKittyCanAnimate;
        AttachImpl(transform.parent);
    }

    void Update()
    {
        // Nothing animates while the frame is hidden. Both timers reset to zero rather than
        // subtracting the interval, so any overshoot past it is dropped.
        if (uiParent.activeSelf)
        {
            neonTimer += Time.deltaTime;
            if (neonTimer >= neonInterval)
            {
                neonTimer = 0f;
                borderNeon = !borderNeon;
                if (borderNeon)
                {
                    innerNeonSprite.spriteName = "Speech Bubble/neon_inner_on";
                    outerNeonSprite.spriteName = "Speech Bubble/neon_outer_off";
                }
                else
                {
                    innerNeonSprite.spriteName = "Speech Bubble/neon_inner_off";
                    outerNeonSprite.spriteName = "Speech Bubble/neon_outer_on";
                }
            }

            lightTimer += Time.deltaTime;
            if (lightTimer > lightInterval)
            {
                lightTimer = 0f;
                SetLightsState();
            }
        }
    }

    void OnDisable()
    {
        // Gives the target bubble back its own tail whenever the frame is disabled.
        EnableLastSpeechBubbleTail();
    }

    private void EnableLastSpeechBubbleTail()
    {
        NGUITools.SetActive(lastTailObject, true);
    }
}
