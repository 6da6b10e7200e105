/*
 * Plays voice clips for the client, the candidate, other characters and the kitty on four
 * dedicated audio sources. Character calls normalize the animation name and pick the male clips
 * when genderNumber is 0, the female clips otherwise. PlayCharacter then gates playback on
 * probability, and GetClip picks a random clip whose name contains the cleaned animation name.
 * SetupVoices should run first to set the volumes. StopAll and UnloadAudioClips act on every
 * source and every clip array.
 */
using UnityEngine;
using System.Collections.Generic;

public class VocalTools : MonoBehaviour
{
	public AudioClip[] femaleVocalClips;
	public AudioClip[] maleVocalClips;
	public AudioClip[] kittyVocalClips;
	
	public AudioSource clientAudioSource;
	public AudioSource candidateAudioSource;
	public AudioSource kittyAudioSource;
	public AudioSource otherAudioSource;
	
	public float probability = 1.0f;
	
	//scope temporaries
	private List<AudioClip> temporaryClipList = new List<AudioClip>();
	
	public void SetupVoices()
	{
		// Ignoring listener volume and pause keeps voices playing at the volume set below while
		// AudioListener is paused. That volume comes directly from Top.volumeVox.
		this.clientAudioSource.ignoreListenerVolume = true;
		this.clientAudioSource.ignoreListenerPause = true;
		this.candidateAudioSource.ignoreListenerVolume = true;
		this.candidateAudioSource.ignoreListenerPause = true;
		this.kittyAudioSource.ignoreListenerVolume = true;
		this.kittyAudioSource.ignoreListenerPause = true;
		this.otherAudioSource.ignoreListenerVolume = true;
		this.otherAudioSource.ignoreListenerPause = true;
			
		this.clientAudioSource.volume = 1.0f * Top.volumeVox;
		this.candidateAudioSource.volume = 1.0f * Top.volumeVox;
		// The kitty plays at three quarters of the voice volume, so volumeVox 0.8 gives it 0.6.
		this.kittyAudioSource.volume = 1.0f * Top.volumeVox * 0.75f;
		this.otherAudioSource.volume = 1.0f * Top.volumeVox;
	}
	
	public void PlayClient(string animation)
	{
		animation = FixCharacterAnimationName(animation);
		
		if (Top.client.genderNumber == 0)
		{
			PlayCharacter(this.clientAudioSource, this.maleVocalClips, animation, Top.client.speechPitch);
		}
		else
		{
			PlayCharacter(this.clientAudioSource, this.femaleVocalClips, animation, Top.client.speechPitch);
		}
	}
	
	public void PlayCandidate(string animation)
	{
		animation = FixCharacterAnimationName(animation);
		
		if (Top.candidate.genderNumber == 0)
		{
			PlayCharacter(this.candidateAudioSource, this.maleVocalClips, animation, Top.candidate.speechPitch);
		}
		else
		{
			PlayCharacter(this.candidateAudioSource, this.femaleVocalClips, animation, Top.candidate.speechPitch);
		}
	}
	
	public void PlayOther(string animation, Character character)
	{
		animation = FixCharacterAnimationName(animation);
		
		if (character.genderNumber == 0)
		{
			PlayCharacter(this.otherAudioSource, this.maleVocalClips, animation, character.speechPitch);
		}
		else
		{
			PlayCharacter(this.otherAudioSource, this.femaleVocalClips, animation, character.speechPitch);
		}
	}
	
	public void PlayKitty(string animation)
	{
		string clipName = null;
		
		// Each mood accepts both its bare form and its 01 form. Any other name, ridiculous
		// included, falls back to the condescending clip.
		if (animation == "neutral" || animation == "neutral01")
		{
			clipName = "kitty_condescending";
		}
		else if (animation == "positive" || animation == "positive01")
		{
			clipName = "kitty_pleased";
		}
		else if (animation == "superpositive" || animation == "superpositive01")
		{
			clipName = "kitty_supperpositive";
		}
		else if (animation == "negative" || animation == "negative01")
		{
			clipName = "kitty_negative_grade01";
		}
		else if (animation == "supernegative" || animation == "supernegative01")
		{
			clipName = "kitty_negative_grade02";
		}
		else if (animation == "ridiculous" || animation == "ridiculous01")
		{
			clipName = "kitty_condescending";
		}
		else
		{
			clipName = "kitty_condescending";
		}
		
		if (!string.IsNullOrEmpty(clipName))
		{
			PlayCharacter(this.kittyAudioSource, this.kittyVocalClips, clipName, 1.0f);
		}
	}
	
