/*
 * Drives a character's face and idle motion. Populate wires the eye, pupil, mouth and eyebrow
 * widgets from a CharacterBody, loads animation clips and applies expression 1. Once the body
 * reports generated, each frame runs a blink timer that closes and reopens the eyes, eases the
 * pupil texture offsets toward their targets, and queues idle clips when nothing is playing. An
 * expression is a row of CharacterData.expressions whose columns choose mouth, eyebrows, eyes and
 * gaze; the gaze methods only set targets, which ChangePupilPosition then approaches. Populate
 * must run before Update or any expression call, because the widget fields and idleAnims are only
 * assigned there.
 */
using System;
using UnityEngine;

public class CharAnim : MonoBehaviour {
    public int noOfMouth = 1;
    public int noOfEyebrows = 1;

    //eyes
    private int maxBetweenBlinks = 50;
    /// <summary>
    /// Blink timings are drawn as integers and then scaled, and integer Random.Range excludes its
    /// max. The gap between blinks is Range(35,50)/9, about 3.89 to 5.44 seconds, and the blink
    /// length is Range(21,33)/99, about 0.21 to 0.32 seconds.
    /// </summary>
    private int minBetweenBlinks = 35;
    private int maxBlinkLength = 33;
    private int minBlinkLength = 21;
    /// <summary>
    /// These starting values are replaced by the random draws in Populate and after every blink.
    /// </summary>
    public float timeBetweenBlinks = 0.31f;
    public float blinkLength = 0.5f;
    public int expression = 1;
    public string expressionName = string.Empty;

    /// <summary>
    /// Current pupil texture offsets, moved a step toward the targets below on every frame.
    /// </summary>
    private float xOffsetL;
    private float xOffsetR;
    private float yOffset;
    private float pupilMoveSpeed = 0.2f;

    /// <summary>
    /// Each Min is numerically larger than its Max. Forward gaze uses the Max values and backward
    /// gaze the Min values; y is 0 for level gaze, -0.07 in the Up methods and 0.1 in the Down
    /// methods.
    /// </summary>
    private float xMinL = 0.12f;
    private float xMaxL = -0.01f;
    private float xMinR = 0.06f;
    private float xMaxR = -0.04f;

    private float xTargetL;
    private float xTargetR;
    private float yTarget;

    public bool facingForward = true;
    public bool headForward = true;

    public string currentEyes;

    public bool idleAnimate = true;
    public bool idleVariety = true;

    private string[] idleDate = { "characterAnim_idle01", "characterAnim_idle02", "characterAnim_idle03", "characterAnim_idle04" };
    private string[] idlePlayer = { "characterAnim_idle01_player", "characterAnim_idle02_player", "characterAnim_idle03_player", "characterAnim_idle04_player" };
    /// <summary>
    /// Set in Populate to the player or non-player clip list; index 0 is the usual idle clip.
    /// </summary>
    private string[] idleAnims;

    /// <summary>
    /// eyesClosed keeps BlinkClose from running again during a blink; pauseBlink freezes blinkTime,
    /// so no blink starts or ends while it is set.
    /// </summary>
    public bool eyesClosed;
    public bool pauseBlink;
    public float blinkTime;

    public CharacterBody charSprites;

    public Animator animator;
    public Animation anim;
    public CharacterAnimation characterAnimation;

    private UITexture eyes;
    private UITexture pupilL;
    private UITexture pupilR;

    public UISprite mouth;
    public UISprite eyebrows;

    public bool flipEyes;
    public float eyeX;

    public bool wait;
    public float waitTime;

    public bool playerIdles;

