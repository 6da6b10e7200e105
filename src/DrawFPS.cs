/*
 * Counts the frames in each one-second window of level time and draws the last count plus one as a
 * label; the component survives scene loads.
 */
using UnityEngine;

public class DrawFPS : MonoBehaviour {
	private float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;

	void Start(){
		timeA = Time.timeSinceLevelLoad;
		DontDestroyOnLoad(this);
	}
	
	void Update()
	{
		if(Time.timeSinceLevelLoad - timeA <= 1)
		{
			fps++;
		}
		else
		{
			lastFPS = fps + 1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(5, 5, 30, 30), "" + lastFPS, textStyle);
	}
}
