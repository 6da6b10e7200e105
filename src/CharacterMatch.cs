/*
 * MatchPersonalities runs a CharacterMatcher on two characters and writes its results into UI
 * labels. Each side gets per-category scores colored by sign and size, plus bonus indicators and
 * point totals. Whether each of the five personality sliders matches is decided here by comparing
 * the sprite names of the two Bio panels, not by the matcher. The score arrays must hold at least
 * 6 labels, the bio arrays 5, and centerScores 5.
 */
using UnityEngine;

public class CharacterMatch : MonoBehaviour {
	public Bio leftBio;
	public Bio rightBio;
	public UILabel[] bioMatch;
	public UILabel[] bioDifference;
	/// <summary>
	/// Difference per slider: 0 when the two bios match and 100 when they do not.
	/// </summary>
	private float[] bioDiff;
	
	public UILabel totalPersonalityMatch;
	public UILabel totalPersonalityDifference;
	
	public UILabel[] myLeftScores;
	public UILabel[] leftScores;
	public UILabel[] myRightScores;
	public UILabel[] rightScores;
	public UILabel[] centerScores;
	public UILabel totalLeftScores;
	public UILabel totalRightScores;
	public UILabel totalScore;
	public UILabel[] leftPrefScores;
	public UILabel[] rightPrefScores;
	public UILabel[] centerPrefScores;
	
	public void MatchPersonalities(Character left, Character right){

		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(left, right);
		
		// job scores
		leftScores[0].text = matcher.Character1.JobScore + "";
		// The score is turned into text and then parsed back by ColorHobbyScore to pick its color.
		leftScores[0].color = ColorHobbyScore(leftScores[0].text);
		rightScores[0].text = matcher.Character2.JobScore + "";
		rightScores[0].color = ColorHobbyScore(rightScores[0].text);
		// interest scores
		leftScores[1].text = matcher.Character1.Hobby1 + "";
		leftScores[1].color = ColorHobbyScore(leftScores[1].text);
		leftScores[2].text = matcher.Character1.Hobby2 + "";
		leftScores[2].color = ColorHobbyScore(leftScores[2].text);
		leftScores[3].text = matcher.Character1.Hobby3 + "";
		leftScores[3].color = ColorHobbyScore(leftScores[3].text);
		rightScores[1].text = matcher.Character2.Hobby1 + "";
		rightScores[1].color = ColorHobbyScore(rightScores[1].text);
		rightScores[2].text = matcher.Character2.Hobby2 + "";
		rightScores[2].color = ColorHobbyScore(rightScores[2].text);
		rightScores[3].text = matcher.Character2.Hobby3 + "";
		rightScores[3].color = ColorHobbyScore(rightScores[3].text);
		// guilty pleasure scores
		leftScores[4].text = matcher.Character1.GuiltyPleasure + "";
		leftScores[4].color = ColorHobbyScore(leftScores[4].text);
		rightScores[4].text = matcher.Character2.GuiltyPleasure + "";
		rightScores[4].color = ColorHobbyScore(rightScores[4].text);
		// bad habit scores
		leftScores[5].text = matcher.Character1.BadHabit + "";
		leftScores[5].color = ColorHobbyScore(leftScores[5].text);
		rightScores[5].text = matcher.Character2.BadHabit + "";
		rightScores[5].color = ColorHobbyScore(rightScores[5].text);
		
		// each personality
		bioDiff = new float[5];
		for(int i=0; i<5; i++){
			// Two bios count as having the same personality setting when their sprite names are
			// equal.
			if (leftBio.personality[i].spriteName == rightBio.personality[i].spriteName){
				bioMatch[i].text = "Match!";	
			}else{
				bioMatch[i].text = "no match";	
				bioDiff[i] = 100;
			}
		}
		// total personality match for all 5 sliders
		totalPersonalityMatch.text = matcher.PersonalityMatch + "% Match";
	
		// bio difference
		bioDifference[0].text = "difference " + bioDiff[0].ToString("F0") + "%";	
		bioDifference[1].text = "difference " + bioDiff[1].ToString("F0") + "%";
		bioDifference[2].text = "difference " + bioDiff[2].ToString("F0") + "%";
		bioDifference[3].text = "difference " + bioDiff[3].ToString("F0") + "%";
		bioDifference[4].text = "difference " + bioDiff[4].ToString("F0") + "%";
	
		// The center label at index 4 is shown only when the matcher reports a positive interest
		// bonus.
		if (matcher.InterestBonus>0){
			NGUITools.SetActive(centerScores[4].gameObject, true);
		}else{
			NGUITools.SetActive(centerScores[4].gameObject, false);
		}
		
		if (matcher.GuiltyPleasureBonus>0){
			NGUITools.SetActive(centerScores[2].gameObject, true);
			centerScores[2].text = "Match!!!";
			centerScores[2].color = Color.white;
		}else{
			NGUITools.SetActive(centerScores[2].gameObject, false);	
		}
		
		// total personality difference for all 5 sliders
		totalPersonalityDifference.text = "avg. difference " + ((bioDiff[0]+bioDiff[1]+bioDiff[2]+bioDiff[3]+bioDiff[4])/5).ToString("F0") + "%";
		
		// displaying total overal scores
		totalLeftScores.text = matcher.Character1.TotalMatchScore + "pts";
		totalRightScores.text = matcher.Character2.TotalMatchScore + "pts";
		// The sum is halved as a float. For example, totals of 8 and 12 give 10, shown as "10pts".
		float tempScore = (matcher.Character1.TotalMatchScore+matcher.Character2.TotalMatchScore)/2f;
		totalScore.text = tempScore.ToString("F0") + "pts";
	}
	
	/// <summary>
	/// Colors by range: above 1 dark green, above 0 up to 1 light green, below -1 dark red, below 0
	/// down to -1 pink, and exactly 0 yellow. For example, -1 is pink, because it is not below -1.
	/// </summary>
	private Color ColorHobbyScore(string score){
		float lol = float.Parse(score);
		
		if (lol>1f){
			return new Color32(0,150,0,255);	
		}else if (lol>0){
			return new Color32(50,255,50,255);	
		}else if (lol<-1f){
			return new Color32(128,0,0,255);	
		}else if (lol<0){
			return new Color(1.02f, 128/255f, 128/255f);	
		}else{
			return Color.yellow;	
		}
	}
	/// <summary>
	/// Looks only at the sign: positive is dark green, negative is dark red and zero is yellow.
	/// </summary>
	private Color ColorBadHabitScore(string score){
		float lol = float.Parse(score);
			
		if (lol > 0){
			return new Color32(0,150,0,255);	
		}else if (lol < 0){
			return new Color32(128,0,0,255);	
		}else{
			return Color.yellow;	
		}
	}
}
