using UnityEngine;

/// <summary>
/// Makes up the name of the player's town (shown on the map and the town signs) from a random
/// first part and a random ending, e.g. "Ashford" or "Lovington".
/// </summary>
public static class TownNameGenerator
{
	static string[] starts = new string[] {
		"Ash", "Bark", "Bram", "Brook", "Chester", "Clay", "Cold", "Dun", "East", "Elm",
		"Fair", "Glen", "Green", "Hart", "High", "King", "Lark", "Love", "Mill", "North",
		"Oak", "Rose", "Shel", "Stan", "Sun", "Thorn", "West", "Whit", "Wick", "Wood"
	};

	static string[] endings = new string[] {
		"bridge", "brook", "bury", "by", "combe", "dale", "field", "ford", "ham", "hurst",
		"ington", "leigh", "mouth", "stead", "ton", "well", "wich", "worth"
	};

	public static string GenerateTownName()
	{
		// Int Random.Range excludes the top, so every entry can be picked.
		return starts[Random.Range(0, starts.Length)] + endings[Random.Range(0, endings.Length)];
	}
}
