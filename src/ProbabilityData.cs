/*
 * Converts CharacterData's string tables into static integer tables once per game. It reads two
 * consecutive columns per row for the gender tables and ten for the stereotype tables. Initialize
 * keeps the first instance, marks it to survive scene loads and fills the tables; any later
 * instance destroys its GameObject, so the tables are built only once. Other code reads the
 * results through the static fields.
 */
using UnityEngine;

public class ProbabilityData : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Initialize call; a non-null Instance means the tables are already built.
	/// </summary>
	static ProbabilityData Instance;
	
	/// <summary>
	/// Each table has one row per row of its CharacterData source; row 0 is never parsed and stays
	/// all zeros.
	/// </summary>
	public static int[][] faces;
	public static int[][] body;
	public static int[][] noses;
	
	public static int[][] colour_skin;
	public static int[][] hairstyles_male;
	public static int[][] hairstyles_female;
	public static int[][] accessories_hair_male;
	public static int[][] accessories_hair_female;
	public static int[][] colour_hair_male;
	public static int[][] colour_hair_female;
	public static int[][] eyebrows;
	public static int[][] facial_hair;
	public static int[][] eyes;
	public static int[][] colour_eyes;
	public static int[][] mouths;
	public static int[][] colour_lips;
	public static int[][] make_up;
	public static int[][] clothing_inner_male;
	public static int[][] clothing_outer_male;
	public static int[][] clothing_inner_female;
	public static int[][] clothing_outer_female;
	public static int[][] accessories_body_male;
	public static int[][] accessories_body_female;
	public static int[][] earrings_male;
	public static int[][] earrings_female;
	public static int[][] glasses_male;
	public static int[][] glasses_female;
	public static int[][] outfits_male;
	public static int[][] outfits_female;
	public static int[][] colour_clothes_male;
	public static int[][] colour_clothes_female;

	public void Initialize()
	{
        if (Instance)
        {
            // DestroyImmediate removes the whole duplicate GameObject at once, not just this
            // component.
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
            
            GetProbabilities();
        }
	}
	
	/// <summary>
	/// The number in each call is the column where that table's values begin in its CharacterData
	/// source; faces reads columns 3 and 4, and eyebrows reads 5 and 6.
	/// </summary>
	public void GetProbabilities()
	{
	    GetGenderProbabilities (ref CharacterData.faces, ref faces, 3);
	    GetGenderProbabilities (ref CharacterData.body, ref body, 3);
	    GetGenderProbabilities (ref CharacterData.noses, ref noses, 3);
	    GetGenderProbabilities (ref CharacterData.mouths, ref mouths, 3);
	    GetGenderProbabilities (ref CharacterData.colour_skin, ref colour_skin, 2);
	    GetGenderProbabilities (ref CharacterData.eyebrows, ref eyebrows, 5);
	    GetGenderProbabilities (ref CharacterData.eyes, ref eyes, 3);
	    GetGenderProbabilities (ref CharacterData.colour_eyes, ref colour_eyes, 4);
	    
	    GetStereotypeProbabilities (ref CharacterData.colour_hair_male, ref colour_hair_male, 4);
	    GetStereotypeProbabilities (ref CharacterData.colour_hair_female, ref colour_hair_female, 4);
	    
	    GetStereotypeProbabilities (ref CharacterData.hairstyles_male, ref hairstyles_male, 8);
	    GetStereotypeProbabilities (ref CharacterData.hairstyles_female, ref hairstyles_female, 8);
	    GetStereotypeProbabilities (ref CharacterData.accessories_hair_male, ref accessories_hair_male, 7);
	    GetStereotypeProbabilities (ref CharacterData.accessories_hair_female, ref accessories_hair_female, 7);
	    
	    
	    GetStereotypeProbabilities (ref CharacterData.facial_hair, ref facial_hair, 7);
	    GetStereotypeProbabilities (ref CharacterData.make_up, ref make_up, 7);
	    
	    GetStereotypeProbabilities (ref CharacterData.clothing_inner_male, ref clothing_inner_male, 8);
	    GetStereotypeProbabilities (ref CharacterData.clothing_outer_male, ref clothing_outer_male, 7);
	    GetStereotypeProbabilities (ref CharacterData.clothing_inner_female, ref clothing_inner_female, 8);
	    GetStereotypeProbabilities (ref CharacterData.clothing_outer_female, ref clothing_outer_female, 7);
	    
	    GetStereotypeProbabilities (ref CharacterData.accessories_body_male, ref accessories_body_male, 8);
	    GetStereotypeProbabilities (ref CharacterData.accessories_body_female, ref accessories_body_female, 8);
	    GetStereotypeProbabilities (ref CharacterData.glasses_male, ref glasses_male, 7);
	    GetStereotypeProbabilities (ref CharacterData.glasses_female, ref glasses_female, 7);
	    GetStereotypeProbabilities (ref CharacterData.earrings_male, ref earrings_male, 7);
	    GetStereotypeProbabilities (ref CharacterData.earrings_female, ref earrings_female, 7);
	    
	    GetStereotypeProbabilities (ref CharacterData.colour_clothes_male, ref colour_clothes_male, 4);
	    GetStereotypeProbabilities (ref CharacterData.colour_clothes_female, ref colour_clothes_female, 4);
	}

	/// <summary>
	/// Allocates two ints per source row, then fills rows 1 onward with the integers at
	/// columnNumber and columnNumber+1. int.Parse throws on a non-integer cell, and a row with too
	/// few cells throws an index error; either one stops GetProbabilities.
	/// </summary>
	void GetGenderProbabilities (ref string[][] characterData, ref int[][] probability, int columnNumber)
	{
		probability = new int[characterData.Length][];
		
		for ( int i = 0; i < characterData.Length; i++ )
		{
			probability[i] = new int[2];
		}
		
		for ( int i = 1; i < characterData.Length; i++ )
		{
			probability[i][0] = int.Parse (characterData[i][columnNumber]);
			probability[i][1] = int.Parse (characterData[i][columnNumber+1]);
		}
	}
	
	/// <summary>
	/// Works like GetGenderProbabilities but with ten values per row, read from columnNumber
	/// through columnNumber+9; hairstyles, starting at column 8, read columns 8 to 17.
	/// </summary>
	void GetStereotypeProbabilities (ref string[][] characterData, ref int[][] probability, int columnNumber)
	{
		probability = new int[characterData.Length][];
		
		for ( int i = 0; i < characterData.Length; i++ )
		{
			probability[i] = new int[10];
		}
		
		for ( int i = 1; i < characterData.Length; i++ )
		{
			probability[i][0] = int.Parse (characterData[i][columnNumber]);
			probability[i][1] = int.Parse (characterData[i][columnNumber+1]);
			probability[i][2] = int.Parse (characterData[i][columnNumber+2]);
			probability[i][3] = int.Parse (characterData[i][columnNumber+3]);
			probability[i][4] = int.Parse (characterData[i][columnNumber+4]);
			probability[i][5] = int.Parse (characterData[i][columnNumber+5]);
			probability[i][6] = int.Parse (characterData[i][columnNumber+6]);
			probability[i][7] = int.Parse (characterData[i][columnNumber+7]);
			probability[i][8] = int.Parse (characterData[i][columnNumber+8]);
			probability[i][9] = int.Parse (characterData[i][columnNumber+9]);
		}
		
	}

}
