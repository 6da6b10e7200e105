/// <summary>
/// Mini-game numbers, as RestaurantFlow numbers them (also the index into Progression.miniGamesFailed).
/// </summary>
public enum MiniGames
{
	SpottingWaiter = 9
}
