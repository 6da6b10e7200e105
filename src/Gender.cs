/// <summary>
/// Character.genderNumber. The names are data: genderText is compared with "Male"/"Female" and uploaded.
/// </summary>
public enum Gender
{
	Male = 0,
	Female = 1
}
