using UnityEngine;

// Initialize Top Scripts for Edit Mode
public class Initialize : MonoBehaviour {
	public int levelNumber;
	public GameObject topPrefab;
	
	// Use this for initialization
	void Awake () {
		// Lets a level scene run from the editor: it uses an existing Top or creates one from the
		// prefab, then sets its stage to this level.
		Top findTop = FindObjectOfType(typeof(Top)) as Top;
		if(findTop){
			print("foundTop");
			findTop.topStage = levelNumber;
		}else{
			GameObject findTopObject = Instantiate(topPrefab) as GameObject;
			findTop = findTopObject.GetComponent(typeof(Top)) as Top;
			findTop.topStage = levelNumber;
		}
	}
}
