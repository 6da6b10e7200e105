/*
 * Draws both diners' table settings; in every sprite array, index 0 is the first person and index
 * 1 the second. Show fills both plates or bowls with the current food, layers them above the table
 * and hides all cutlery. HideFood later empties the plates and calls DoCutlery to lay utensils by
 * food type and venue. Everything is driven by values read from the shared RestaurantFlow
 * (foodAssetName, onPlate, menuGame.likeFood, trolleyGame.ateDessert), so they must be set before
 * these calls.
 */
using UnityEngine;

public class Plates : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	//0 = first person plate 1 = second person
	public UISprite[] plate;
	public UISprite[] food;
	public UISprite[] knife;
	public UISprite[] fork;
	public UISprite[] chopsticks;
	public UISprite[] spoon;
	
	public void Show()
	{
		//draw two plates with food
		food[0].spriteName = restaurantFlow.foodAssetName;
		food[1].spriteName = restaurantFlow.foodAssetName;
		if(restaurantFlow.onPlate)
		{
			plate[0].spriteName = "Plates/plates";
			plate[1].spriteName = "Plates/plates";
		}
		else
		{
			plate[0].spriteName = "Plates/bowl";
			plate[1].spriteName = "Plates/bowl";
		}
		
		//depth
		restaurantFlow.placeMat[0].depth = restaurantFlow.tableSprite.depth + 1;
		restaurantFlow.placeMat[1].depth = restaurantFlow.tableSprite.depth + 1;
        plate[0].depth = restaurantFlow.tableSprite.depth + 2;
		plate[1].depth = restaurantFlow.tableSprite.depth + 2;
		food[0].depth = restaurantFlow.tableSprite.depth + 3;
		food[1].depth = restaurantFlow.tableSprite.depth + 3;
		knife[0].depth = restaurantFlow.tableSprite.depth + 3;
		knife[1].depth = restaurantFlow.tableSprite.depth + 3;
		fork[0].depth = restaurantFlow.tableSprite.depth + 3;
		fork[1].depth = restaurantFlow.tableSprite.depth + 3;
		chopsticks[0].depth = restaurantFlow.tableSprite.depth + 3;
		chopsticks[1].depth = restaurantFlow.tableSprite.depth + 3;
		spoon[0].depth = restaurantFlow.tableSprite.depth + 3;
		spoon[1].depth = restaurantFlow.tableSprite.depth + 3;

		//make visible
        NGUITools.SetActive(food[0].gameObject, true);
        NGUITools.SetActive(food[1].gameObject, true);
        NGUITools.SetActive(plate[0].gameObject, true);
        NGUITools.SetActive(plate[1].gameObject, true);
		
		// Every utensil starts hidden here; only DoCutlery, reached through HideFood, turns pieces
		// back on.
		NGUITools.SetActive(fork[0].gameObject, false);
		NGUITools.SetActive(fork[1].gameObject, false);
		NGUITools.SetActive(chopsticks[0].gameObject, false);
        NGUITools.SetActive(chopsticks[1].gameObject, false);
		NGUITools.SetActive(spoon[0].gameObject, false);
        NGUITools.SetActive(spoon[1].gameObject, false);		
		
		// The root is activated last so the prepared children appear together.
		NGUITools.SetActive(gameObject, true);
	}
	
	public void HideFood()
	{
		// Hide food
		NGUITools.SetActive(food[0].gameObject, false);
		// The second diner's food is cleared only when likeFood is above -1. Otherwise food[1]
		// stays shown, and plate 0's sprite is reapplied from onPlate.
		if (restaurantFlow.menuGame.likeFood > -1)
		{
			NGUITools.SetActive(food[1].gameObject, false);
		}
		else if(restaurantFlow.onPlate)
		{
			plate[0].spriteName = "Plates/plates";
		}
		else
		{
			plate[0].spriteName = "Plates/bowl";
		}
		
		// Dessert overrides the branch above: both settings become flat plates with no food,
		// whatever onPlate says.
		if(restaurantFlow.trolleyGame.ateDessert)
		{
			plate[0].spriteName = "Plates/plates";
			plate[1].spriteName = "Plates/plates";
			NGUITools.SetActive(food[0].gameObject, false);
			NGUITools.SetActive(food[1].gameObject, false);
		}
		
		// Cutlery appears only once the food is gone, which is why Show leaves it off.
		DoCutlery();
	}
	
	public void HideAll()
	{
		// Hide plates, food and cutlery
		NGUITools.SetActive(gameObject, false);
	}
	
	// Hide placemats
	public void HidePlacemats()
	{
        NGUITools.SetActive(restaurantFlow.placeMat[0].gameObject, false);
		NGUITools.SetActive(restaurantFlow.placeMat[1].gameObject, false);
	}
	
	// Show placemats
	public void ShowPlacemats()
	{
        NGUITools.SetActive(restaurantFlow.placeMat[0].gameObject, true);
		NGUITools.SetActive(restaurantFlow.placeMat[1].gameObject, true);
	}
	
	// Show cutlery (depends on the type of food)
	private void DoCutlery()
	{
		bool hasChopsticks = false;
		
		// Venues 5 and 10 get chopsticks; every other venue number falls to the default.
		switch(Top.dateVenue)
		{
		case 5:
		case 10: // asian
			hasChopsticks = true;
			break;
		default:
			hasChopsticks = false;
			break;
		}
		
		// Bowl food always gets a spoon, even at a chopstick venue; chopsticks only replace the
		// fork for plated food.
		if(!restaurantFlow.onPlate)
		{
			NGUITools.SetActive(spoon[0].gameObject, true);
		}
		else if(hasChopsticks)
		{
			NGUITools.SetActive(chopsticks[0].gameObject, true);
		}
		else
		{
			NGUITools.SetActive(fork[0].gameObject, true);
		}
		// The second utensil uses the same likeFood > -1 test that hid food[1] in HideFood.
		if (restaurantFlow.menuGame.likeFood > -1)
		{
			if(!restaurantFlow.onPlate)
			{
				NGUITools.SetActive(spoon[1].gameObject, true);
			}
			else if(hasChopsticks)
			{
				NGUITools.SetActive(chopsticks[1].gameObject, true);
			}
			else
			{
				NGUITools.SetActive(fork[1].gameObject, true);
			}
		}
		
		// After dessert the second setting shows only a spoon, turning off any fork or chopsticks
		// set above; the first setting is left as chosen.
		if(restaurantFlow.trolleyGame.ateDessert)
		{
			NGUITools.SetActive(spoon[1].gameObject, true);
			NGUITools.SetActive(fork[1].gameObject, false);			
			NGUITools.SetActive(chopsticks[1].gameObject, false);
		}
	}
}
