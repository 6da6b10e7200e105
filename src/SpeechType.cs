/*
 * Picks a character's voice and pitch at random, with the voice odds set by stereotypeNumber.
 * Static weights are set per stereotype, expanded into a list and shuffled, and the first entry
 * becomes speechVoice.
 */
using UnityEngine;

public class SpeechType : MonoBehaviour 
{
	static int normalProb = 0;
	static int poshProb = 0;
	static int earthyProb = 0;
	static int trendyProb = 0;

	public static void CreateSpeechType (Character character) 
	{
		// Each branch below sets weights for voices 0 to 3. A stereotypeNumber outside 0 to 9
		// matches none, leaving the weights from the previous call, or all zero before any call.
		BetterList<int> randomList = new BetterList<int>();
		//set the probabilities depending on the types
		if(character.stereotypeNumber == 0)
		{
			normalProb = 1;
			poshProb = 0;
			earthyProb = 2;
			trendyProb = 1;
		}
		else if(character.stereotypeNumber == 1)
		{
			normalProb = 1;
			poshProb = 2;
			earthyProb = 0;
			trendyProb = 0;
		}
		else if(character.stereotypeNumber == 2)
		{
			normalProb = 2;
			poshProb = 0;
			earthyProb = 2;
			trendyProb = 1;
		}
		else if(character.stereotypeNumber == 3)
		{
			normalProb = 2;
			poshProb = 3;
			earthyProb = 0;
			trendyProb = 0;
		}
		else if(character.stereotypeNumber == 4)
		{
			normalProb = 2;
			poshProb = 2;
			earthyProb = 0;
			trendyProb = 1;
		}
		else if(character.stereotypeNumber == 5)
		{
			normalProb = 2;
			poshProb = 0;
			earthyProb = 3;
			trendyProb = 0;
		}
		else if(character.stereotypeNumber == 6)
		{
			normalProb = 2;
			poshProb = 1;
			earthyProb = 1;
			trendyProb = 1;
		}
		else if(character.stereotypeNumber == 7)
		{
			normalProb = 1;
			poshProb = 0;
			earthyProb = 1;
			trendyProb = 2;
		}
		else if(character.stereotypeNumber == 8)
		{
			normalProb = 2;
			poshProb = 1;
			earthyProb = 1;
			trendyProb =1;
		}
		else if(character.stereotypeNumber == 9)
		{
			normalProb = 1;
			poshProb = 1;
			earthyProb = 0;
			trendyProb = 2;
		}

		// Each voice number is added once per unit of weight: stereotype 0, with weights 1, 0, 2,
		// 1, gives 0, 2, 2, 3 before the shuffle.
		for(int a = 0; a <normalProb; a++)
		{
			randomList.Add(0);
		}
		for(int b = 0; b <poshProb; b++)
		{
			randomList.Add(1);
		}
		for(int c = 0; c <earthyProb; c++)
		{
			randomList.Add(2);
		}	
		for(int d = 0; d <trendyProb; d++)
		{
			randomList.Add(3);
		}		
		ToolBox.Shuffle<int>(randomList);

		character.speechVoice = randomList[0];
		// Float overload, so the pitch lands between 1 and 1.15.
		character.speechPitch = Random.Range(1f,1.15f);
	}
}
