/*
 * Drives the post-date results sequence as a chain of callbacks and coroutines that share the
 * Analysis component found in Start. Hearts fill first, then the client's and the candidate's
 * speech bubbles and tips play in turn. If the client has three strikes after a failed date, the
 * client walks off instead; either path reaches ShowTotalCoins. The coin stack is then popped one
 * category at a time, stacking labels above a running total, before the total-coins animation and
 * fade-out. A separate chain started by ShowCard and OnIDCardVisible shows XP, then reputation,
 * then the next button, and SkipAnimation jumps the bubble and coin part straight to its end
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnalysisAnimation : MonoBehaviour 
{
	public TweenAlpha coinsTotalTweenAlpha;
	public TweenAlpha tipsTweenAlpha;
    public TweenAlpha feeTweenAlpha;
	public TweenAlpha dateBonusTweenAlpha;
    public TweenAlpha avatarBonusTweenAlpha;
	
	public AudioClip bubbleAppearAudioClip;
	public AudioClip bubbleTipAudioClip;
    public AudioClip coinItemAudioClip;
    public AudioClip resultItem1AudioClip;
    public AudioClip resultItem2AudioClip;
    public AudioClip promotionIncreaseAudioClip;
    public AudioClip reputationIncreaseAudioClip;
    public AudioClip reputationDecreaseAudioClip;
    public AudioClip levelRepUpAudioClip;
    public AudioClip levelRepDownAudioClip;
    public AudioClip coinsCollect;

    Analysis analysis;
    /// <summary>
    /// Coin category labels in the order shown, newest at index 0; AnimateUIForNextCoinCategory
    /// uses each label's index to place it above the total.
    /// </summary>
    List<GameObject> animatedCoinObjects = new List<GameObject>();

	void Start() 
	{
		analysis = GetComponent<Analysis>(); 
	}

    public enum CharacterType
    {
        Client,
        Candidate
    }
    /// <summary>
    /// Whose bubble plays next. It starts as Client, the enum's default value, and PlayTipAnimation
    /// flips it after each tip so the pair runs client then candidate.
    /// </summary>
    CharacterType nextCharacterBubbleToAnimate;
    /// <summary>
    /// Set by ClientWalkOff; Update polls the client's exit animation and calls ShowTotalCoins once
    /// it stops playing.
    /// </summary>
    bool clientAnimatingOffscreen;
    /// <summary>
    /// Set by ShowCard. While it is true, Update copies the card's fade value onto the character
    /// panel alpha, and it stops once that value reaches 1.
    /// </summary>
    bool animatingInNameBadge;
    /// <summary>
    /// Running coin total shared by the animated and skipped paths; each stack entry is added once
    /// because Pop removes it.
    /// </summary>
    int totalCoins;
       
    void Update()
    {
        if (clientAnimatingOffscreen)
        {
            if (!analysis.clientAnimation.isPlaying)
            {
                clientAnimatingOffscreen = false;
                ShowTotalCoins();
            }
        }

        if (animatingInNameBadge)
        {
            TweenAlpha ta = analysis.xpRepParentObject.GetComponent<TweenAlpha>();
            if (ta != null)
            {
                analysis.characterUIPanel.alpha = ta.value;
                if (ta.value >= 1f)
                {
                    animatingInNameBadge = false;
                }
            }
        }
    }

    public void SkipAnimation()
    {
        // Cancels any pending bubble, walk-off or coin-step coroutine so none of them acts on the
        // final layout.
        StopAllCoroutines();
        analysis.hearts.FillWithoutAnimation();

        NGUITools.SetActive(analysis.coinsParentObject, true);
        NGUITools.SetActive(coinsTotalTweenAlpha.gameObject, true);

        // Jumps each coin label's tweens to their end values, so half-run fades or moves stop
        // changing the labels.
        StopAllTweensForObject(coinsTotalTweenAlpha.gameObject);
        StopAllTweensForObject(tipsTweenAlpha.gameObject);
        StopAllTweensForObject(feeTweenAlpha.gameObject);
        StopAllTweensForObject(dateBonusTweenAlpha.gameObject);
        StopAllTweensForObject(avatarBonusTweenAlpha.gameObject);

        // Drains whatever the animated path has not yet popped and places each label directly.
        // Each of these calls still schedules a NextCoinCategoryCoroutine, which then finds the
        // stack empty.
        while (analysis.CoinAnimationStack.Count > 0)
        { 
            CoinAnimationDataHelper data = analysis.CoinAnimationStack.Pop() as CoinAnimationDataHelper;
            TweenAlpha nextTweenAlpha = GetNextCoinTweenAlpha(data.category);

            totalCoins += data.amount;            

            AnimateUIForNextCoinCategory(nextTweenAlpha, true);
        }
        analysis.totalCoinsLabel.text = totalCoins.ToString();

        NGUITools.SetActive(analysis.clientTipObject, true);

        NGUITools.SetActive(analysis.candidateTipObject, true);        

        AnalysisSpeechBubble clientBubble = analysis.clientTipObject.GetComponentInChildren<AnalysisSpeechBubble>();
        if (clientBubble != null)
        {
            clientBubble.Stop();
        }

        AnalysisSpeechBubble candidateBubble = analysis.candidateTipObject.GetComponentInChildren<AnalysisSpeechBubble>();
        if (candidateBubble != null)
        {
            candidateBubble.Stop();
        }

        StartCoroutine(PlayTotalCoinsAnimationAfterDelay(1.5f));        
    }

    /// <summary>
    /// Sample(1f, false) sets every UITweener on the object to its end value before disabling it,
    /// so the object keeps the final state rather than where the tween stopped.
    /// </summary>
    void StopAllTweensForObject(GameObject go)
    {
        UITweener[] tweenArray = go.GetComponents<UITweener>();
        for (int i = 0; i < tweenArray.Length; i++)
        {
            tweenArray[i].Sample(1f, false);
            tweenArray[i].enabled = false;
        }
    }

	/// <summary>
	/// Entry of the bubble and coin chain: after the delay it fills the hearts and hands control to
	/// PlaySpeechBubbleAnimation when the fill ends. With canSkip, ShowNextButton(false) is called
	/// 0.5 s later while the animations are still running.
	/// </summary>
	public IEnumerator StartAnimation(float delay, bool canSkip)
	{
        yield return new WaitForSeconds(delay);        

        NGUITools.SetActive(analysis.hearts.gameObject, true);
        analysis.hearts.FillAnimationFinished = new Hearts.EventHandler(PlaySpeechBubbleAnimation);
        analysis.hearts.Fill();

        if (canSkip)
        {
            yield return new WaitForSeconds(0.5f);
            analysis.ShowNextButton(false);
        }
	}

	/// <summary>
	/// Shows the bubble for nextCharacterBubbleToAnimate and normally chains PlayTipAnimation to
	/// its end. When the client has exactly three strikes and the date was neither successful nor
	/// paired off, ClientWalkOff takes over and no tip is chained, so the candidate's bubble is
	/// never reached on that path.
	/// </summary>
	void PlaySpeechBubbleAnimation()
	{
        GameObject bubbleObject = null;

        if (nextCharacterBubbleToAnimate == CharacterType.Client)
        {
			bubbleObject = analysis.clientTipObject;
		}
        else if (nextCharacterBubbleToAnimate == CharacterType.Candidate)
        {
			bubbleObject = analysis.candidateTipObject;
		}
        NGUITools.SetActive(bubbleObject, true);
        AnalysisSpeechBubble speechBubbleComponent = bubbleObject.GetComponentInChildren<AnalysisSpeechBubble>();
        if (speechBubbleComponent != null)
        {            
            speechBubbleComponent.PlaySpeechBubbleAnimation();
            if ((Top.client.clientStrikes == 3) && (analysis.howDateWent != DateType.Sucessful && analysis.howDateWent != DateType.PairedOff))
            {             
                StartCoroutine(ClientWalkOff(1.5f, 0.5f));
            }
            else
            {
                speechBubbleComponent.BubbleAnimationFinished = new AnalysisSpeechBubble.EventHandler(PlayTipAnimation);
            }
		}
        audio.PlayOneShot(bubbleAppearAudioClip);
	}

    /// <summary>
    /// Waits firstDelay and reverses the client's bubble, then waits secondDelay, starts the sad
    /// exit and turns off idle animation. Update detects when the exit clip ends.
    /// </summary>
    IEnumerator ClientWalkOff(float firstDelay, float secondDelay)
    {
        yield return new WaitForSeconds(firstDelay);

        AnalysisSpeechBubble speechBubble = analysis.clientTipObject.GetComponentInChildren<AnalysisSpeechBubble>();
        if (speechBubble != null)
        {
            speechBubble.PlaySpeechBubbleAnimationReverse();   
        }

        yield return new WaitForSeconds(secondDelay);
        clientAnimatingOffscreen = true;
        analysis.clientAnimation.Play("characterAnim_exit_sad");
        analysis.clientBody.charAnim.idleAnimate = false;

    }

	/// <summary>
	/// Plays the current bubble's tip and sets up the next step: after the client's tip, the
	/// candidate's bubble; after the candidate's tip, ShowTotalCoins. The flag is flipped here,
	/// before either callback fires, and ends back on Client.
	/// </summary>
	public void PlayTipAnimation()
	{
        GameObject bubbleObject = null;

        if (nextCharacterBubbleToAnimate == CharacterType.Client)
        {
            bubbleObject = analysis.clientTipObject;
        }
        else if (nextCharacterBubbleToAnimate == CharacterType.Candidate)
        {
            bubbleObject = analysis.candidateTipObject;
        }

        NGUITools.SetActive(bubbleObject, true);
        AnalysisSpeechBubble speechBubbleComponent = bubbleObject.GetComponentInChildren<AnalysisSpeechBubble>();
        if (speechBubbleComponent != null)
        {
            speechBubbleComponent.PlayTipAnimation();
            if (nextCharacterBubbleToAnimate == CharacterType.Client)
            {
                speechBubbleComponent.TipAnimationFinished = new AnalysisSpeechBubble.EventHandler(PlaySpeechBubbleAnimation);                
                nextCharacterBubbleToAnimate = CharacterType.Candidate;
            }
            else if (nextCharacterBubbleToAnimate == CharacterType.Candidate)
            {
                nextCharacterBubbleToAnimate = CharacterType.Client;                
                speechBubbleComponent.TipAnimationFinished = new AnalysisSpeechBubble.EventHandler(ShowTotalCoins);
            }
		}
        audio.PlayOneShot(bubbleTipAudioClip);
	}

    /// <summary>
    /// Reached from the candidate's tip or from the end of the client's walk-off. Enabling the
    /// total label's TweenAlpha fades it in, and the public TotalCoinsFadedIn step then starts the
    /// category loop.
    /// </summary>
    public void ShowTotalCoins()
    {

        NGUITools.SetActive(analysis.coinsParentObject, true);
        
        NGUITools.SetActive(coinsTotalTweenAlpha.gameObject, true);
        coinsTotalTweenAlpha.enabled = true;
        
    }


    public void TotalCoinsFadedIn()
    {
        StartCoroutine(NextCoinCategoryCoroutine(0f));
    }

    /// <summary>
    /// One step of the coin loop: it pops the most recently pushed category, adds its amount to the
    /// total and shows its label. AnimateUIForNextCoinCategory schedules the next step 0.55 s
    /// later. Once the stack is empty, the next button is hidden and the total-coins animation
    /// follows 0.5 s later.
    /// </summary>
    IEnumerator NextCoinCategoryCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (analysis.CoinAnimationStack.Count > 0)
        {
            CoinAnimationDataHelper data = analysis.CoinAnimationStack.Pop() as CoinAnimationDataHelper;            
            TweenAlpha nextTweenAlpha = GetNextCoinTweenAlpha(data.category);            

            totalCoins += data.amount;
            analysis.totalCoinsLabel.text = totalCoins.ToString();

            AnimateUIForNextCoinCategory(nextTweenAlpha, false);
            audio.PlayOneShot(coinItemAudioClip);
        }
        else
        {
            analysis.HideNextButton();
            yield return new WaitForSeconds(0.5f);
            PlayTotalCoinsAnimation();
        }
    }

    /// <summary>
    /// Slides the total label down 28 units per category and puts the new label 80 units above it,
    /// with older labels 48 units apart above that. Example from a total at y 0: the first category
    /// moves the total to -28 and its label to 52. The second moves the total to -56, places the
    /// new label at 24 and moves the first label to 72. With skipAnimation, positions are set
    /// directly instead of tweened.
    /// </summary>
    void AnimateUIForNextCoinCategory(TweenAlpha nextTweenAlpha, bool skipAnimation)
    {
        float verticalOffset = 80f;

        // Position total coins label
        Vector3 endingTotalCoinLabelPosition = new Vector3(0f, verticalOffset, 0f);
        Vector3 previousTotalCoinLabelPosition = coinsTotalTweenAlpha.transform.localPosition;
        previousTotalCoinLabelPosition.y -= 28f;

        if (skipAnimation)
        {
            coinsTotalTweenAlpha.transform.localPosition = previousTotalCoinLabelPosition;
        }
        else
        {
            SetupCoinTween(coinsTotalTweenAlpha.gameObject, 0.3f, coinsTotalTweenAlpha.transform.localPosition, previousTotalCoinLabelPosition);
        }

        // Position coin category labels        
        NGUITools.SetActive(nextTweenAlpha.gameObject, true);
        animatedCoinObjects.Insert(0, nextTweenAlpha.gameObject);
        if (skipAnimation)
        {
            nextTweenAlpha.transform.localPosition = previousTotalCoinLabelPosition + endingTotalCoinLabelPosition;
        }
        else
        {
            nextTweenAlpha.enabled = true;
            nextTweenAlpha.transform.localPosition = previousTotalCoinLabelPosition;            
            SetupCoinTween(nextTweenAlpha.gameObject, 0.3f, previousTotalCoinLabelPosition, previousTotalCoinLabelPosition + endingTotalCoinLabelPosition);
        }
        

        if (animatedCoinObjects.Count > 0)
        {
            // Starts at 1 because index 0 is the label just placed.
            for (int i = 1; i < animatedCoinObjects.Count; i++)
            {                
                Vector3 endingCoinCategoryPosition = previousTotalCoinLabelPosition + endingTotalCoinLabelPosition + new Vector3(0f, 48f, 0f) * i;
                if (skipAnimation)
                {
                    animatedCoinObjects[i].transform.localPosition = endingCoinCategoryPosition;
                }
                else
                {
                    SetupCoinTween(animatedCoinObjects[i], 0.3f, animatedCoinObjects[i].transform.localPosition, endingCoinCategoryPosition);
                }
            }
        }                

        StartCoroutine(NextCoinCategoryCoroutine(0.55f));
    }

    /// <summary>
    /// Maps the category strings stored in CoinAnimationDataHelper to their labels; any other
    /// string returns null.
    /// </summary>
    TweenAlpha GetNextCoinTweenAlpha(string category)
    {
        TweenAlpha nextTweenAlpha = null;
        if (category == "tip")
        {
            nextTweenAlpha = tipsTweenAlpha;
        }
        else if (category == "fee")
        {
            nextTweenAlpha = feeTweenAlpha;
        }        
        else if (category == "date_bonus")
        {
            nextTweenAlpha = dateBonusTweenAlpha;
        }
        else if (category == "avatar")
        {
            nextTweenAlpha = avatarBonusTweenAlpha;
        }      
        return nextTweenAlpha;
    }

    /// <summary>
    /// Reuses or adds one TweenPosition per object. ResetToBeginning before the new from and to
    /// lets the same component replay for each category.
    /// </summary>
    void SetupCoinTween(GameObject go, float duration, Vector3 startPosition, Vector3 endPosition)
    {
        TweenPosition tp = go.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = go.AddComponent<TweenPosition>();            
        }
        tp.ResetToBeginning();
        tp.duration = duration;
        tp.from = startPosition;
        tp.to = endPosition;      
        tp.PlayForward();
    }

    /// <summary>
    /// Plays the total-coins clip on this object's Animation, then stops this AudioSource and turns
    /// off looping.
    /// </summary>
    void PlayTotalCoinsAnimation()
    {        
        animation.Play("animateTotalCoins");
        audio.Stop();
        audio.loop = false;
    }

    IEnumerator PlayTotalCoinsAnimationAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayTotalCoinsAnimation();
    }

    /// <summary>
    /// Finish step of the total-coins animation: it updates the kitty button to the player's total,
    /// plays the collect sound and starts the coin fade-out after 0.25 s.
    /// </summary>
    public void TotalCoinsAnimationFinish()
    {
        Top.kittyButton.UpdateCoinsToPlayerTotal();
        StartCoroutine(FadeOutCoins(0.25f));
        audio.PlayOneShot(coinsCollect);
    }

    /// <summary>
    /// Reactivates the coin parent before enabling its TweenAlpha, so the fade-out runs even if the
    /// object had been turned off.
    /// </summary>
    IEnumerator FadeOutCoins(float delay)
    {
        yield return new WaitForSeconds(delay);
        NGUITools.SetActive(analysis.coinsParentObject, true);        
        TweenAlpha ta = analysis.coinsParentObject.GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.enabled = true;
        }            
    }

    /// <summary>
    /// Shows the name badge card; the animatingInNameBadge flag makes Update fade the character
    /// panel in step with the card's TweenAlpha.
    /// </summary>
    public void ShowCard()
    {
        NGUITools.SetActive(analysis.xpRepParentObject, true);
        TweenAlpha ta = analysis.xpRepParentObject.GetComponent<TweenAlpha>();
        if (ta != null)
        {
            ta.enabled = true;
            animatingInNameBadge = true;

        }
    }

    /// <summary>
    /// Chooses the first result to show: XP when positive, else reputation when non-zero, else
    /// straight to the next button. After XP, reputation is shown anyway through
    /// ScoreAnimationFinished, even when it is zero.
    /// </summary>
    public void OnIDCardVisible()
    {
        if (analysis.characterUIPanel != null)
        {
            NGUITools.SetActive(analysis.characterUIPanel.gameObject, true);
        }      
     
        if (analysis.xp > 0)
        {
            ShowXP();
        }
        else if ((analysis.reputation > 0) || (analysis.reputation < 0))
        {
            ShowReputation();       
        }
        else
        {
            analysis.ShowNextButton();
        }
    }

    void ShowXP()
    {
        audio.PlayOneShot(resultItem1AudioClip);
        NGUITools.SetActive(analysis.xpTweenAlpha.gameObject, true);
        analysis.xpTweenAlpha.enabled = true;
    }

    /// <summary>
    /// Fade-in hook for the XP row; the animateXP clip starts 0.5 s later.
    /// </summary>
    public void XPFadedIn()
    {
        StartCoroutine(AnimateXP(0.5f));
    }

    IEnumerator AnimateXP(float delay)
    {
        yield return new WaitForSeconds(delay);
        audio.PlayOneShot(resultItem2AudioClip);
        animation.Play("animateXP");
    }

    /// <summary>
    /// End of the XP clip: it fills the badge scores, with LevelChanged showing the level message
    /// and ScoreAnimationFinished moving on to reputation.
    /// </summary>
    public void XPAnimationFinished()
    {
        analysis.nameBadge.FillScores(false, true);
        audio.PlayOneShot(promotionIncreaseAudioClip);
        analysis.nameBadge.LevelChanged = new NameBadge.EventHandler(OnLevelChanged);
        analysis.nameBadge.ScoreAnimationFinished = new NameBadge.EventHandler(ShowReputation);
    }

    /// <summary>
    /// Shows the level text and slides it in; the name badge's animation resumes only when the
    /// widget's FadeOutFinished fires.
    /// </summary>
    void OnLevelChanged()
    {
        NGUITools.SetActive(analysis.idCardInfoWidget.gameObject, true);
        analysis.idCardInfoWidget.gameObject.GetComponentInChildren<UILabel>().text = (string)ConversationData.englishText["#analysisscreen07"];
        analysis.idCardInfoWidget.animation.Play("postGameTextSlide");
        analysis.idCardInfoWidget.FadeOutFinished = new FadeOutWidget.EventHandler(analysis.nameBadge.ResumeAnimation);
        audio.PlayOneShot(levelRepUpAudioClip);
    }

    void ShowReputation()
    {
        audio.PlayOneShot(resultItem1AudioClip);
        NGUITools.SetActive(analysis.reputationTweenAlpha.gameObject, true);
        analysis.reputationTweenAlpha.enabled = true;
    }

    public void ReputationFadedIn()
    {
        StartCoroutine(AnimateReputation(0.5f));
    }

    IEnumerator AnimateReputation(float delay)
    {
        yield return new WaitForSeconds(delay);
        audio.PlayOneShot(resultItem2AudioClip);
        animation.Play("animateReputation");
    }

    /// <summary>
    /// End of the reputation clip: it fills the meter. If the level moved, it waits for
    /// ReputationChanged; otherwise it goes to the next button when the meter finishes. A level
    /// change plays the down or up sound. At the same level, the increase sound plays when the
    /// total rose or stayed at 100, the decrease sound when it fell, and no sound when it stayed
    /// the same below 100.
    /// </summary>
    public void ReputationAnimationFinished()
    {
        analysis.nameBadge.FillRepMeter(true);

        if (analysis.PreviousReputationLevel != Player.reputationLevel)
        {
            analysis.nameBadge.ReputationChanged = new NameBadge.EventHandler(OnReputationChanged);
            if (analysis.PreviousReputationLevel > Player.reputationLevel)
            {
                audio.PlayOneShot(levelRepDownAudioClip);            
            }
            else
            {
                audio.PlayOneShot(levelRepUpAudioClip);
            }
        }
        else
        {
            analysis.nameBadge.ReputationAnimationFinished = new NameBadge.EventHandler(analysis.ShowNextButton);

            if ((analysis.PreviousReputationTotal < Player.reputationTotal) || (analysis.PreviousReputationTotal == 100 && Player.reputationTotal == 100))
            {
                audio.PlayOneShot(reputationIncreaseAudioClip);                
            }
            else if (analysis.PreviousReputationTotal > Player.reputationTotal)
            {
                audio.PlayOneShot(reputationDecreaseAudioClip);                
            }   
        }
    }

    /// <summary>
    /// Labels the level change, in red for a drop, then shows the next button when the widget fades
    /// out. Clearing ReputationChanged keeps this handler from running again until
    /// ReputationAnimationFinished sets it.
    /// </summary>
    void OnReputationChanged()
    {        
        NGUITools.SetActive(analysis.idCardInfoWidget.gameObject, true);
        UILabel label = analysis.idCardInfoWidget.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            if (Player.reputationLevel > analysis.PreviousReputationLevel)
            {
                label.text = "Reputation Up";
            }
            else
            {
                label.text = "Reputation Down";
                label.color = Color.red;
            }                        
        }          
        analysis.idCardInfoWidget.animation.Play("postGameTextSlide");
        
        analysis.idCardInfoWidget.FadeOutFinished = new FadeOutWidget.EventHandler(analysis.ShowNextButton);
        analysis.nameBadge.ReputationChanged = null;
    }
}
