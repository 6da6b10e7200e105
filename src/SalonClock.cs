/*
 * Keeps the salon countdown in whole seconds and renders it as minutes and seconds, green while
 * time remains and red once it runs out; Reset starts at 60, SubtractTime deducts and
 * AddTimeToClock sells 10 extra seconds.
 */
using UnityEngine;

public class SalonClock : MonoBehaviour {

	public SalonScreen salon;
	public UILabel clockLabel;
	public UILabel extraTimeCostLabel;

	public int timeLeft = 60;

	private int extraTimeCost;

	public void Reset(){
		timeLeft = 60;

		extraTimeCost = (int)PriceHelper.GetPriceFromHash("#price_salon_extra_time");
		extraTimeCostLabel.text = extraTimeCost + "";
		FillClock();
	}
	
	public void SubtractTime(int time){
		timeLeft = timeLeft - time;
		FillClock ();
	}
	
	public void AddTimeToClock(){
		
		if(Player.HasEnoughCoins(extraTimeCost))
		{
			Top.RemoveCoinsFromPlayer((uint)extraTimeCost);
			timeLeft = timeLeft+10;
			// Capped at 120 seconds, so buying at 115 gives 120, not 125.
			if (timeLeft > 120) timeLeft = 120;
			FillClock ();
			salon.flowDatingAgency.audioSource.PlayOneShot(salon.flowDatingAgency.moneyAudio);
		}
		else
		{
			KittyMessageUI notEnoughCoinsUI = KittyMessageUI.MakeDefault();
			notEnoughCoinsUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", notEnoughCoinsUI);
		}
	}
	
	
	private void FillClock(){
		
		int mins = 0;
		int secs = 0;
		string zero = string.Empty;
		// Integer division truncates toward zero: 75 gives 1:15, -75 gives mins -1, secs -15 and
		// "-1:15", and -5 gives "0-5", which the minus removal turns into "-0:05".
		mins = timeLeft/60;
		secs = timeLeft - (mins*60);
		if (secs < 10 && secs > -10) zero = "0"+secs; else zero = secs+"";
		if (timeLeft>0){
			clockLabel.color = Color.green;
			clockLabel.text = mins+":"+zero;
		}else{
			clockLabel.color = Color.red;
			clockLabel.text = "-"+Mathf.Abs(mins)+":"+zero.Replace("-",string.Empty);
		}
	   
	}
}
