/*
 * Runs the dumped screen. Populate builds the client in a distraught pose, starts the tumbleweed
 * and switches the music to the dumped clip. Update flashes the lightning sprites at random
 * intervals, and NextButton hands control back to the date flow.
 */
using System;
using UnityEngine;


public class LoseScreen : MonoBehaviour 
{		
	public FlowDate flowDate;

    public Animation tumbleWeedAnim;
    public Animation lightningAnim;

    public CharacterBody clientBody;

    public float blinkTime;
    public float timeBetweenBlinks = 0.31f;
    public float blinkLength = 0.5f;
    public UISprite[] lightningSprites;
    
    private int maxBetweenBlinks = 30;
    private int minBetweenBlinks = 2;
    private int maxBlinkLength = 20;
    private int minBlinkLength = 10;

    public UISprite background;
    public UIButton nextButton;

    void Update()
    {
        // Lightning is on from timeBetweenBlinks until timeBetweenBlinks plus blinkLength, then
        // LightningOff resets the timer and picks new intervals.
        blinkTime += Time.deltaTime;


        if (blinkTime >= timeBetweenBlinks)
        {
            LightningStrike();

            

        }
        if (blinkTime >= timeBetweenBlinks + blinkLength)
        {
            LightningOff();

        }



    }

    void LightningStrike()
    {
        foreach (UISprite sprite in lightningSprites)
        {
            NGUITools.SetActive(sprite.gameObject, true);
        }
    }

    void LightningOff()
    {
        foreach (UISprite sprite in lightningSprites)
        {
            NGUITools.SetActive(sprite.gameObject, false);
        }

        blinkTime = 0;

        // Integer Range gives 10 to 19 and 2 to 29, so flashes last about 0.10 to 0.19 s, with
        // gaps of about 0.22 to 3.22 s.
        blinkLength = UnityEngine.Random.Range(minBlinkLength, maxBlinkLength) / 99f;

        timeBetweenBlinks = UnityEngine.Random.Range(minBetweenBlinks, maxBetweenBlinks) / 9f;
    }


	public void Populate()
	{
        clientBody.character = Top.client;
        clientBody.GenerateCharacter();
        clientBody.charAnim.anim.Play("characterAnim_distraught_player");

        tumbleWeedAnim.Play();

        Top.musicAudiosource.volume = 1f * Top.volumeMusic;
        
        // Restarts the music unless the dumped clip is already playing, so calling Populate again
        // does not cut it off.
        if ((!Top.musicAudiosource.isPlaying) || 
            (  (Top.musicAudiosource.isPlaying)  &&  (Top.musicAudiosource.clip.name != "sfx_dumped_screen")  )  )
        {
            Top.musicAudiosource.Stop();
            Top.musicAudiosource.clip = UnityEngine.Resources.Load("audio/Assets_Music_Ambience/sfx_dumped_screen") as AudioClip;
            Top.musicAudiosource.loop = false;
            Top.musicAudiosource.Play();        
        }

        // Resets the blink timer and randomizes the first intervals, replacing the inspector
        // defaults.
        LightningOff();
	}

    public void NextButton()
    {
        flowDate.NextScreen();
    }
}