    public void Populate()
    {
        // eyes[0] holds the eye texture, and eyes[1] and eyes[2] are the left and right pupils
        // whose material offsets create the gaze.
        pupilL = charSprites.eyes[1];
        pupilR = charSprites.eyes[2];
        eyes = charSprites.eyes[0];
        mouth = charSprites.skin[3];
        eyebrows = charSprites.hair[2];

        blinkLength = UnityEngine.Random.Range(minBlinkLength, maxBlinkLength) / 99f;
        timeBetweenBlinks = UnityEngine.Random.Range(minBetweenBlinks, maxBetweenBlinks) / 9f;

        if (playerIdles)
	        idleAnims = idlePlayer;
		else
			idleAnims = idleDate;
		
        // Offsets and targets both start at the forward gaze, so no easing happens until a gaze
        // method changes a target.
        xOffsetL = xMaxL;
        xOffsetR = xMaxR;
        yOffset = 0f;

        xTargetL = xMaxL;
        xTargetR = xMaxR;
        yTarget = 0f;

        // Every clip under Resources/CharacterAnim is added to the legacy Animation under its own
        // name, which is how Idle looks clips up. An assigned Animator is then disabled.
        AnimationClip[] clips = Resources.LoadAll<AnimationClip>("CharacterAnim/");
        foreach (AnimationClip clip in clips)
        {
            anim.AddClip(clip, clip.name);
        }
        if (animator)
            animator.enabled = false;

        wait = false;
        // Expression 1 sets the mouth, eyebrows, eyes and gaze from row 1 of
        // CharacterData.expressions.
        FacingForward();
        ChangeExpression(1);

    }

    public void ResetExpression()
    {
        charSprites.DefaultExpression();
        
    }

    public void DefaultEyes()
    {
        charSprites.DefaultEyes();
    }

    public void DefaultEyebrows()
    {
        charSprites.DefaultEyebrows();
    }
    public void DefaultMouth()
    {
        charSprites.DefaultMouth();
    }

    public void HeadForward()
    {
        headForward = true;
        // Mirrors the head by setting the X scale of skin[1]'s parent to +1 (HeadBackward uses
        // -1). It keeps that transform's Y and copies Z from its own parent.
        charSprites.skin[1].transform.parent.localScale = new Vector3(1f, charSprites.skin[1].transform.parent.localScale.y, charSprites.skin[1].transform.parent.parent.localScale.z);
    }

    public void HeadBackward()
    {
        headForward = false;
        charSprites.skin[1].transform.parent.localScale = new Vector3(-1f, charSprites.skin[1].transform.parent.localScale.y, charSprites.skin[1].transform.parent.parent.localScale.z);
    }

    public void FacingForward()
    {
        facingForward = true;
        // Same mirroring on skin[0]'s parent, but Z is still copied from skin[1]'s grandparent.
        charSprites.skin[0].transform.parent.localScale = new Vector3(1f, charSprites.skin[0].transform.parent.localScale.y, charSprites.skin[1].transform.parent.parent.localScale.z);
    }

    public void FacingBackward()
    {
        facingForward = false;
        charSprites.skin[0].transform.parent.localScale = new Vector3(-1f, charSprites.skin[0].transform.parent.localScale.y, charSprites.skin[1].transform.parent.parent.localScale.z);
    }

    void Update()
    {
        if (charSprites.generated)
        {
            // Example cycle: with timeBetweenBlinks 4.5 and blinkLength 0.25, the eyes close at
            // 4.5 s and reopen at 4.75 s. BlinkOpen resets blinkTime to 0 through ChangeEyes.
            if (!pauseBlink)
                blinkTime += Time.smoothDeltaTime;

            if (blinkTime >= timeBetweenBlinks && !eyesClosed)
                BlinkClose();

            // Because reopening resets blinkTime, this fires on a single frame per cycle.
            if (blinkTime >= timeBetweenBlinks + blinkLength)
                BlinkOpen();

            ChangePupilPosition();

            if (idleAnimate)
                Idle();
        }
    }

    private void Idle()
    {
        // Runs only when nothing is playing. It queues the base idle clip, starts that clip's
        // named state at a random time, then queues one more clip.
        if (!anim.isPlaying)
        {
            anim.PlayQueued(idleAnims[0]);
            anim[idleAnims[0]].time = UnityEngine.Random.Range(0f, anim[idleAnims[0]].length);
            // The integer draw is 0 to 99: 0 to 84 gives the base clip (85%), 85 to 89 clip 1, 90
            // to 94 clip 2, and 95 to 99 clip 3. With idleVariety off, the base clip is always
            // chosen.
            int random = UnityEngine.Random.Range(0, 100);
            if (random < 85 || !idleVariety)
                anim.PlayQueued(idleAnims[0]);
            else if (random < 90)
                anim.PlayQueued(idleAnims[1]);
            else if (random < 95)
                anim.PlayQueued(idleAnims[2]);
            else
                anim.PlayQueued(idleAnims[3]);
        }
    }

    public void DontBlink()
    {
        pauseBlink = true;
    }

