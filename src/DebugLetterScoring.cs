/*
 * Builds a debug stat sheet for a matched couple out of NGUI labels. UpdateUI first clears the
 * rows it generated before, then writes the outcome, the names and one row per scored stat. Each
 * row clones three template labels (category, client, candidate) under their own parents and puts
 * them on a shared vertical position that starts at 120 and drops by lineSpacing per row. Update
 * shows or hides the debug elements every frame, while ToggleStats flips the information panel
 * separately. Weights come from ConversationData.letter_scoring, and per-stat percentages come
 * from the matcher's PercentageDictionary.
 */
using UnityEngine;

public class DebugLetterScoring : MonoBehaviour {
	
	/// <summary>
	/// Y position of the first generated row; ClearStats resets currentLinePosY to this value so
	/// each refresh starts again at the top.
	/// </summary>
	private const float startLinePosY = 120f;

	/// <summary>
	/// Panel whose UILabel children ClearStats destroys, keeping only the three template labels and
	/// the outcome label.
	/// </summary>
	public GameObject informationObject;
	public GameObject uiElementsObject;
    public UILabel dateOutcomeLabel;
	public UILabel categoryNameLabel;
	public UILabel clientNameLabel;
	public UILabel candidateNameLabel;

	/// <summary>
	/// When set, the debug elements stay visible even while Top.isDebug is false.
	/// </summary>
	public bool forceOn;

	/// <summary>
	/// Subtracted after each row, so rows run downward: with the default 40, rows land at y 120,
	/// 80, 40, 0 and so on.
	/// </summary>
	public float lineSpacing = 40f;
	/// <summary>
	/// Y of the next row; it is advanced by AddStatRow and reset only by ClearStats.
	/// </summary>
	private float currentLinePosY = startLinePosY;

	void Start () {
		// The category label is used only as a template for cloning in AddStatRow, so the original
		// is hidden and each clone is activated explicitly.
		NGUITools.SetActive(categoryNameLabel.gameObject, false);
	}
	
	void Update () {
		// Checked every frame, so changing either flag takes effect on the next frame.
		if ( Top.isDebug || forceOn ) {
			NGUITools.SetActive(uiElementsObject, true);
		} else {
			NGUITools.SetActive(uiElementsObject, false);
		}
	}

    /// <summary>
    /// Without a matcher, UpdateUI shows only the outcome, the names, the total match scores and
    /// the best and worst features.
    /// </summary>
    public void UpdateUI(MatchedCoupleInformation coupleInfo) {
        UpdateUI(null, coupleInfo);
    }

