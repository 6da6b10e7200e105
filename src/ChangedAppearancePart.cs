/// <summary>
/// The appearance part that spot the difference changed.
/// </summary>
public enum ChangedAppearancePart
{
	HairAccessory,
	Hair,
	HairColour,
	Glasses,
	Earring,
	FacialHair,
	MakeUp,
	OuterClothes,
	InnerClothes
}
