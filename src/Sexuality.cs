/// <summary>
/// Character.sexualityNumber; the names become sexualityText, which is uploaded.
/// </summary>
public enum Sexuality
{
	Straight = 0,
	Gay = 1,
	Bisexual = 2
}
