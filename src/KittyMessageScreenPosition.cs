/// <summary>
/// Where a mascot message is placed on screen; Explicit uses KittyMessageUI.explicitPosition.
/// </summary>
public enum KittyMessageScreenPosition
{
	TopCenter,
	MiddleCenter,
	BottomCenter,
	BottomLeft,
	Explicit
}
