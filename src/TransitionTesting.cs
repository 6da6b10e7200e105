/*
 * Tests four screen transitions from the keyboard: Q, E and R run the slide, heart-scale and
 * multi-heart transitions, and W runs a masked swap between two scenes. Each transition reports a
 * finished stage through its TransitionFinished handler. Finishing In starts a coroutine that
 * shows a loading screen for a fixed time and then calls TransitionOut, and finishing Out hides
 * the transition. Start hides every transition and loading screen so each demo begins from an
 * inactive state.
 */
using UnityEngine;
using System.Collections;

public class TransitionTesting : MonoBehaviour
{
	public TransitionHorizontalSlide slideTransition;
	public TransitionGradientMask maskTransition;
	public TransitionHeartScale heartScaleTransition;
	public TransitionMultiHeartSlide multiHeartSlide;
	
	public LoadingScreenTest loadingScreen;
	public PulseHeartsLoadingScreen pulseHeartsLoadingScreen;
	
	public GameObject scene1, scene2;
	public float dummyLoadingTime = 1.5f;
	
	// Use this for initialization
	void Start()
	{
		slideTransition.Reset();
		maskTransition.Reset();
		
		NGUITools.SetActive(slideTransition.gameObject, false);
		NGUITools.SetActive(maskTransition.gameObject, false);
		NGUITools.SetActive(heartScaleTransition.gameObject, false);
		NGUITools.SetActive(multiHeartSlide.gameObject, false);
		NGUITools.SetActive(loadingScreen.gameObject, false);
		NGUITools.SetActive(pulseHeartsLoadingScreen.gameObject, false);
	}
	
    // Update is called once per frame
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Q))
		{
			NGUITools.SetActive(slideTransition.gameObject, true);
			slideTransition.Reset();
			slideTransition.TransitionIn();
			// The handler is replaced, not added to, so pressing Q again still leaves a single
			// callback on the slide.
			slideTransition.TransitionFinished = new TransitionEventHandler(TransitionStageFinished);
			
			NGUITools.SetActive(loadingScreen.gameObject, false);
		}
		else if(Input.GetKeyDown(KeyCode.W))
		{
			// Cancels any pending loading or out coroutine, including those started by other
			// demos, before restarting.
			StopAllCoroutines();
			
			NGUITools.SetActiveSelf(maskTransition.gameObject, true);
			
			maskTransition.Reset();
			// Clearing the handler matters because DoMaskedTransition adds with +=; otherwise
			// MaskTransitionFinished from a previous run would also fire and hide the mask when
			// the new In stage finishes.
			maskTransition.TransitionFinished = null;
			
			ShowScene1(true);
			ShowScene2(false);

			StartCoroutine(DoMaskedTransition());
		}
		else if(Input.GetKeyDown(KeyCode.E))
		{
			StopAllCoroutines();
			
			NGUITools.SetActiveSelf(heartScaleTransition.gameObject, true);
			
			heartScaleTransition.Reset();
			heartScaleTransition.TransitionIn();
			heartScaleTransition.TransitionFinished = new TransitionEventHandler(HeartTransitionStageFinished);
			
			NGUITools.SetActive(pulseHeartsLoadingScreen.gameObject, false);
		}
		else if(Input.GetKeyDown(KeyCode.R))
		{
			// Unlike W and E, the Q and R demos do not stop running coroutines before restarting.
			NGUITools.SetActive(multiHeartSlide.gameObject, true);
			multiHeartSlide.Reset();
			multiHeartSlide.TransitionIn();
			multiHeartSlide.TransitionFinished = new TransitionEventHandler(MultiHeartTransitionStageFinished);
			NGUITools.SetActive(loadingScreen.gameObject, false);
		}
	}
	
	void TransitionStageFinished(TransitionStage stage)
	{
		if(stage == TransitionStage.In)
		{
			print("IN DONE");
			StartCoroutine(DoTransitionOut());
		}
		else
		{
			print("OUT DONE");
			NGUITools.SetActive(slideTransition.gameObject, false);
		}
	}
	
	void HeartTransitionStageFinished(TransitionStage stage)
	{
		if(stage == TransitionStage.In)
		{
			print("IN DONE");
			StartCoroutine(DoHeartTransitionOut());
		}
		else
		{
			print("OUT DONE");
			NGUITools.SetActive(heartScaleTransition.gameObject, false);
		}
	}
	
	void MultiHeartTransitionStageFinished(TransitionStage stage)
	{
		if(stage == TransitionStage.In)
		{
			print("IN DONE");
			StartCoroutine(DoMultiHeartTransitionOut());
		}
		else
		{
			print("OUT DONE");
			NGUITools.SetActive(multiHeartSlide.gameObject, false);
		}
	}
	
	IEnumerator DoTransitionOut()
	{
		NGUITools.SetActive(loadingScreen.gameObject, true);
		// Keeps the loading screen up for dummyLoadingTime seconds between the In and Out stages.
		yield return new WaitForSeconds(dummyLoadingTime);
		NGUITools.SetActive(loadingScreen.gameObject, false);
		slideTransition.TransitionOut();
	}
	
	IEnumerator DoHeartTransitionOut()
	{
		NGUITools.SetActive(pulseHeartsLoadingScreen.gameObject, true);
		pulseHeartsLoadingScreen.Reset();
		pulseHeartsLoadingScreen.StartLoad();
		
		yield return new WaitForSeconds(dummyLoadingTime);
		
		pulseHeartsLoadingScreen.EndLoad();
		heartScaleTransition.TransitionOut();
	}
	
	IEnumerator DoMultiHeartTransitionOut()
	{
		NGUITools.SetActive(loadingScreen.gameObject, true);
		yield return new WaitForSeconds(dummyLoadingTime);
		NGUITools.SetActive(loadingScreen.gameObject, false);
		multiHeartSlide.TransitionOut();
	}
	
	IEnumerator DoMaskedTransition()
	{
		// Scene 1 stays visible for one second before the mask closes over it.
		yield return new WaitForSeconds(1);
		maskTransition.Reset();
		maskTransition.TransitionIn();
		maskTransition.TransitionFinished += new TransitionEventHandler(ChangeScreen);
	}
	
	/// <summary>
	/// Runs when the mask's In stage finishes, whatever stage is passed. Scene 2 is shown behind
	/// the mask, then the Out stage starts and the handler is swapped so the end of Out only hides
	/// the mask.
	/// </summary>
	void ChangeScreen(TransitionStage stage)
	{
		ShowScene1(false);
		ShowScene2(true);
		maskTransition.TransitionOut();
		maskTransition.TransitionFinished = new TransitionEventHandler(MaskTransitionFinished);
	}
	
	void MaskTransitionFinished(TransitionStage stage)
	{
		NGUITools.SetActive(maskTransition.gameObject, false);
	}
	
	void ShowScene1(bool show)
	{
		NGUITools.SetActive(scene1.gameObject, show);
	}
	
	void ShowScene2(bool show)
	{
		NGUITools.SetActive(scene2.gameObject, show);
	}
}
