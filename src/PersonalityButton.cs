/*
 * Forwards up, down and random button presses to CharacterTestingPersonality for the feature index
 * set on this button.
 */
using UnityEngine;

public class PersonalityButton : MonoBehaviour {

	public CharacterTestingPersonality charTestPers;
	public int feature;

	public void UpButton(){
		charTestPers.Up(feature);
	}

	public void DownButton(){
		charTestPers.Down(feature);
	}

	public void RandomButton(){
		charTestPers.RandomFeature(feature);
	}

}
