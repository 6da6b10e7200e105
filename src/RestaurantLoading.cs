/*
 * Swaps the restaurant scenery shown by a RestaurantFlow. Each call destroys the previous
 * background, chairs and foreground objects under their panels, instantiates the set chosen by
 * number from Resources, and parents and positions the new pieces. It then hands the table and
 * placemat sprites back to the RestaurantFlow. The chosen music clip goes on the shared music
 * source without being started. UnloadRestaurantAtlasTextures releases the table atlas texture and
 * the music clip that the latest load left behind, so it relies on LoadRestaurant having run
 * first.
 */
using UnityEngine;

public class RestaurantLoading : MonoBehaviour {

    /// <summary>
    /// Supplies the three parent panels and receives the table and placemat sprites found in the
    /// new foreground.
    /// </summary>
    public RestaurantFlow restaurantFlow;
    /// <summary>
    /// Latest instances created by LoadRestaurant; the next call finds the old pieces by their
    /// child name under the panels, not through these fields.
    /// </summary>
    private GameObject background;
    private GameObject chairs;
    private GameObject foreground;
    /// <summary>
    /// Kept after loading so UnloadRestaurantAtlasTextures can unload the same clip.
    /// </summary>
    private AudioClip backgroundMusic;

    /// <summary>
    /// Valid numbers are 1 to 12, each naming one folder of three prefabs plus one music clip; for
    /// example 5 loads the three Chinese prefabs and mu_restaurant_chinese.
    /// </summary>
    public void LoadRestaurant(int restaurantNumber)
    {

        // The old pieces are found by the names given at the end of the previous load, so a panel
        // with no such child, as on the first load, is simply skipped.
        if (restaurantFlow.backgroundPanel.transform.FindChild("background") != null)
        {
            // DestroyImmediate removes the object now rather than at frame end, so the old child
            // is gone before assets are unloaded below and before a new child with the same name
            // is parented.
            DestroyImmediate(restaurantFlow.backgroundPanel.transform.FindChild("background").gameObject);
        }

        if (restaurantFlow.chairPanel.transform.FindChild("chairs") != null)
        {
            DestroyImmediate(restaurantFlow.chairPanel.transform.FindChild("chairs").gameObject);
        }

        if (restaurantFlow.foregroundPanel.transform.FindChild("foreground") != null)
        {
            DestroyImmediate(restaurantFlow.foregroundPanel.transform.FindChild("foreground").gameObject);
        }

        // Frees assets that only the destroyed pieces were using, before the next set is loaded.
        Resources.UnloadUnusedAssets();

        switch (restaurantNumber)
        {
            case 1:
                // Resources.Load returns the prefab asset, Instantiate makes the scene copy, and
                // the cast to GameObject gives the field its value.
                background = Instantiate(Resources.Load("RestaurantPrefabs/British/British - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/British/British - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/British/British - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_english") as AudioClip;
                break;
            case 2:
                background = Instantiate(Resources.Load("RestaurantPrefabs/French/French - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/French/French - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/French/French - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_french") as AudioClip;
                break;
            case 3:
                background = Instantiate(Resources.Load("RestaurantPrefabs/American/American - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/American/American - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/American/American - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_american") as AudioClip;
                break;
            case 4:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_italian") as AudioClip;
                break;
            case 5:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_chinese") as AudioClip;
                break;
            case 6:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_jamaican") as AudioClip;
                break;
            case 7:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_spanish") as AudioClip;
                break;
            case 8:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_indian") as AudioClip;
                break;
            case 9:
                background = Instantiate(Resources.Load("RestaurantPrefabs/German/German - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/German/German - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/German/German - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_german") as AudioClip;
                break;
            case 10:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_japanese") as AudioClip;
                break;
            case 11:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_greek") as AudioClip;
                break;
            case 12:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - foreground")) as GameObject;
                backgroundMusic = Resources.Load("audio/Assets_Music_Ambience/mu_restaurant_swedish") as AudioClip;
                break;
            default:
                Debug.LogError("Error with restaurant number");
                break;
            }

        // Instantiate names the copy with a "(Clone)" suffix, so the name is reset to the exact
        // string the cleanup at the top looks for on the next call.
        background.name = "background";
        // Assigning transform.parent keeps the world transform, so local scale and position are
        // reset afterwards to sit the piece at the panel's origin at unit scale.
        background.transform.parent = restaurantFlow.backgroundPanel.transform;
        background.transform.localScale = new Vector3(1, 1, 1);
        background.transform.localPosition = new Vector3(0, 0, 0);

        chairs.name = "chairs";
        chairs.transform.parent = restaurantFlow.chairPanel.transform;
        chairs.transform.localScale = new Vector3(1, 1, 1);
        // The chairs alone are offset 200 units down from their panel's origin.
        chairs.transform.localPosition = new Vector3(0, -200, 0);

        foreground.name = "foreground";
        foreground.transform.parent = restaurantFlow.foregroundPanel.transform;
        foreground.transform.localScale = new Vector3(1, 1, 1);
        foreground.transform.localPosition = new Vector3(0, 0, 0);

        // The foreground prefab is expected to contain children named Table, Placemat Left and
        // Placemat Right; a missing one only logs an error and leaves the earlier reference in
        // restaurantFlow.
        if (foreground.transform.FindChild("Table") != null)
        {
            restaurantFlow.tableSprite = foreground.transform.FindChild("Table").GetComponent<UISprite>();
        }
        else
        {
            Debug.LogError("Can't find Table");
        }

        if (foreground.transform.FindChild("Placemat Left") != null)
        {
            // Index 0 holds the left placemat and index 1 the right one.
            restaurantFlow.placeMat[0] = foreground.transform.FindChild("Placemat Left").GetComponent<UISprite>();
        }
        else
        {
            Debug.LogError("Can't find Left Placemat");
        }

        if (foreground.transform.FindChild("Placemat Right") != null)
        {
            restaurantFlow.placeMat[1] = foreground.transform.FindChild("Placemat Right").GetComponent<UISprite>();
        }
        else
        {
            Debug.LogError("Can't find Right Placemat");
        }

        // Only the clip is swapped here; starting playback is left to whatever plays
        // musicAudiosource.
        Top.musicAudiosource.clip = backgroundMusic;

        // A second sweep frees assets that are no longer referenced now that the new set is in
        // place.
        Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// Unloads the texture of the atlas behind the table sprite that the latest LoadRestaurant
    /// assigned, then the stored music clip, then sweeps other unreferenced assets. Call it only
    /// after LoadRestaurant has set restaurantFlow.tableSprite.
    /// </summary>
    public void UnloadRestaurantAtlasTextures()
    {
        Resources.UnloadAsset(restaurantFlow.tableSprite.atlas.texture);
        Resources.UnloadAsset(backgroundMusic);
        Resources.UnloadUnusedAssets();
    }

}
