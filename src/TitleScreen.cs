/*
 * Runs the title screen. `Populate` loads the save named "GameA" from the persistent data folder;
 * if loading throws, it deletes the file and starts a new player under the same name. It then
 * builds the player's character, starts every assigned tween, and after 0.5 seconds replaces the
 * loading label with the two tap-to-continue prompts. `GoToMainMenu` only acts after that swap.
 */
using UnityEngine;
using System.Collections;

public class TitleScreen : MonoBehaviour
{
    public Top flowTop;
	public UITweener[] tweens;
	public GameObject[] tapToContinueLabel;
    public UILabel loadingLabel;
    public UISprite background;
    public CharacterBody body;

    public float rotateSpeed1 = 100.0f;
    public float rotateSpeed2 = -100.0f;

	private string selectedSaveName = "GameA";
	private bool canClick = false;
	
    void Awake()
    {
		flowTop.kb.SetOffscreen();

        NGUITools.SetActive(loadingLabel.gameObject, true);

		NGUITools.SetActive(tapToContinueLabel[0], false);
		NGUITools.SetActive(tapToContinueLabel[1], false);
	}
	
	public void Populate()
	{
		// The save lives at `persistentDataPath/GameA.txt`.
		if (System.IO.File.Exists(Application.persistentDataPath + "/" + selectedSaveName + ".txt"))
        {
            try
            {
                Player.LoadGame(selectedSaveName);
            }
            catch
            {
                // Any exception from `LoadGame` is treated as an incompatible save: the file is
                // deleted and a new player is created in its place.
                Debug.LogError("Save file incompatible: " + selectedSaveName);
                if (System.IO.File.Exists(Application.persistentDataPath + "/" + selectedSaveName + ".txt"))
                {
                    System.IO.File.Delete(Application.persistentDataPath + "/" + selectedSaveName + ".txt");
                }
                Player.NewPlayer(selectedSaveName);
            }
        }
        else
        {
			// With no file, no player is created here, and the body below uses whatever
			// `Player.character` already holds.
			Debug.LogError("No file: " + selectedSaveName);
        }

        body.character = Player.character;
		body.GenerateCharacter();

		Top.kittyButton.SetOffscreen();
		
		foreach (UITweener tween in tweens)
		{
            tween.enabled = true;
		}
		
		StartCoroutine(EnableContinue());
	}

    public void GoToMainMenu()
	{
		if (canClick)
		{
            flowTop.BackToTitleScreen();
		}
     }
	 
	IEnumerator EnableContinue()
	{
        // Taps are ignored for this half second while the loading label is still showing.
        yield return new WaitForSeconds(0.5f);

        NGUITools.SetActive(loadingLabel.gameObject, false);

		NGUITools.SetActive(tapToContinueLabel[0], true);
		NGUITools.SetActive(tapToContinueLabel[1], true);
		canClick = true;
    }
}
