/*
 * Manages a button that shows the player's coin count. It refreshes the label from Player,
 * restarts a particle burst on each change, and slides in or out with the legacy clips
 * "kittyButtonIn" and "kittyButtonOut". The onscreen flag makes each clip play only when the
 * position actually changes.
 */
using UnityEngine;

public class KittyButton : MonoBehaviour
{
#region Public Fields
    public UILabel coinTotal;
    public ParticleSystem coinChangePS;
#endregion 
	
#region Private Fields
	private bool onscreen = true; // Check if we are on screen or offscreen
#endregion
#region Unity Methods
	private void Start ()
	{
		coinTotal.text = Player.GetCoins().ToString();
	}
#endregion
#region Animation Methods
    public void Pressed()
    {
		Top.pauseMenu.Paused();
    }

    public void UpdateCoinsToPlayerTotal()
    {
        UpdateCoinTotal((int)Player.GetCoins());
    }
	
	public void UpdateCoinTotal(int amount)
    {
        coinTotal.text = amount.ToString();

        // Play coin change particles
        if (coinChangePS != null)
        {
            // Clear before Play restarts the burst from nothing, even if the previous burst is
            // still running.
            coinChangePS.Clear();
            coinChangePS.Play();
        }
    }
	
    public void PlayAnimateIn()
    {
        NGUITools.SetActive(gameObject, true);
		if (!onscreen)
		{
			animation.Play("kittyButtonIn");
			onscreen = true;
		}
    }
    
	public void PlayAnimateOut()
    {
		NGUITools.SetActive(gameObject, true);
		if (onscreen)
		{
			animation.Play("kittyButtonOut");
			onscreen = false;
		}
    }

	/// <summary>
	/// Poses the button instantly by sampling frame 0 of the in-clip, which serves as the offscreen
	/// pose. The state is then disabled so it does not advance before the object is hidden.
	/// </summary>
	public void SetOffscreen()
	{
		animation.Play("kittyButtonIn");
		AnimationState state = animation["kittyButtonIn"];
		state.time = 0.0f;
		animation.Sample();
		state.enabled = false;
		onscreen = false;
		NGUITools.SetActive(gameObject, false);
	}
	
	public void SetOnscreen()
	{
		NGUITools.SetActive(gameObject, true);
		animation.Play("kittyButtonIn");
		AnimationState state = animation["kittyButtonIn"];
		// Jumping to the clip's length samples its last frame, the fully-in pose, with no visible
		// motion.
		state.time = state.clip.length;
		animation.Sample();
		state.enabled = false;
		onscreen = true;
	}
#endregion
}
