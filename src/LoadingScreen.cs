/*
 * Runs a persistent loading overlay that hides scene changes behind a heart transition. Show plays
 * the transition in and starts fading the music. When the transition reports In,
 * OnLoadTransitionFinished reveals the logo, label, hearts and optional tip, then sets
 * transitionInFinished. StartLoad polls that flag before it swaps scenes, so LoadScreen relies on
 * a Show call that resets and later sets it. DoTransitionWithoutLoad instead plays the transition
 * in, then out after a short pause, and calls a one-shot callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public delegate void EventHandler();

	public LoadingScreen.EventHandler TransitionOut;

	public Top topFlow;

	public UIPanel loadingScreen;

	public SmallKitty kitty;

	public Animation kittyAnim;

	public TransitionHeartScale transition;

	public TweenAlpha loadingLabelTween;

	public TweenAlpha gameLogoTween;

	public PulseHeartsLoadingScreen pulsatingHearts;

	public TweenScale kittyBacking;

	public AudioClip transitionHeartsOut;

	public UILabel loadingLabel;

	private float startTime;

	private float stopTime;

	private bool fadeOutMusic;

	private int screenToLoad;

	public static int lastScreen;

	private bool transitionInFinished;

	private bool showKittyTip = true;

	private static LoadingScreen Instance = null;

	private KittyTipGenerator tipGenerator = new KittyTipGenerator();

	/// <summary>
	/// The first instance becomes the shared one and survives scene loads. Any later copy destroys
	/// its own GameObject at once, so only one overlay exists.
	/// </summary>
	private void Awake()
	{
		if (LoadingScreen.Instance)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
			return;
		}
		LoadingScreen.Instance = this;
		UnityEngine.Object.DontDestroyOnLoad(this);
		// The loading kitty is silent: the screen it loads has no vocal tools yet.
		this.kitty.noSFX = true;
	}

	private void Update()
	{
		if (this.fadeOutMusic)
		{
			this.FadeMusicOut(2f);
		}
	}

	public void Show(bool showTip)
	{
		this.showKittyTip = showTip;
		Top.Kitty.ForceHide();
		// Integer Random.Range excludes its upper bound, so any entry except index 0 can be
		// picked. The label shows that entry's second field.
		this.loadingLabel.text = ConversationData.loading_lines[UnityEngine.Random.Range(1, ConversationData.loading_lines.Length)][1];
		this.transition.Reset();
		this.transition.TransitionFinished = new TransitionEventHandler(this.OnLoadTransitionFinished);
		this.transition.TransitionIn();
		// Cleared here so StartLoad waits for this transition rather than a flag left over from an
		// earlier load.
		this.transitionInFinished = false;
		this.fadeOutMusic = true;
		NGUITools.SetActive(this.loadingScreen.gameObject, true);
		NGUITools.SetActive(this.loadingLabelTween.gameObject, false);
		NGUITools.SetActive(this.kitty.gameObject, false);
		NGUITools.SetActive(this.gameLogoTween.gameObject, false);
		NGUITools.SetActive(this.kittyBacking.gameObject, false);
		this.topFlow.PlayGameStartAudio();
	}

	public void Hide()
	{
		NGUITools.SetActive(this.loadingLabelTween.gameObject, false);
		NGUITools.SetActive(this.kitty.gameObject, false);
		NGUITools.SetActive(this.gameLogoTween.gameObject, false);
		NGUITools.SetActive(this.kittyBacking.gameObject, false);
		this.pulsatingHearts.EndLoad();
		this.transition.TransitionOut();
		this.fadeOutMusic = false;
		this.topFlow.sfxAudioSource.PlayOneShot(this.transitionHeartsOut);
	}

	public void LoadScreen(int screenNumber)
	{
		Debug.Log("Start Loading");
		this.screenToLoad = screenNumber;
		// A request for screen 5 loads build index 4.
		if (this.screenToLoad == 5)
		{
			this.screenToLoad = 4;
		}
		base.StartCoroutine(this.StartLoad());
	}

	public void DoTransitionWithoutLoad(LoadingScreen.EventHandler callbackFunction)
	{
		NGUITools.SetActive(this.loadingScreen.gameObject, true);
		this.transition.Reset();
		this.transition.TransitionFinished = new TransitionEventHandler(this.OnTransitionNoLoadFinished);
		this.transition.TransitionIn();
		this.TransitionOut = callbackFunction;
		this.topFlow.PlayGameStartAudio();
	}

	private IEnumerator StartLoad()
	{
		// Polling once a second means loading can start up to a second after the transition-in
		// finishes.
		while (!this.transitionInFinished)
		{
			yield return new WaitForSeconds(1f);
		}
		this.topFlow.TurnOffLastScreen(LoadingScreen.lastScreen);
		yield return new WaitForSeconds(2f);
		// The timer starts after the fixed two-second pause, so the three-second minimum in
		// FinishedLoading counts from here.
		this.startTime = Time.realtimeSinceStartup;
		base.StartCoroutine(this.NextLevel());
		yield break;
	}

	private IEnumerator NextLevel()
	{
		// Loading the "Empty" scene first releases the old scene. UnloadUnusedAssets and
		// GC.Collect can then reclaim its memory before the target is loaded by build index.
		AsyncOperation async = Application.LoadLevelAsync("Empty");
		yield return async;
		Resources.UnloadUnusedAssets();
		GC.Collect();
		AsyncOperation async2 = Application.LoadLevelAsync(this.screenToLoad);
		yield return async2;
		this.FinishedLoading();
		yield break;
	}

	private void FinishedLoading()
	{
		Debug.Log("Loading complete");
		this.stopTime = Time.realtimeSinceStartup;
		float loadTime = this.stopTime - this.startTime;
		MonoBehaviour.print("Load: " + loadTime);
		float delay = 0f;
		// Pads the overlay to at least three seconds after loading begins. For example, a 1.2 s
		// load waits 1.8 s more, while a 4 s load waits 0.
		if (loadTime < 3f)
		{
			delay = 3f - loadTime;
		}
		MonoBehaviour.print("Delay: " + delay);
		base.StartCoroutine(this.ShowNextLevel(delay));
	}

	private IEnumerator ShowNextLevel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.topFlow.LoadingFinished();
		yield break;
	}

	private void OnLoadTransitionFinished(TransitionStage stage)
	{
		if (stage == TransitionStage.In)
		{
			if (this.showKittyTip)
			{
				this.SetupKittyTip();
			}
			NGUITools.SetActive(this.loadingLabelTween.gameObject, true);
			this.loadingLabelTween.ResetToBeginning();
			this.loadingLabelTween.Play(true);
			NGUITools.SetActive(this.gameLogoTween.gameObject, true);
			this.gameLogoTween.ResetToBeginning();
			this.gameLogoTween.Play(true);
			NGUITools.SetActive(this.kittyBacking.gameObject, true);
			this.kittyBacking.ResetToBeginning();
			this.kittyBacking.PlayForward();
			NGUITools.SetActive(this.pulsatingHearts.gameObject, true);
			this.pulsatingHearts.Reset();
			this.pulsatingHearts.StartLoad();
			this.transitionInFinished = true;
		}
		else if (stage == TransitionStage.Out)
		{
			// When the outgoing transition ends, the whole overlay object is deactivated.
			NGUITools.SetActive(base.gameObject, false);
		}
	}

	private void OnTransitionNoLoadFinished(TransitionStage stage)
	{
		if (stage == TransitionStage.In)
		{
			base.StartCoroutine(this.BeginTransitionOut(0.1f));
		}
		else
		{
			NGUITools.SetActive(base.gameObject, false);
		}
	}

	private IEnumerator BeginTransitionOut(float delay)
	{
		yield return new WaitForSeconds(delay);
		// The callback runs right after the transition-out starts, not when it ends. It is then
		// cleared so it fires only once.
		this.transition.TransitionOut();
		if (this.TransitionOut != null)
		{
			this.TransitionOut();
		}
		this.TransitionOut = null;
		yield break;
	}

	private void SetupKittyTip()
	{
		this.tipGenerator.ShowTip(this.kitty);
		NGUITools.SetActive(this.kitty.gameObject, true);
		this.kittyAnim.Play("generalBounceIn");
	}

	private void FadeMusicOut(float fadeTime)
	{
		if (Top.musicAudiosource.volume > 0f)
		{
			// With fadeTime 2, volume falls by 2 per second, so full volume reaches zero in about
			// half a second. Once it is zero, the music is paused and Update stops calling this
			// method.
			Top.musicAudiosource.volume -= Time.deltaTime * fadeTime;
		}
		else
		{
			this.fadeOutMusic = false;
			Top.musicAudiosource.Pause();
		}
	}
}
