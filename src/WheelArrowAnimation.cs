/// <summary>
/// Animation state of the wheel of fortune arrows.
/// </summary>
public enum WheelArrowAnimation
{
	Off,
	Sequence
}