	public void UpdateUI(CharacterMatcher matcher, MatchedCoupleInformation coupleInfo){
		// Must come first: it destroys the old rows and resets the row position, otherwise the new
		// rows would be placed below the old ones.
		ClearStats();

        // Outcome text is the status name plus a letter grade, e.g. "Positive (B+)" for a couple
        // at relationship level 3.
        dateOutcomeLabel.text = string.Format("{0} ({1})", coupleInfo.relationshipStatus.ToString(), GetGradeFromRelationshipLevel(coupleInfo));
        // Only a Positive status is green; every other status is red.
        if (coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive)
            dateOutcomeLabel.color = Color.green;
        else
            dateOutcomeLabel.color = Color.red;

        
        clientNameLabel.text = coupleInfo.client.firstName + " " + coupleInfo.client.lastName;
		candidateNameLabel.text = coupleInfo.candidate.firstName + " " + coupleInfo.candidate.lastName;
		
		AddStatRow("Total Match", coupleInfo.clientMatchScore.ToString() + "%", coupleInfo.candidateMatchScore.ToString() + "%");

		// Blank rows act as spacers; each one still uses up one lineSpacing step.
		AddStatRow(string.Empty, string.Empty, string.Empty);
		
		if (matcher != null){
			// Both columns show the same personality score out of 5, each with that side's
			// positive and negative percentages appended.
			int personalityFinal = matcher.PersonalityMatch;

			AddStatRow("weights(pos,neg)", string.Empty, string.Empty);
			// The numbers passed to GetWeightValues are row indexes into
			// ConversationData.letter_scoring, so the three hobby rows below all show row 3's
			// weights.
			AddStatRow("Personality"+GetWeightValues(1), personalityFinal.ToString()+"/5" + PersonalityString(matcher, 1), personalityFinal.ToString()+"/5"+ PersonalityString(matcher, 2));
			AddStatRow(string.Empty,  string.Empty, string.Empty);
			
			// Character1 fills the client column and Character2 the candidate column, and the
			// percentage keys end in _1 and _2 to match; each side's text colour comes from its
			// own score.
			AddStatRow("Job"+ GetWeightValues(2), matcher.Character1.JobScore.ToString() + GetPercString(matcher,"job_score_1"), matcher.Character2.JobScore.ToString() + GetPercString(matcher,"job_score_2"), GetColorForRangeValue(matcher.Character1.JobScore), GetColorForRangeValue(matcher.Character2.JobScore) );
			
			AddStatRow("Hobby 1"+ GetWeightValues(3), matcher.Character1.Hobby1.ToString() + GetPercString(matcher,"hobby_1_1"), matcher.Character2.Hobby1.ToString() + GetPercString(matcher,"hobby_1_2"), GetColorForRangeValue(matcher.Character1.Hobby1), GetColorForRangeValue(matcher.Character2.Hobby1) );
			AddStatRow("Hobby 2"+ GetWeightValues(3), matcher.Character1.Hobby2.ToString() + GetPercString(matcher,"hobby_2_1"), matcher.Character2.Hobby2.ToString() + GetPercString(matcher,"hobby_2_2"), GetColorForRangeValue(matcher.Character1.Hobby2), GetColorForRangeValue(matcher.Character2.Hobby2) );
			AddStatRow("Hobby 3"+ GetWeightValues(3), matcher.Character1.Hobby3.ToString() + GetPercString(matcher,"hobby_3_1"), matcher.Character2.Hobby3.ToString() + GetPercString(matcher,"hobby_3_2"), GetColorForRangeValue(matcher.Character1.Hobby3), GetColorForRangeValue(matcher.Character2.Hobby3) );
			
			AddStatRow("Guilty Pleasure" + GetWeightValues(4), matcher.Character1.GuiltyPleasure.ToString() + GetPercString(matcher,"guilty_pleasure_1"), matcher.Character2.GuiltyPleasure.ToString() + GetPercString(matcher,"guilty_pleasure_2"), GetColorForRangeValue(matcher.Character1.GuiltyPleasure), GetColorForRangeValue(matcher.Character2.GuiltyPleasure) );
			AddStatRow("Bad Habit" + GetWeightValues(5), matcher.Character1.BadHabit.ToString() + GetPercString(matcher,"bad_habit_1") , matcher.Character2.BadHabit.ToString() + GetPercString(matcher,"bad_habit_2"), GetColorForRangeValue(matcher.Character1.BadHabit), GetColorForRangeValue(matcher.Character2.BadHabit) );

			AddStatRow(string.Empty,  string.Empty, string.Empty);

			// Preference rows show no weights and keep the default white colour.
			AddStatRow("Eye Colour Pref Match", matcher.Character1.EyeColourPreference.ToString() + GetPercString(matcher,"eye_colour_pref_1"), matcher.Character2.EyeColourPreference.ToString() + GetPercString(matcher,"eye_colour_pref_2"));
			AddStatRow("Hair Colour Pref Match", matcher.Character1.HairColourPreference.ToString() + GetPercString(matcher,"hair_colour_pref_1"), matcher.Character2.HairColourPreference.ToString() + GetPercString(matcher,"hair_colour_pref_2"));

			AddStatRow(string.Empty,  string.Empty, string.Empty);

			AddStatRow("Horoscope"+ GetWeightValues(6), matcher.Character1.Horoscope.ToString() + GetPercString(matcher,"horoscope_1"), matcher.Character2.Horoscope.ToString() + GetPercString(matcher,"horoscope_2"), GetColorForRangeValue(matcher.Character1.Horoscope), GetColorForRangeValue(matcher.Character2.Horoscope) );

			AddStatRow("Job Income" + GetWeightValues(12), matcher.Character1.JobIncomeBonus.ToString() + GetPercString(matcher,"job_income_1"), matcher.Character2.JobIncomeBonus.ToString() + GetPercString(matcher,"job_income_2"));

			// Bonuses that belong to the pair appear once, in the client column; the candidate
			// column shows only the _2 percentage.
			AddStatRow("Horoscope Opinion", matcher.HoroscopeBeliefBonus.ToString() + GetPercString(matcher, "horoscope_belief_1"), GetPercString(matcher, "horoscope_belief_2"));
			AddStatRow("Wealth Opinion", matcher.ImpressedByMoney.ToString() + GetPercString(matcher, "money_1") , GetPercString(matcher, "money_2"));

			AddStatRow("Shared Interest" + GetWeightValues(9), matcher.InterestBonus.ToString() + GetPercString(matcher,"interest_match_1"), GetPercString(matcher,"interest_match_2") );
			AddStatRow("Shared Guilty Pleasure" + GetWeightValues(10), matcher.GuiltyPleasureBonus.ToString() + GetPercString(matcher, "guilty_pleasure_match_1"), GetPercString(matcher, "guilty_pleasure_match_2") );
			AddStatRow("Shared Job" + GetWeightValues(11), matcher.JobBonus.ToString()  + GetPercString(matcher, "job_match_1"), GetPercString(matcher, "job_match_2") );
		}

		AddStatRow(string.Empty, string.Empty, string.Empty);
		AddStatRow("Best Feature", coupleInfo.clientBestFeature, coupleInfo.candidateBestFeature);
		AddStatRow("Worst Feature", coupleInfo.clientWorstFeature, coupleInfo.candidateWorstFeature);
	}

