/*
 * Builds a scrolling NGUI list of achievement rows by cloning a hidden template object, and sends
 * the back and native buttons elsewhere. Populate runs on Start and can be called again: it shows
 * the screen, hides the template, rebuilds every row and sets the native button's label. Rows from
 * earlier calls are destroyed first, so repeat calls don't stack duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsScreen : MonoBehaviour {
	public MainMenu1 mainMenu1;	
	public GameObject itemPrefab;
	public UIGrid grid;
	public UIScrollView scrollView;
	
	public UILabel nativeButtonLabel;
	
	List<AchievementListItem> achievementItemList = new List<AchievementListItem>();
	
	// Use this for initialization
	void Start () {
		Populate ();
	}
	
	public void Populate(){
		NGUITools.SetActive(gameObject, true );
		// The template stays inactive so only its clones appear in the grid.
		NGUITools.SetActive(itemPrefab, false );
		SetupList();
		SetNativeButtonText();
	}
		
	public void BackButton(){
		mainMenu1.ShowPlayerProfileScreen();
	}
	
	public void NativeButton(){
		SocialStuff.ShowAchievements();
	}
	
	void SetupList(){
		//destroy everything in the list.
		for(int i = 0; i < achievementItemList.Count; i ++ ){
			NGUITools.Destroy( achievementItemList[ i ].gameObject );
		}
		achievementItemList.Clear();
		
		//create an item for each achievement and add them to the list
		for( int i = 0; i < AchievementManager.totalNumberOfAchievements + 1; i ++ ){
			GameObject achievementItemObject = Instantiate( itemPrefab ) as GameObject;
			// Each clone goes under the template's parent, and its scale and position are reset
			// after reparenting.
			achievementItemObject.transform.parent = itemPrefab.transform.parent;
			achievementItemObject.transform.localScale = new Vector3( 1f, 1f, 1f);
			achievementItemObject.transform.localPosition = new Vector3( 0f, 0f, 0f );
			AchievementListItem achievementItem = achievementItemObject.GetComponent<AchievementListItem>();
			achievementItem.Populate( i, i % 2 == 0 );
			achievementItemList.Add( achievementItem );
			achievementItemObject.name = i.ToString();
			NGUITools.SetActive( achievementItemObject, true );
		}
		
		// The grid is arranged once all rows exist, then the scroll view is reset to match.
		grid.Reposition();
		scrollView.ResetPosition();
	}
	
	void SetNativeButtonText(){
		nativeButtonLabel.text = SocialStuff.achievementListName;
	}
}
