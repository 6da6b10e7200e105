using UnityEngine;

/// <summary>
/// Mini-game where the player must pick the earlier waiter out of three lookalikes. Populate() must
/// run before any button or Update logic, since it shuffles lineupArray and fills all three
/// characters.
/// </summary>
public class LineUp : MonoBehaviour
{
    public GetTheBill getTheBill;
    public Animation waiterAnim;             // Entire animation for the Waiter's appearance etc.
    public GameObject[] waiterButtons;       // The option buttons for choosing the waiter at the end of the animation

    public UILabel[] buttonLabel;            // Give the buttons the First names of the lineup characters
    public UISprite[] crossSprite;           // Marks the buttons with "accept" or "cancel" once a waiter is chosen
    public UISprite[] buttonBackground;      // Button colour. "button_pink" while choosing, then "button_green" or "button_red"
    public GameObject handPointerObject;     // Shows a hand pointing downwards to help the player select the right Waiter

    /// <summary>
    /// After shuffling, lineupArray[0] is the slot holding the real waiter and [1], [2] hold
    /// decoys. Every later index goes through this array, so it must stay a permutation of 0..2.
    /// </summary>
    private int[] lineupArray = new int[] { 0, 1, 2 };  // Shuffles the numbers so the Waiter and the conversions are randomized.

    public MakeWaiter[] lineupCharacter;     // Reads the lineupArray values to determine which character to Populate and set animations for.
    private bool chosen;
    private float lookAroundTimer;
    private float timeBetweenMovement = 1f;  // wait this long before next random action for waiters

    /// <summary>
    /// Values other than 1, 2 or 3 leave both decoy slots without a new waiter being generated.
    /// </summary>
    public int difficulty = 1;               // Level 1       - totally random.  Level 2 - same gender as the waiter Level 3 - based on the waiter's attributes

    public UIButton cheatButton;
    public UILabel cheatCostLabel;
    /// <summary>
    /// Read from the price table on each Populate, so a price change applies from the next round.
    /// </summary>
    private uint cheatCost;

    /// <summary>
    /// Resets the whole lineup for a new round. The order matters: the shuffle has to come before
    /// the waiter and decoys are assigned, and labels are read only after every character is
    /// generated.
    /// </summary>
    public void Populate()
    {
        lookAroundTimer = 0f;
        chosen = false;

        // Reset Positions and ColliderCheck
        lineupCharacter[0].transform.localPosition = new Vector3(0, Random.Range(400f, 450f), 0);
        lineupCharacter[1].transform.localPosition = new Vector3(0, Random.Range(400f, 450f), 0);
        lineupCharacter[2].transform.localPosition = new Vector3(0, Random.Range(400f, 450f), 0);

        lineupCharacter[0].transform.parent.collider.enabled = true;
        lineupCharacter[1].transform.parent.collider.enabled = true;
        lineupCharacter[2].transform.parent.collider.enabled = true;

        buttonBackground[0].spriteName = "button_pink";     // Reset Buttons to pink
        buttonBackground[1].spriteName = "button_pink";
        buttonBackground[2].spriteName = "button_pink";

        NGUITools.SetActive(crossSprite[0].gameObject, false);
        NGUITools.SetActive(crossSprite[1].gameObject, false);
        NGUITools.SetActive(crossSprite[2].gameObject, false);


        // Populate with cheat cost
        cheatCost = (uint)PriceHelper.GetPriceFromHash("#price_remember_waiter_cheat");
        cheatCostLabel.text = cheatCost.ToString();
        NGUITools.SetActive(cheatButton.gameObject, true);

        NGUITools.SetActive(waiterButtons[0], true);
        NGUITools.SetActive(waiterButtons[1], true);
        NGUITools.SetActive(waiterButtons[2], true);  

        // The real waiter has to be placed after this shuffle, otherwise it would always sit in
        // the same slot.
        ToolBox.ShuffleThisArray(ref lineupArray);

        // Populate with original waiter
        lineupCharacter[lineupArray[0]].characterBody.character = Top.waiter;  // replace random waiter with waiter
        lineupCharacter[lineupArray[0]].GenerateWaiter();

        // Assign differences
        if (difficulty == 1)
        {
            lineupCharacter[lineupArray[1]].NewWaiter();
            lineupCharacter[lineupArray[2]].NewWaiter();
        }
        else if(difficulty == 2)
        {
            lineupCharacter[lineupArray[1]].NewWaiterOfGender((Gender)Top.waiter.genderNumber);
            lineupCharacter[lineupArray[2]].NewWaiterOfGender((Gender)Top.waiter.genderNumber);
        }
        else if(difficulty == 3)
        {
            lineupCharacter[lineupArray[1]].NewWaiterBasedOn(Top.waiter);
            lineupCharacter[lineupArray[2]].NewWaiterBasedOn(Top.waiter);
        }

        // Assign Button Labels - Difference not as obvious when playing with Button Label order.
        buttonLabel[lineupArray[0]].text = lineupCharacter[lineupArray[0]].characterBody.character.firstName;
        buttonLabel[lineupArray[1]].text = lineupCharacter[lineupArray[1]].characterBody.character.firstName;
        buttonLabel[lineupArray[2]].text = lineupCharacter[lineupArray[2]].characterBody.character.firstName;

        NGUITools.SetActive(getTheBill.restaurantFlow.nextButton.gameObject, false);
        NGUITools.SetActive(gameObject, true);

        waiterAnim.Play();

        // On the first date the hint is free: the hand points at the real waiter and the paid hint
        // is hidden. The 140 offset places the hand above that button.
        if (Player.DatesCompleted() == 0)
        {
            NGUITools.SetActive(handPointerObject, true);
            NGUITools.SetActive(cheatButton.gameObject, false);
            Vector3 pos = buttonLabel[lineupArray[0]].transform.parent.localPosition;
            handPointerObject.transform.localPosition = pos + new Vector3(0f, 140f, 0f);
        }
        else
        {
            NGUITools.SetActive(handPointerObject, false);
        }
        
        ShowKitty();

        // Audio
        getTheBill.restaurantFlow.PlayGenericHUDAppearSoundEffect();
    }

