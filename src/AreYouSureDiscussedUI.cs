using UnityEngine;
using System.Collections.Generic;

public class AreYouSureDiscussedUI : MonoBehaviour {
	public GameObject iconPrefab;
	public GameObject iconParent;
	public UISprite contentBackground;
	public int oneRowHeight = 80;
	public int twoRowHeight = 164;
	public float spacingX = 80;
	public float spacingY = 80;

	private List<GameObject> iconObjects = new List<GameObject>();

	public void Populate(){
		NGUITools.SetActive(this.gameObject, true);
		// Icons from a previous showing are destroyed first so they do not pile up when the screen
		// reopens.
		for (int i = 0; i < iconObjects.Count; i++) {
			Destroy(iconObjects[i]);
		}
		iconObjects.Clear();
		List<int> convList = new List<int>(6);
		for (int i = 0; i < Top.candidate.hadConversation.Length; i++) {
			if(Top.candidate.hadConversation[i] && i != (int)ConvSubjects.candidateMatching){
				convList.Add(i);
			}
		}
		Vector3 pos = iconPrefab.transform.localPosition;
		// More than three topics need a second row. Icons from the fourth one onward wrap to y
		// equal to minus spacingY.
		if(convList.Count > 3){
			contentBackground.height = twoRowHeight;
		}else{
			contentBackground.height = oneRowHeight;
		}
		for (int i = 0; i < convList.Count; i++) {
			// The fourth icon restarts at the prefab's x position on the second row. There is no
			// third row, so topics seven and beyond stay on row two and extend further right.
			if(i == 3){
				pos.x = iconPrefab.transform.localPosition.x;
				pos.y = -spacingY;
			}
			CreateIcon(convList[i], pos);
			pos.x += spacingX;
		}
		// The template is hidden after cloning, so it does not show as an extra icon.
		NGUITools.SetActive(iconPrefab, false);
	}
	
	/// <summary>
	/// Creates the conversation icon.
	/// </summary>
	/// <param name="conversationIndex">Conversation index.</param>
	/// <param name="position">Position.</param>
	private void CreateIcon(int conversationIndex, Vector3 position){
		GameObject clone = NGUITools.AddChild(iconParent, iconPrefab);
		NGUITools.SetActive(clone, true);
		clone.transform.localPosition = position;
		UISprite sprite = clone.GetComponent<UISprite>();
		sprite.spriteName = GetSpriteNameForConversation(conversationIndex);
		iconObjects.Add(clone);
	}
	
	/// <summary>
	/// Gets the name of the sprite to use for conversations in the icon gui.
	/// </summary>
	/// <returns>The name of the sprite to use in the gui.</returns>
	/// <param name="conversationIndex">The index of the conversation in the progressionUnlocks array.</param>
	private string GetSpriteNameForConversation(int conversationIndex){
		switch (conversationIndex) {
		case 1: case 2:	case 3:
			return "Icons/interest";
		case 4:
			return "Icons/occupation";
		case 5: // Horoscopes.
			return "Icons/horoscope";
		case 6: // Guilty Pleasures.
			return "Icons/pleasure";
		case 7: // Bad Habits.
			return "Icons/bad_habits";
		case 8:
			return "Icons/activity";
		case 9:
			return "Icons/controlled";
		case 10:
			return "Icons/extrovert";
		case 11:
			return "Icons/experimental";
		case 12:
			return "Icons/spicy";
		case 13:
			return "Icons/facial_hair";
		case 14:
			return "Icons/hair_style";
		case 15:
			return "Icons/clothing";
		// Index 16 and any unknown index get an empty sprite name.
		case 16: // Dealed with seperatley.
			break;
		default:
			break;
		}
		return "";
	}
}
