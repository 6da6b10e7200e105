/*
 * Runs the end-credits drive: it starts a looping music track, hides the kitty button and sets up
 * either the end-of-game variant or the replay variant, then `Update` scrolls the road, credits
 * and two mountain layers left each frame. When the credits pass x = -8500, the end-of-game
 * variant plays the taxi exit animation once and allows continuing three seconds later. The replay
 * variant instead snaps the credits back to `startCreditsPositionX` so they loop.
 * `ReturnToMainMenu` does nothing until `canClick` is set; in end-of-game mode it resets the
 * player and client for a new game before returning to the title screen.
 */
using UnityEngine;
using System.Collections;

public class GameCompleteScreen : MonoBehaviour
{
    public Top flowTop;
    public UILabel tapToContinueLabel;
    public UISprite background;
    public UILabel oldTownSignLabel;
    public UILabel newTownSignLabel;
    public UIAtlas creditsAtlas;
    public AudioClip[] music;

    public UISprite roadSprite;
    public Animation taxiAnim;
    public GameObject endCredits;
    public GameObject mountains1;
    public GameObject mountains2;
    public UISprite blackoutSprite;

    /// <summary>
    /// These speeds are in units per second, since `Update` multiplies them by `Time.deltaTime`.
    /// Negative values move the layers left: at 60 fps, -175 gives about -2.92 units per frame.
    /// </summary>
    public float roadMoveSpeed = - 175.0f;
    public float mountains1MoveSpeed = -175.0f;
    public float mountains2MoveSpeed = -175.0f;

    private bool canClick = false;
    private bool endOfGame = false;
    private string oldTownName = string.Empty;

    /// <summary>
    /// Guards `EndScene` so it runs once per `Populate`, because `Update` keeps landing in the
    /// past-threshold branch on every later frame.
    /// </summary>
    private bool triggerEnd = true;
    /// <summary>
    /// The x the credits jump back to in replay mode. At the default speed, one pass from 1500 to
    /// -8500 takes 10000 / 175 ≈ 57 seconds.
    /// </summary>
    private float startCreditsPositionX = 1500.0f;

    public void Populate(bool isEndOfGame)
    {
        endOfGame = isEndOfGame;

        Top.musicAudiosource.Stop();
        Top.musicAudiosource.volume = 1.0f * Top.volumeMusic;
        Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/mu_exciting_gameshow") as AudioClip;
        Top.musicAudiosource.loop = true;

        Top.musicAudiosource.Play();

        Top.kittyButton.SetOffscreen();

        if (endOfGame == true)
        {
            // The current name goes on the old sign before `Player.playerTown` is replaced, so the
            // new sign shows the freshly generated name the next playthrough will use.
            oldTownName = Player.playerTown;
            oldTownSignLabel.text = oldTownName;
            Player.playerTown = TownNameGenerator.GenerateTownName();
            newTownSignLabel.text = Player.playerTown;
            NGUITools.SetActive(tapToContinueLabel.gameObject, false);
            NGUITools.SetActive(blackoutSprite.gameObject, false);
            // Taps are blocked in end-of-game mode until `EnableContinue` runs after the taxi
            // exit.
            canClick = false;

            triggerEnd = true;
        }
        else
        {
            NGUITools.SetActive(blackoutSprite.gameObject, true);
            NGUITools.SetActive(tapToContinueLabel.gameObject, true);
            canClick = true;

            triggerEnd = true;
        }

        StartScene();
    }


    private void StartScene()
    {
        taxiAnim.Play("taxi Enter");
    }

    private void EndScene()
    {
        taxiAnim.Play("taxi Exit");
        StartCoroutine(EnableContinue());
    }

    public void Update()
    {
        float modelSpeed = Time.deltaTime;

            // The credits share `roadMoveSpeed` with the road, so the two stay locked together
            // while the mountain layers can use their own speeds.
            float newRoadPositionX = roadSprite.transform.localPosition.x + modelSpeed * roadMoveSpeed;
            float newCreditsPositionX = endCredits.transform.localPosition.x + modelSpeed * roadMoveSpeed;
            float newmountains1PositionX = mountains1.transform.localPosition.x + modelSpeed * mountains1MoveSpeed;
            float newmountains2PositionX = mountains2.transform.localPosition.x + modelSpeed * mountains2MoveSpeed;
            // All four layers move only while the credits are right of -8500. Past that point in
            // end-of-game mode, the road and mountains stop too. In replay mode, only the credits
            // are moved that frame, back to the start, and scrolling resumes on the next frame.
            if (newCreditsPositionX > -8500.0f)
            {
                roadSprite.transform.localPosition = new Vector3(newRoadPositionX, roadSprite.transform.localPosition.y, 0.0f);
                endCredits.transform.localPosition = new Vector3(newCreditsPositionX, endCredits.transform.localPosition.y, 0.0f);
                mountains1.transform.localPosition = new Vector3(newmountains1PositionX, mountains1.transform.localPosition.y, 0.0f);
                mountains2.transform.localPosition = new Vector3(newmountains2PositionX, mountains2.transform.localPosition.y, 0.0f);
            }
            else
            {
                if (endOfGame)
                {
                    if (triggerEnd)
                    {
                        triggerEnd = false;
                        EndScene();
                    }
                }
                else
                {
                    endCredits.transform.localPosition = new Vector3(startCreditsPositionX, endCredits.transform.localPosition.y, 0.0f);
                }
            }
    }

    public void ReturnToMainMenu()
    {
        if (canClick)
        {
            if (endOfGame)
            {
                // Prepares new game plus: records the completion for analytics, builds a fresh
                // random client with cleared data and clears the kitty flags before the title
                // screen is shown.
                Player.GameCompleted();
                Top.Stats.Analytics.Prestiged(Player.gameCompletedCount);
                Top.client = ScriptableObject.CreateInstance<Character>();
                Top.client.NewRandomCharacter();
                Top.client.ResetClientData();
                SmallKitty.kittyAway = false;
                Top.defeatedKitty = false;
                Top.startedNewGamePlus = true;
            }

            flowTop.BackToTitleScreen();
        }
    }

    /// <summary>
    /// Holds off the prompt and tap handling for three seconds after `EndScene` starts the taxi
    /// exit.
    /// </summary>
    private IEnumerator EnableContinue()
    {
        yield return new WaitForSeconds(3.0f);

        NGUITools.SetActive(tapToContinueLabel.gameObject, true);
        canClick = true;
    }
}
