/*
 * Drives the spider in a table minigame. Reset parks it 500 units up on its web, Drop plays the
 * drop animation, and DropSpiderOffWeb switches to a per-frame free fall down to
 * moveStartPosition. On landing, OnTable makes it tappable and starts cycling scamper frames, and
 * after 0.75 s it allows MoveToCandidate to walk it to jumpOffTablePosition. Squash marks the game
 * squashed and reports to SpiderGame after 0.5 s, while Jump hands off to SpiderGame.SpiderJump.
 * The falling, movingToCandidate and onTable flags choose what Update does each frame.
 */
using System.Collections;
using UnityEngine;

public class Spider : MonoBehaviour 
{
	public UISprite spiderSprite;
	public UISprite webSprite;
	
	/// <summary>
	/// Cached by Reset from the restaurant flow; Jump reads its depth, so Reset must run first.
	/// </summary>
	private UISprite table;
	public UIButton spiderButton;
	public UIButton fullscreenButton;
	public UIButton candidateButton;
	
	public SpiderGame spiderGame;
	
	public Vector3 moveStartPosition;
	public Vector3 jumpOffTablePosition;
	
	public Animation spiderAnim;
	
	public AudioSource fallAudioSource;
	public AudioSource runAudioSource;
	public AudioClip squashAudio;
	
	public float spiderFreefallSpeed = 900f;
	public float moveToCandidateSpeed = 800f;
	
	/// <summary>
	/// Seconds between scamper sprite frames. It is zero until SetDifficultyLevel runs, and at zero
	/// the frame advances on every Update.
	/// </summary>
	private float animationInterval;
	
	private bool falling;
	
	private bool canMoveToCandidate;
	private bool movingToCandidate;
	
	private bool onTable;
	
	/// <summary>
	/// True when tutorial message #tutorial50 hasn't been seen yet; it gates both TutorialPause and
	/// DropSpiderOffWeb.
	/// </summary>
	private bool showTutorial;
	
	private int currentAnimationFrame;
	private float animationTimer;
	private string[] scamperAnimationFrames = new string[]{"spider01", "spider02", "spider03", "spider04"};
	
	void Update(){
		
		// At 900 units per second and a 1/60 s frame, the spider falls 15 units per frame. It is
		// snapped onto moveStartPosition once below it, which removes the overshoot of the last
		// step.
		if (falling) {
			Vector3 movement = new Vector3(0f, -spiderFreefallSpeed, 0f) * Time.deltaTime;
			spiderButton.transform.localPosition += movement;
			if (spiderButton.transform.localPosition.y < moveStartPosition.y) {
				falling = false;
				spiderButton.transform.localPosition = moveStartPosition;
				spiderAnim.Play("scamper");
				OnTable();
			}
		}
		
		else if (movingToCandidate) {
			
			Vector3 directionToMove = jumpOffTablePosition - spiderButton.transform.localPosition;
			Vector3 finalMovement = directionToMove.normalized * moveToCandidateSpeed * Time.deltaTime;
			
 			spiderButton.transform.localPosition += finalMovement;
			
			// Movement stops within two frame steps of the target and then snaps to it, so the
			// spider doesn't pass the point and jitter back and forth. At 800 units per second and
			// 1/50 s, the step is 16 units, so the snap happens inside 32 units.
			if (Vector3.Distance(spiderButton.transform.localPosition, jumpOffTablePosition)< finalMovement.magnitude*2) {
				spiderButton.transform.localPosition = jumpOffTablePosition;
				movingToCandidate = false;
				spiderAnim.Play("runAtClient");
				NGUITools.SetActiveSelf(candidateButton.gameObject, false);
			}
		}
		
		// This is checked outside the else-if chain, so frames keep cycling while walking, until
		// squashed; only Reset clears onTable.
		if (onTable) {
			if (!spiderGame.squashed) {
				animationTimer += Time.deltaTime;
				if (animationTimer > animationInterval) {
					currentAnimationFrame ++;
					animationTimer = 0;
					// With four frames the index runs 0 to 3 and then wraps back to 0.
					if (currentAnimationFrame >= scamperAnimationFrames.Length) {
						currentAnimationFrame = 0;
					}
					spiderSprite.spriteName = scamperAnimationFrames[currentAnimationFrame];
				}
			}
		}
	}
		

