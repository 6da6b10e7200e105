/*
 * Runs the dessert trolley round. Populate picks four to six desserts for the difficulty level,
 * shows their sprites, secretly chooses the one that matches the candidate and stores the dialog
 * line that names it, then starts the trolley either at once or after a tutorial message.
 * StartTrolley plays the level's clip and schedules EndOfTrolley to hand control back to
 * dessertTrolley. ShowDessertName steps a shared counter from the last array slot to the first, so
 * the number in the dialog key matches when the chosen dessert is announced.
 */
using UnityEngine;
using System.Collections;

public class Trolley : MonoBehaviour 
{
    public DessertTrolley dessertTrolley;
	private string kittyString = string.Empty;
    private KittyMessageUI kittyUI;
    public Animation anim;
    public MakeWaiter waiter;

    public UISprite[] dessertSprite;
    public UISprite trolleyMiddleSprite;
    public UISprite trolleyLeftSprite;
    public UISprite trolleyRightSprite;
    public UILabel dessertLabel;
    public TweenScale labelTween;
    public AudioSource trolleyMovingAudioSource;
    public AudioClip payAttentionAudio;
    public AudioClip[] dessertNameAudio;

    /// <summary>
    /// Dessert type ids, used as row indexes into ConversationData.dessert_names; the length is 4,
    /// 5 or 6 depending on the level.
    /// </summary>
    public int[] desserts;
    private string trolleyAnim;
    /// <summary>
    /// Counts ShowDessertName calls since Populate: 0 is the intro, 1 to desserts.Length name
    /// desserts, desserts.Length + 1 hides the label.
    /// </summary>
    private int dessertNumber;

    public int candidateDessert;

    public void Populate()
    {
        NGUITools.SetActive(dessertTrolley.restaurantFlow.waiter.gameObject, false);
        
        kittyUI = KittyMessageUI.MakeDefault();

        kittyUI.position = KittyMessageScreenPosition.TopCenter;

        Top.Kitty.MessageFinished = null;

        waiter.characterBody.character = Top.waiter;
        waiter.GenerateWaiter();
        waiter.Neutral();
        waiter.characterBody.charAnim.SnapPlayer();

        dessertNumber = 0;
        // Each level sets the dessert count, the clip and the trolley width, and shows sprite
        // slots 4 and 5 only when the level has that many desserts.
        switch (dessertTrolley.difficultyLevel)
        {
            case 1:
                desserts = new int[4];
                trolleyAnim = "moveTrolley1";
                SetupTrolleySprites(2000);
                NGUITools.SetActive(dessertSprite[4].gameObject, false);
                NGUITools.SetActive(dessertSprite[5].gameObject, false);
                break;
            case 2:
                desserts = new int[5];
                trolleyAnim = "moveTrolley2";
                SetupTrolleySprites(2500);
                NGUITools.SetActive(dessertSprite[4].gameObject, true);
                NGUITools.SetActive(dessertSprite[5].gameObject, false);
                break;
            case 3:
                desserts = new int[6];
                trolleyAnim = "moveTrolley3";
                SetupTrolleySprites(3000);
                NGUITools.SetActive(dessertSprite[4].gameObject, true);
                NGUITools.SetActive(dessertSprite[5].gameObject, true);
                break;
            default: Debug.LogError("Error with difficulty Level: " + dessertTrolley.difficultyLevel); break;
        }	

        // The tenth pool entry is column 0 of the first row from 1 to 12 whose column 3 equals
        // Top.dateVenue, or type 1 if none matches.
        int forbiddenType = 1;
        for (int x=1; x<13; x++)
        {
            int venueDessert = int.Parse(ConversationData.dessert_names[x][3]);
            if (venueDessert == Top.dateVenue)
            {
                forbiddenType = int.Parse(ConversationData.dessert_names[x][0]);
                break;
            }
        }

        int[] dessertTypes = new int[10] {13,14,15,16,17,18,19,20,21, forbiddenType };
        ArrayList alive = new ArrayList();
        ArrayList dead = new ArrayList();

        // Shuffling before the split puts both lists in random order, so taking their first
        // entries is a random pick; column 6 equal to "yes" goes to alive, any other value to
        // dead.
        ToolBox.ShuffleThisArray(ref dessertTypes);
        for (int i=0; i<dessertTypes.Length; i++)
        {
            if (ConversationData.dessert_names[dessertTypes[i]][6] == "yes")
            {
                alive.Add(dessertTypes[i]);
            }
            else
            {
                dead.Add(dessertTypes[i]);
            }
        }

        // Two of each kind on every level, plus a coin-flip third on level 2 and one more of each
        // on level 3, so each list needs at least three entries or the indexer throws.
        desserts[0] = (int)alive[0];
        desserts[1] = (int)alive[1];
        desserts[2] = (int)dead[0];
        desserts[3] = (int)dead[1];
        if (dessertTrolley.difficultyLevel == 2)
        {
            if (ToolBox.RandomBool())
            {
                desserts[4] = (int)alive[2];
            }
            else
            {
                desserts[4] = (int)dead[2];
            }
        }
        else if (dessertTrolley.difficultyLevel == 3)
        {
            desserts[4] = (int)alive[2];
            desserts[5] = (int)dead[2];
        }

        ToolBox.ShuffleThisArray(ref desserts);

        for (int a = 0; a < desserts.Length; ++a)
        {
            NGUITools.SetActive(dessertSprite[a].gameObject, true);
            dessertSprite[a].spriteName = ConversationData.dessert_names[desserts[a]][2];
            dessertSprite[a].MakePixelPerfect();
        }
        for (int b = desserts.Length; b < dessertSprite.Length; ++b)
        {
            NGUITools.SetActive(dessertSprite[b].gameObject, false);
        }


        // Draws positions until column 6 agrees with the candidate: "yes" when pActive, exactly
        // "no" otherwise; alive entries always satisfy the first case.
        int targetDessertIndex = -1;
        while (targetDessertIndex < 0)
        {
            targetDessertIndex = Random.Range(0, desserts.Length);
            int type = desserts[targetDessertIndex];
            if (Top.candidate.pActive && ConversationData.dessert_names[type][6] == "yes"
                || !Top.candidate.pActive && ConversationData.dessert_names[type][6] == "no")
            {
                break;
            }
            targetDessertIndex = -1;
        }

        candidateDessert = desserts[targetDessertIndex];

        int targetString = Random.Range(1, 3); //There are two versions of the dessert choice dialog - 1 or 2
        // Equals desserts.Length - targetDessertIndex, the ShowDessertName call that names this
        // dessert; with 5 desserts and index 1 it is 4, giving a key such as "#dessertOption14".
        int targetNumber = desserts.Length - targetDessertIndex - 1 + 1;
        string finalKey = "#dessertOption" + targetString + targetNumber;
        ConversationTools.candidateDessert = (string)ConversationData.englishText[finalKey];
        
        // The trolley stays hidden until StartTrolley runs, now or from the tutorial callback.
        NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(dessertLabel.gameObject, false);
        ConversationTools.HideNextButton();

        if (!Player.tutorial.HasSeenMessage("#tutorial55"))
        {
            Top.ShowTutorialMessage("#tutorial55");
            Top.SetTutorialCallback(OnTutorialComplete);
        }
        else
        {
            StartTrolley();
        }
    }

