/*
 * Steps one character feature index up, down or to a random value, then asks CharacterTesting to
 * rebuild its characters from the new value. Populate must run first, because the wrap limits come
 * from the length of the data it is given.
 */
using UnityEngine;

public class FeatureButton : MonoBehaviour
{
	public CharacterTesting charTest;
	public UIButton up;
	public UIButton down;
	public UIButton random;
	public UILabel label;

	public int feature;

	private int featureIndex;
	private int dataLength;

	/// <summary>
	/// Only the outer length of characterData is read; the labels and the feature index used by
	/// RandomButton are set here too.
	/// </summary>
	public void Populate (int featureValue, ref string[][] characterData, string labelName, int characterFeatureIndex)
	{
		featureIndex = characterFeatureIndex;
		feature = featureValue;
		dataLength = characterData.Length;
		label.text = labelName;
	}

	/// <summary>
	/// Values cycle from 1 to dataLength - 1 and skip 0; with dataLength 5, Up from 4 gives 1 and
	/// Down from 1 gives 4.
	/// </summary>
	public void UpButton ()
	{
		feature++;
		if (feature > dataLength - 1)
		{
			feature = 1;
		}

		charTest.GenerateCharacters();
	}

	public void DownButton ()
	{
		feature--;
		if (feature < 1)
		{
			feature = dataLength - 1;
		}

		charTest.GenerateCharacters();
	}

	public void RandomButton ()
	{
		// The value is taken from what CharacterAssets returns for this feature index on
		// charTest's test character.
		feature = CharacterAssets.RandomiseCharacterAssets(featureIndex, charTest.testCharacter);
		charTest.GenerateCharacters();
	}
}
