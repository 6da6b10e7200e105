/*
 * Reveals one numbered part of a house. AnimateHouse turns the part into a black silhouette, and
 * Update pulses its alpha up to 0.35 and back to 0. PostFadeOut then hands over to FinalReveal,
 * which whitens every sprite, fires the reveal particles, shows the part fully and raises
 * AnimationFinished. The component enables itself at the start and disables itself at the end, so
 * Update only runs during a reveal, with fadingIn and fadingOut stepping it through its phases.
 */
using UnityEngine;
using System.Collections;

public class KittyHouse : MonoBehaviour
{
#region Private Static Readonly Fields
    /// <summary>
    /// Alpha change per second. One ramp between 0 and 0.35 takes about 0.35 / 0.6 ≈ 0.58 s.
    /// </summary>
    private const float fadeRate = 0.6f;
#endregion 
#region Public Fields
	public delegate void AnimationHandler();

    /// <summary>
    /// Raised once at the end of FinalReveal; if it is null the call is skipped.
    /// </summary>
    public AnimationHandler AnimationFinished;

    public UISprite[] housePart;

    public ParticleSystem houseRevealPS;

    public int house = 1;
#endregion 
#region Private Fields
    private UISprite parentSprite;
    private UISprite[] childSprites;
    private int fadeInNumber = 0;
    private bool fadingIn = false;
    private bool fadingOut = false;
#endregion 
#region Unity Public Fields
    public AudioSource housePartAudio;
#endregion 
#region Setup Methodss
    public void ChangeHouse(int houseNumber)
    {
        // Expects houseNumber from 0 to housePart.Length. The first houseNumber parts are shown
        // and the rest hidden, so 3 shows parts 0 to 2.
        house = houseNumber;

        //make room visible
        for (int i = 0; i < houseNumber; i++)
        {
            NGUITools.SetActive(housePart[i].gameObject, true);
        }

        //make room not visible
        for (int i = houseNumber; i < housePart.Length; i++)
        {
            NGUITools.SetActive(housePart[i].gameObject, false);
        }
    }

    /// <summary>
    /// Animates the house.
    /// </summary>
    public void AnimateHouse(int houseNumber)
    {
        enabled = true;

        // houseNumber is 1-based here, so 1 animates housePart[0].
        GameObject animatedHousePart = housePart[(houseNumber - 1)].gameObject;
        parentSprite = animatedHousePart.GetComponent<UISprite>();
        // This array also holds the parent's own sprite, because GetComponentsInChildren returns
        // components on the object itself.
        childSprites = animatedHousePart.GetComponentsInChildren<UISprite>();
        NGUITools.SetActive(animatedHousePart, true);
        SetAllSpritesToColour(Color.black);
        parentSprite.alpha = 0f;
        houseRevealPS.transform.localPosition = animatedHousePart.transform.localPosition;
        
        // Resetting the counter and flags lets a new reveal start from a known state even if an
        // earlier one left them set.
        fadeInNumber = 0;
        fadingIn = false;
        fadingOut = false;

        StartCoroutine(StartAnimationSequence());
    }
#endregion 
#region Animation Methods
    void Update()
    {
        if (fadingIn)
        {
            float alpha = parentSprite.alpha;
            alpha += fadeRate * Time.deltaTime;
            if (alpha >= 0.35f)
            {
                alpha = 0.35f;
                fadingIn = false;
                fadingOut = true;
            }
            parentSprite.alpha = alpha;
        }
        else if (fadingOut)
        {
            float alpha = parentSprite.alpha;
            alpha -= fadeRate * Time.deltaTime;
            if (alpha <= 0f)
            {
                alpha = 0f;
                fadingOut = false;
               StartCoroutine(PostFadeOut());
            }
            parentSprite.alpha = alpha;
        }
    }

    private void SetAllSpritesToColour(Color color)
    {
        parentSprite.color = color;
        for (int i = 0; i < childSprites.Length; i++)
        {
            childSprites[i].color = color;
        }
    }

    IEnumerator StartAnimationSequence()
    {
        yield return new WaitForSeconds(0.25f);
        // The sound starts 0.25 s after this point, 0.5 s after AnimateHouse, while the fade
        // begins right here at 0.25 s.
        housePartAudio.PlayDelayed(0.25f);
        fadingIn = true;
    }

    IEnumerator FinalReveal()
    {
        SetAllSpritesToColour(Color.white);
        //reveal fully
        houseRevealPS.Play();
        yield return new WaitForSeconds(0.15f);
        parentSprite.alpha = 1f;
        yield return new WaitForSeconds(1.5f);

        //send completed event
        if (AnimationFinished != null)
        {
            AnimationFinished();
        }

        //disable this object
        enabled = false;
    }

    IEnumerator PostFadeOut()
    {
        fadeInNumber += 1;
        yield return new WaitForSeconds(0.3f);

        // fadeInNumber was reset to 0 and has just become 1, so this test fails and FinalReveal
        // follows the first fade cycle.
        if (fadeInNumber < 1)
        {
            fadingIn = true;
        }
        else
        {
            StartCoroutine(FinalReveal());
        }
    }
#endregion 
}