    /// <summary>
    /// Random idle reactions run only until a choice is made. A tick every 0 to 1 seconds picks one
    /// of the three characters and one of six expressions or head turns.
    /// </summary>
    private void Update()
    {
        if (!chosen)
        {
            // Everyone look at player tick
            lookAroundTimer += Time.smoothDeltaTime;
            // The first wait is 1 second. After that timeBetweenMovement is random, and it is not
            // reset by Populate.
            if (lookAroundTimer > timeBetweenMovement)
            {
                lookAroundTimer = 0f;
                timeBetweenMovement = Random.Range(0f, 1f);
                int ID = Random.Range(0, 3);

                int choice = Random.Range(0, 6);

                if (choice == 0)
                {
                    lineupCharacter[ID].charAnim.ChangeExpression("default");
                }
                else if (choice == 1)
                {
                    lineupCharacter[ID].charAnim.ChangeExpression("default");
                    lineupCharacter[ID].charAnim.LookBackwards();
                }
                else if (choice == 2)
                {
                    lineupCharacter[ID].charAnim.ChangeExpression("default");
                    lineupCharacter[ID].charAnim.LookAtPlayer();
                }
                else if (choice == 3)
                {
                    lineupCharacter[ID].charAnim.ChangeExpression("worried");
                }
                else if (choice == 4)
                {
                    lineupCharacter[ID].charAnim.ChangeExpression("worried backward");
                }
                else if (choice == 5)
                {
                    lineupCharacter[ID].charAnim.ChangeExpression("worried player");
                }
            }
        }
    }