    public void SnapPlayer(){
        LookAtPlayer();
        // Copies the targets straight into the offsets, so the pupils jump to the player gaze with
        // no easing and are drawn at once.
        xOffsetL = xTargetL;
        xOffsetR = xTargetR;
        yOffset = yTarget;
        ChangePupilPosition();
    }

    private void ChangePupilPosition()
    {
        // Each call covers 20% of the remaining distance, per frame rather than per second. For
        // example, from -0.01 toward 0.12 the first step lands at -0.01 + 0.2 × 0.13 = 0.016.
        if (!Mathf.Approximately(xOffsetL, xTargetL))
            xOffsetL = Mathf.Lerp(xOffsetL, xTargetL, pupilMoveSpeed);
        if (!Mathf.Approximately(xOffsetR, xTargetR))
            xOffsetR = Mathf.Lerp(xOffsetR, xTargetR, pupilMoveSpeed);
        if (!Mathf.Approximately(yOffset, yTarget))
            yOffset = Mathf.Lerp(yOffset, yTarget, pupilMoveSpeed);

        // The offset goes to each active pupil's material, and also to its draw call's
        // dynamicMaterial when one exists, so NGUI's drawing material matches.
        if (NGUITools.GetActive(pupilR.gameObject))
        {
            pupilR.material.SetTextureOffset("_MainTex", new Vector2(xOffsetR, yOffset));
            if (pupilR.drawCall)
                pupilR.drawCall.dynamicMaterial.SetTextureOffset("_MainTex", new Vector2(xOffsetR, yOffset));
        }

        if (NGUITools.GetActive(pupilL.gameObject))
        {
            pupilL.material.SetTextureOffset("_MainTex", new Vector2(xOffsetL, yOffset));
            if (pupilL.drawCall)
                pupilL.drawCall.dynamicMaterial.SetTextureOffset("_MainTex", new Vector2(xOffsetL, yOffset));
        }
    }

    public void ExpressionUp()
    {
        // Cycles through 1 to Length-1 and never lands on row 0. With 10 rows, 9 wraps to 1 here,
        // and 1 wraps down to 9 in ExpressionDown.
        expression += 1;
        if (expression > CharacterData.expressions.Length - 1)
            expression = 1;

        ChangeExpression(expression);
    }

    public void ExpressionDown()
    {
        expression -= 1;
        if (expression < 1)
            expression = CharacterData.expressions.Length - 1;

        ChangeExpression(expression);
    }

    public void ChangeExpression(string expressionName)
    {
        // Looks up the expression number for a name in CharacterData.characterExpressions and
        // applies that row.
        int expressionNumber = (int)CharacterData.characterExpressions[expressionName];
        ChangeExpression(expressionNumber);
    }

    public void ChangeExpression(int expressionNumber)
    {
        // Row columns: [0] name, [1] mouth number or "default", [2] eyebrow number or "default",
        // [3] eye number, "default" or "closed", [4] gaze keyword. A non-numeric value other than
        // these keywords makes int.Parse throw.
        expression = expressionNumber;
        expressionName = CharacterData.expressions[expression][0];
        if (CharacterData.expressions[expression][1] == "default")
            DefaultMouth();
        else
            ChangeMouth(int.Parse(CharacterData.expressions[expression][1]));

        if (CharacterData.expressions[expression][2] == "default")
            DefaultEyebrows();
        else
            ChangeEyebrows(int.Parse(CharacterData.expressions[expression][2]));

        if (CharacterData.expressions[expression][3] == "default")
            DefaultEyes();
        else if (CharacterData.expressions[expression][3] == "closed")
            EyesClosed();
        else
            ChangeEyes(int.Parse(CharacterData.expressions[expression][3]));

        // Every gaze keyword calls EyesOpen, which reopens eyes that the "closed" column just
        // closed. Only an unmatched keyword, handled by ResetPupils, leaves them shut.
        if (CharacterData.expressions[expression][4] == "forward")
            LookForwards();
        else if (CharacterData.expressions[expression][4] == "backward")
            LookBackwards();
        else if (CharacterData.expressions[expression][4] == "eyescrossed")
            CrossEyed();
        else if (CharacterData.expressions[expression][4] == "eyescrazy")
            CrazyEyed();
        else if (CharacterData.expressions[expression][4] == "player")
            LookAtPlayer();
        else if (CharacterData.expressions[expression][4] == "forwardUp")
            LookForwardsUp();
        else if (CharacterData.expressions[expression][4] == "forwardDown")
            LookForwardsDown();
        else if (CharacterData.expressions[expression][4] == "backwardUp")
            LookBackwardsUp();
        else if (CharacterData.expressions[expression][4] == "backwardDown")
            LookBackwardsDown();
        else if (CharacterData.expressions[expression][4] == "straightDown")
            LookStraightDown();
        else
            ResetPupils();
    }

