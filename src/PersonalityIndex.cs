/// <summary>
/// Personality icon order of PersonalityIcons (0 active/relaxed ... 4 romantic/spicy).
/// </summary>
public enum PersonalityIndex
{
	OpenMinded = 4
}
