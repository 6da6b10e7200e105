/*
 * Shows a 0 to 100 score as a whole-number percent label and a slider fill.
 */
using UnityEngine;

public class DebugLoveBar : MonoBehaviour {

	public UISlider slider;
	public UILabel percentLabel;

	public void FillBar(float barScore){
		percentLabel.text = barScore.ToString("F0") +"%";
		slider.value = barScore / 100f;
	}

}
