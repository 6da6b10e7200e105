/*
 * Runs a phone-dialling minigame. Populate picks a random number sized by difficulty and shows a
 * masked screen, a flickering signal meter and a slowly draining battery. NumberButton, Cancel and
 * Accept build up enteredNo, and FillPhoneScreen formats it for display. CheckIfWon compares the
 * entry with phoneNo and reports Win, Wrong or Lose to phoneATaxi. Each wrong attempt lowers
 * signalLevel, which is both the visible bar count and the number of attempts left. Cheat charges
 * coins and shows the waiter's speech bubble.
 */
using UnityEngine;
using System.Collections;

public class Phone : MonoBehaviour
{

    public PhoneATaxi phoneATaxi;
    public Animation phoneAnim;
    public int difficulty = 1;
    public AudioClip[] buttonPressAudio;
    public AudioClip winSFX;
    public AudioClip loseSFX;
    public MakeWaiter waiter;
    public SpeechBubble waiterBubble;
    public UIButton[] phoneButtons;

    public UISprite[] signalBars;
    public UILabel phoneScreen;
    public UILabel batteryLabel;
    public UISprite batteryFillSprite;
    public UIButton cheatButton;
    public UILabel cheatCostLabel;
    /// <summary>
    /// Price read from PriceHelper in Populate; it is also used for the coin check, the charge and
    /// the stats.
    /// </summary>
    private uint cheatCost;

    /// <summary>
    /// Holds only the digits typed, with no separators; FillPhoneScreen adds the formatting for
    /// display.
    /// </summary>
    public string enteredNo = string.Empty;

    /// <summary>
    /// Set by GeneratePhoneNumber from difficulty (6, 7 or 10); FillPhoneScreen and NumberButton
    /// use it for separators and automatic checking.
    /// </summary>
    private int noOfDigits;
    private int[] phoneNumber;
    /// <summary>
    /// The target as bare digits, built by appending each generated digit, so it compares directly
    /// with enteredNo.
    /// </summary>
    public string phoneNo;

    /// <summary>
    /// Starts at 3. CheckIfWon lowers it on each wrong entry and calls Lose once it drops below 1,
    /// so the third wrong entry loses.
    /// </summary>
    public int signalLevel = 3;
    /// <summary>
    /// Flipped on every flicker, which makes the highest lit signal bar blink on and off.
    /// </summary>
    private bool fullBars = true;
    private float timer;
    private float flickerInterval;

    private int batteryLevel;
    /// <summary>
    /// Battery drain stops once batteryLevel is 10 below this starting value.
    /// </summary>
    private int startBatteryLevel;

    public void Populate()
    {
        // Delay before the first flicker; Signal picks a new random interval after each flicker.
        flickerInterval = Random.Range(0.25f, 1.5f);
        signalLevel = 3;

        // Re-enables the keypad colliders, which CheckIfWon disables after a win or loss.
        PhoneButtons(true);
        GeneratePhoneNumber();

        waiterBubble.Hide();
        waiter.characterBody.character = Top.waiter;
        waiter.GenerateWaiter();
        waiter.characterBody.charAnim.characterAnimation.ExpressionChange("default player");

        phoneATaxi.restaurantFlow.waiterBubble.Hide();
        phoneATaxi.restaurantFlow.waiter.ExitDown();

        cheatCost = PriceHelper.GetPriceFromHash("#price_phone_taxi_cheat");
        cheatCostLabel.text = cheatCost.ToString();

        // The cheat button stays hidden until NumberButton shows it on the first key press.
        NGUITools.SetActive(cheatButton.gameObject, false);
        NGUITools.SetActive(phoneATaxi.restaurantFlow.nextButton.gameObject, false);
        ConversationTools.HideNextButton();

        NGUITools.SetActive(this.gameObject, true);

        phoneAnim.Play();
        phoneATaxi.restaurantFlow.PlayGenericHUDAppearSoundEffect();

        // The integer overload of Random.Range excludes the maximum, so the battery starts between
        // 30 and 94 percent.
        startBatteryLevel = Random.Range(30, 95);
        batteryLevel = startBatteryLevel;
        batteryFillSprite.color = Color.green;
        UpdateBattery(batteryLevel);
        StartCoroutine(UpdateBatteryLevelCoroutine());
    }

