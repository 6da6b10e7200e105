/// <summary>
/// Character stereotype. The numbers are Character.stereotypeNumber and the names are data: they become
/// stereotypeText (uploaded, used for clothes lookups) and are parsed back from the type_progression sheet.
/// </summary>
public enum StereoType
{
	Edgy = 0,
	Vintage = 1,
	Hippy = 2,
	Chic = 3,
	Arty = 4,
	Practical = 5,
	Sporty = 6,
	Glam = 7,
	Geeky = 8,
	Hipster = 9
}