	private string GetWeightValues(int rowNumber){
		// Column 3 of the row holds the positive weight and column 2 the negative one; for cells
		// "0.5" and "1.5" the result is " (1.5,0.5) ". float.Parse throws if either cell is not a
		// number.
		float posWeight = float.Parse(ConversationData.letter_scoring[rowNumber][3]);
		float negWeight = float.Parse(ConversationData.letter_scoring[rowNumber][2]);

		return " ("+posWeight + "," + negWeight+") ";
	}
	
	/// <summary>
	/// Adds a row to the debug stat sheet.
	/// </summary>
	/// <param name="statName">Stat name.</param>
	/// <param name="clientStatValue">Client stat value.</param>
	/// <param name="candidateStatValue">Candidate stat value.</param>
	private void AddStatRow(string statName, string clientStatValue, string candidateStatValue){
		// Rows added without explicit colours use white for both value labels.
		AddStatRow(statName, clientStatValue, candidateStatValue,Color.white, Color.white);
		
	}

	private void AddStatRow(string statName, string clientStatValue, string candidateStatValue, Color clientStatColor, Color candidateStatColor){
		// The category clone is made from the label hidden in Start, so it is activated here; the
		// two value clones are not activated.
		GameObject cLabelObject = NGUITools.AddChild(categoryNameLabel.transform.parent.gameObject, categoryNameLabel.gameObject);
		NGUITools.SetActive(cLabelObject, true);
		UILabel cLabel = cLabelObject.GetComponent<UILabel>();
		cLabel.text = statName;
		cLabel.transform.parent = categoryNameLabel.transform.parent;
		cLabel.name = statName;
		
		GameObject uLabelObject = NGUITools.AddChild(clientNameLabel.transform.parent.gameObject, clientNameLabel.gameObject);
		UILabel uLabel = uLabelObject.GetComponent<UILabel>();
		uLabel.text = clientStatValue;
		uLabel.color = clientStatColor;
		uLabel.transform.parent = clientNameLabel.transform.parent;
		uLabel.name = statName;
		
		GameObject aLabelObject = NGUITools.AddChild(candidateNameLabel.transform.parent.gameObject, candidateNameLabel.gameObject);
		UILabel aLabel = aLabelObject.GetComponent<UILabel>();
		aLabel.text = candidateStatValue;
		aLabel.color = candidateStatColor;
		aLabel.transform.parent = candidateNameLabel.transform.parent;
		aLabel.name = statName;	
		
		// All three labels share one y. The category clone keeps its template's x, and each value
		// clone takes its header's x, so the columns line up under their headers.
		Vector3 currentPos = categoryNameLabel.transform.localPosition;
		currentPos.y = currentLinePosY;
		cLabelObject.transform.localPosition = currentPos;
		
		currentPos.x = clientNameLabel.transform.localPosition.x;
		uLabelObject.transform.localPosition = currentPos;
		
		currentPos.x = candidateNameLabel.transform.localPosition.x;
		aLabelObject.transform.localPosition = currentPos;
		
		// Moves the position down for the next row.
		currentLinePosY -= lineSpacing;
	}
	
