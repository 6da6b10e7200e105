/// <summary>
/// How a date ended, or which line set the analysis and client intro should use.
/// </summary>
public enum DateType
{
	Failed,
	Sucessful,
	PairedOff,
	Rejected,
	WalkedOut,
	LikedCandidate,
	DislikedCandidate,
	ReturnFromAreYouSure,
	GenericLines
}
