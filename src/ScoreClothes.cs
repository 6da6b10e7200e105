/*
 * Scores a character's outfit against ten stereotypes every frame and shows the breakdown. Awake
 * sizes all per-stereotype arrays at ten and names each column and side label after the StereoType
 * value of its index. Each Update first rebuilds the item and colour scores for six slots from the
 * character data tables. It then writes them into the columns and totals and highlights the
 * highest total. Scores are kept as strings for display and parsed back to floats for the totals.
 */
using UnityEngine;
using System.Linq;

public class ScoreClothes : MonoBehaviour {

	public StereotypeScoreColumn[] column;
	public UILabel[] totals;
	public UILabel[] stereotypes;
	public Color[] colorArray;
	
	/// <summary>
	/// Sum of all twelve item and colour scores for each of the ten stereotypes, rebuilt each
	/// frame.
	/// </summary>
	float[] totalScore;
	
	//character body
	public CharacterBody body;
	
	//score for each clothing item
	string[] outerScore, innerScore, accScore, hairAccScore, glassesScore, earringScore;
	
	//score for each colour item
	string[] outerColourScore, innerColourScore, accColourScore, hairAccColourScore, glassesColourScore, earringColourScore;
	
	/// <summary>
	/// Scoring runs before display so the labels always show values from this frame's outfit.
	/// </summary>
	void Update()
	{
		ScoreAllClothes();
		FillInScores();
	}
	
	void Awake()
	{
		totalScore = new float[10];
		
		outerScore = new string[10];
		innerScore = new string[10];
		accScore = new string[10];
		hairAccScore = new string[10];
		glassesScore = new string[10];
		earringScore = new string[10];
		
		outerColourScore = new string[10];
		innerColourScore = new string[10];
		accColourScore = new string[10];
		hairAccColourScore = new string[10];
		glassesColourScore = new string[10];
		earringColourScore = new string[10];
		
		// Column i and stereotype label i both take the name of StereoType value i; an index with
		// no named member would print as its number. The column and stereotypes arrays must hold
		// at least ten entries.
		for(int i = 0; i < 10; i++)
		{
			column[i].stereotypeName.text = ((StereoType)i).ToString();
			stereotypes[i].text = ((StereoType)i).ToString();
		}
	}
	
	void ScoreHair()
	{
		
	}
	
	void ScoreFace()
	{
		int clothingOffset = 7;
		int colourOffset = 4;
		for(int i = 0; i < 10; i++)
		{
			if(body.character.genderNumber == 0)
			{
				if(CharacterData.clothing_outer_male[body.character.clothing_outer][0] == "null")
				{
					outerScore[i] = "0";
					outerColourScore[i] = "0";
				}	
				else
				{
					outerScore[i] = float.Parse(CharacterData.clothing_outer_male[body.character.clothing_outer][clothingOffset+i]).ToString();
					outerColourScore[i] = (float.Parse(CharacterData.colour_clothes_male[body.character.colour_clothes_outer][colourOffset+i])/10f).ToString();
				}
			}
			else
			{
				
			}
			
			totalScore[i] = float.Parse(outerScore[i]);
		}
	}
	