    /// <summary>
    /// Sets the same targets as LookForwards but does not reopen the eyes.
    /// </summary>
    public void ResetPupils()
    {
        xTargetL = xMaxL;
        xTargetR = xMaxR;
        yTarget = 0f;
    }

    /// <summary>
    /// The left pupil takes the backward value and the right the forward one; CrossEyed reverses
    /// this.
    /// </summary>
    public void CrazyEyed()
    {
        EyesOpen();
        xTargetL = xMinL;
        xTargetR = xMaxR;
        yTarget = 0f;
    }

    public void CrossEyed()
    {
        EyesOpen();
        xTargetL = xMaxL;
        xTargetR = xMinR;
        yTarget = 0f;
    }

    public void LookBackwards()
    {
        EyesOpen();
        xTargetL = xMinL;
        xTargetR = xMinR;
        yTarget = 0f;
    }

    public void LookBackwardsUp()
    {
        EyesOpen();
        xTargetL = xMinL;
        xTargetR = xMinR;
        yTarget = -0.07f;
    }

    public void LookBackwardsDown()
    {
        EyesOpen();
        xTargetL = xMinL;
        xTargetR = xMinR;
        yTarget = 0.1f;
    }

    public void LookForwards()
    {
        EyesOpen();
        xTargetL = xMaxL;
        xTargetR = xMaxR;
        yTarget = 0f;
    }

    public void LookForwardsUp()
    {
        EyesOpen();
        xTargetL = xMaxL;
        xTargetR = xMaxR;
        yTarget = -0.07f;
    }

    public void LookForwardsDown()
    {
        EyesOpen();
        xTargetL = xMaxL;
        xTargetR = xMaxR;
        yTarget = 0.1f;
    }

    public void LookAtPlayer()
    {
        EyesOpen();
        // These fixed offsets sit between the forward and backward values, for example left 0.06
        // between -0.01 and 0.12.
        xTargetL = 0.06f;
        xTargetR = 0.02f;
        yTarget = 0f;
    }

    public void LookStraightUp()
    {
        EyesOpen();
        xTargetL = 0.06f;
        xTargetR = 0.02f;
        yTarget = -0.07f;
    }

    public void LookStraightDown()
    {
        EyesOpen();
        xTargetL = 0.06f;
        xTargetR = 0.02f;
        yTarget = 0.1f;
    }

    public void ChangeMouth(int mouthNumber)
    {
        // noOfMouth keeps the number as passed, while the sprite uses a clamped 1 to 12, padded to
        // two digits. For example, 3 gives "_03", 12 gives "_12" and 20 also gives "_12".
        noOfMouth = mouthNumber;
        if (mouthNumber > 12)
            mouthNumber = 12;
        else if (mouthNumber < 1)
            mouthNumber = 1;
        if (mouthNumber < 10)
            mouth.spriteName = charSprites.defaultMouth + "_0" + mouthNumber;
        else
            mouth.spriteName = charSprites.defaultMouth + "_" + mouthNumber;
    }

    public void ChangeEyebrows(int eyebrowNumber)
    {
        // Clamped to 1 to 6, so the single "_0" padding always yields two digits.
        noOfEyebrows = eyebrowNumber;
        if (eyebrowNumber < 1)
            eyebrowNumber = 1;
        if (eyebrowNumber > 6)
            eyebrowNumber = 6;
        eyebrows.spriteName = charSprites.defaultEyebrows + "_0" + eyebrowNumber;
    }

    public void ChangeEyes(string eyeName)
    {
        int eyeNumber = 0;
        // Strips the prefix for the character's gender and parses the rest. If that fails, the
        // other prefix is stripped. Example: gender 0 and "eyes02_05" fail the first parse, then
        // give 5. A name that matches neither prefix throws from the catch.
        try
        {
            if (charSprites.character.genderNumber == 0)
                eyeNumber = int.Parse(eyeName.Replace("eyes01_", string.Empty));
            else
                eyeNumber = int.Parse(eyeName.Replace("eyes02_", string.Empty));
        }
        catch
        {
            if (charSprites.character.genderNumber == 0)
                eyeNumber = int.Parse(eyeName.Replace("eyes02_", string.Empty));
            else
                eyeNumber = int.Parse(eyeName.Replace("eyes01_", string.Empty));
        }
        ChangeEyes(eyeNumber);
    }

