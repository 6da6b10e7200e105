/// <summary>
/// Age of a generated character; ExPartner passes it as the job star rating (0..3).
/// </summary>
public enum CharacterAge
{
	Old = 3
}
