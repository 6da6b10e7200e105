/*
 * Drives the salon gift shop through three panels (categories, list and detail) and switches
 * between them with NGUITools.SetActive. The list is built from ConversationData.gift_information
 * rows, filtered by category and unlock state, with one cloned button per gift. Each sort reorders
 * giftInformationList and then refills the buttons by index. Opening a gift fills the detail
 * panel, whose one button buys a copy while none is owned and otherwise picks the gift for the
 * date through Top.dateGiftNumber. detailGiftInfo links the detail panel to its list entry and is
 * cleared when the detail panel is left.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// itemNumber indexes Progression.giftsOwned, and its data row is itemNumber + 1. owned is copied
/// when the list is built and refreshed by BuyDetailItem.
/// </summary>
public class GiftItemInformation
{
    public int itemNumber;
    public string name;
    public int cost;
    public int owned;
    public string category;
}

public class GiftScreen : MonoBehaviour
{
    public SalonScreen salonScreen;
    public GameObject listParentGO;
    public GameObject detailParentGO;
    public GameObject categoriesParentGO;
    public GameObject giftItemPrefab;
    public UIGrid grid;
    public UIScrollBar scrollBar;
    public UIButton sortNameButton;
    public UIButton sortCostButton;
    public UISprite detailItemSprite;
    public UISprite detailItemButtonBackgroundSprite;
    public UILabel detailItemTitleLabel;
    public UILabel detailItemDescriptionLabel;
    public UILabel detailItemInformationLabel;
    public UILabel detailItemCostLabel;
    public UIGiftImageController detailGiftImageController;
    public GameObject detailButtonBuyParent;
    public GameObject detailButtonTakeOnDateParent;

    /// <summary>
    /// Kept aligned by index: after every UpdateGiftList, button i shows entry i.
    /// </summary>
    private List<GiftItemButton> giftButtons = new List<GiftItemButton>();
    private List<GiftItemInformation> giftInformationList = new List<GiftItemInformation>();
    /// <summary>
    /// Each sort call flips its flag before sorting, so the stored value is the current direction.
    /// </summary>
    private bool nameSortAscending;
    private bool costSortAscending;
    /// <summary>
    /// Starts at 0, which no list uses, so the first call with 1 or 2 always builds the list.
    /// </summary>
    private int listCategory;
    private GiftItemInformation detailGiftInfo;

    public void PopulateCategories()
    {
        NGUITools.SetActive(detailParentGO, false);
        NGUITools.SetActive(listParentGO, false);
        NGUITools.SetActive(categoriesParentGO, true);
    }

    private void PopulateList(int category)
    {
        NGUITools.SetActive(detailParentGO, false);
        NGUITools.SetActive(categoriesParentGO, false);
        NGUITools.SetActive(listParentGO, true);

        // The list is rebuilt only when the category changes; reopening the same category keeps
        // its buttons and order.
        if (category != listCategory)
        {
            // Remove Items
            for (int i = 0; i < giftButtons.Count; i++)
            {
                NGUITools.Destroy(giftButtons[i].gameObject);
            }
            giftButtons.Clear();
            giftInformationList.Clear();

            listCategory = category;
            detailGiftInfo = null;

            // The prefab stays hidden as a template; clones are activated in MakeGiftItemButton.
            NGUITools.SetActive(giftItemPrefab, false);

            for (int i = 0; i < Progression.giftsOwned.Length; i++)
            {
                GiftItemInformation giftInfo = MakeGiftItem(i);

                if (giftInfo != null)
                {
                    giftInformationList.Add(giftInfo);
                }
            }

            for (int i = 0; i < giftInformationList.Count; i++)
            {
                giftButtons.Add(MakeGiftItemButton(i));
            }

            // Fills the new buttons and flips the name direction, so the first build is A to Z and
            // a later rebuild reverses the last name order. It also plays the sort sound.
            SortName();
            grid.Reposition();
            scrollBar.value = 0f;
        }
    }

    public GiftItemButton MakeGiftItemButton(int index)
    {
        // The clone goes under the prefab's parent and is named by its index; its contents are
        // filled later by UpdateGiftList.
        GameObject newGiftGO = NGUITools.AddChild(giftItemPrefab.transform.parent.gameObject, giftItemPrefab);
        newGiftGO.name = index.ToString();
        GiftItemButton buttonInfo = newGiftGO.GetComponent<GiftItemButton>();
        NGUITools.SetActive(newGiftGO, true);
        return buttonInfo;
    }

    public void UpdateGiftItemButton(GiftItemButton button, GiftItemInformation giftInfo)
    {
        button.Populate(giftInfo);
    }

    public void ReturnToListScreen()
    {
        salonScreen.audioSource.PlayOneShot(salonScreen.backSFX);
        ResetDetailItemAndUpdateButton();
        NGUITools.SetActive(detailParentGO, false);
        NGUITools.SetActive(listParentGO, true);
    }

    public void GoToCheapGiftList()
    {
        PopulateList(1);
        salonScreen.audioSource.PlayOneShot(salonScreen.selectSFX[salonScreen.ClipSFX()]);
    }

    public void GoToExpensiveGiftList()
    {
        PopulateList(2);
        salonScreen.audioSource.PlayOneShot(salonScreen.selectSFX[salonScreen.ClipSFX()]);
    }

    public void GoBackFromList()
    {
        salonScreen.audioSource.PlayOneShot(salonScreen.backSFX);
        // The category view is used only when both tiers are unlocked; otherwise control goes
        // straight to the salon, and BackToSalon plays the back sound again.
        if (Progression.salonCheapGiftsUnlocked && Progression.salonExpensiveGiftsUnlocked)
        {
            PopulateCategories();
        }
        else
        {
            BackToSalon();
        }
    }

    public void BackToSalon()
    {
        salonScreen.audioSource.PlayOneShot(salonScreen.backSFX);
        salonScreen.ReturnToHomeScreen();
    }

    public void SortName()
    {
        nameSortAscending = !nameSortAscending;

        if (nameSortAscending)
        {
            giftInformationList.Sort(CompareNameAZ);
        }
        else
        {
            giftInformationList.Sort(CompareNameZA);
        }
        UpdateSortButtonUI(sortNameButton, true, nameSortAscending);
        UpdateSortButtonUI(sortCostButton, false, costSortAscending);
        UpdateGiftList();

        salonScreen.audioSource.PlayOneShot(salonScreen.sortSFX[salonScreen.ClipSFX()]);
    }

    public void SortCost()
    {
        costSortAscending = !costSortAscending;

        if (costSortAscending)
        {
            giftInformationList.Sort(CompareCostAscending);
        }
        else
        {
            giftInformationList.Sort(CompareCostDescending);
        }
        UpdateSortButtonUI(sortNameButton, false, nameSortAscending);
        UpdateSortButtonUI(sortCostButton, true, costSortAscending);
        UpdateGiftList();

        salonScreen.audioSource.PlayOneShot(salonScreen.sortSFX[salonScreen.ClipSFX()]);
    }

    private void UpdateSortButtonUI(UIButton button, bool isCurrentSortButton, bool ascending)
    {
        // The active sort button turns green with one arrow showing the direction; the other turns
        // pink with both arrows. Both buttons need child objects named "up" and "down".
        UISprite sprite = button.GetComponent<UISprite>();
        GameObject upArrow = button.transform.FindChild("up").gameObject;
        GameObject downArrow = button.transform.FindChild("down").gameObject;

        if (isCurrentSortButton)
        {
            sprite.spriteName = "button_green";
            NGUITools.SetActive(upArrow, ascending);
            NGUITools.SetActive(downArrow, !ascending);
        }
        else
        {
            sprite.spriteName = "button_pink";
            NGUITools.SetActive(upArrow, true);
            NGUITools.SetActive(downArrow, true);
        }
    }

    private void UpdateGiftList()
    {
        for (int i = 0; i < giftButtons.Count; i++)
        {
            UpdateGiftItemButton(giftButtons[i], giftInformationList[i]);
        }
    }

    public void GoToDetailScreen(GiftItemButton sender, GiftItemInformation giftInfo)
    {
        NGUITools.SetActive(listParentGO, false);
        SetupDetailScreen(giftInfo);
        NGUITools.SetActive(detailParentGO, true);
        salonScreen.audioSource.PlayOneShot(salonScreen.selectSFX[salonScreen.ClipSFX()]);
    }

    private GiftItemInformation MakeGiftItem(int itemNumber)
    {
        // Column 6 holds the category number; a row in another category, or in a locked one,
        // yields null. Columns 1, 2 and 7 give the category text, name and cost, and int.Parse
        // throws on non-numeric text.
        int row = itemNumber + 1;
        int category = int.Parse((string)ConversationData.gift_information[row][6]);
        if (category == listCategory)
        {
            if ((category == 1 && Progression.salonCheapGiftsUnlocked)
                || (category == 2 && Progression.salonExpensiveGiftsUnlocked))
            {
                return new GiftItemInformation()
                {
                    itemNumber = itemNumber,
                    category = (string)ConversationData.gift_information[row][1],
                    name = (string)ConversationData.gift_information[row][2],
                    cost = int.Parse((string)ConversationData.gift_information[row][7]),
                    owned = Progression.giftsOwned[itemNumber]
                };
            }
        }
        return null;
    }

    private void SetupDetailScreen(GiftItemInformation giftInfo)
    {
        int row = giftInfo.itemNumber + 1;

        // Title, cost, sprite, rotation and description are redrawn only for a different gift.
        // Column 5 is a z rotation in degrees, or 0 when it does not parse.
        if (detailGiftInfo != giftInfo)
        {
            detailGiftInfo = giftInfo;
            detailItemTitleLabel.text = (string)detailGiftInfo.name;
            detailItemCostLabel.text = detailGiftInfo.cost.ToString();

            string spriteName = (string)ConversationData.gift_information[row][4];
            detailItemSprite.spriteName = spriteName;
            detailGiftImageController.ForceUpdate();

            float rotation = 0f;

            if (float.TryParse((string)ConversationData.gift_information[row][5], out rotation))
            {
                detailGiftImageController.transform.rotation = Quaternion.Euler(0f, 0f, rotation);
            }
            else
            {
                detailGiftImageController.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }

            detailItemDescriptionLabel.text = (string)ConversationData.gift_information[row][3];
        }

        // Ownership and buttons refresh on every call, so a purchase updates them. With none owned
        // and the category locked, neither branch runs and the buttons keep their previous state.
        int category = int.Parse((string)ConversationData.gift_information[row][6]);
        int owned = giftInfo.owned;
        detailItemInformationLabel.text = string.Format("Amount Owned : {0}", owned);

        if (owned > 0)
        {
            NGUITools.SetActive(detailButtonTakeOnDateParent, true);
            NGUITools.SetActive(detailButtonBuyParent, false);
            detailItemButtonBackgroundSprite.spriteName = "button_green";
        }
        else if ((category == 1 && Progression.salonCheapGiftsUnlocked)
            || (category == 2 && Progression.salonExpensiveGiftsUnlocked))
        {
            NGUITools.SetActive(detailButtonTakeOnDateParent, false);
            NGUITools.SetActive(detailButtonBuyParent, true);
            detailItemButtonBackgroundSprite.spriteName = "button_pink";
        }
    }

    private void ResetDetailItemAndUpdateButton()
    {
        // Matches the button by reference and lets it show any purchase. Clearing detailGiftInfo
        // forces a full redraw the next time a gift is opened.
        GiftItemButton button = giftButtons.Find(obj => obj.GiftInfo == detailGiftInfo);
        if (button != null)
        {
            button.UpdateState();
        }
        detailGiftInfo = null;
    }

    public void DetailButtonPressed()
    {
        // Needs detailGiftInfo, which GoToDetailScreen sets through SetupDetailScreen.
        if (detailGiftInfo.owned > 0)
        {
            SelectDetailItem();
        }
        else
        {
            BuyDetailItem();
        }
    }

    private void BuyDetailItem()
    {
        // Coins are checked before removal. The new count is copied back into the info object so
        // that the detail label and, after returning, the list button agree with Progression. With
        // too few coins only a comment is shown.
        if (detailGiftInfo.itemNumber >= 0 && detailGiftInfo.itemNumber < Progression.giftsOwned.Length)
        {
            if (Player.HasEnoughCoins(detailGiftInfo.cost))
            {
                Top.RemoveCoinsFromPlayer((uint)detailGiftInfo.cost);
                Progression.giftsOwned[detailGiftInfo.itemNumber]++;
                detailGiftInfo.owned = Progression.giftsOwned[detailGiftInfo.itemNumber];
                SetupDetailScreen(detailGiftInfo);
                salonScreen.flowDatingAgency.audioSource.PlayOneShot(salonScreen.flowDatingAgency.moneyAudio);
            }
            else
            {
                KittyMessageUI kittyMessageCentre = KittyMessageUI.MakeDefault();
                kittyMessageCentre.position = KittyMessageScreenPosition.MiddleCenter;
                Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageCentre);
            }
        }
    }

    private void SelectDetailItem()
    {
        // Records the chosen gift index for the date and then closes the shop.
        Top.dateGiftNumber = detailGiftInfo.itemNumber;
        ResetDetailItemAndUpdateButton();
        salonScreen.ReturnToHomeScreen();
        Top.Stats.Analytics.SalonUsed("Gift");
        salonScreen.audioSource.PlayOneShot(salonScreen.chooseSFX);
    }

    private int CompareNameAZ(GiftItemInformation info1, GiftItemInformation info2)
    {
        // string.Compare is culture-sensitive; CompareNameZA swaps the arguments to reverse the
        // order.
        return string.Compare((string)info1.name, (string)info2.name);
    }

    private int CompareNameZA(GiftItemInformation info1, GiftItemInformation info2)
    {
        return string.Compare((string)info2.name, (string)info1.name);
    }

    /// <summary>
    /// Compares the costs directly and returns 0 for equal costs; List.Sort is not stable, so gifts
    /// with equal costs may swap places between sorts.
    /// </summary>
    private int CompareCostAscending(GiftItemInformation info1, GiftItemInformation info2)
    {
        if (info1.cost > info2.cost)
        {
            return 1;
        }
        else if (info1.cost < info2.cost)
        {
            return -1;
        }
        return 0;
    }

    private int CompareCostDescending(GiftItemInformation info1, GiftItemInformation info2)
    {
        if (info2.cost > info1.cost)
        {
            return 1;
        }
        if (info2.cost < info1.cost)
        {
            return -1;
        }
        return 0;
    }
}
