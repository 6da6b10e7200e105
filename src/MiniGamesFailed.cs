/// <summary>
/// Index into Progression.miniGamesFailed: the mini-game numbers of RestaurantFlow.
/// </summary>
public enum MiniGamesFailed
{
	RememberName = 6,
	PhoneATaxi = 10
}
