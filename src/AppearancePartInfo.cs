/// <summary>
/// Holds one changed appearance part with its part and colour IDs, both -1 by default.
/// </summary>
public class AppearancePartInfo {
	public ChangedAppearancePart part;
	public int partID = -1;
	public int partColourID = -1;
}