    private void GeneratePhoneNumber()
    {
        // Each difficulty sets the digit count, the screen mask and the formatted number in
        // ConversationTools. Any other value only logs an error, leaving noOfDigits and
        // phoneNumber unset.
        switch (difficulty) {
            case 1:
                noOfDigits = 6;
                phoneNumber = new int[noOfDigits];
                for (int i=0; i<noOfDigits; i++) {
                    phoneNumber[i] = Random.Range(0, 10);
                    phoneNo += string.Empty + phoneNumber[i];
                }
                ResetNumber();
                phoneScreen.text = "xxxxxx";
                // The formatted copy with separators, e.g. digits 123456 give "123456" and at
                // difficulty 2 digits 1234567 give "123-4567", while phoneNo keeps digits only.
                ConversationTools.phoneNumber = string.Empty + phoneNumber[0] + phoneNumber[1] + phoneNumber[2] + phoneNumber[3] + phoneNumber[4] + phoneNumber[5];
                break;

            case 2:
                noOfDigits = 7;
                phoneNumber = new int[noOfDigits];
                for (int i=0; i<noOfDigits; i++) {
                    phoneNumber[i] = Random.Range(0, 10);
                    phoneNo += string.Empty + phoneNumber[i];
                }
                ResetNumber();
                phoneScreen.text = "xxx-xxxx";
                ConversationTools.phoneNumber = string.Empty + phoneNumber[0] + phoneNumber[1] + phoneNumber[2] +
                    "-" + phoneNumber[3] + phoneNumber[4] + phoneNumber[5] + phoneNumber[6];
                break;

            case  3:
                noOfDigits = 10;
                phoneNumber = new int[noOfDigits];
                for (int i=0; i<noOfDigits; i++) {
                    phoneNumber[i] = Random.Range(0, 10);
                    phoneNo += string.Empty + phoneNumber[i];
                }
                ResetNumber();
                phoneScreen.text = "(xxx)-xxx-xxxx";
                ConversationTools.phoneNumber = "(" + phoneNumber[0] + phoneNumber[1] + phoneNumber[2] + ")-" + 
                    phoneNumber[3] + phoneNumber[4] + phoneNumber[5] + "-" + phoneNumber[6] + phoneNumber[7] + phoneNumber[8] + phoneNumber[9];
                break;

            default:
                Debug.LogError("error with difficulty Number: " + difficulty);
                break;
        }
    }

    private void Update()
    {
        // Time accumulates every frame; Signal resets it, so a flicker happens about every 0.25 to
        // 1.5 seconds.
        timer += Time.deltaTime;
        if (timer > flickerInterval)
            Signal(signalLevel);
    }

    /// <summary>
    /// The parameter hides the field of the same name; Update passes the field in.
    /// </summary>
    private void Signal(int signalLevel)
    {
        timer = 0;
        flickerInterval = Random.Range(0.25f, 1.5f);
        fullBars = !fullBars;

        // Bars 0..signalLevel are switched on and the rest off, and sprite is set to the highest
        // lit bar. For example, level 2 lights bars 0 to 2 and blinks bar 2.
        UISprite sprite = signalBars[3];
        switch (signalLevel) {
            case 3:
                sprite = signalBars[3];
                NGUITools.SetActive(signalBars[0].gameObject, true);
                NGUITools.SetActive(signalBars[1].gameObject, true);
                NGUITools.SetActive(signalBars[2].gameObject, true);
                NGUITools.SetActive(signalBars[3].gameObject, true);
                break;
            case 2:
                sprite = signalBars[2];
                NGUITools.SetActive(signalBars[0].gameObject, true);
                NGUITools.SetActive(signalBars[1].gameObject, true);
                NGUITools.SetActive(signalBars[2].gameObject, true);
                NGUITools.SetActive(signalBars[3].gameObject, false);
                break;
            case 1:
                sprite = signalBars[1];
                NGUITools.SetActive(signalBars[0].gameObject, true);
                NGUITools.SetActive(signalBars[1].gameObject, true);
                NGUITools.SetActive(signalBars[2].gameObject, false);
                NGUITools.SetActive(signalBars[3].gameObject, false);
                break;
            case 0:
                sprite = signalBars[0];
                NGUITools.SetActive(signalBars[0].gameObject, true);
                NGUITools.SetActive(signalBars[1].gameObject, false);
                NGUITools.SetActive(signalBars[2].gameObject, false);
                NGUITools.SetActive(signalBars[3].gameObject, false);
                break;
            default:
                sprite = signalBars[0];
                Debug.LogError("error with signal level: " + signalLevel);
                break;
        }

        // Only the top lit bar follows fullBars; the bars below it stay on.
        if (fullBars)
            NGUITools.SetActive(sprite.gameObject, true);
        else
            NGUITools.SetActive(sprite.gameObject, false);
    }

    /// <summary>
    /// Disabling colliders stops the buttons from receiving clicks while leaving them visible.
    /// </summary>
    private void PhoneButtons(bool on)
    {
        for (int i=0; i<phoneButtons.Length; i++) {
            phoneButtons[i].collider.enabled = on;
        }
    }

    public void Accept()
    {
        // An empty entry is ignored, so Accept never counts as a wrong attempt on its own.
        if (enteredNo.Length > 0)
            CheckIfWon();
    }

    public void Cancel()
    {
        if (enteredNo.Length > 0) {
            // Removes the last typed digit; an empty entry is left alone.
            enteredNo = enteredNo.Remove(enteredNo.Length - 1);
            FillPhoneScreen();
        }
    }

