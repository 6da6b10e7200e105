/*
 * Controls one envelope on the envelope screen: clicks are reported to EnvelopeScreen, Update
 * animates moves, and a reveal sequence hands back to EnvelopeScreen at its end. MoveToPosition
 * slides the whole envelope along an eased path with an optional sideways bow. FlagExitAnimation
 * lifts the date icon out, and when the lift ends PostEnvelopeRevealAnimation fades the envelope,
 * reveals the restaurant name, shows the difficulty label and starts EnvelopeScreen's final steps.
 * Both moves share one timer, start and target, so a flag lift is refused while the envelope is
 * still moving. ResetEnvelope returns it to a closed, unassigned state.
 */
using System.Collections;

public class Envelope : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// -1 means no date is assigned; clicks are ignored until a value of 0 or more is set.
    /// </summary>
    public int dateLocation = -1;
    public EnvelopeScreen envelopeScreen;
    public UIWidget masterWidget;
    public UIWidget envelopeWidget;
    public UISprite dateIcon;
    public UISprite warningSprite;
    public UISprite envelopeFront;
    public UISprite envelopeBack;
    public string dateVenue;
    public UnityEngine.GameObject labelParent;
    public UILabel difficultyLabel;

    private bool moving;
    private bool flagMoving;

    private float timer;
    private float moveDuration;

    private UnityEngine.Vector3 moveStartPosition = UnityEngine.Vector3.zero;
    private UnityEngine.Vector3 targetPosition = UnityEngine.Vector3.zero;
    private UnityEngine.Vector3 midPointOffset = UnityEngine.Vector3.zero;

    private int difficultyLevel = 1;

    public int DifficultyLevel
    {
        get { return this.difficultyLevel; }
    }

    public bool IsMoving
    {
        get { return this.moving; }
    }

    private void OnClick()
    {
        this.SelectEnvelope();
    }

    private void Update()
    {
        if (this.moving)
        {
            // Eased progress, 0 at the start of the move and 1 at its end.
            var deltaTime = this.UpdateMoveTime();
            this.transform.localPosition = UnityEngine.Vector3.Lerp
                (moveStartPosition, this.targetPosition, deltaTime);

            //applies an offset which is applied once at around the middle of the movement
            //creates the random curving effect
            var minimiseMiddlePointOffset = deltaTime / 0.5f;
            // The bow grows linearly to full at progress 0.5 and falls back to zero at 1; above
            // 0.5 the factor is 2 - 2t, so progress 0.875 gives 0.25.
            if (deltaTime > 0.5f)
            {
                minimiseMiddlePointOffset = 1 - UnityEngine.Mathf.Abs(0.5f - deltaTime) / 0.5f;
            }

            this.transform.localPosition += this.midPointOffset * minimiseMiddlePointOffset;

            // Eased progress passes 1 once timer exceeds moveDuration, so the position is snapped
            // to the target and the move ends.
            if (deltaTime >= 1.0f)
            {
                this.transform.localPosition = this.targetPosition;
                this.moving = false;
            }
        }
        else if (this.flagMoving)
        {
            // The flag lift runs only when no envelope move is under way, and it moves the date
            // icon rather than the whole envelope.
            var deltaTime = this.UpdateMoveTime();
            dateIcon.transform.localPosition = UnityEngine.Vector3.Lerp
                (moveStartPosition, this.targetPosition, deltaTime);

            if (deltaTime >= 1.0f)
            {
                this.dateIcon.transform.localPosition = this.targetPosition;
                this.flagMoving = false;
                this.StartCoroutine(PostEnvelopeRevealAnimation());
            }
        }
    }

    private float UpdateMoveTime()
    {
        this.timer += UnityEngine.Time.deltaTime;
        // Linear progress; timer 0.5 over a duration of 1 gives 0.5, which the cubic ease below
        // turns into 1 + (-0.5)^3 = 0.875.
        var deltaTime = this.timer / this.moveDuration;
        //ease out cubic
        deltaTime--;
        deltaTime = (deltaTime * deltaTime * deltaTime + 1);
        return deltaTime;
    }

    public void OpenEnvelope()
    {
        NGUITools.SetActive(this.envelopeBack.gameObject, true);
        this.envelopeFront.spriteName = "open_envelope_top";
    }

    private void SelectEnvelope()
    {
        if (this.dateLocation > -1)
        {
            this.envelopeScreen.EnvelopePressed(this);
        }
    }

    public void SetFlag(string flagName)
    {
        this.dateIcon.spriteName = flagName;
    }

    public void ShowWarningIcon()
    {
        NGUITools.SetActive(this.warningSprite.gameObject, true);
    }

    public void SetDifficultyLevel(int level)
    {
        this.difficultyLevel = level;
        // Levels 1 to 3 set the label text and colour from EnvelopeScreen; any other value is
        // stored but leaves the label as it was.
        if(this.difficultyLevel == 1)
        {
            this.difficultyLabel.text = "Easy";
            this.difficultyLabel.color = this.envelopeScreen.easyColour;
        }
        else if(this.difficultyLevel == 2)
        {
            this.difficultyLabel.text = "Medium";
            this.difficultyLabel.color = this.envelopeScreen.mediumColour;
        }
        else if(this.difficultyLevel == 3)
        {
            this.difficultyLabel.text = "Hard";
            this.difficultyLabel.color = this.envelopeScreen.hardColour;
        }
    }

    public void Disable()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    public void ResetEnvelope()
    {
        this.animation.Stop();

        NGUITools.SetActive(this.gameObject, true);
        NGUITools.SetActive(this.warningSprite.gameObject, false);

        this.dateIcon.enabled = true;
        this.dateIcon.transform.localPosition = UnityEngine.Vector3.zero;

        this.masterWidget.alpha = 1.0f;

        // The front goes one depth below the icon so the icon draws over the closed envelope until
        // EnterAnimationSwapDepth puts the front on top.
        this.envelopeFront.depth = this.dateIcon.depth - 1;
        this.envelopeFront.color = UnityEngine.Color.white;
        this.envelopeFront.spriteName = "closed_envelope";

        this.dateLocation = -1;
        NGUITools.SetActive(this.envelopeBack.gameObject, false);

        this.labelParent.transform.localPosition = new UnityEngine.Vector3(-4, -106, 0);
    }

    public void MoveToPosition(UnityEngine.Vector3 position, float time, bool offset)
    {
        this.timer = 0;
        this.moveDuration = time;

        targetPosition = position;
        moveStartPosition = this.transform.localPosition;

        // A zero-length move starts nothing, so moving stays false and Update does no work.
        if (this.targetPosition != moveStartPosition)
        {
            if (offset)
            {
                var moveDirection = (targetPosition - moveStartPosition).normalized;
                // The move direction turned 90 degrees in the x-y plane; the bow pushes 50 to 70
                // units along it.
                var perpendicularDirection = new UnityEngine.Vector3(-moveDirection.y, moveDirection.x, 0);
                this.midPointOffset = perpendicularDirection * UnityEngine.Random.Range(50f, 70f);
            }
            else
            {
                this.midPointOffset = UnityEngine.Vector3.zero;
            }
            this.moving = true;
        }
    }

    public void FlagEnterAnimation()
    {
        this.OpenEnvelope();
        this.animation.Play();
        NGUITools.SetActiveSelf(this.labelParent.gameObject, false);
    }

    public void FlagExitAnimation()
    {
        if (!this.moving)
        {
            this.timer = 0;
            this.moveDuration = 0.5f;

            this.moveStartPosition = this.dateIcon.transform.localPosition;
            // The icon rises 160 units over half a second.
            this.targetPosition = moveStartPosition + new UnityEngine.Vector3(0f, 160f, 0f);

            if (this.targetPosition != moveStartPosition)
            {
                this.flagMoving = true;
            }
        }
    }

    public void EnterAnimationFinish()
    {
        this.envelopeFront.spriteName = "closed_envelope";
        NGUITools.SetActive(this.envelopeBack.gameObject, false);
        NGUITools.SetActive(this.warningSprite.gameObject, false);
    }

    public void EnterAnimationSwapDepth()
    {
        this.envelopeFront.depth = this.dateIcon.depth + 1;
    }

    public void UpdateDepth(int change)
    {
        // All four widgets shift by the same amount, so their drawing order relative to each other
        // is kept.
        this.envelopeFront.depth += change;
        this.envelopeBack.depth += change;
        this.dateIcon.depth += change;
        this.warningSprite.depth += change;
    }

    public void FadeOut()
    {
        this.dateIcon.enabled = false;

        // The envelope fades only if a TweenAlpha sits on this object; otherwise only the icon is
        // hidden.
        TweenAlpha tween = this.GetComponent<TweenAlpha>();
        if (tween != null)
        {
            tween.enabled = true;
        }
    }

    private IEnumerator PostEnvelopeRevealAnimation()
    {
        // Timeline from the end of the flag lift: the envelope starts fading at 0.1 s, the name is
        // revealed at 0.35 s, the label appears at 0.85 s and the final steps start at 1.35 s.
        yield return new UnityEngine.WaitForSeconds(0.1f);

        TweenAlpha.Begin(this.envelopeWidget.gameObject, 0.5f, 0);

        yield return new UnityEngine.WaitForSeconds(0.25f);

        this.envelopeScreen.RevealRestaurantNameLabel();

        yield return new UnityEngine.WaitForSeconds(0.5f);

        NGUITools.SetActiveSelf(this.labelParent, true);

        this.labelParent.animation.Play();
        // The label is placed 186 units below wherever the lifted icon ended.
        this.labelParent.transform.localPosition = new UnityEngine.Vector3(this.labelParent.transform.localPosition.x,
                                                                     this.dateIcon.transform.localPosition.y - 186f, 0);

        this.envelopeScreen.audioSource.PlayOneShot(this.envelopeScreen.envelopeAudio[3]);

        yield return new UnityEngine.WaitForSeconds(0.5f);

        this.StartCoroutine(this.envelopeScreen.DoFinalAnimationSteps());
    }
}
