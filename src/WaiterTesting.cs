/*
 * Test harness for a waiter character: it sets the venue number, builds a new waiter and forwards
 * four button actions to it.
 */
using UnityEngine;

public class WaiterTesting : MonoBehaviour 
{
	public MakeWaiter waiter;
	public int restaurantNumber = 1;
	
	void Start ()
	{
		Top.dateVenue = restaurantNumber;
		
		GenerateWaiter();
	}
	
	public void GenerateWaiter()
	{
		Top.dateVenue = restaurantNumber;
		waiter.NewWaiter();
		waiter.GenerateWaiter();
	}
	
	public void Note()
	{
		waiter.Note();
	}
	
	public void Bill()
	{
		waiter.Bill();
	}
	
	public void Cloche()
	{
		waiter.Cloche();
	}
	
	public void Neutral()
	{
		waiter.Neutral();
	}
}
