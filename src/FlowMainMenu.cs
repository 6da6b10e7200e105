/*
 * Main-menu counterpart of the level flows, with a single stage: Flow(0) activates and fills the
 * main menu screen, while NextArea and GameOverScreen pass control to the Top object.
 */
using UnityEngine;

public class FlowMainMenu : MonoBehaviour {
    // Top object
	public Top flowTop;
	
	// public properties
    public MainMenu1 screen1; 	
	public UIAtlas mainMenuGUI;
    public UIAtlas titleScreen;
	public UIAtlas splashPhotos;
	public UIAtlas kittyUnlocks1;
	public UIAtlas kittyUnlocks2;
	public AudioClip[] music;
	
	public VocalTools vocalTools;
	
    // Singletons
	private static FlowMainMenu Instance;

    // keeping track of inner state
	int innerStage;

    // Awake
    void Awake() {
		// A duplicate instance destroys itself and returns before touching screen1 or the voices.
		if (Instance){ DestroyImmediate(gameObject); return; } else { Instance = this; }
		
		screen1.flowMainMenu = this;
	    vocalTools.SetupVoices();	
    }

    /// <summary>
    /// Only stage 0 exists, so advancing from it falls into the default branch and logs an error.
    /// </summary>
    public void NextScreen() {
        innerStage++;
        Flow(innerStage);
    }
	
	public void NextArea() {
		flowTop.NextArea();
	}
	
	public void GameOverScreen() {
        flowTop.GoToGameCompleteScreen();
	}

	public void Flow(int inner) {
		innerStage = inner;
		flowTop.innerStage = inner;
		
		switch (inner) {
			case 0:
			    NGUITools.SetActive(screen1.gameObject, true);		// Main Menu
			    screen1.Populate();
				break;
			default:
				Debug.LogError("Incorrect innerStage");
				break;
		}
	}
}