	/// <summary>
	/// Puts cyan stereotype labels at the fixed y of 180, above the first row, and leaves
	/// currentLinePosY unchanged.
	/// </summary>
	private void AddStereotypes(string clientStereotype, string candidateStereotype){
		GameObject uLabelObject = NGUITools.AddChild(clientNameLabel.transform.parent.gameObject, clientNameLabel.gameObject);
		UILabel uLabel = uLabelObject.GetComponent<UILabel>();
		uLabel.text = clientStereotype;
		uLabel.color = Color.cyan;
		uLabel.transform.parent = clientNameLabel.transform.parent;
		uLabel.name = clientStereotype;
		
		GameObject aLabelObject = NGUITools.AddChild(candidateNameLabel.transform.parent.gameObject, candidateNameLabel.gameObject);
		UILabel aLabel = aLabelObject.GetComponent<UILabel>();
		aLabel.text = candidateStereotype;
		aLabel.color = Color.cyan;
		aLabel.transform.parent = candidateNameLabel.transform.parent;
		aLabel.name = candidateStereotype;	
		
		Vector3 currentPos = clientNameLabel.transform.localPosition;
		currentPos.y = 180;
		uLabelObject.transform.localPosition = currentPos;
		
		currentPos.x = candidateNameLabel.transform.localPosition.x;
		aLabelObject.transform.localPosition = currentPos;
	}
	
	/// <summary>
	/// Shows each level minus one as a star count (level 4 becomes "3 Stars") in yellow at the
	/// fixed y of 150.
	/// </summary>
	private void AddSuccessLevel(int clientSuccessLevel, int candidateSuccessLevel){
		GameObject uLabelObject = NGUITools.AddChild(clientNameLabel.transform.parent.gameObject, clientNameLabel.gameObject);
		UILabel uLabel = uLabelObject.GetComponent<UILabel>();
		uLabel.text = (clientSuccessLevel-1).ToString() + " Stars";
		uLabel.color = Color.yellow;
		uLabel.transform.parent = clientNameLabel.transform.parent;
		uLabel.name = uLabel.text;
		
		GameObject aLabelObject = NGUITools.AddChild(candidateNameLabel.transform.parent.gameObject, candidateNameLabel.gameObject);
		UILabel aLabel = aLabelObject.GetComponent<UILabel>();
		aLabel.text = (candidateSuccessLevel-1).ToString() + " Stars";
		aLabel.color = Color.yellow;
		aLabel.transform.parent = candidateNameLabel.transform.parent;
		aLabel.name = aLabel.text;	
		
		Vector3 currentPos = clientNameLabel.transform.localPosition;
		currentPos.y = 150;
		uLabelObject.transform.localPosition = currentPos;
		
		currentPos.x = candidateNameLabel.transform.localPosition.x;
		aLabelObject.transform.localPosition = currentPos;
	}

