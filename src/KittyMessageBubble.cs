/// <summary>
/// Bubble style of the mascot message being shown.
/// </summary>
public enum KittyMessageBubble
{
	Speech,
	Title,
	Multiline,
	BubbleBelow
}
