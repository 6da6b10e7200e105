/*
 * Keeps the running client and candidate date scores, the lie count and the candidate's strikes,
 * and shows them on two bars and a label. Populate copies the starting totals from the shared
 * client and candidate data. Each Add or Remove method changes one value, redraws through
 * UpdateScoring, and plays a matching effect and sound. Three strikes flag the date as bad.
 */
using UnityEngine;

public class DateScoring : MonoBehaviour {
	
	public DebugLoveBar clientTotalBar;
	public DebugLoveBar candidateTotalBar;
	public Strikes strikes;
	public UILabel noOfLies;
	
	
	public int clientScore;
	public int candidateScore;
	public int lies;
    /// <summary>
    /// The lie count at Populate time, kept separate from lies, which keeps growing through
    /// AddALie.
    /// </summary>
    public int startingLies; // for scoring message when finished
    public int candidateStrikes;
    public bool badDate;
    public bool extremelyLate;
	
	public PositiveScoringEffect clientPositiveEffect;
	public PositiveScoringEffect candidatePositiveEffect;
	public NegativeScoringEffect clientNegativeEffect;
	public NegativeScoringEffect candidateNegativeEffect;
	
	public AudioClip[] clientPositiveScoringAudio;
	public AudioClip[] candidatePositiveScoringAudio;
	public AudioClip[] clientNegativeScoringAudio;
	public AudioClip[] candidateNegativeScoringAudio;
	
	public AudioClip strikeAddedAudio;
	public AudioClip strikeRemovedAudio;
	
	public void Populate() {
		// Reset values and get new ones from data
        Reset();
        // Reset runs first so strikes, flags and counts start from zero before the stored totals
        // are copied in.
        clientScore = Top.client.clientDateScoreTotal;
        candidateScore = Top.candidate.candidateDateScoreTotal;
        lies = Top.candidate.candidateLiesNumber;
        startingLies = lies;

        // Update display
        UpdateScoring();
        // The bars and the lies label are redrawn and then hidden.
        NGUITools.SetActive(clientTotalBar.gameObject, false);
        NGUITools.SetActive(candidateTotalBar.gameObject, false);
        NGUITools.SetActive(noOfLies.gameObject, false);
	}

	public void AddClientScore(int score) {
		clientScore += score;
		UpdateScoring();
		
		// Larger changes play stronger effects: 25 falls in the second branch and plays level 3
		// with clip 1, while exactly 0 plays nothing. Positive changes use clip indices 0 to 2, so
		// each audio array needs at least three clips.
		if (score >= 30) {
			clientPositiveEffect.Play(4);
			audio.PlayOneShot(clientPositiveScoringAudio[2]);
		}
		else if (score >= 20) {
			clientPositiveEffect.Play(3);
			audio.PlayOneShot(clientPositiveScoringAudio[1]);
		}
		else if (score >= 10) {
			clientPositiveEffect.Play(2);
			audio.PlayOneShot(clientPositiveScoringAudio[1]);
		}
		else if (score > 0) {
			clientPositiveEffect.Play(1);
			audio.PlayOneShot(clientPositiveScoringAudio[0]);
		}
		else if (score <= -20) {
			// Negative changes mirror this: -25 plays level 3 with clip 2, -15 plays level 2 with
			// clip 1, and -5 plays level 1 with clip 0.
			clientNegativeEffect.Play(3);
			audio.PlayOneShot(clientNegativeScoringAudio[2]);
		}
		else if (score <= -10) {
			clientNegativeEffect.Play(2);
			audio.PlayOneShot(clientNegativeScoringAudio[1]);
		}
		else if (score < 0) {
			clientNegativeEffect.Play(1);
			audio.PlayOneShot(clientNegativeScoringAudio[0]);
		}
	}

	public void AddCandidateScore(int score) {
		candidateScore += score;
		UpdateScoring();
		
		// Uses the same bands and clip choices as AddClientScore, applied to the candidate's
		// effects and sounds.
		if (score >= 30) {
			candidatePositiveEffect.Play(4);
			audio.PlayOneShot(candidatePositiveScoringAudio[2]);
		}
		else if (score >= 20) {
			candidatePositiveEffect.Play(3);
			audio.PlayOneShot(candidatePositiveScoringAudio[1]);
		}
		else if (score >= 10) {
			candidatePositiveEffect.Play(2);
			audio.PlayOneShot(candidatePositiveScoringAudio[1]);
		}
		else if (score > 0) {
			candidatePositiveEffect.Play(1);
			audio.PlayOneShot(candidatePositiveScoringAudio[0]);
			
		}
		else if (score <= -20) {
			candidateNegativeEffect.Play(3);
			audio.PlayOneShot(candidateNegativeScoringAudio[2]);
		}
		else if (score <= -10) {
			candidateNegativeEffect.Play(2);
			audio.PlayOneShot(candidateNegativeScoringAudio[1]);
		}
		else if (score < 0) {
			candidateNegativeEffect.Play(1);
			audio.PlayOneShot(candidateNegativeScoringAudio[0]);
		}
	}
	
	public void AddALie() {
        // Also increments the shared candidate lie total, the value Populate reads back into lies.
        ConversationTools.clientLying = true;
		lies++;
        Top.candidate.candidateLiesNumber++;
		UpdateScoring();
	}
	
	public void AddAStrike() {
		strikes.AddStrike();
		audio.PlayOneShot(strikeAddedAudio);
		candidateStrikes++;
		// The third strike sets badDate; further strikes keep it set, and only Reset clears it.
		if (candidateStrikes >= 3) {
            badDate = true;
			// lose game
		}
		UpdateScoring();
	}
	
	public void RemoveAStrike() {
		strikes.RemoveStrike();
		audio.PlayOneShot(strikeRemovedAudio);
		candidateStrikes--;
		// Stops the count going below zero when a strike is removed with none left.
		if (candidateStrikes < 0) {
			candidateStrikes = 0;
		}
		UpdateScoring();
	}

	void UpdateScoring() {
		clientTotalBar.FillBar(clientScore);
		candidateTotalBar.FillBar(candidateScore);
		noOfLies.text = "Lies Told: " + lies;
	}
	
	public void Reset() {
        badDate = false;
        extremelyLate = false;
        clientScore = 0;
		candidateScore = 0;
		lies = 0;
		candidateStrikes = 0;
		strikes.Reset();
		UpdateScoring();
	}
}
