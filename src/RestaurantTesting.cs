/*
 * Previews restaurant scenes around two random characters. Each restaurant is three prefabs loaded
 * from Resources (background, chairs and foreground), each placed in its own UIPanel.
 * LoadRestaurant first removes the previous three by their child names, then instantiates and
 * positions the new ones, so switching replaces the old set.
 */
using UnityEngine;

public class RestaurantTesting : MonoBehaviour {

    public UIPanel backgroundPanel;
    public UIPanel chairsPanel;
    public UIPanel foregroundPanel;

    public CharacterBody client;
    public CharacterBody candidate;
    
    /// <summary>
    /// References to the latest instances; removal finds the objects again by name under the
    /// panels, not through these fields.
    /// </summary>
    private GameObject background;
    private GameObject chairs;
    private GameObject foreground;
    
    /// <summary>
    /// Client and candidate each get a new Character before GenerateCharacter builds the body from
    /// it, all in Awake, and the first restaurant is loaded straight after.
    /// </summary>
    private void Awake(){
        client.character = ScriptableObject.CreateInstance<Character>();
        client.character.NewRandomCharacter();
        client.GenerateCharacter();
        
        candidate.character = ScriptableObject.CreateInstance<Character>();
        candidate.character.NewRandomCharacter();
        candidate.GenerateCharacter();
        
        LoadRestaurant(1);
    }
    
    private void Update(){
        // Keys 1 to 9 load restaurants 1 to 9, 0 loads 10, and Q and W load 11 and 12; GetKeyUp
        // fires once, on release.
        if(Input.GetKeyUp("1")){
            LoadRestaurant(1);
        }
        
        if(Input.GetKeyUp("2")){
            LoadRestaurant(2);
        }
        
        if(Input.GetKeyUp("3")){
            LoadRestaurant(3);
        }
        
        if(Input.GetKeyUp("4")){
            LoadRestaurant(4);
        }
        
        if(Input.GetKeyUp("5")){
            LoadRestaurant(5);
        }
        
        if(Input.GetKeyUp("6")){
            LoadRestaurant(6);
        }
        
        if(Input.GetKeyUp("7")){
            LoadRestaurant(7);
        }
        
        if(Input.GetKeyUp("8")){
            LoadRestaurant(8);
        }
        
        if(Input.GetKeyUp("9")){
            LoadRestaurant(9);
        }
        
        if(Input.GetKeyUp("0")){
            LoadRestaurant(10);
        }
        
        if(Input.GetKeyUp("q")){
            LoadRestaurant(11);
        }
        
        if(Input.GetKeyUp("w")){
            LoadRestaurant(12);
        }
    }
    
    /// <summary>
    /// Takes restaurant numbers 1 to 12, in the order of the switch below.
    /// </summary>
    public void LoadRestaurant(int restaurantNumber){
        
        // FindChild only looks at direct children by name, which is why each new instance is
        // renamed below. DestroyImmediate removes the object at once instead of at frame end, so
        // the lookups and the asset unload that follow no longer see it.
        if(backgroundPanel.transform.FindChild("background") != null){
            DestroyImmediate(backgroundPanel.transform.FindChild("background").gameObject);
        }
        
        if(chairsPanel.transform.FindChild("chairs") != null){
            DestroyImmediate(chairsPanel.transform.FindChild("chairs").gameObject);
        }
        
        if(foregroundPanel.transform.FindChild("foreground") != null){
            DestroyImmediate(foregroundPanel.transform.FindChild("foreground").gameObject);
        }
        // Asks Unity to release assets no longer referenced by the scene, after the old instances
        // are gone.
        Resources.UnloadUnusedAssets();
        
        // Each case loads Resources paths of the form RestaurantPrefabs/<name>/<name> -
        // background, - chairs and - foreground. Adding a restaurant needs a new case, a key in
        // Update and those three prefabs under a Resources folder.
        switch(restaurantNumber){
            case 1:
                background = Instantiate(Resources.Load("RestaurantPrefabs/British/British - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/British/British - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/British/British - foreground")) as GameObject;
            break;
            case 2:
                background = Instantiate(Resources.Load("RestaurantPrefabs/French/French - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/French/French - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/French/French - foreground")) as GameObject;
            break;
            case 3:
                background = Instantiate(Resources.Load("RestaurantPrefabs/American/American - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/American/American - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/American/American - foreground")) as GameObject;
            break;
            case 4:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Italian/Italian - foreground")) as GameObject;
            break;
            case 5:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Chinese/Chinese - foreground")) as GameObject;
            break;
            case 6:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Jamaican/Jamaican - foreground")) as GameObject;
            break;
            case 7:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Spanish/Spanish - foreground")) as GameObject;
            break;
            case 8:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Indian/Indian - foreground")) as GameObject;
            break;
            case 9:
                background = Instantiate(Resources.Load("RestaurantPrefabs/German/German - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/German/German - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/German/German - foreground")) as GameObject;
            break;
            case 10:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Japanese/Japanese - foreground")) as GameObject;
            break;
            case 11:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Greek/Greek - foreground")) as GameObject;
            break;
            case 12:
                background = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - background")) as GameObject;
                chairs = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - chairs")) as GameObject;
                foreground = Instantiate(Resources.Load("RestaurantPrefabs/Swedish/Swedish - foreground")) as GameObject;
            break;
            default:
                Debug.LogError("Error with restaurant number");
            break;
        }
        
        // Instantiate appends (Clone) to the name, so renaming to the plain lookup name lets the
        // next LoadRestaurant find and destroy this object.
        background.name = "background";
        // Setting the parent keeps the world transform, so local scale and position are reset
        // afterwards to place the object at the panel's origin at scale 1.
        background.transform.parent = backgroundPanel.transform;
        background.transform.localScale = new Vector3(1f, 1f, 1f);
        background.transform.localPosition = new Vector3(0f, 0f, 0f);
        
        chairs.name = "chairs";
        chairs.transform.parent = chairsPanel.transform;
        chairs.transform.localScale = new Vector3(1f, 1f, 1f);
        // Only the chairs are offset, 200 units down inside their panel.
        chairs.transform.localPosition = new Vector3(0f, -200f, 0f);
        
        foreground.name = "foreground";
        foreground.transform.parent = foregroundPanel.transform;
        foreground.transform.localScale = new Vector3(1f, 1f, 1f);
        foreground.transform.localPosition = new Vector3(0f, 0f, 0f);
        
        // Runs again once the new set is parented, so anything left unreferenced during the swap
        // can be released.
        Resources.UnloadUnusedAssets();
    }

}
