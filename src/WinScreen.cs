/*
 * Shows the win celebration. `Populate` builds the client and the candidate, turns off their idle
 * animation, undresses both, gives them the ecstatic expression, plays the bird animation and
 * starts the congratulations track unless it is already playing. Each frame, any body whose
 * animation has stopped gets a new random one, with the voice line chosen by which character it
 * is.
 */
using UnityEngine;

public class WinScreen : MonoBehaviour
{
	public FlowDate flowDate;
	public CharacterBody clientBody;
	public CharacterBody candidateBody;
	public UISprite background;
	public Animation blueBirdAnim;
	public Animation unicornAnim;
 	public UIButton nextButton;
 	
 	public void Populate()
 	{
 		clientBody.character = Top.client;
 		candidateBody.character = Top.candidate;
 		clientBody.GenerateCharacter();
 		candidateBody.GenerateCharacter();
 		
 		clientBody.charAnim.idleAnimate = false;
 		candidateBody.charAnim.idleAnimate = false;
 	    
 		clientBody.Naked();
 		candidateBody.Naked();
 		clientBody.charAnim.ChangeExpression("ecstatic player"); //ecstatic player
 		candidateBody.charAnim.ChangeExpression("ecstatic player"); //ecstatic player

 	    blueBirdAnim.Play();
        Top.musicAudiosource.volume = 1.0f * Top.volumeMusic;

        // The non-looping track is started only when nothing is playing or a different clip is, so
        // it is not restarted mid-play.
        if (!Top.musicAudiosource.isPlaying ||
            (Top.musicAudiosource.isPlaying && Top.musicAudiosource.clip.name != "sfx_congratulations_screen"))
        {
            Top.musicAudiosource.Stop();
            Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/sfx_congratulations_screen") as AudioClip;
            Top.musicAudiosource.loop = false;
            Top.musicAudiosource.Play();
        }
 	}
 	
 	void Update()
 	{
 		if(clientBody.charAnim.anim.isPlaying == false)
 		{
 			ChooseRandomAnim(clientBody);
 		}
 		
 		if(candidateBody.charAnim.anim.isPlaying == false)
 		{
 			ChooseRandomAnim(candidateBody);
 		}
 	}
 	
 	void ChooseRandomAnim(CharacterBody body)
 	{
 		// Gives a value from 0 to 99: below 50 plays kissing (50%), 50–74 plays happy01 (25%), and
 		// 75–99 plays happy03 (25%).
 		int random = UnityEngine.Random.Range(0, 100);
 		string animName = string.Empty;
 		if(random < 50)
 		{
 			animName = "characterAnim_kissing"; 
 		}
 		else if(random < 75)
 		{
 			animName = "characterAnim_happy01"; 
 		}
 		else
 		{
 			animName = "characterAnim_happy03"; 
 		}
 		
 		body.charAnim.anim.Play(animName);
 		
 		// Compares the body's character against the shared client and candidate references to pick
 		// whose voice plays.
 		if (body.character == Top.client)
 		{
 			flowDate.vocalTools.PlayClient(animName);
 		}
 		else if (body.character == Top.candidate)
 		{
 			flowDate.vocalTools.PlayCandidate(animName);
 		}
 	}
 	
 	public void NextScreenInFlow()
 	{
 		flowDate.NextScreen();
 	}
 	
 }