    /// <summary>
    /// Expects the buttons to be named "Button 1" to "Button 3", each matching character index
    /// buttonNumber-1. Any other name makes int.Parse throw.
    /// </summary>
    public void ChosenCharacter(GameObject go)
    {
        int buttonNumber = int.Parse(go.name.Replace("Button ", string.Empty));

        bool chosenCharacter = false;

        if (buttonNumber == (lineupArray[0] + 1))
        {
            Debug.Log("Correct!");
            lineupCharacter[lineupArray[0]].charAnim.ChangeExpression("ecstatic");   // Character shows reaction

            // Everyone else maintains their normal face.
            lineupCharacter[lineupArray[1]].charAnim.ChangeExpression("default");
            lineupCharacter[lineupArray[2]].charAnim.ChangeExpression("default");

            getTheBill.spottedCorrectly = true;
            
            // Analytics
            Top.Stats.Analytics.MiniGamePlayed("Spot the Waiter",true);
            
            chosenCharacter = true;

            getTheBill.restaurantFlow.PlayPositiveResultSoundEffect();
        }
        else
        {
            // On the first date a wrong pick does not end the round. Kitty complains, and the
            // player can choose again because chosenCharacter stays false.
            if ( Player.DatesCompleted() == 0 )
            {
                // First date: Kitty complains we clicked on the wrong waiter!
                KittyMessageUI builder = KittyMessageUI.MakeDefault();
                builder.position = KittyMessageScreenPosition.MiddleCenter;
                Top.Kitty.MessageFinished = OnMessageFinished;
                Top.Kitty.ShowHUD("#kittyremwaiter01", builder);
            }
            else
            {
                Debug.Log("Wrong!");
                
                // Original waiter reacts distraught, other characters default faces.
                lineupCharacter[lineupArray[0]].charAnim.ChangeExpression("distraught");
                lineupCharacter[lineupArray[1]].charAnim.ChangeExpression("default");
                lineupCharacter[lineupArray[2]].charAnim.ChangeExpression("default");
                
                // Reveal which waiter was selected
                lineupCharacter[buttonNumber - 1].charAnim.ChangeExpression("worried");

                getTheBill.spottedCorrectly = false;

                // Analytics
                Top.Stats.Analytics.MiniGamePlayed("Spot the Waiter",false);

                // achievement progression
                Progression.miniGamesFailed[(int)MiniGames.SpottingWaiter] = true;
                Progression.CheckAndUnlockMiniGameFailedAchievement();
                
                chosenCharacter = true;

                getTheBill.restaurantFlow.PlayNegativeResultSoundEffect();
            }
        }

        // Runs once per round: the colliders are turned off and the lineup is hidden after 2
        // seconds.
        if (chosenCharacter == true)
        {
            // Have all characters stop & look forwards
            chosen = true;
            lineupCharacter[lineupArray[0]].charAnim.LookAtPlayer();
            lineupCharacter[lineupArray[1]].charAnim.LookAtPlayer();
            lineupCharacter[lineupArray[2]].charAnim.LookAtPlayer();

            // reveal which was original
            crossSprite[lineupArray[0]].spriteName = "accept";
            crossSprite[lineupArray[1]].spriteName = "cancel";
            crossSprite[lineupArray[2]].spriteName = "cancel";

            crossSprite[0].MakePixelPerfect();
            crossSprite[1].MakePixelPerfect();
            crossSprite[2].MakePixelPerfect();

            NGUITools.SetActive(crossSprite[lineupArray[0]].gameObject, true);
            NGUITools.SetActive(crossSprite[lineupArray[1]].gameObject, true);
            NGUITools.SetActive(crossSprite[lineupArray[2]].gameObject, true);

            buttonBackground[lineupArray[0]].spriteName = "button_green";
            buttonBackground[lineupArray[1]].spriteName = "button_red";
            buttonBackground[lineupArray[2]].spriteName = "button_red";

            // Turn colliders off to stop accidentally Nexting to the next minigame.
            lineupCharacter[0].transform.parent.collider.enabled = false;
            lineupCharacter[1].transform.parent.collider.enabled = false;
            lineupCharacter[2].transform.parent.collider.enabled = false;

            NGUITools.SetActive(handPointerObject, false);

            Top.Kitty.ForceHide(true);

            StartCoroutine(getTheBill.HideLineUp(2.0f));
        }
    }

    /// <summary>
    /// Paid hint that hides the button of one decoy, leaving two choices. The coins are checked
    /// before they are removed, so the balance cannot go negative here.
    /// </summary>
    public void Cheat()
    {
        if( Player.HasEnoughCoins( (int)cheatCost ))
        {
            Debug.Log("Cheat");
            Top.RemoveCoinsFromPlayer( cheatCost );
            getTheBill.restaurantFlow.PlayMoneySoundEffect();

            // Analytics
            Top.Stats.Analytics.CheatUsed( "Waiter Lineup" );
            Top.Stats.UpdateStat( "Times Cheated" );
            Top.Stats.UpdateStat( "Coins spent on Cheating", (float)cheatCost );

            // Hides lineupArray[2], which is always a decoy, so the real waiter's button is never
            // removed.
            NGUITools.SetActive(waiterButtons[lineupArray[2]], false);
            NGUITools.SetActive(cheatButton.gameObject, false);
        }
        else
        {
            Debug.Log("No Cheat");
            KittyMessageUI builder = KittyMessageUI.MakeDefault();
            builder.position = KittyMessageScreenPosition.MiddleCenter;
            // Shows the standing Kitty title message again once the comment is closed.
            Top.Kitty.MessageFinished = OnMessageFinished;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", builder);
        }
    }

    void ShowKitty()
    {
        Vector3 position = new Vector3(-20, 292f, 0f);

        string desiredMessage = (string)ConversationData.englishText["#kittyremwaiter02"];
        string kittyExpression = Top.Kitty.GetHUDExpression("#kittyremwaiter02");
        Top.Kitty.ShowTitleMessage(desiredMessage, kittyExpression, position);

        Top.Kitty.SetScale(0.85f);
        Top.Kitty.MakeCurrentMessageGlitzy();
    }

    /// <summary>
    /// Single-use callback. It unhooks itself first so later messages do not reopen the title.
    /// </summary>
    void OnMessageFinished(string hash)
    {
        Top.Kitty.MessageFinished = null;
        ShowKitty();
    }
}
