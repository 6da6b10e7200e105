/*
 * Counts down to the next client using Player.lastClientCreatedDateTime plus
 * Player.nextQueueClientTimespan, and while active Update redraws the time each frame. When the
 * time runs out, it asks Lobby.CreateNewCharacters to add clients, and that call restarts the
 * countdown.
 */
using UnityEngine;

/**
 * a clock counter in the lobby i.e. to insert a new client into the lobby
 */
public class LobbyClock : MonoBehaviour
{
    public Lobby lobby;
    public UILabel timeLabel;
    public GameObject reputationArrow;

    float lastTime;
    bool updateClock;

	public void Populate()
    {
        NGUITools.SetActive( gameObject, true );
        updateClock = true;
        UpdateClock();
        UpdateReputation();
    }

    public void Hide()
    {
        NGUITools.SetActive( gameObject, false );
        updateClock = false;
    }

    public void CheckForNewClientsOnEntry()
    {
        // Catch-up on lobby entry adds at most two clients; for example, with 10-minute spans and
        // 25 minutes elapsed, the remaining time is -15 minutes, then -5 after the extra span, so
        // two clients are added.
        if( Top.queueSize < 3 && Player.CombinedLevel() > 1 )
        {
            int clientsToAdd = 0;
            
            System.TimeSpan timeSpan = Player.lastClientCreatedDateTime + Player.nextQueueClientTimespan - System.DateTime.UtcNow;
            float seconds = (float)timeSpan.TotalSeconds;

            if( seconds <= 0.0f )
            {
                clientsToAdd += 1;
                
                System.TimeSpan delta = Player.GetQueueClientTimespan();
                
                timeSpan = Player.lastClientCreatedDateTime + Player.nextQueueClientTimespan + delta - System.DateTime.UtcNow;

                seconds = (float)timeSpan.TotalSeconds;

                if( seconds <= 0.0f )
                {
                    clientsToAdd += 1;
                }

                lobby.CreateNewCharacters( clientsToAdd, false );
            }
        }
    }

    void Update()
    {
        if( updateClock == true )
        {
            UpdateClock();
        }
    }
    
    /**
     * Update the clock time display
     */
    void UpdateClock()
    {
        System.TimeSpan timeSpan = Player.lastClientCreatedDateTime + Player.nextQueueClientTimespan - System.DateTime.UtcNow;
        float seconds = (float)timeSpan.TotalSeconds;
        
        // Redraws only when the float seconds value changes.
        if( seconds != lastTime )
        {       
            lastTime = seconds;
            UpdateClockDisplay( timeSpan );

            if( timeSpan.TotalSeconds <= 0 )
            {
                // Passing true makes the lobby run Setup and bring the new client in.
                lobby.CreateNewCharacters( 1, true );
                timeLabel.text = "--:--";
            }
        }        
    }

    /**
     * Update the clock display
     */
    void UpdateClockDisplay( System.TimeSpan timespan )
    {           
        // TimeSpan.Minutes leaves out hours, so 1 h 2 m 5 s shows "2:05".
        timeLabel.text = string.Format( "{0:0}:{1:00}", timespan.Minutes, timespan.Seconds );
    }

    /**
     * Update the reputation display.
     */
    void UpdateReputation()
    {
        // Each reputation point turns the arrow by -1.8 degrees; for example, 50 gives -90.
        reputationArrow.transform.localEulerAngles = new Vector3( 0, 0, Player.reputationTotal * -1.8f );
    }
}
