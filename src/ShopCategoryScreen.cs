/*
 * Shows or hides the "new" badge on four shop categories: restaurant, black book, salon and
 * utility. Each setter activates or deactivates only its own badge GameObject through NGUITools,
 * so the badges are independent and can be set in any order.
 */
using UnityEngine;

public class ShopCategoryScreen : MonoBehaviour
{
    #region Fields

    public GameObject restaurantNewIconGO;
    public GameObject blackBookNewIconGO;
    public GameObject salonNewIconGO;
    public GameObject utilityNewIconGO;

    #endregion Fields

    #region Methods

    public void SetRestaurantNewIconVisible(bool visible)
    {
        NGUITools.SetActive(restaurantNewIconGO, visible);
    }

    public void SetBlackBookNewIconVisible(bool visible)
    {
        NGUITools.SetActive(blackBookNewIconGO, visible);
    }

    public void SetSalonNewIconVisible(bool visible)
    {
        NGUITools.SetActive(salonNewIconGO, visible);
    }

    public void SetUtilityNewIconVisible(bool visible)
    {
        NGUITools.SetActive(utilityNewIconGO, visible);
    }

    #endregion Methods
}