	void ScoreAllClothes()
	{
		// Stereotype i reads table column offset + i. With i = 2, the outer, hair accessory,
		// earring and glasses rows use column 9, the inner and body accessory rows use column 10,
		// and the colour rows use column 6.
		int clothingOffset = 7;
		int clothingOffset2 = 8;
		int colourOffset = 4;
		for(int i = 0; i < 10; i++)
		{
			// Gender number 0 selects the male tables; any other value selects the female tables,
			// which use the same columns and weights.
			if(body.character.genderNumber == 0)
			{
				// A row whose first cell is the text "null" marks an empty slot; both its item and
				// colour scores become "0" and the colour table is not read.
				if(CharacterData.clothing_outer_male[body.character.clothing_outer][0] == "null")
				{
					outerScore[i] = "0";
					outerColourScore[i] = "0";
				}	
				else
				{
					// Outer and inner items count at full value with colour at a tenth, so an item
					// value of 6 with a colour value of 5 adds 6 + 0.5.
					outerScore[i] = float.Parse(CharacterData.clothing_outer_male[body.character.clothing_outer][clothingOffset+i]).ToString();
					outerColourScore[i] = (float.Parse(CharacterData.colour_clothes_male[body.character.colour_clothes_outer][colourOffset+i])/10f).ToString();
				}
				
				// Inner items and body accessories read from the second offset, one column further
				// right than the other slots.
				if(CharacterData.clothing_inner_male[body.character.clothing_inner][0] == "null")
				{
					innerScore[i] = "0";
					innerColourScore[i] = "0";
				}	
				else
				{
					innerScore[i] = float.Parse(CharacterData.clothing_inner_male[body.character.clothing_inner][clothingOffset2+i]).ToString();
					innerColourScore[i] = (float.Parse(CharacterData.colour_clothes_male[body.character.colour_clothes_inner][colourOffset+i])/10f).ToString();
				}
				
				if(CharacterData.accessories_body_male[body.character.accessories_body][0] == "null")
				{
					accScore[i] = "0";
					accColourScore[i] = "0";
				}	
				else
				{
					// Body accessories weigh half their item value and a twentieth of their colour
					// value, so 4 and 10 give 2 and 0.5.
					accScore[i] = (float.Parse(CharacterData.accessories_body_male[body.character.accessories_body][clothingOffset2+i])/2f).ToString();
					accColourScore[i] = (float.Parse(CharacterData.colour_clothes_male[body.character.colour_clothes_accessory][colourOffset+i])/20f).ToString();
				}
				
				if(CharacterData.accessories_hair_male[body.character.accessories_hair][0] == "null")
				{
					hairAccScore[i] = "0";
					hairAccColourScore[i] = "0";
				}	
				else
				{
					hairAccScore[i] = (float.Parse(CharacterData.accessories_hair_male[body.character.accessories_hair][clothingOffset+i])/2f).ToString();
					hairAccColourScore[i] = (float.Parse(CharacterData.colour_clothes_male[body.character.colour_hair_accessory][colourOffset+i])/20f).ToString();
				}
				
				if(CharacterData.earrings_male[body.character.earring][0] == "null")
				{
					earringScore[i] = "0";
					earringColourScore[i] = "0";
				}	
				else
				{
					earringScore[i] = (float.Parse(CharacterData.earrings_male[body.character.earring][clothingOffset+i])/2f).ToString();
					earringColourScore[i] = (float.Parse(CharacterData.colour_clothes_male[body.character.colour_earring][colourOffset+i])/20f).ToString();
				}
				
				if(CharacterData.glasses_male[body.character.glasses][0] == "null")
				{
					glassesScore[i] = "0";
					glassesColourScore[i] = "0";
				}	
				else
				{
					// Glasses weigh a tenth of the item value and a twentieth of the colour value,
					// so 5 and 8 give 0.5 and 0.4.
					glassesScore[i] = (float.Parse(CharacterData.glasses_male[body.character.glasses][clothingOffset+i])/10f).ToString();
					glassesColourScore[i] = (float.Parse(CharacterData.colour_clothes_male[body.character.colour_glasses][colourOffset+i])/20f).ToString();
				}
				
				
			}
			
			else
			{
				if(CharacterData.clothing_outer_female[body.character.clothing_outer][0] == "null")
				{
					outerScore[i] = "0";
					outerColourScore[i] = "0";
				}	
				else
				{
					outerScore[i] = float.Parse(CharacterData.clothing_outer_female[body.character.clothing_outer][clothingOffset+i]).ToString();
					outerColourScore[i] = (float.Parse(CharacterData.colour_clothes_female[body.character.colour_clothes_outer][colourOffset+i])/10f).ToString();
				}
				
				if(CharacterData.clothing_inner_female[body.character.clothing_inner][0] == "null")
				{
					innerScore[i] = "0";
					innerColourScore[i] = "0";
				}	
				else
				{
					innerScore[i] = float.Parse(CharacterData.clothing_inner_female[body.character.clothing_inner][clothingOffset2+i]).ToString();
					innerColourScore[i] = (float.Parse(CharacterData.colour_clothes_female[body.character.colour_clothes_inner][colourOffset+i])/10f).ToString();
				}
				
				if(CharacterData.accessories_body_female[body.character.accessories_body][0] == "null")
				{
					accScore[i] = "0";
					accColourScore[i] = "0";
				}	
				else
				{
					accScore[i] = (float.Parse(CharacterData.accessories_body_female[body.character.accessories_body][clothingOffset2+i])/2f).ToString();
					accColourScore[i] = (float.Parse(CharacterData.colour_clothes_female[body.character.colour_clothes_accessory][colourOffset+i])/20f).ToString();
				}
				
				if(CharacterData.accessories_hair_female[body.character.accessories_hair][0] == "null")
				{
					hairAccScore[i] = "0";
					hairAccColourScore[i] = "0";
				}	
				else
				{
					hairAccScore[i] = (float.Parse(CharacterData.accessories_hair_female[body.character.accessories_hair][clothingOffset+i])/2f).ToString();
					hairAccColourScore[i] = (float.Parse(CharacterData.colour_clothes_female[body.character.colour_hair_accessory][colourOffset+i])/20f).ToString();
				}
				
				if(CharacterData.earrings_female[body.character.earring][0] == "null")
				{
					earringScore[i] = "0";
					earringColourScore[i] = "0";
				}	
				else
				{
					earringScore[i] = (float.Parse(CharacterData.earrings_female[body.character.earring][clothingOffset+i])/2f).ToString();
					earringColourScore[i] = (float.Parse(CharacterData.colour_clothes_female[body.character.colour_earring][colourOffset+i])/20f).ToString();
				}
				
				if(CharacterData.glasses_female[body.character.glasses][0] == "null")
				{
					glassesScore[i] = "0";
					glassesColourScore[i] = "0";
				}	
				else
				{
					glassesScore[i] = (float.Parse(CharacterData.glasses_female[body.character.glasses][clothingOffset+i])/10f).ToString();
					glassesColourScore[i] = (float.Parse(CharacterData.colour_clothes_female[body.character.colour_glasses][colourOffset+i])/20f).ToString();
				}
			}
			
			// The strings built above are parsed back to floats and summed, so a stereotype's
			// total equals the sum of all twelve displayed values.
			totalScore[i] = float.Parse(outerScore[i]) + float.Parse(outerColourScore[i]) +
							float.Parse(innerScore[i]) + float.Parse(innerColourScore[i]) +
							float.Parse(accScore[i]) + float.Parse(accColourScore[i]) +
							float.Parse(hairAccScore[i]) + float.Parse(hairAccColourScore[i]) +
							float.Parse(glassesScore[i]) + float.Parse(glassesColourScore[i]) +
							float.Parse(earringScore[i]) + float.Parse(earringColourScore[i]);
		}
	}
	
