/*
 * Runs a salon screen where the player can restyle the client before a date, paying coins and
 * clock time. Populate must run first: it resets the clock, draws the client and builds the three
 * mannequin Character copies that every options screen reuses. Each Show...Options method copies
 * the client into the mannequins again, randomises one group of features, draws them and prices
 * them through FillPrices. A Choice method stores one mannequin and its costs, ShowFinalChoice
 * previews that look, and Confirm charges the player and copies the look into Top.client. The
 * fields choiceScreen and resetConversationNumber carry the open category from the options screen
 * to Refresh, ShowFinalChoice and Confirm.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// A MonoBehaviour whose public methods are called from scene buttons. Many panels are shown and
/// hidden with NGUITools.SetActive, and each screen method sets the full set of panels it needs, so
/// the screens can be entered in any order.
/// </summary>
public class SalonScreen : MonoBehaviour
{

    #region variables
    public FlowDatingAgency flowDatingAgency;

    public SalonClock clock;
    public AudioSource audioSource;
    public AudioClip[] pokeSFX, selectSFX, sortSFX;
    public AudioClip backSFX, tipSFX, chooseSFX, removeSFX;
    public AudioClip[] bioTabAudio;
    /// <summary>
    /// A play order over the three sound variants. ClipSFX steps through it and shuffles it once
    /// the end is reached, so any array indexed with ClipSFX needs at least three entries.
    /// </summary>
    private int[] clips = new int[3] { 0, 1, 2 };
    /// <summary>
    /// Position in clips. It starts at 0, but ClipSFX increments before reading, so the first call
    /// returns clips[1].
    /// </summary>
    private int clipNo = 0;

    // client
    public CharacterBody clientBody, newClientBody;
    /// <summary>
    /// Three working copies of the client, one per option slot. They are created once in Populate
    /// and refilled from Top.client by export and import, never recreated, so every method that
    /// touches them needs Populate to have run.
    /// </summary>
    private Character[] mannequinClient;
    public CharacterBody[] mannequinBody;

    // candidate
    public CharacterBody candidateBody;
    public Bio candidateBio;
    public HotSeatHearts candidateHearts;
    public GameObject[] candidateGUI;
    public UITexture candidateBioFBTexture;
    // gui
    public GameObject[] questionButtons;
    public UISprite background, giftShopBackground;
    public GameObject homeGUI, acceptGUI, optionsGUI;
    public GiftScreen giftScreenGUI;
    public UIButton hairColourButton, hairStyleButton, facialButton, outfitsButton, giftsButton, giftRemoveButton;

    /// <summary>
    /// The open category: 1 hair colour, 2 hairstyle, 3 facial hair or make-up, 4 clothes. It stays
    /// 0 until an options screen is opened, and Refresh logs an error for 0.
    /// </summary>
    private int choiceScreen;
    public UILabel[] coinCostLabel, timeCostLabel;
    /// <summary>
    /// Per-slot prices for the three mannequins, filled by FillPrices. Index i always matches
    /// mannequinClient[i] and mannequinBody[i].
    /// </summary>
    private int[] coinCost, timeCost;
    public UILabel finalCoinCostLabel, finalTimeCostLabel;
    /// <summary>
    /// Costs of the single look the player picked, copied from coinCost and timeCost by Choice1 to
    /// Choice3 and charged by Confirm.
    /// </summary>
    private int finalCoinCost, finalTimeCost;
    public UILabel giftsLabel;
    public UISprite giftsBoxSprite;
    public UIGiftImageController giftsImageController;
    public UISprite candidateIcon;
    public UILabel candidateName;
    /// <summary>
    /// The hadConversation slot that Confirm clears on every database character. It is -1 until an
    /// options screen sets it, so Confirm depends on an options screen having been opened first.
    /// </summary>
    private int resetConversationNumber = -1;
    /// <summary>
    /// Remembers each icon's sprite name from before a lock icon replaced it, so that
    /// SetHomeButtonState can put the original icon back on unlock.
    /// </summary>
    private Dictionary<UISprite, string> lockedIconNames = new Dictionary<UISprite, string>();
    #endregion

    #region methods

    /// <summary>
    /// Entry point for the screen, and it must come before any other method here. It sets up the
    /// candidate header, resets the clock, redraws the client and builds the mannequin copies, then
    /// falls through to the home screen.
    /// </summary>
    public void Populate()
    {
        timeCost = new int[3];
        coinCost = new int[3];



        // Only a friend who has a real avatar shows the custom first name; everyone else shows the
        // plain firstName.
        if (Top.candidate.facebookFriend && Top.candidate.realAvatar)
        {
            candidateName.text = Top.candidate.customFirstName;
        }
        else
        {
            candidateName.text = Top.candidate.firstName;
        }

        candidateIcon.atlas = Top.PortraitMaker.atlas;

        // The portrait sprite is looked up by "First_Last". The same key is stored on the
        // candidate as databasePortraitName, so other code can find the portrait again.
        string name = string.Format("{0}_{1}", Top.candidate.firstName, Top.candidate.lastName);
        Top.candidate.databasePortraitName = name;
        candidateIcon.spriteName = name;

        candidateIcon.MakePixelPerfect();

        // The negative x scale mirrors the portrait horizontally. The same scale, -0.9, is used on
        // the mannequins.
        candidateIcon.transform.localScale = new Vector3(-0.9f, 0.9f, 1f);


        // -----------------------------------
        Top.client.clientUsedSalon = false;

        // The clock is reset once per visit. Confirm subtracts from it, and NextAreaInFlow turns
        // what is left into lateness.
        clock.Reset();

        // CLIENT SET UP
        clientBody.character = Top.client;
        clientBody.GenerateCharacter();
        clientBody.charAnim.SnapPlayer();

        // One export string is imported three times, so each mannequin starts as its own object
        // that equals the client.
        string exportString = Top.client.CharacterExport();
        mannequinClient = new Character[3];
        for (int i = 0; i < 3; i++)
        {
            mannequinClient[i] = ScriptableObject.CreateInstance<Character>();
            mannequinClient[i].CharacterImport(exportString);
        }



        // Opening on the home screen also sets which buttons are locked, from the current
        // Progression flags.
        ReturnToHomeScreen();

        Top.ShowTutorialMessage("#tutorial22");

    }

    /// <summary>
    /// Fills coinCost, timeCost and their labels for the three mannequins. It reads each
    /// mannequin's current feature index as the row of a CharacterData table and parses a fixed
    /// column of that row as the coin price. The time cost is the same for every slot within a
    /// category.
    /// </summary>
    private void FillPrices(int category)
    {

        // Gender 0 reads the male tables and the facial hair table. Any other gender reads the
        // female tables, and category 3 becomes make-up.
        for (int i = 0; i < 3; i++)
        {
            // these hardcoded numbers are places in the price array string ... ugly
            if (Top.client.genderNumber == 0)
            {
                switch (category)
                {
                    case 1:
                        // Int32.Parse throws FormatException if the table cell is not plain
                        // integer text. An out-of-range feature index also throws here.
                        coinCost[i] = System.Int32.Parse(CharacterData.colour_hair_male[mannequinBody[i].character.colour_hair][14]);
                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hair_colour");
                        break;
                    case 2:
                        coinCost[i] = System.Int32.Parse(CharacterData.hairstyles_male[mannequinBody[i].character.hairstyle][7]);
                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hairstyle");
                        break;
                    case 3:
                        coinCost[i] = System.Int32.Parse(CharacterData.facial_hair[mannequinBody[i].character.facial_hair][6]);
                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_facial_hair");
                        break;
                    case 4:
                        coinCost[i] = System.Int32.Parse(CharacterData.clothing_inner_male[mannequinBody[i].character.clothing_inner][7]);
                        // Clothes are priced as the sum of six items. For example, cells of 10,
                        // 20, 0, 5, 0 and 5 give a coin cost of 40.
                        coinCost[i] += System.Int32.Parse(CharacterData.clothing_outer_male[mannequinBody[i].character.clothing_outer][6]);
                        coinCost[i] += System.Int32.Parse(CharacterData.accessories_body_male[mannequinBody[i].character.accessories_body][7]);
                        coinCost[i] += System.Int32.Parse(CharacterData.glasses_male[mannequinBody[i].character.glasses][6]);
                        coinCost[i] += System.Int32.Parse(CharacterData.earrings_male[mannequinBody[i].character.earring][6]);
                        coinCost[i] += System.Int32.Parse(CharacterData.accessories_hair_male[mannequinBody[i].character.accessories_hair][6]);

                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_clothes");
                        break;
                    // On an unknown category the error is logged, and this slot's costs keep their
                    // old values. The labels below still get rewritten with them.
                    default:
                        Debug.LogError("Wrong category: " + category);
                        break;
                }
            }
            else
            {

                switch (category)
                {
                    case 1:
                        coinCost[i] = System.Int32.Parse(CharacterData.colour_hair_female[mannequinBody[i].character.colour_hair][14]);
                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hair_colour");
                        break;
                    case 2:
                        coinCost[i] = System.Int32.Parse(CharacterData.hairstyles_female[mannequinBody[i].character.hairstyle][7]);
                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_hairstyle");
                        break;
                    case 3:
                        coinCost[i] = System.Int32.Parse(CharacterData.make_up[mannequinBody[i].character.make_up][6]);
                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_makeup");
                        break;
                    case 4:
                        coinCost[i] = System.Int32.Parse(CharacterData.clothing_inner_female[mannequinBody[i].character.clothing_inner][7]);
                        coinCost[i] += System.Int32.Parse(CharacterData.clothing_outer_female[mannequinBody[i].character.clothing_outer][6]);
                        coinCost[i] += System.Int32.Parse(CharacterData.accessories_body_female[mannequinBody[i].character.accessories_body][7]);
                        coinCost[i] += System.Int32.Parse(CharacterData.glasses_female[mannequinBody[i].character.glasses][6]);
                        coinCost[i] += System.Int32.Parse(CharacterData.earrings_female[mannequinBody[i].character.earring][6]);
                        coinCost[i] += System.Int32.Parse(CharacterData.accessories_hair_female[mannequinBody[i].character.accessories_hair][6]);
                        timeCost[i] = (int)PriceHelper.GetPriceFromHash("#price_salon_time_clothes");
                        break;
                    default:
                        Debug.LogError("Wrong category: " + category);
                        break;
                }
            }
            // The time cost is shown with a leading minus, because Confirm subtracts it from the
            // clock.
            timeCostLabel[i].text = "-" + timeCost[i].ToString();
            coinCostLabel[i].text = coinCost[i].ToString();
        }
    }

    /// <summary>
    /// Opens the hair colour options. It resets the mannequins to the client, then gives each one a
    /// different hair colour that also differs from the client's own.
    /// </summary>
    public void ShowHairColourOptions()
    {
        // generate new clients hair colours

        Top.ShowTutorialMessage("#tutorial23");

        // ClipSFX is called on every play, so repeated clicks rotate through the three select
        // sounds.
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);

        choiceScreen = 1;
        string exportString = Top.client.CharacterExport();

        // Importing again wipes any change left from an earlier options screen or roll, so only
        // this category differs from the client.
        for (int i = 0; i < mannequinClient.Length; i++)
        {
            mannequinClient[i].CharacterImport(exportString);
        }




        // Slot 0 holds the client's current value, so NewRandomFeature rejects it. Each new pick
        // is written back into the array before the next draw, so the three options are also
        // distinct from each other.
        int[] usedFeature = new int[4];
        usedFeature[0] = Top.client.colour_hair; // original
        usedFeature[1] = NewRandomFeature(8, usedFeature);
        usedFeature[2] = NewRandomFeature(8, usedFeature);
        usedFeature[3] = NewRandomFeature(8, usedFeature);


        // give them unique hair colours

        mannequinClient[0].colour_hair = usedFeature[1];
        mannequinClient[1].colour_hair = usedFeature[2];
        mannequinClient[2].colour_hair = usedFeature[3];

        // The mannequins are frozen: they do not blink or idle. They share one position and scale
        // so they look the same across the slot frames.
        for (int i = 0; i < 3; i++)
        {
            mannequinBody[i].character = mannequinClient[i];
            mannequinBody[i].GenerateCharacter();
            mannequinBody[i].charAnim.DontBlink();
            mannequinBody[i].charAnim.idleAnimate = false;

            mannequinBody[i].transform.localPosition = new Vector3(35f, 70f, 0f);
            mannequinBody[i].transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
        }
        // Prices must be filled after the features are set, because FillPrices reads them from the
        // mannequins.
        FillPrices(1);



        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, false);
        }
        NGUITools.SetActive(optionsGUI, true);

        // Stored so that Confirm can clear this slot of hadConversation on every database
        // character after a hair colour purchase.
        resetConversationNumber = 16;



    }

    /// <summary>
    /// Hairstyle version of ShowHairColourOptions. It draws three distinct hairstyles that also
    /// differ from the client's current one.
    /// </summary>
    public void ShowHairStyleOptions()
    {
        // generate new clients hairstyles
        Top.ShowTutorialMessage("#tutorial24");

        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
        choiceScreen = 2;
        string exportString = Top.client.CharacterExport();
        for (int i = 0; i < mannequinClient.Length; i++)
        {
            mannequinClient[i].CharacterImport(exportString);
        }
        int[] usedFeature = new int[4];
        usedFeature[0] = Top.client.hairstyle; // original
        usedFeature[1] = NewRandomFeature(9, usedFeature);
        usedFeature[2] = NewRandomFeature(9, usedFeature);
        usedFeature[3] = NewRandomFeature(9, usedFeature);

        // give them unique hairstyles
        mannequinClient[0].hairstyle = usedFeature[1];
        mannequinClient[1].hairstyle = usedFeature[2];
        mannequinClient[2].hairstyle = usedFeature[3];

        // All three mannequins also get their hair accessory set to 1, alongside the new style.
        // This is priced in the clothes category, not here.
        mannequinClient[0].accessories_hair = 1;
        mannequinClient[1].accessories_hair = 1;
        mannequinClient[2].accessories_hair = 1;
        
            


        for (int i = 0; i < 3; i++)
        {
            mannequinBody[i].character = mannequinClient[i];
            mannequinBody[i].GenerateCharacter();
            mannequinBody[i].charAnim.DontBlink();
            mannequinBody[i].charAnim.idleAnimate = false;
            mannequinBody[i].transform.localPosition = new Vector3(35f, 70f, 0f);
            mannequinBody[i].transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
        }

        FillPrices(2);

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, false);
        }
        NGUITools.SetActive(optionsGUI, true);
        // The hairstyle purchase clears a different hadConversation slot than the other
        // categories.
        resetConversationNumber = 14;
    }

    /// <summary>
    /// Category 3 depends on gender. Gender 0 rolls facial hair, and any other gender rolls
    /// make-up. The same split decides which price table FillPrices reads.
    /// </summary>
    public void ShowFacialStyleOptions()
    {
        // generate new clients facial styles
        Top.ShowTutorialMessage("#tutorial27");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
        choiceScreen = 3;
        string exportString = Top.client.CharacterExport();
        for (int i = 0; i < mannequinClient.Length; i++)
        {
            mannequinClient[i].CharacterImport(exportString);
        }

        int[] usedFeature = new int[4];
        // Must match the gender test in FillPrices and ReturnToHomeScreen, so that the rolled
        // feature, its price and the unlocked button all agree.
        if (Top.client.genderNumber == 0)
        {
            usedFeature[0] = Top.client.facial_hair; // original
            usedFeature[1] = NewRandomFeature(10, usedFeature);
            usedFeature[2] = NewRandomFeature(10, usedFeature);
            usedFeature[3] = NewRandomFeature(10, usedFeature);

            // give them unique facial hair styles
            mannequinClient[0].facial_hair = usedFeature[1];
            mannequinClient[1].facial_hair = usedFeature[2];
            mannequinClient[2].facial_hair = usedFeature[3];

        }
        else
        {
            usedFeature[0] = Top.client.make_up; // original
            usedFeature[1] = NewRandomFeature(11, usedFeature);
            usedFeature[2] = NewRandomFeature(11, usedFeature);
            usedFeature[3] = NewRandomFeature(11, usedFeature);

            // give them unique makeup
            mannequinClient[0].make_up = usedFeature[1];
            mannequinClient[1].make_up = usedFeature[2];
            mannequinClient[2].make_up = usedFeature[3];
        }

        for (int i = 0; i < 3; i++)
        {
            mannequinBody[i].character = mannequinClient[i];
            mannequinBody[i].GenerateCharacter();
            mannequinBody[i].charAnim.DontBlink();
            mannequinBody[i].charAnim.idleAnimate = false;
            mannequinBody[i].transform.localPosition = new Vector3(35f, 70f, 0f);
            mannequinBody[i].transform.localScale = new Vector3(-0.9f, 0.9f, 1f);
        }

        FillPrices(3);
        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, false);
        }
        NGUITools.SetActive(optionsGUI, true);
        resetConversationNumber = 13;
    }

    /// <summary>
    /// Draws one value for the given feature from a throwaway copy of the client with a random
    /// stereotype. It recurses until the value is not in alreadyUsedArray, so it relies on the
    /// generator being able to yield an unused value.
    /// </summary>
    private int NewRandomFeature(int featureNumber, int[] alreadyUsedArray)
    {
        // A new Character instance is made on each call, including each retry, so the client's own
        // stereotypeNumber is never changed.
        Character candidate = ScriptableObject.CreateInstance<Character>();
        string exportString = Top.client.CharacterExport();
        candidate.CharacterImport(exportString);
        // Random.Range with int bounds excludes the maximum, so the stereotype is 0 to 9.
        candidate.stereotypeNumber = Random.Range(0, 10);
        int newOne = CharacterAssets.RandomiseCharacterAssets(featureNumber, candidate);

        bool found = false;
        for (int i = 0; i < alreadyUsedArray.Length; i++)
        {
            if (newOne == alreadyUsedArray[i])
            {
                found = true;
            }
        }

        // On a clash it draws again with a fresh copy and a fresh stereotype. For example, if the
        // client's value is 3 and the draw gives 3, it draws again.
        if (found)
        {
            return NewRandomFeature(featureNumber, alreadyUsedArray);
        }
        else
        {
            return newOne;
        }

    }

    /// <summary>
    /// Clothes options. Unlike the other categories, each mannequin gets a whole random outfit with
    /// its colours, and outfits are not checked for being distinct.
    /// </summary>
    public void ShowClothesStyleOptions()
    {
        Top.ShowTutorialMessage("#tutorial25");

        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
        choiceScreen = 4;
        string exportString = Top.client.CharacterExport();
        for (int i = 0; i < mannequinClient.Length; i++)
        {
            mannequinClient[i].CharacterImport(exportString);
        }






        // NewRandomClothes takes the array element by ref and changes that mannequin's own
        // Character object in place.
        for (int i = 0; i < 3; i++)
        {
            NewRandomClothes(ref mannequinClient[i]);
            mannequinBody[i].character = mannequinClient[i];
            mannequinBody[i].GenerateCharacter();
            mannequinBody[i].charAnim.DontBlink();
            mannequinBody[i].charAnim.idleAnimate = false;
            // Clothes mannequins sit higher and smaller (y 130, scale 0.8) than on the other
            // screens (y 70, scale 0.9), so that the outfit fits in the frame.
            mannequinBody[i].transform.localPosition = new Vector3(35f, 130f, 0f);
            mannequinBody[i].transform.localScale = new Vector3(-0.8f, 0.8f, 1f);
        }
        FillPrices(4);
        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, false);
        }
        NGUITools.SetActive(optionsGUI, true);


        resetConversationNumber = 15;
    }

    /// <summary>
    /// Picks one random stereotype for the character, then rolls every clothing and accessory item
    /// and its colour from it. All the pieces are rolled against that one stereotype, and the
    /// stereotype number itself stays on the mannequin.
    /// </summary>
    private void NewRandomClothes(ref Character character)
    {


        character.stereotypeNumber = Random.Range(0, 10);

        character.clothing_inner = CharacterAssets.RandomiseCharacterAssets(12, character);
        character.clothing_outer = CharacterAssets.RandomiseCharacterAssets(13, character);
        character.accessories_body = CharacterAssets.RandomiseCharacterAssets(14, character);
        character.glasses = CharacterAssets.RandomiseCharacterAssets(16, character);
        character.accessories_hair = CharacterAssets.RandomiseCharacterAssets(15, character);
        character.earring = CharacterAssets.RandomiseCharacterAssets(17, character);

        character.colour_clothes_inner = CharacterAssets.RandomiseCharacterAssets(19, character);
        character.colour_clothes_outer = CharacterAssets.RandomiseCharacterAssets(18, character);
        character.colour_clothes_accessory = CharacterAssets.RandomiseCharacterAssets(20, character);
        character.colour_hair_accessory = CharacterAssets.RandomiseCharacterAssets(21, character);
        character.colour_glasses = CharacterAssets.RandomiseCharacterAssets(22, character);
        character.colour_earring = CharacterAssets.RandomiseCharacterAssets(23, character);





    }

    /// <summary>
    /// Choice1 to Choice3 differ only in the slot index. Each copies that slot's costs and hands
    /// the slot's mannequin to the preview body.
    /// </summary>
    public void Choice1()
    {
        finalTimeCost = timeCost[0];
        finalCoinCost = coinCost[0];
        // This stores a reference to the mannequin, not a copy. Later imports into
        // mannequinClient[0] therefore also change what newClientBody shows.
        newClientBody.character = mannequinClient[0];
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
        ShowFinalChoice();
    }

    public void Choice2()
    {
        finalTimeCost = timeCost[1];
        finalCoinCost = coinCost[1];
        newClientBody.character = mannequinClient[1];
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
        ShowFinalChoice();
    }
    public void Choice3()
    {
        finalTimeCost = timeCost[2];
        finalCoinCost = coinCost[2];
        newClientBody.character = mannequinClient[2];
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
        ShowFinalChoice();
    }

    /// <summary>
    /// Switches to the gift picker, hiding every salon panel and the clock. The picker opens on the
    /// category list when both gift tiers are unlocked, or straight on the one list that is
    /// unlocked.
    /// </summary>
    public void ShowGiftsList()
    {
        Top.ShowTutorialMessage("#tutorial26");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
        // hide main bits

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
            NGUITools.SetActive(gameObject, false);
        NGUITools.SetActive(optionsGUI, false);

        // The clock is hidden only here and brought back by ReturnToHomeScreen.
        NGUITools.SetActive(clock.transform.parent.gameObject, false);

        // turn on gift picker
        NGUITools.SetActive(giftScreenGUI.gameObject, true);

        // If neither tier is unlocked, the picker is shown without being filled.
        // ReturnToHomeScreen locks the gifts button in that case, so this path is not normally
        // reached.
        if (Progression.salonCheapGiftsUnlocked && Progression.salonExpensiveGiftsUnlocked)
        {
			giftScreenGUI.PopulateCategories();
        }
        else if (Progression.salonExpensiveGiftsUnlocked)
        {
            giftScreenGUI.GoToExpensiveGiftList();
        }
        else if (Progression.salonCheapGiftsUnlocked)
        {
            giftScreenGUI.GoToCheapGiftList();
        }
    }



    /// <summary>
    /// Shows the chosen look and its costs on the accept panel, and asks Kitty for a styling
    /// comment on it. Choice1 to Choice3 must have set newClientBody.character and the final costs
    /// first.
    /// </summary>
    public void ShowFinalChoice()
    {
        newClientBody.GenerateCharacter();
        newClientBody.charAnim.DontBlink();
        // Concatenating with string.Empty turns the int into label text.
        finalCoinCostLabel.text = string.Empty + finalCoinCost;
        finalTimeCostLabel.text = "-" + finalTimeCost;
        NGUITools.SetActive(optionsGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, false);
        }
        NGUITools.SetActive(acceptGUI, true);


        KittyMessageUI h = KittyMessageUI.MakeHUD();
        h.position = KittyMessageScreenPosition.BottomLeft;

        // Clearing the callback stops a handler left by an earlier message from firing when this
        // comment closes.
        Top.Kitty.MessageFinished = null;

        int stereotypeNumber = 0;
        switch (choiceScreen)
        {
            // Hair colour has no Kitty comment, and neither does 0, the case where no options
            // screen has been opened.
            case 0:
            case 1:
                break;

            case 2:
                // The stereotype count picks the message key. A count of 1 or 2 picks the key with
                // that number, and any other count picks the third. KittyFashonTip has also
                // written the stereotype names the message can show.
                stereotypeNumber = KittyFashonTip(newClientBody.character, 2);

                if (stereotypeNumber == 1)
                    Top.Kitty.ShowComment("#kitty_mirror_salon_hairStyle1", h);
                else if (stereotypeNumber == 2)
                    Top.Kitty.ShowComment("#kitty_mirror_salon_hairStyle2", h);
                else
                    Top.Kitty.ShowComment("#kitty_mirror_salon_hairStyle3", h);
                break;
            case 3:
                stereotypeNumber = KittyFashonTip(newClientBody.character, 3);

                if (stereotypeNumber == 1)
                    Top.Kitty.ShowComment("#kitty_mirror_salon_facial1", h);
                else if (stereotypeNumber == 2)
                    Top.Kitty.ShowComment("#kitty_mirror_salon_facial2", h);
                else
                    Top.Kitty.ShowComment("#kitty_mirror_salon_facial3", h);
                break;

            case 4:
                stereotypeNumber = KittyFashonTip(newClientBody.character, 4);

                if (stereotypeNumber == 1)
                    Top.Kitty.ShowComment("#kitty_mirror_salon_outfits1", h);
                else if (stereotypeNumber == 2)
                    Top.Kitty.ShowComment("#kitty_mirror_salon_outfits2", h);
                else
                    Top.Kitty.ShowComment("#kitty_mirror_salon_outfits3", h);

                break;

            // Unknown screen numbers are only logged, so the accept panel is still shown.
            default:
                Debug.Log("Choice Screen : " + choiceScreen);
                break;

        }
    }

    /// <summary>
    /// Cancel from the options screen. It throws away the rolled options by copying the client back
    /// into the mannequins, then returns home.
    /// </summary>
    public void Reset()
    {
        audioSource.PlayOneShot(backSFX);
        // reset hair
        string exportString = Top.client.CharacterExport();

        // Because newClientBody holds a reference to one mannequin, this also resets the preview.
        for (int i = 0; i < mannequinClient.Length; i++)
        {
            mannequinClient[i].CharacterImport(exportString);
        }
        ReturnToHomeScreen();
    }


    /// <summary>
    /// Shows only the home panel and sets every home button from Progression: locked buttons are
    /// greyed out, ignore touches and show a lock icon. It is also the common exit after Populate,
    /// Reset and Confirm.
    /// </summary>
    public void ReturnToHomeScreen()
    {
        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(optionsGUI, false);
        NGUITools.SetActive(giftScreenGUI.gameObject, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, false);
        }
        NGUITools.SetActive(homeGUI, true);

        // Hides any Kitty message still open from the options or accept screens.
        Top.Kitty.ForceHide();

        // show buttons or not

        SetHomeButtonState(hairColourButton, Progression.salonColouristUnlocked);
        // The gifts button is unlocked when either gift tier is unlocked.
        SetHomeButtonState(hairStyleButton, Progression.salonHairStylistUnlocked);
        SetHomeButtonState(outfitsButton, Progression.salonStylistUnlocked);
        SetHomeButtonState(giftsButton, Progression.salonCheapGiftsUnlocked || Progression.salonExpensiveGiftsUnlocked);

        // The advice buttons are shown exactly when their matching style button is unlocked. Index
        // 0 is hairstyle, 1 is facial hair or make-up, and 2 is outfits, the same order as
        // AdviceButton2 to AdviceButton4.
        NGUITools.SetActive(questionButtons[0], Progression.salonHairStylistUnlocked);
        NGUITools.SetActive(questionButtons[2], Progression.salonStylistUnlocked);

        // The facial button and its advice button follow the barber unlock for gender 0 and the
        // make-up unlock otherwise, the same split used when the options are rolled.
        if (Top.client.genderNumber == 0)
        {

            SetHomeButtonState(facialButton, Progression.salonBarberUnlocked);
            NGUITools.SetActive(questionButtons[1], Progression.salonBarberUnlocked);
        }
        else
        {
            SetHomeButtonState(facialButton, Progression.salonMakeupArtistUnlocked);
            NGUITools.SetActive(questionButtons[1], Progression.salonMakeupArtistUnlocked);
        }

        // Brings back the clock that ShowGiftsList hides.
        NGUITools.SetActive(clock.transform.parent.gameObject, true);

        UpdateGiftButton();

		// Sets the client back to default facing the player, replacing any happy, thinking or
		// poked animation.
		clientBody.charAnim.characterAnimation.Default();
		clientBody.charAnim.characterAnimation.LookAtPlayer();
	}

    /// <summary>
    /// Goes from the accept panel back to the options panel. The same mannequins and prices stay,
    /// because nothing is re-rolled here.
    /// </summary>
    public void BackToOptionsScreen()
    {

        Top.Kitty.ForceHide();

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, false);
        }
        NGUITools.SetActive(optionsGUI, true);

        audioSource.PlayOneShot(backSFX);
    }

    /// <summary>
    /// Re-rolls the open category by calling its Show method again. That also replays the tutorial
    /// hint, the select sound and the price fill.
    /// </summary>
    public void Refresh()
    {

        // regenerate the options for the current screen
        switch (choiceScreen)
        {
            case 1:
                ShowHairColourOptions();
                break;
            case 2:
                ShowHairStyleOptions();
                break;
            case 3:
                ShowFacialStyleOptions();
                break;
            case 4:
                ShowClothesStyleOptions();
                break;
            // choiceScreen is still 0 if no options screen has been opened, and that case lands
            // here.
            default:
                Debug.LogError("Incorrect screen number");
                break;
        }

    }

    /// <summary>
    /// Buys the previewed look if the player can afford the coin cost. Time is not checked, so the
    /// clock may be driven below zero, and NextAreaInFlow counts that as lateness.
    /// </summary>
    public void Confirm()
    {
        if (Player.HasEnoughCoins(finalCoinCost))
        {
            // Time and coins are only taken after the coin check passes. A failed check changes
            // nothing and only shows Kitty's message.
            clock.SubtractTime(finalTimeCost);
            Top.Stats.UpdateStat("Time Spent in Salon", finalTimeCost);
            Top.Stats.UpdateStat("Coins spent in Salon", finalCoinCost);
            // finalCoinCost comes from parsed table values and is cast to uint for removal.
            Top.RemoveCoinsFromPlayer((uint)finalCoinCost);

            // populate client



            string exportString = newClientBody.character.CharacterExport();
            // The client takes a copy of the chosen look through export and import, so the client
            // and the mannequin stay separate objects.
            Top.client.CharacterImport(exportString);

            clientBody.character = Top.client;

            clientBody.GenerateCharacter();
            clientBody.charAnim.SnapPlayer();

            // repopulate array of characters

            string bothClientExportStrings = Top.client.CharacterExport();
            // The mannequins are refilled from the updated client, so the next options screen
            // starts from the new look.
            for (int i = 0; i < mannequinClient.Length; i++)
            {
                mannequinClient[i].CharacterImport(bothClientExportStrings);
            }

            // Populate clears this flag, so it marks a purchase during the current visit.
            Top.client.clientUsedSalon = true;


            // Maps the category to a label for analytics. Any unexpected screen number is reported
            // as "Unknown".
            string conversationType = null;
            switch (choiceScreen)
            {
                case 1:
                    conversationType = "Hair Colour";
                    break;
                case 2:
                    conversationType = "Hairstyle";
                    break;
                case 3:
                    conversationType = "Facial";
                    break;
                case 4:
                    conversationType = "Clothes";
                    break;
                default:
                    conversationType = "Unknown";
                    break;
            }

            if (!string.IsNullOrEmpty(conversationType))
            {
                Top.Stats.Analytics.SalonUsed(conversationType);
            }


            // Clears one hadConversation flag on every character in Top.databaseList, using the
            // slot chosen by the options screen that was open. For example, a hairstyle purchase
            // clears slot 14 on each of them.
            for (int i = 0; i < Top.databaseList.Count; i++)
            {
                Character tempCandidate = Top.databaseList[i];
                tempCandidate.hadConversation[resetConversationNumber] = false;
            }

            flowDatingAgency.audioSource.PlayOneShot(flowDatingAgency.moneyAudio);

            // Returning home first resets the client animation. The happy animation is played
            // after that so it is not overwritten.
            ReturnToHomeScreen();

            clientBody.charAnim.anim.Play("characterAnim_happyPlayer02");

            flowDatingAgency.vocalTools.PlayClient("characterAnim_happyPlayer02");
        }
        else
        {
            Top.Kitty.ShowComment("#kitty_not_enough_coins");

        }
    }

    /// <summary>
    /// Sets the gifts button from Top.dateGiftNumber. A value of 0 or more means a gift is chosen:
    /// its picture, label, remove button and a green button are shown. A negative value means none
    /// is chosen, and the button is pink or grey depending on the gift unlocks.
    /// </summary>
    public void UpdateGiftButton()
    {
        // -1 is the no-gift value that RemoveGift sets.
        if (Top.dateGiftNumber >= 0)
        {
            NGUITools.SetActive(giftsImageController.gameObject, true);

            // ok, dateGiftNumber is the row number -1 in the ConversationData
			int row = Top.dateGiftNumber + 1;

			// Column 4 of the gift row is used as the sprite name and column 5 as its rotation in
			// degrees. For example, dateGiftNumber 0 reads row 1.
			giftsImageController.giftSprite.spriteName = ConversationData.gift_information[row][4];
			giftsImageController.ForceUpdate();
			float rot = 0f;
			// If the rotation cell does not parse as a float, the image is set back to no
			// rotation, so a rotation from an earlier gift is not kept.
			if (float.TryParse(ConversationData.gift_information[row][5], out rot))
			{
				giftsImageController.transform.rotation = Quaternion.Euler(0f, 0f, rot);
			}
			else
				giftsImageController.transform.rotation = Quaternion.identity;
			

			giftsLabel.text = "Gift Chosen";
            NGUITools.SetActive(giftsBoxSprite.gameObject, false);
            NGUITools.SetActive(giftRemoveButton.gameObject, true);

            UISprite giftButtonSprite = giftsButton.GetComponent<UISprite>();
            giftButtonSprite.spriteName = "button_green";


        }
        else
        {
            NGUITools.SetActive(giftsBoxSprite.gameObject, true);
            giftsLabel.text = "Gifts";
            NGUITools.SetActive(giftsImageController.gameObject, false);
            NGUITools.SetActive(giftRemoveButton.gameObject, false);

            UISprite giftButtonSprite = giftsButton.GetComponent<UISprite>();
            // Uses the same unlock test as the gifts button in ReturnToHomeScreen.
            if (Progression.salonCheapGiftsUnlocked || Progression.salonExpensiveGiftsUnlocked)
            {
                giftButtonSprite.spriteName = "button_pink";
            }
            else
            {
                giftButtonSprite.spriteName = "button_grey";
            }
        }

    }

    /// <summary>
    /// Clears the chosen gift and refreshes the button. The same -1 value is what UpdateGiftButton
    /// treats as no gift.
    /// </summary>
    public void RemoveGift()
    {
        Top.dateGiftNumber = -1;
        audioSource.PlayOneShot(removeSFX);
        UpdateGiftButton();
    }

    /// <summary>
    /// Shows the candidate's profile panel in place of every other salon panel, and plays the
    /// client's thinking animation and voice.
    /// </summary>
    public void CandidateButton()
    {

        candidateBody.character = Top.candidate;
        candidateBody.GenerateCharacter();
        candidateBody.charAnim.DontBlink();
        candidateBody.charAnim.idleAnimate = false;

        candidateBio.Populate(Top.candidate);
        candidateBio.Compare(Top.candidate, Top.client);
        // make sure picks to have tab shows
        candidateBio.bioTabs.TabOne();

        // The hearts widget is shown only for a positive heart count, and Fill is called after
        // noOfHearts is set.
        if (Top.candidate.candidateHearts > 0)
        {
            candidateHearts.noOfHearts = Top.candidate.candidateHearts;
            candidateHearts.Fill();
            NGUITools.SetActive(candidateHearts.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(candidateHearts.gameObject, false);
        }

        // The online picture is used only for a friend whose picture comes back non-null.
        // Otherwise its frame is hidden, so an earlier candidate's picture is not left on show.
        if (Top.candidate.facebookFriend)
        {
            var texture = OnlineHighScores.Instance.GetPictureForOnlineID(Top.candidate.onlineID);

            if (texture != null)
            {
                NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, true);
                candidateBioFBTexture.mainTexture = texture;
            }
            else
            {
                NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, false);
            }

        }
        else
        {
            NGUITools.SetActive(candidateBioFBTexture.transform.parent.gameObject, false);
        }

        NGUITools.SetActive(acceptGUI, false);
        NGUITools.SetActive(optionsGUI, false);
        NGUITools.SetActive(giftScreenGUI.gameObject, false);
        NGUITools.SetActive(homeGUI, false);
        foreach (GameObject gameObject in candidateGUI)
        {
            NGUITools.SetActive(gameObject, true);
        }

        clientBody.charAnim.anim.Play("characterAnim_thinking");
        flowDatingAgency.vocalTools.PlayClient("characterAnim_thinking");
        audioSource.PlayOneShot(selectSFX[ClipSFX()]);
    }

    /// <summary>
    /// Stop before Play restarts the poke animation even when it is already running, so each tap
    /// plays it from the start.
    /// </summary>
    public void PokeClient()
    {
        clientBody.charAnim.anim.Stop();
        clientBody.charAnim.anim.Play("characterAnim_poked01");

        flowDatingAgency.vocalTools.PlayClient("characterAnim_poked_");

        // One of two poke sounds is chosen at random, so pokeSFX needs at least two entries.
        if (ToolBox.RandomBool())
            audioSource.PlayOneShot(pokeSFX[0]);
        else
            audioSource.PlayOneShot(pokeSFX[1]);
    }

    /// <summary>
    /// AdviceButton2 to AdviceButton4 map to QuestionButton 1 to 3, which give hairstyle, facial
    /// and outfit advice.
    /// </summary>
    public void AdviceButton2()
    {
        QuestionButton(1);
        audioSource.PlayOneShot(tipSFX);
    }

    public void AdviceButton3()
    {
        QuestionButton(2);
        audioSource.PlayOneShot(tipSFX);
    }

    public void AdviceButton4()
    {
        QuestionButton(3);
        audioSource.PlayOneShot(tipSFX);
    }

    /// <summary>
    /// Shows Kitty's advice about the client's current look, in the middle of the screen. It uses
    /// the same stereotype count mapping as ShowFinalChoice, but with the advice message keys.
    /// </summary>
    private void QuestionButton(int buttonNumber)
    {
        // show  top kitty

        KittyMessageUI h = KittyMessageUI.MakeDefault();
        h.position = KittyMessageScreenPosition.MiddleCenter;

        // Clears any completion handler left from an earlier Kitty message before a new one is
        // shown.
        Top.Kitty.MessageFinished = null;

        int stereotypeNumber = 0;
        // A buttonNumber outside 1 to 3 shows nothing.
        switch (buttonNumber)
        {

            case 1:
                // find how many stereotypes to show
                stereotypeNumber = KittyFashonTip(Top.client, 2);

                if (stereotypeNumber == 1)
                    Top.Kitty.ShowComment("#kitty_advice_salon_hairStyle1", h);
                else if (stereotypeNumber == 2)
                    Top.Kitty.ShowComment("#kitty_advice_salon_hairStyle2", h);
                else
                    Top.Kitty.ShowComment("#kitty_advice_salon_hairStyle3", h);
                break;
            case 2:
                stereotypeNumber = KittyFashonTip(Top.client, 3);

                if (stereotypeNumber == 1)
                    Top.Kitty.ShowComment("#kitty_advice_salon_facial1", h);
                else if (stereotypeNumber == 2)
                    Top.Kitty.ShowComment("#kitty_advice_salon_facial2", h);
                else
                    Top.Kitty.ShowComment("#kitty_advice_salon_facial3", h);
                break;
            case 3:
                stereotypeNumber = KittyFashonTip(Top.client, 4);

                if (stereotypeNumber == 1)
                    Top.Kitty.ShowComment("#kitty_advice_salon_outfits1", h);
                else if (stereotypeNumber == 2)
                    Top.Kitty.ShowComment("#kitty_advice_salon_outfits2", h);
                else
                    Top.Kitty.ShowComment("#kitty_advice_salon_outfits3", h);
                break;




        }
    }

    /// <summary>
    /// Scores a character against Top.client for one salon feature, then copies up to three
    /// stereotype names from CharacterScoring.stereotypeList into TopKittyMessage for the message
    /// text. It returns the list's count.
    /// </summary>
    private int KittyFashonTip(Character character, int salonFeature)
    {

        // Feature 2 is hairstyle, 3 is face and 4 is clothes, the same numbers as choiceScreen.
        // Any other value is logged, and the list is then read in whatever state it is.
        switch (salonFeature)
        {
            case 2:
                CharacterScoring.ScoreHairstyle(Top.client, character);
                break;
            case 3:
                CharacterScoring.ScoreFace(Top.client, character);
                break;
            case 4:
                CharacterScoring.ScoreClothes(Top.client, character);
                break;
            default:
                Debug.Log("Incorrect salon feature " + salonFeature);
                break;
        }


        // The list must hold at least one entry, because every branch reads index 0. With three or
        // more entries, only the first three names are written.
        if (CharacterScoring.stereotypeList.Count == 1)
        {
            TopKittyMessage.stereotypeText1 = ((StereoType)((int)CharacterScoring.stereotypeList[0])).ToString();

        }
        else if (CharacterScoring.stereotypeList.Count == 2)
        {
            TopKittyMessage.stereotypeText1 = ((StereoType)((int)CharacterScoring.stereotypeList[0])).ToString();
            TopKittyMessage.stereotypeText2 = ((StereoType)((int)CharacterScoring.stereotypeList[1])).ToString();

        }
        else
        {
            // For example, a count of 4 writes three names here and returns 4, and the callers
            // then use their third message.
            TopKittyMessage.stereotypeText1 = ((StereoType)((int)CharacterScoring.stereotypeList[0])).ToString();
            TopKittyMessage.stereotypeText2 = ((StereoType)((int)CharacterScoring.stereotypeList[1])).ToString();
            TopKittyMessage.stereotypeText3 = ((StereoType)((int)CharacterScoring.stereotypeList[2])).ToString();

        }
        return CharacterScoring.stereotypeList.Count;

    }

    /// <summary>
    /// A locked button is greyed, has its collider turned off so it ignores touches, and has its
    /// child "icon sprite" swapped for a lock. An unlocked call turns the sprite pink, re-enables
    /// the collider and restores the icon that the lock replaced.
    /// </summary>
    private void SetHomeButtonState(UIButton button, bool unlocked)
    {
        // The sprite on the button object itself carries the pink or grey state and the collider
        // that receives touches.
        UISprite uiSprite = button.GetComponent<UISprite>();

        if (unlocked)
        {
            uiSprite.spriteName = "button_pink";
            uiSprite.collider.enabled = true;
            UISprite[] iconSprites = uiSprite.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < iconSprites.Length; i++)
            {
                // Only an icon that was recorded when it was locked is restored. Unlocking a
                // button that was never locked leaves its icon as it is.
                if (iconSprites[i].name == "icon sprite" && lockedIconNames.ContainsKey(iconSprites[i]))
                {
                    iconSprites[i].spriteName = lockedIconNames[iconSprites[i]];
                    iconSprites[i].MakePixelPerfect();
                    lockedIconNames.Remove(iconSprites[i]);
                    break;
                }
            }
        }
        else
        {
            uiSprite.spriteName = "button_grey";
            uiSprite.collider.enabled = false; // stop more touches being processed
                                               // get the lock sprite and show it
            UISprite[] childSprites = uiSprite.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < childSprites.Length; i++)
            {
                if (childSprites[i].name == "icon sprite")
                {
                    // The name is recorded only the first time. Locking again would otherwise save
                    // "locked_icon" as the original and lose the real icon.
                    if (!lockedIconNames.ContainsKey(childSprites[i]))
                        lockedIconNames[childSprites[i]] = childSprites[i].spriteName;
                    childSprites[i].spriteName = "locked_icon";
                    childSprites[i].MakePixelPerfect();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Leaves the salon for the next screen in the flow and records how late the client is.
    /// </summary>
    public void NextAreaInFlow()
    {
        // Lateness is the clock's remaining time negated. For example, timeLeft -5 gives 5 minutes
        // late, and timeLeft 10 gives -10.
        Top.client.clientMinutesLate = -clock.timeLeft;
        flowDatingAgency.DateSelectAudio();
        flowDatingAgency.NextScreen();
    }

    /// <summary>
    /// Returns a clip index 0 to 2. It goes through clips in order and reshuffles after each full
    /// pass. Starting from { 0, 1, 2 }, the first calls return 1, 2, then the first entry of the
    /// shuffled array.
    /// </summary>
    public int ClipSFX()
    {
        clipNo++;
        // The check comes after the increment, so the index wraps to 0 and the reshuffle happens
        // before the read. clipNo never reaches 3 when it is used.
        if (clipNo >= clips.Length)
        {
            ToolBox.ShuffleThisArray(ref clips);
            clipNo = 0;
        }
        return clips[clipNo];
    }

    /// <summary>
    /// Shares the rotation with the select sounds, so bioTabAudio also needs at least three
    /// entries.
    /// </summary>
    public void PlayBioTabAudio()
    {
        audioSource.PlayOneShot(bioTabAudio[ClipSFX()]);
    }


    #endregion
}
