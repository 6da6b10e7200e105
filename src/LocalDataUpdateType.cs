/// <summary>
/// Which part of the locally stored highscore data is due for an update.
/// </summary>
public enum LocalDataUpdateType
{
	None,
	Weekly,
	Daily,
	StatsOnly
}
