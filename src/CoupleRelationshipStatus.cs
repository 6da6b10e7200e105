/// <summary>
/// How a matched couple is getting on; saved as an int.
/// </summary>
public enum CoupleRelationshipStatus
{
	Positive,
	ClientNegative,
	CandidateNegative,
	BothNegative
}
