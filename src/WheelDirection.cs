/// <summary>
/// Direction the wheel of fortune is spinning.
/// </summary>
public enum WheelDirection
{
	Unknown,
	Clockwise,
	Counter_Clockwise
}
