/// <summary>
/// Face of the small mascot.
/// </summary>
public enum KittyFaceType
{
	Neutral,
	NoKitty,
	Positive,
	SuperPositive,
	Negative,
	SuperNegative,
	Ridiculous
}
