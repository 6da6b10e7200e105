/// <summary>
/// Feature numbers of CharacterAssets.RandomiseCharacterAssets.
/// </summary>
public static class CharacterAssetsCategories
{
	// The hair accessory (feature 15), which RememberName sets again afterwards.
	public const int Formal = 15;
}
