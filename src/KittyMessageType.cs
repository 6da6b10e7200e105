/// <summary>
/// Kind of the mascot message being shown.
/// </summary>
public enum KittyMessageType
{
	Unknown,
	Comment,
	Tutorial,
	HUD,
	NewPlayer
}