	public void ToggleStats(){
		// Flips only the information panel's own active state; the debug visibility set in Update
		// is separate.
		bool toggleState = informationObject.activeSelf;
		NGUITools.SetActive(informationObject, !toggleState);
	}
	
	/// <summary>
	/// Maps trait scores from -2 to 2 onto a red-to-green scale; any other value falls back to
	/// white.
	/// </summary>
	private Color GetColorForRangeValue(int val){ 
		switch (val){
			case 2: return Color.green;
			case 1: return new Color(0, 1, .42f); // close to green
			case 0: return Color.white;
			case -1: return new Color(1, .43f, 0); // close to red
			case -2: return Color.red;
		}
		return Color.white;
	}

	// call this to clear the values except the names, which don't change.
	private void ClearStats(){
		
		// GetComponentsInChildren skips inactive objects by default, so a hidden panel is briefly
		// activated to find its labels and is then put back in its earlier state.
		bool toggleState = informationObject.activeSelf;
		if (!toggleState)
			NGUITools.SetActive(informationObject, true);
		
		UILabel[] uilabels = informationObject.GetComponentsInChildren<UILabel>();
		for (int i = uilabels.Length -1; i >= 0; i--){
            // The three template labels and the outcome label survive; every other label,
            // including all generated rows, is destroyed.
            if (uilabels[i] != categoryNameLabel && uilabels[i] != clientNameLabel && uilabels[i] != candidateNameLabel && uilabels[i] != dateOutcomeLabel)
            {
				Destroy(uilabels[i].gameObject);
			}
		}
		
		currentLinePosY = startLinePosY;

		if (!toggleState)
			NGUITools.SetActive(informationObject, false);
	}

    /// <summary>
    /// Maps relationship levels -5 to 5 onto letter grades, with 1 and 0 both giving "C"; any level
    /// outside that range gives "U".
    /// </summary>
    private string GetGradeFromRelationshipLevel(MatchedCoupleInformation coupleInfo)
    {

        int relationshipLevel = coupleInfo.GetRelationshipLevelForCouple();

        switch (relationshipLevel) {
            case 5:
                return "A+";
            case 4:
                return "A";
            case 3:
                return "B+";
            case 2:
                return "B";
            case 1:
            case 0:
                return "C";
            case -1:
                return "D";
            case -2:
                return "D-";
            case -3:
                return "E";
            case -4:
                return "E-";
            case -5:
                return "F";

        }

        return "U";
    }

    /// <summary>
    /// Gives " : 12.50%" for a positive entry of 12.5, " : -12.50%" for a negative one, and " (?)"
    /// when the matcher has no entry for the key.
    /// </summary>
    private string GetPercString(CharacterMatcher matcher, string key) {
        if (matcher.PercentageDictionary.ContainsKey(key)) {
            if (matcher.PercentageDictionary[key].positive)
                return " : " + matcher.PercentageDictionary[key].percentage.ToString("F2") + "%";
            else
                return " : -" + matcher.PercentageDictionary[key].percentage.ToString("F2") + "%";
        }
        return " (?)";
    }

    /// <summary>
    /// index picks the side (1 for client, 2 for candidate); e.g. entries of 10 and 5 give " :
    /// 10.00%,-5.00%", and a missing entry is shown as " (?)".
    /// </summary>
    private string PersonalityString(CharacterMatcher matcher, int index){
        string pos = string.Empty;
        string neg = string.Empty;

        if (matcher.PercentageDictionary.ContainsKey("personality_positive_" + index))
            pos = matcher.PercentageDictionary["personality_positive_" + index].percentage.ToString("F2") +"%";
        else
            pos = " (?)";
        if (matcher.PercentageDictionary.ContainsKey("personality_negative_" + index))
            neg = "-" + matcher.PercentageDictionary["personality_negative_" + index].percentage.ToString("F2") + "%";
        else
            neg = " (?)";
        return " : " + pos + "," + neg + string.Empty;
    }
}
