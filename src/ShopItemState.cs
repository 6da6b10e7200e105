/// <summary>
/// State of a shop item. Saved as an int, and fresh arrays must read as Locked, so Locked stays 0.
/// </summary>
public enum ShopItemState
{
	Locked = 0,
	Unlocked,
	UnlockedNew,
	Purchased
}