    public void ShowDessertName()
    {
        if (dessertNumber == 0)
        {
            kittyString = (string)ConversationData.englishText["#kittytrolleygame01"];
            Top.Kitty.ShowTitleMessage(kittyString, "positive", new Vector3(0, 230, 0));
            Top.Kitty.MakeCurrentMessageGlitzy();
            NGUITools.SetActive(dessertLabel.gameObject, false);
            dessertTrolley.restaurantFlow.PlaySoundEffect(payAttentionAudio);
        }
        else if (dessertNumber == desserts.Length + 1)
        {
            NGUITools.SetActive(dessertLabel.gameObject, false);
        }
        else
        {
            Top.Kitty.ForceHide(true);
            // Index desserts.Length - dessertNumber walks down: with 4 desserts, call 1 names
            // desserts[3] and call 4 names desserts[0].
            dessertLabel.text = ConversationData.dessert_names[desserts[desserts.Length - 1 - dessertNumber + 1]][1];
            NGUITools.SetActive(dessertLabel.gameObject, true);
            labelTween.ResetToBeginning();
            labelTween.PlayForward(); 
            dessertTrolley.restaurantFlow.PlaySoundEffect(dessertNameAudio[Random.Range(0, dessertNameAudio.Length)]);
        }
        ++dessertNumber;
    }

    IEnumerator EndOfTrolley(float waitTime)
    {
        yield return new WaitForSeconds(waitTime + 0.5f);
        dessertTrolley.NextSequence();
        trolleyMovingAudioSource.Stop();
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    private void SetupTrolleySprites(int width)
    {
        trolleyMiddleSprite.width = width;
        // With the middle sprite at x 0 and width 2500, the right end lands at 2498.
        trolleyRightSprite.transform.localPosition = new Vector3(trolleyMiddleSprite.transform.localPosition.x + width - 2, trolleyRightSprite.transform.localPosition.y, 0);
    }

    void StartTrolley()
    {
        // Activation comes first because Unity cannot start a coroutine on an inactive GameObject.
        NGUITools.SetActive(gameObject, true);
        anim.Play(trolleyAnim);
        StartCoroutine(EndOfTrolley(anim[trolleyAnim].length));
        trolleyMovingAudioSource.Play();
    }

    private void OnTutorialComplete(string hash)
    {
        // Clearing the callback first stops later tutorial messages from starting the trolley
        // again.
        Top.SetTutorialCallback(null);
        StartTrolley();
    }
}