	void FillInScores()
	{
		// Each column lists clothes as outer, inner and body accessory and headwear as hair
		// accessory, glasses and earring, each as an item score followed by its colour score.
		for(int i = 0; i < 10; i++)
		{
			column[i].clothesScore[0].text = outerScore[i];
			column[i].clothesScore[1].text = outerColourScore[i];
			
			column[i].clothesScore[2].text = innerScore[i];
			column[i].clothesScore[3].text = innerColourScore[i];
			
			column[i].clothesScore[4].text = accScore[i];
			column[i].clothesScore[5].text = accColourScore[i];
			
			column[i].headwareScore[0].text = hairAccScore[i];
			column[i].headwareScore[1].text = hairAccColourScore[i];
			
			column[i].headwareScore[2].text = glassesScore[i];
			column[i].headwareScore[3].text = glassesColourScore[i];
			
			column[i].headwareScore[4].text = earringScore[i];
			column[i].headwareScore[5].text = earringColourScore[i];
			
			// The total is turned into text with the float's default formatting.
			totals[i].text = totalScore[i] + "";
		}
		
		// Runs after every total is known, since each comparison needs the maximum over all ten;
		// colorArray must hold at least ten colours.
		for(int i = 0; i < 10; i++)
		{
			// Each stored total is compared against the max directly. Ties all turn green.
			if(totalScore[i] == totalScore.Max())
			{
				stereotypes[i].color = Color.green;
				totals[i].color = Color.green;
			}
			else
			{
				totals[i].color = colorArray[i];
				stereotypes[i].color = colorArray[i];
			}
		}
	}
}
