/// <summary>
/// Topic of a childhood memory; ChildhoodMemories casts its topic numbers 0..9 to it.
/// </summary>
public enum ChildhoodMemoriesTopic
{
	Pets,
	Vehicles,
	Talent,
	Nature,
	Music,
	Adventures,
	School,
	Sport,
	Spooky,
	Holiday
}