	/// <summary>
	/// Prepares a round: the collider is off so the hanging spider can't be tapped, the web shows,
	/// and all flags and frame counters are cleared.
	/// </summary>
	public void Reset() {
		table = spiderGame.restaurantFlow.tableSprite;
		spiderSprite.spriteName = "spider_down";
		spiderSprite.color = Color.white;  
		spiderSprite.depth = 100;
		spiderButton.collider.enabled = false;
		spiderButton.transform.localPosition = new Vector3(0f, 500f, 0f);
		NGUITools.SetActive(webSprite.gameObject, true);
		NGUITools.SetActiveSelf(fullscreenButton.gameObject, true);
		NGUITools.SetActiveSelf(candidateButton.gameObject, false);
		// Restores normal scamper speed; a later SetDifficultyLevel overrides it for levels 1 and
		// 3 only.
		spiderAnim["scamper"].speed = 1;
		onTable = false;
		animationTimer = 0;
		currentAnimationFrame = 0;
		spiderSprite.transform.localScale = new Vector3(1f, 1f, 1f);
		canMoveToCandidate = false;
		showTutorial = false;
		if (!Player.tutorial.HasSeenMessage("#tutorial50")) {
			showTutorial = true;
		}
	}
		
	public void Drop() {
		spiderAnim.Play("drop");
		fallAudioSource.Play();
	}
	
	public void HideWeb() {	
		NGUITools.SetActive(webSprite.gameObject, false);
		NGUITools.SetActiveSelf(fullscreenButton.gameObject, false);
		NGUITools.SetActiveSelf(candidateButton.gameObject, true);
		spiderGame.DropSpiderLine2();
		// Checks the Animation on this GameObject through the legacy animation property; if a clip
		// is playing, scamper is queued to start after it.
		if (animation.isPlaying) {
			spiderAnim.PlayQueued("scamper");
		}
	}
	
	public void DropSpiderOffWeb() {
		// Does nothing while the tutorial is still pending.
		if (!showTutorial) {
			spiderButton.collider.enabled = false;
			spiderAnim.Stop();
			falling = true;
			HideWeb();			
			fallAudioSource.Stop();
		}
	}
	
	public void OnTable() {
		spiderButton.collider.enabled = true;
		onTable = true;
		// Forced walking only becomes possible 0.75 s after landing; until then MoveToCandidate is
		// ignored.
		StartCoroutine(EnableForcedMovementToCandidate(0.75f));
		spiderSprite.spriteName = scamperAnimationFrames[0];
		currentAnimationFrame = 0;
		runAudioSource.Play();
	}
	
	public void MoveToCandidate() {
		if (canMoveToCandidate ) {
			spiderAnim.Stop();
			movingToCandidate = true;
		}
	}
	
	public void Spotted() {
		NGUITools.SetActive(webSprite.gameObject, false);
	}
	
	public void Jump() {
		// One depth below the table makes the spider draw behind it as it jumps off.
		spiderSprite.depth = table.depth - 1;
		spiderButton.collider.enabled = false;
		spiderGame.squashed = false;
		spiderGame.SpiderJump();
		runAudioSource.Stop();
	}
	
	public void Squash() {
		print("Squash");
		Top.Stats.UpdateStat("spiders squashed");
		spiderAnim.Stop();
		spiderGame.squashed = true;
		// Clearing movingToCandidate stops Update from walking the squashed sprite any further.
		movingToCandidate = false;
		spiderButton.collider.enabled = false;
		spiderSprite.spriteName = "splash";
		NGUITools.SetActiveSelf(candidateButton.gameObject, false);
		runAudioSource.Stop();
		runAudioSource.PlayOneShot(squashAudio);
		StartCoroutine(EndGame(0.5f));
	}
	
	IEnumerator EnableForcedMovementToCandidate(float delay) {
		yield return new WaitForSeconds(delay);
		canMoveToCandidate = true;
	}
	
	IEnumerator EndGame(float delay) {
		yield return new WaitForSeconds(delay);
		spiderGame.SpiderSquash();
	}
	
	/// <summary>
	/// A drop speed of zero freezes the spider in mid-drop while the message shows;
	/// OnTutorialComplete sets the speed back to 1 and clears the callback.
	/// </summary>
	public void TutorialPause() {
		if (showTutorial) {
			animation["drop"].speed = 0;
			Top.ShowTutorialMessage("#tutorial50");
			Top.SetTutorialCallback(OnTutorialComplete);
		}
	}
	
	private void OnTutorialComplete(string hash){
		Top.SetTutorialCallback(null);
		animation["drop"].speed = 1;
	}
	
	/// <summary>
	/// The level is clamped to 1..3, so 0 becomes 1 and 7 becomes 3. Level 1 uses 16 frames per
	/// second (0.0625 s) and a slower scamper clip. Level 3 uses 25 frames per second (0.04 s) and
	/// a faster clip. Level 2 uses 0.05 s and leaves the clip speed as it was, which is 1 after
	/// Reset.
	/// </summary>
	public void SetDifficultyLevel(int level) {
		if (level < 1) {
			level = 1;
		}
		else if (level > 3) {
			level = 3;
		}
		switch(level) {
		case 1: 
			spiderAnim["scamper"].speed = 0.7f;
			animationInterval = 1.0f/16.0f;
			break;
		case 2: 			
			animationInterval = 1.0f/20.0f;
			break;
		case 3: 
			animationInterval = 1.0f/25.0f;
			spiderAnim["scamper"].speed = 1.35f;
			break;
		}
	}

}