    public void ChangeEyes(int eyeNumber)
    {
        string eyeString = string.Empty;

        if (eyeNumber < 10)
            eyeString = "0" + eyeNumber;
        else
            eyeString = eyeNumber.ToString();

        // Opening the eyes clears both blink flags and restarts the blink timer. Because every
        // gaze method calls EyesOpen, each gaze change restarts the blink cycle.
        eyesClosed = false;
        pauseBlink = false;
        blinkTime = 0f;

        if (charSprites.character.genderNumber == 0)
            eyes.mainTexture = Resources.Load("eyes/eyes01_" + eyeString) as Texture;
        else
            eyes.mainTexture = Resources.Load("eyes/eyes02_" + eyeString) as Texture;

        // The loaded texture's name is stored so EyesOpen and BlinkOpen can reload the same eyes.
        // Its "_mask" texture becomes the _AlphaTex of both pupil materials.
        currentEyes = eyes.mainTexture.name;

        pupilL.material.SetTexture("_AlphaTex", Resources.Load("eyes/" + currentEyes + "_mask") as Texture);
        pupilR.material.SetTexture("_AlphaTex", Resources.Load("eyes/" + currentEyes + "_mask") as Texture);

        pupilL.material.SetTextureOffset("_MainTex", new Vector2(xOffsetL, yOffset));
        pupilR.material.SetTextureOffset("_MainTex", new Vector2(xOffsetR, yOffset));

        // NGUI's draw call materials get the same mask and offsets when they exist.
        if (pupilR.drawCall)
        {
            pupilR.drawCall.dynamicMaterial.SetTexture("_AlphaTex", Resources.Load("eyes/" + currentEyes + "_mask") as Texture);
            pupilR.drawCall.dynamicMaterial.SetTextureOffset("_MainTex", new Vector2(xOffsetR, yOffset));
        }

        if (pupilL.drawCall)
        {
            pupilL.drawCall.dynamicMaterial.SetTexture("_AlphaTex", Resources.Load("eyes/" + currentEyes + "_mask") as Texture);
            pupilL.drawCall.dynamicMaterial.SetTextureOffset("_MainTex", new Vector2(xOffsetL, yOffset));
        }

        NGUITools.SetActive(pupilL.gameObject, true);
        NGUITools.SetActive(pupilR.gameObject, true);
        NGUITools.SetActive(eyes.gameObject, true);
    }

    public void EyesClosed()
    {
        // Uses the same closed texture as BlinkClose, but pauseBlink freezes the timer, so the
        // eyes stay shut until ChangeEyes runs.
        pauseBlink = true;
        eyesClosed = true;
        if (charSprites.character.genderNumber == 0)
            eyes.mainTexture = Resources.Load("eyes/eyes01_11") as Texture;
        else
            eyes.mainTexture = Resources.Load("eyes/eyes02_11") as Texture;

        NGUITools.SetActive(pupilL.gameObject, false);
        NGUITools.SetActive(pupilR.gameObject, false);
        NGUITools.SetActive(eyes.gameObject, true);
    }

    public void EyesOpen(){
        ChangeEyes(currentEyes);
    }

    private void BlinkClose()
    {
        // Hides the pupils and swaps in the closed texture, leaving currentEyes unchanged for
        // BlinkOpen to restore.
        pauseBlink = false;
        eyesClosed = true;
        NGUITools.SetActive(pupilL.gameObject, false);
        NGUITools.SetActive(pupilR.gameObject, false);
        if (charSprites.character.genderNumber == 0)
            eyes.mainTexture = Resources.Load("eyes/eyes01_11") as Texture;
        else
            eyes.mainTexture = Resources.Load("eyes/eyes02_11") as Texture;
    }

    private void BlinkOpen()
    {
        // Reopens the stored eyes, which also zeroes blinkTime, then draws the next blink timings.
        ChangeEyes(currentEyes);
        blinkLength = UnityEngine.Random.Range(minBlinkLength, maxBlinkLength) / 99f;
        timeBetweenBlinks = UnityEngine.Random.Range(minBetweenBlinks, maxBetweenBlinks) / 9f;
    }
}
