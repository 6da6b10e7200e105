/*
 * Looks up a price row by hash and returns its second column as an unsigned integer, or 0 with a
 * warning if the row is missing or unparsable.
 */
using UnityEngine;

public class PriceHelper : MonoBehaviour
{
	public static uint GetPriceFromHash(string hash)
	{
		string[] priceData = ConversationData.GetRowFromID(hash, ConversationData.prices);

		uint priceInt;

		if(priceData != null && uint.TryParse(priceData[1], out priceInt))
		{
			return priceInt;
		}else{
			Debug.LogWarning("Price does not exist or is in the wrong format for "+hash);
			return 0;
		}
	}

}