	public void PlayRandom()
	{
		// Unlike PlayCharacter, this has no probability gate. It also leaves pitch at whatever the
		// last call on this source set.
		this.otherAudioSource.ignoreListenerPause = true;
		
		AudioClip clip = null;
		
		if (ToolBox.RandomBool())
		{
			clip = this.femaleVocalClips[Random.Range(0, this.femaleVocalClips.Length)];
		}
		else
		{
			clip = this.maleVocalClips[Random.Range(0, this.maleVocalClips.Length)];
		}
		
		if (this.otherAudioSource.isPlaying) this.otherAudioSource.Stop();
		this.otherAudioSource.clip = clip;
		this.otherAudioSource.Play();
	}
	
	public void StopAll()
	{
		this.clientAudioSource.Stop();
		this.candidateAudioSource.Stop();
		this.kittyAudioSource.Stop();
		this.otherAudioSource.Stop();
	}
	  
	private void PlayCharacter(AudioSource source, AudioClip[] clipArray, string animation, float pitch)
	{
		// Float Random.Range includes both ends, so probability 1.0 plays on every call and 0.3
		// plays on about three calls in ten.
		float rand = Random.Range(0.0f,1.0f);
		
		if (this.probability >= rand)
		{
			AudioClip clip = GetClip(animation, clipArray);
			
			if (clip != null)
			{
				// Stopping first makes a new line cut off the previous one on the same source.
				if (source.isPlaying) source.Stop();
				source.clip = clip;
				source.pitch = pitch;
				source.Play();
			}
			else
			{
				Debug.LogWarning("Cannot play vox for animation " + animation);
			}
		}
	}
	
	private AudioClip GetClip(string animation, AudioClip[] clipArray)
	{
		// The shared list is cleared so that matches from an earlier call do not carry over.
		this.temporaryClipList.Clear();
		
		// For example, characterAnim_happy_speech becomes happy, and then every clip whose name
		// contains happy is a candidate.
		animation = animation.Replace("characterAnim_", string.Empty);
		animation = animation.Replace("_speech", string.Empty);
		animation = animation.Replace("_speak", string.Empty);
		animation = animation.Replace("_player", string.Empty);
		
		for (int i = 0; i < clipArray.Length; i++)
		{
			// Matching is a substring test, so a name left empty after stripping matches every
			// clip.
			if (clipArray[i].name.Contains(animation))
			{
				this.temporaryClipList.Add(clipArray[i]);
			}
		}
		
		if (this.temporaryClipList.Count > 0)
		{
			int rand = Random.Range(0, this.temporaryClipList.Count);
			return this.temporaryClipList[rand];
		}
		
		return null;
	}
	
	private string FixCharacterAnimationName(string animation)
	{
		// The first match wins, checked in this order. For example,
		// characterAnim_happyPlayer_speak becomes happy, and questioningPlayer maps to worried. A
		// name matching none of these passes through for GetClip to strip.
		if (animation.Contains("disappointed"))
		{
			animation = "disappointed";
		}
		else if (animation.Contains("questioningPlayer"))
		{
			animation = "worried";
		}
		else if (animation.Contains("awkward"))
		{
			animation = "awkward";
		}
		else if (animation.Contains("happyPlayer"))
		{
			animation = "happy";
		}
		else if (animation.Contains("rollEyes"))
		{
			animation = "rolleyes";
		}
		else if (animation.Contains("somethingInEye"))
		{
			animation = "somethingineye";
		}
		else if (animation.Contains("shocked"))
		{
			animation = "shocked";
		}
		
		return animation;
	}
	
	public void UnloadAudioClips()
	{		
		// Unloads every clip in all three arrays, while the arrays still hold their references.
		foreach(AudioClip clip in this.femaleVocalClips)
		{
			Resources.UnloadAsset(clip);
		}
		
		foreach(AudioClip clip in this.maleVocalClips)
		{
			Resources.UnloadAsset(clip);
		}
		
		foreach(AudioClip clip in this.kittyVocalClips)
		{
			Resources.UnloadAsset(clip);
		}
	}
}
