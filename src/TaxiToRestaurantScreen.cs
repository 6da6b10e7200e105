/*
 * Sets up the taxi ride before a date. `Populate` builds the client, sets the restaurant sign from
 * `Top.dateVenue`, hides the client and the next button, and starts the taxi sound and animation,
 * delayed by one second right after a loading screen. It also turns rain on for half of the visits
 * and records the choice on `restaurantFlow`. If tutorial 20 has not been seen, `ShowCharacter` is
 * blocked until that message closes. `ShowCharacter` then plays the exit animation and voice,
 * shows a random thought 0.5 seconds later, and the next button one second after that.
 */
using UnityEngine;
using System.Collections;
 
 public class TaxiToRestaurantScreen : MonoBehaviour
 {
 	public FlowDate flowDate;
 	public CharacterBody client;
 	public AudioClip taxiClip;
    public AudioClip taxiDoorClip;
 	public AudioSource taxiAudio;
 	public Animation taxiAnim;
 	public UISprite signSprite;
 	public UIButton nextButton;
    public GameObject rainParentObject;
    public SpeechBubble speechBubble;
    public AudioSource rainAudioSource;

    /// <summary>
    /// Rows 1 to 15 of `ConversationData.pre_date`, inclusive, hold the candidate thoughts.
    /// </summary>
    const int dialogueStartIndex = 1;
    const int dialogueEndIndex   = 15;

    /// <summary>
    /// Stays true while the tutorial message is pending, which makes `ShowCharacter` do nothing.
    /// </summary>
    private bool tutorialShown = false;

 	public void Populate()
 	{
        speechBubble.Hide();
 		
 		client.character = Top.client;
 		client.GenerateCharacter();
 		SwitchRestaurantSign(Top.dateVenue);
 		NGUITools.SetActive(client.gameObject, false);
 		NGUITools.SetActiveSelf(nextButton.gameObject, false);
 		
 		// The flag is cleared after use, so only the first `Populate` after a loading screen gets
 		// the one-second delay.
 		if (flowDate.PostLoadingScreen)
 		{
 			StartCoroutine(StartAnimation(1.0f));
 			flowDate.PostLoadingScreen = false;
 		}
 		else {
 			StartCoroutine(StartAnimation(0.0f));
 		}

        if (!Player.tutorial.HasSeenMessage("#tutorial20"))
        {
            Top.SetTutorialCallback(OnTutorialMessageFinished);
            tutorialShown = true;
        }

        taxiAudio.Stop();

        // The integer `Random.Range` excludes its upper bound, so this is 0 or 1 and rain comes up
        // half the time.
        int randomInt = UnityEngine.Random.Range(0, 2);

        if (randomInt == 0)
        {
            NGUITools.SetActive(rainParentObject, true);

            flowDate.restaurantFlow.rainingOutside = true;
            rainAudioSource.Play();
        }
        else
        {
            NGUITools.SetActive(rainParentObject, false);

            flowDate.restaurantFlow.rainingOutside = false;
        }
 	}
 	
 	public void TaxiArrived()
 	{
 		Top.ShowTutorialMessage("#tutorial20");
  	}
 	
 	public void ShowCharacter()
 	{
 		// The `activeSelf` check stops a repeat call from replaying the exit animation and door
 		// sound.
 		if (!tutorialShown && !client.gameObject.activeSelf)
        {
            NGUITools.SetActive(client.gameObject, true);
            client.charAnim.anim.Play("characterAnim_taxi_exit");
            flowDate.vocalTools.PlayClient("characterAnim_taxi_exit");

            StartCoroutine(ShowCharacterThought(0.5f));

            taxiAudio.PlayOneShot(taxiDoorClip);
        }
 	}
 	
 	public void NextScreenInFlow()
 	{
 		if (rainAudioSource.isPlaying == true)
 		    rainAudioSource.Stop();

 		flowDate.NextScreen();
 	}
 	 	
 	void SwitchRestaurantSign(int restaurantNumber)
 	{
 		// Venues 1 to 12 map to signs; any other number logs an error and leaves the current
 		// sprite in place.
 		switch(restaurantNumber)
 		{
 			case 1:
 				signSprite.spriteName = "Signs/British";
 			break;
 			case 2:
 				signSprite.spriteName = "Signs/French";
 			break;
 			case 3:
 				signSprite.spriteName = "Signs/American";
 			break;
 			case 4:
 				signSprite.spriteName = "Signs/Italian";
 			break;
 			case 5:
 				signSprite.spriteName = "Signs/Chinese";
 			break;
 			case 6:
 				signSprite.spriteName = "Signs/Jamaican";
 			break;
 			case 7:
 				signSprite.spriteName = "Signs/Spanish";
 			break;
 			case 8:
 				signSprite.spriteName = "Signs/Indian";
 			break;
 			case 9:
 				signSprite.spriteName = "Signs/German";
 			break;
 			case 10:
 				signSprite.spriteName = "Signs/Japanese";
 			break;
 			case 11:
 				signSprite.spriteName = "Signs/Greek";
 			break;
 			case 12:
 				signSprite.spriteName = "Signs/Swedish";
 			break;
 			default:
 				Debug.LogError("Wrong Venue Number");
 			break;
 			
 		}
 		
 		// Resizes the sign to the chosen sprite's own pixel size.
 		signSprite.MakePixelPerfect();
 	}
 	
 	IEnumerator StartAnimation(float delay)
 	{
 		yield return new WaitForSeconds(delay);

        taxiAudio.Stop();
 		taxiAudio.clip = taxiClip;
        taxiAudio.Play();
         
 		taxiAnim.Play();
 	}

    IEnumerator ShowCharacterThought(float delay)
    {
        yield return new WaitForSeconds(delay);

        // The +1 is needed because the integer `Random.Range` excludes its maximum, so row 15 can
        // be picked.
        int dialogueRow = Random.Range(dialogueStartIndex, dialogueEndIndex + 1);
        // Column 4 + `speechVoice` selects the text for the client's voice; for example, voice 2
        // reads column 6.
        string line = ConversationData.pre_date[dialogueRow][4 + Top.client.speechVoice];
        speechBubble.NextThought(line);

        StartCoroutine(ShowNextButton(1.0f));
    }

    IEnumerator ShowNextButton(float delay)
    {
        yield return new WaitForSeconds(delay);

        NGUITools.SetActiveSelf(nextButton.gameObject, true);
    }

    void OnTutorialMessageFinished(string tutorialHash)
    {
        tutorialShown = false;

        // The callback is cleared so later tutorial messages do not re-run this; then the
        // character that was held back is shown.
        Top.SetTutorialCallback(null);

        ShowCharacter();
    }
 }
