/// <summary>
/// Values of the int Player.ratedGameStatus (-1 declined, 0 neutral, 1 rated).
/// </summary>
public static class PlayerRatedGameStatus
{
	public const int Neutral = 0;
}
