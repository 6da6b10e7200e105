/*
 * Returns the conversation topic IDs the fruit machine can use. With no unlock list it returns a
 * fixed list of 3 to 16. Before any date is completed it returns only the valid opening topics
 * from the unlocked list, and afterwards a copy of the whole unlocked list.
 */
using System.Collections.Generic;

public static class FruitMachineTopicSetup
{
	public static int[] GetIconArray()
	{
		int[] array = null;
		if (Progression.conversationsUnlocked != null)
		{
			if (Player.DatesCompleted() == 0)
			{
				array = FruitMachineTopicSetup.ValidStartTopics().ToArray();
			}
			else
			{
				array = new int[Progression.conversationsUnlocked.Count];
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = Progression.conversationsUnlocked[i];
				}
			}
		}
		else
		{
			array = new int[]
			{
				3,
				4,
				5,
				6,
				7,
				8,
				9,
				10,
				11,
				12,
				13,
				14,
				15,
				16
			};
		}
		return array;
	}

	private static List<int> ValidStartTopics()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < Progression.conversationsUnlocked.Count; i++)
		{
			if (FruitMachineTopicSetup.IsValidStartTopic(Progression.conversationsUnlocked[i]))
			{
				list.Add(Progression.conversationsUnlocked[i]);
			}
		}
		return list;
	}

	private static bool IsValidStartTopic(int conversationID)
	{
		// Topic 5 is always allowed, and 3, 16 and any other ID never are. Topics 4, 13, 14 and 15
		// need the matching score to be positive in both directions between client and candidate,
		// so the returned list can be empty.
		switch (conversationID)
		{
		case 3:
			return false;
		case 4:
			return CharacterScoring.ScoreJob(Top.client.occupation, Top.candidate) > 0 && CharacterScoring.ScoreJob(Top.candidate.occupation, Top.client) > 0;
		case 5:
			return true;
		case 13:
			return CharacterScoring.ScoreFace(Top.candidate, Top.client) > 0 && CharacterScoring.ScoreFace(Top.client, Top.candidate) > 0;
		case 14:
			return CharacterScoring.ScoreHairstyle(Top.candidate, Top.client) > 0 && CharacterScoring.ScoreHairstyle(Top.client, Top.candidate) > 0;
		case 15:
			return CharacterScoring.ScoreClothes(Top.candidate, Top.client) > 0 && CharacterScoring.ScoreClothes(Top.client, Top.candidate) > 0;
		case 16:
			return false;
		default:
			return false;
		}
	}
}
