/// <summary>
/// Which highscore table: this week's or all time.
/// </summary>
public enum HighscoreTimespan
{
	Weekly,
	AllTime
}
