using UnityEngine;

public class DateEvents : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	public UILabel stageText; // set by rest flow
	public MenuGame menuGame;
	public GetTheBill getTheBill;
	public SpiderGame spiderGame;
	
	/// <summary>
	/// A value other than the expected one leaves the spider game's NPC inactive.
	/// </summary>
	public int eventNumber; // currently used for the spider game to activate the npc
	
}
