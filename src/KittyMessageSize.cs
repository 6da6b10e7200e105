/// <summary>
/// Size of a mascot message.
/// </summary>
public enum KittyMessageSize
{
	Normal
}