    public void NumberButton(GameObject go)
    {
        // Stops any earlier sound, including a stoppable lose sound, before the key tone plays.
        phoneATaxi.restaurantFlow.StopSoundEffect();
        waiterBubble.Hide();
        NGUITools.SetActive(cheatButton.gameObject, true);

        string s = go.name;
        // The button's GameObject name must be a single digit; int.Parse throws on any other name.
        int number = int.Parse(s);
        enteredNo += number;
        FillPhoneScreen();

        // Digits in the same keypad column share a tone: 1, 4 and 7 use clip 2; 0, 2, 5 and 8 use
        // clip 1; 3, 6 and 9 use clip 0.
        switch (number) {
            case 1:
            case 4:
            case 7:
                phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[2]);
                break;
            case 0:
            case 2:
            case 5:
            case 8:
                phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[1]);
                break;
            case 3:
            case 6:
            case 9:
                phoneATaxi.restaurantFlow.PlaySoundEffect(buttonPressAudio[0]);
                break;
            default: Debug.LogError("Error with button number: " + number);
                break;
        }

        // Once the entry grows longer than noOfDigits it is checked automatically. If it is two or
        // more longer, it is cleared and this press is replayed as the first digit.
        if (enteredNo.Length > noOfDigits + 1) {
            ResetNumber();
            NumberButton(go);
        } else if (enteredNo.Length > noOfDigits)
            CheckIfWon();        
    }

    public void ResetNumber()
    {
        enteredNo = string.Empty;
        phoneScreen.text = enteredNo;
        phoneScreen.color = Color.white;
    }

    private void FillPhoneScreen()
    {
        // Separators are inserted before a digit is appended. With 10 digits, "1234567" becomes
        // "(123)-456-7"; with 7 digits, "12345" becomes "123-45". Six-digit numbers get no
        // separators.
        string tempString = string.Empty;

        for (int i=0; i<enteredNo.Length; i++) {
            if (noOfDigits == 10) {
                if (i == 3)
                    tempString = "(" + tempString + ")-";
                if (i == 6)
                    tempString = tempString + "-";
            } else if (noOfDigits == 7)
                if (i == 3)
                    tempString = tempString + "-";
            tempString = tempString + enteredNo[i];
        }
        phoneScreen.text = tempString;
        phoneScreen.color = Color.white;
    }

    private void CheckIfWon()
    {
        // Hides the cheat button after every check; the next key press shows it again.
        NGUITools.SetActive(cheatButton.gameObject, false);

        if (enteredNo == phoneNo) {
            phoneScreen.text = "Correct!";
            phoneScreen.color = Color.green;
            PhoneButtons(false);
            waiter.characterBody.charAnim.characterAnimation.ExpressionChange("ecstatic player");
            phoneATaxi.Win();
            phoneATaxi.restaurantFlow.PlaySoundEffect(winSFX);
        } else {
            phoneScreen.text = "Wrong!";
            phoneScreen.color = Color.red;
            phoneATaxi.restaurantFlow.PlaySoundEffectStoppable(loseSFX);
            // A wrong entry costs one signal bar. From 3, two wrong entries leave 1 and call
            // Wrong, and a third drops to 0 and calls Lose.
            signalLevel--;
            if (signalLevel < 1) {
                PhoneButtons(false);
                waiter.characterBody.charAnim.characterAnimation.ExpressionChange("distraught player");
                phoneATaxi.Lose();                
            } else
                phoneATaxi.Wrong();
        }

        // Clears the entry after every outcome, but the screen keeps showing "Correct!" or
        // "Wrong!" until the next key press.
        enteredNo = string.Empty;
    }

    public void Cheat()
    {
        // The coin check casts the uint price to int, while the removal and stat calls take the
        // uint directly.
        if ( Player.HasEnoughCoins( (int)cheatCost ) ) {
            Debug.Log("Cheat");
            Top.RemoveCoinsFromPlayer(cheatCost);
            phoneATaxi.restaurantFlow.PlayMoneySoundEffect();

            Top.Stats.Analytics.CheatUsed("Phone Taxi");
            Top.Stats.UpdateStat("Times Cheated");
            Top.Stats.UpdateStat("Coins spent on Cheating", cheatCost);

            // Shows the waiter's speech bubble once paid for; NumberButton hides it again on the
            // next key press.
            waiterBubble.ShowBubble(true);
            NGUITools.SetActive(cheatButton.gameObject, false);
        } else {
            Debug.Log("No Cheat");
            KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
            kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
            Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI );
            // Clears any callback left from an earlier message so nothing runs when this comment
            // closes.
            Top.Kitty.MessageFinished = null;
        }
    }

    private void UpdateBattery(int percent)
    {
        batteryLabel.text = percent.ToString() + "%";
        // Maps 0 to 100 percent onto the sprite's 0 to 1 fill range.
        batteryFillSprite.fillAmount = percent / 100f;
    }

    private IEnumerator UpdateBatteryLevelCoroutine()
    {
        // Lowers the battery by 1 percent every 20 to 60 seconds until it is 10 below the start,
        // e.g. from 50 it stops at 40.
        while (batteryLevel > startBatteryLevel - 10) {
            yield return new WaitForSeconds(Random.Range(20f, 60f));
            batteryLevel--;
            UpdateBattery(batteryLevel);
        }
    }


}
