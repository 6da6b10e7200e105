/*
 * Switches a bio between four tab pages. Populate always shows the first two tab buttons and shows
 * the other two only when Progression has unlocked personality conversations or character secrets.
 * Each Tab method first hides every page and sinks all buttons behind the background. It then
 * shows its own page and raises its button sprite and icon above the background, with the icon one
 * depth higher so it draws over its button.
 */
using UnityEngine;

public class BioTabs : MonoBehaviour {

	public GameObject[] tabs;
	
	public UISprite[] buttonSprites;
	
	public UISprite[] buttonIcons;
	
	public UISprite backgroundSprite;
	
	public UIButton[] tabButtons;
	
	public void Populate() {
		NGUITools.SetActive(tabButtons[0].gameObject, true);
		NGUITools.SetActive(tabButtons[1].gameObject, true);
		NGUITools.SetActive(tabButtons[2].gameObject, Progression.personalityConversationsUnlocked);
		NGUITools.SetActive(tabButtons[3].gameObject, Progression.characterSecretsUnlocked);
	}
	
	public void TabOne() {
		DeactivateTabs();
		NGUITools.SetActive(tabs[0].gameObject, true);
		buttonSprites[0].depth = backgroundSprite.depth+5;
		buttonIcons[0].depth = backgroundSprite.depth+6;
	}
	
	public void TabTwo() {
		DeactivateTabs();
		NGUITools.SetActive(tabs[1].gameObject, true);

		buttonSprites[1].depth = backgroundSprite.depth+5;				
		buttonIcons[1].depth = backgroundSprite.depth+6;
	}
	
	public void TabThree() {
		DeactivateTabs();
		NGUITools.SetActive(tabs[2].gameObject, true);

		buttonSprites[2].depth = backgroundSprite.depth+5;
		buttonIcons[2].depth = backgroundSprite.depth+6;
	}
	
	public void TabFour() {
		DeactivateTabs();
		NGUITools.SetActive(tabs[3].gameObject, true);

		buttonSprites[3].depth = backgroundSprite.depth+5;
		buttonIcons[3].depth = backgroundSprite.depth+6;
	}
	
	/// <summary>
	/// Indexes buttonSprites and buttonIcons by tabs.Length, so those arrays need at least as many
	/// entries as tabs.
	/// </summary>
	private void DeactivateTabs()
	{
		for(int i=0; i < tabs.Length; i++) {
			NGUITools.SetActive(tabs[i].gameObject, false);
			buttonSprites[i].depth = backgroundSprite.depth-2;
			buttonIcons[i].depth = backgroundSprite.depth-1;
		}
	}
}
