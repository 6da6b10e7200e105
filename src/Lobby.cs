/*
 * Runs the lobby screen: it shows up to three queued clients from Top.queueList in the
 * client1..client3 slots, plays their entry animation and sounds, and lets the player select one
 * before moving on to the next screen. Populate wires the map delegates and calls Setup, which
 * rebuilds only the slots past populatedWithCount. BringInCharacters then raises that count to
 * Top.queueSize, so later Setup calls keep the clients already shown. The radio, add-client and
 * clock paths grow Top.queueSize and set Top.refillLobby, so the next Setup calls
 * CreateCharacters.MakeLobby. The bell and phone buttons share a press counter that Update clears
 * once bellTimer passes timeToDoPressesIn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * Controls the Lobby for the date, taking in the characters the
 * user just helped on, and the new characters in line for their
 * turn.
 */
public class Lobby : MonoBehaviour
{
    public FlowDatingAgency flowDatingAgency;
    public Animation clientAnim;
    public UISprite background;
    public AudioSource bellAudio;
    public AudioSource phoneAudio;
    public AudioSource panicAudio;
    public AudioSource audioSource;
    public AudioSource clientSelectedAudioSource;
    public AudioClip[] clientEnterAudio;
    public AudioClip[] clientSelectedAudio;
    public AudioClip maleSelectedAudio;
    public AudioClip femaleSelectedAudio;
    public LobbyClient client1;
    public LobbyClient client2;
    public LobbyClient client3;
    public UIButton nextButton;
    public UIButton radioButton;
    public UIButton mapButton;
    public UIButton backButton;
    public UIButton addToLobbyButton;
    public UIButton addClientButton;
    public LobbyOverlay lobbyOverlay;
    public LobbyClock lobbyClock;
    public MapSubscreen mapScreen;

    KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
    KittyMessageUI kittyMessageMapUI = KittyMessageUI.MakeHUD();
    LobbyClient selectedClient;
    /// <summary>
    /// Number of slots whose client is already built and on screen; resetting it to zero makes the
    /// next Setup regenerate every slot and BringInCharacters play the three-client entry.
    /// </summary>
    int populatedWithCount = 0; // initialze Populated with Count to 0 (It is populated 0 times)
    bool kittyOnscreen = false;
    /// <summary>
    /// Setup overwrites this from PriceHelper on each run, so 50 applies only until the first
    /// Setup.
    /// </summary>
    uint radioCost = 50;  // static cost initially
    int charactersRemoved;
    /// <summary>
    /// PhoneButton needs at least 10 presses here, and BellButton wraps the count to zero at 11.
    /// </summary>
    int bellPressed;

    bool bellRung;
    float bellTimer;
    float timeToDoPressesIn = 5.0f;

	void Update()
	{		
		// Later rings do not restart bellTimer, so all the presses must land within
		// timeToDoPressesIn seconds counted from the first ring.
		if(bellRung)
		{
			bellTimer += Time.deltaTime;
			
			if(bellTimer > timeToDoPressesIn)
			{
				bellPressed = 0;
				bellRung = false;
				bellTimer = 0;
			}
		}
	}

    void OnApplicationPause( bool pause )
    {
        // On resume after the lobby has been shown, zeroing the count makes Setup rebuild and
        // re-animate every slot rather than reuse stale ones.
        if( pause == false && populatedWithCount > 0 )
        {
            populatedWithCount = 0;
            Setup( true );
        }
    }

    /**
     * Get a new set of clients when called.
     */
    public void Populate()
    {
        // Resets the bell counter and Top.clientChosen and hides the clock; Setup later decides
        // whether the clock is shown again.
        NGUITools.SetActive( addToLobbyButton.gameObject, false );
        NGUITools.SetActive( addClientButton.gameObject, false );

        bellPressed = 0;
		bellRung = false;
		bellTimer = 0;
				
        Top.clientChosen = false;

        kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
        kittyMessageMapUI.position = KittyMessageScreenPosition.TopCenter;

        NGUITools.SetActive( lobbyClock.gameObject, false );

        // map subscreen delegates
        mapScreen.StereotypeVenueClicked += new MapSubscreen.StereotypeHandler( OnMapStereotypeClicked );
        mapScreen.Closed += new MapSubscreen.EventHandler( OnMapClosed );

        Setup( true );

        Player.SaveGame();
    }

    /**
     * Performs the setup for this screen.
     */
    void Setup( bool checkInactivity )
    {
        // activate and move onscreen
        NGUITools.SetActive( client1.gameObject, false );
        // All slots start hidden; BringInCharacters reactivates only the slots backed by a queued
        // client, after its delay.
        NGUITools.SetActive( client2.gameObject, false );
        NGUITools.SetActive( client3.gameObject, false );

        // hide any left over buttons and info
        NGUITools.SetActive( radioButton.gameObject, false );
        NGUITools.SetActive( mapButton.gameObject, false );
        NGUITools.SetActive( backButton.gameObject, false );

        UnSelected( false );
        Top.Kitty.ForceHide();

        // Character times are set once per client, the first time Setup sees it; the flag stops
        // later Setups from resetting them, and CreateNewCharacters marks its clients seen in
        // advance so they skip this.
        for( int i = 0; i < Top.queueList.Count; i++ )
        {
            if( Top.queueList[i].clientSeenInLobby == false )
            {
                CreateCharacters.SetCharacterTimes( Top.queueList[i] );
                Top.queueList[i].clientSeenInLobby = true;
            }
        }

        float delay = 0.0f;

        // this is for special setup for the very 1st lobby after the tutorial
        if( flowDatingAgency.PostLoadingScreen == true )
        {
            // Holds back the entrance by one second on the first lobby after the loading screen;
            // clearing the flag lets later Setups bring clients in at once.
            delay = 1.0f;
            flowDatingAgency.PostLoadingScreen = false;
        }

        // CheckInactivity returns false, so this block runs whether or not checkInactivity is set.
        if( !checkInactivity || !CheckInactivity() )
        {
            print( "Refill Lobby: " + Top.refillLobby );
            print( "Lobby Size: " + Top.queueSize );
            // Can call CreateNewCharacters with setup false, which grows the queue and timestamps
            // it without starting a nested Setup.
            lobbyClock.CheckForNewClientsOnEntry();

            if( Top.refillLobby == true ) // refillLobby true means we need more than one client to fill the lobby
            {
                CreateCharacters.MakeLobby();
                // With the flag cleared, later Setups call MakeLobby again only if something sets
                // it again.
                Top.refillLobby = false;
                Top.clientChosen = false;
            }

            // tutorial section
            if( Player.tutorial.HasSeenMessage( "#tutorial11" ) == false )
            {
                // OnMessageFinished clears this callback and shows the lobby kitty once the
                // tutorial message closes.
                Top.ShowTutorialMessage( "#tutorial11" );
                Top.SetTutorialCallback( new TopKittyMessage.MessageEventHandler( OnMessageFinished ) );
            }

            Top.lastDateType = DateType.GenericLines;

            // populatedWithCount counts the slots already filled and shown, so only slots at or
            // past that count are rebuilt. With a count of 1 and three queued clients, client1 is
            // only reactivated and clients 2 and 3 are regenerated. A slot is reactivated only
            // when the queue holds a client for it.
            if( Top.queueList.Count >= 1 && populatedWithCount < 1 )
            {
                client1.body.character = Top.queueList[0];
                client1.body.GenerateCharacter();
                client1.Populate();
                client1.UnSelected();
                client1.body.charAnim.SnapPlayer();
            }
            else if( Top.queueList.Count >= 1 ) NGUITools.SetActive( client1.gameObject, true );
            
            if( Top.queueList.Count >= 2 )
            {
                if( populatedWithCount < 2 )
                {
                    client2.body.character = Top.queueList[1];
                    client2.body.GenerateCharacter();
                    client2.Populate();
                    client2.UnSelected();
                    client2.body.charAnim.SnapPlayer();
                }
                else NGUITools.SetActive( client2.gameObject, true );
     
            }

            if( Top.queueList.Count >= 3 )
            {
                if( populatedWithCount < 3 )
                {
                    client3.body.character = Top.queueList[2];
                    client3.body.GenerateCharacter();
                    client3.Populate();
                    client3.UnSelected();
                    client3.body.charAnim.SnapPlayer();
                }
                else NGUITools.SetActive( client3.gameObject, true );
            }

            // A queued client with kitty powers hides the clock here and keeps the radio button
            // hidden in ShowMapAndRadioButton.
            bool kittyInQueue = false;

            for( int i = 0; i < Top.queueList.Count; i++ )
            {
                if( Top.queueList[i].IsKittyPowers() == true )
                {
                    kittyInQueue = true;
                    break;
                }
            }

            // The clock hides when all three slots are full or a kitty-powers client is queued;
            // otherwise it starts only above combined level 1 and is left as Populate set it.
            if( Top.queueList.Count == 3 || kittyInQueue == true )
            {
                lobbyClock.Hide();
            }
            else if( Player.CombinedLevel() > 1 )
            {
                lobbyClock.Populate();
            }
            
            SelectNone();
            // The delay is 1 second only on the first lobby after the loading screen, otherwise 0.
            StartCoroutine( BringInCharacters( delay ) );
            kittyOnscreen = false;
            NGUITools.SetActive( nextButton.gameObject, false );
            // Refreshing the price here means RadioButton checks coins against the latest
            // lobby-refill price.
            radioCost = PriceHelper.GetPriceFromHash( "#price_refill_lobby" );
        }
    }

    /**
     * Returns true if needs to change/select, false if already selected.
     */
    public bool Selected( LobbyClient client )
    {
        // Clicking the client that is already selected returns false and changes nothing.
        if( client != selectedClient )
        {
            // Cancels a pending entry coroutine or button reveal before restarting the map and
            // radio reveal with no delay.
            StopAllCoroutines();
            StartCoroutine( ShowMapAndRadioButton( 0.0f ) );

            UnSelected( false );
            selectedClient = client;

            if( kittyOnscreen == true )
            {
                Top.Kitty.ForceHide();
                kittyOnscreen = false;
            }

            NGUITools.SetActive( nextButton.gameObject, true );

            // client selected sounds
            if( selectedClient.body.character.genderNumber == 0 )
            {
                // genderNumber 0 picks the male clip; every other value falls through to the
                // female clip.
                clientSelectedAudioSource.clip = maleSelectedAudio;
            }
            else
            {
                clientSelectedAudioSource.clip = femaleSelectedAudio;
            }

            clientSelectedAudioSource.pitch = 1.0f;
            // Voice clips follow Top.volumeVox, and pitch is put back to 1 each time.
            clientSelectedAudioSource.volume = Top.volumeVox;
            clientSelectedAudioSource.Play();

            // rnd lies in [0, 100): below 33 plays clip 0, 33 up to 66 plays clip 1, and the rest
            // clip 2; for example, 70.4 plays clip 2, so clientSelectedAudio needs three entries.
            float rnd = Random.Range( 0.0f, 100.0f );

            if( rnd < 33.0f ) audioSource.PlayOneShot( clientSelectedAudio[0] );
            else if( rnd < 66.0f ) audioSource.PlayOneShot( clientSelectedAudio[1] );
            else audioSource.PlayOneShot( clientSelectedAudio[2] );
            
            return true;
        }

        return false;
    }

    /**
     * Force the unselection of all 3 characters.
     */
    public void SelectNone()
    {
        UnSelected( true );
    }

    public void UnSelected(bool showKitty)
    {
        // Any action that unselects also disarms the bell sequence.
        bellPressed = 0;
        bellRung = false;
        
        // With nothing selected the call only resets the bell, so showKitty has no effect then.
        if(selectedClient != null)
        {
            // This also stops a BringInCharacters still waiting on its delay, so slots it had not
            // yet activated stay hidden.
            StopAllCoroutines();
            selectedClient = null;
            client1.bubble.Hide();
            client2.bubble.Hide();
            client3.bubble.Hide();

            // Only slots backed by a queued client are told to unselect.
            if( Top.queueList.Count >= 1 )
                client1.UnSelected();
            if( Top.queueList.Count >= 2 )
                client2.UnSelected();
            if( Top.queueList.Count >= 3 )
                client3.UnSelected();

            // The kitty appears only when asked for and not already up, so repeated calls do not
            // stack messages.
            if( showKitty == true && kittyOnscreen == false )
            {   
                ShowKitty();
                kittyOnscreen = true;
            }

            clientSelectedAudioSource.Stop();
            NGUITools.SetActive( nextButton.gameObject, false );
        }
    }

    public void RadioButton()
    {
        bellPressed = 0;
        bellRung = false;
        
        // radioCost is the price Setup last read from PriceHelper.
        if( Player.HasEnoughCoins( (int)radioCost ) == true )
        {
            // player has the money.
            Top.refillLobby = true;
            // Setting three slots and refillLobby makes Setup call MakeLobby; Setup(false) keeps
            // populatedWithCount, so shown clients stay and only the new ones animate in.
            Top.queueSize = 3;
            Setup( false );

            // remove the money from the player
            Top.RemoveCoinsFromPlayer( radioCost );

            flowDatingAgency.audioSource.PlayOneShot( flowDatingAgency.moneyAudio );
        }
        else
        {
            // When this message closes, OnMessageFinished brings the lobby kitty back.
            Top.Kitty.MessageFinished = new TopKittyMessage.MessageEventHandler( OnMessageFinished );
            Top.Kitty.ShowComment("#kitty_not_enough_coins");
            UnSelected( false );
        }
    }

    public void MapButton()
    {
        bellPressed = 0;
		bellRung = false;
		
        // Hides the lobby buttons while the map is open; OnMapClosed brings them back 0.1 seconds
        // after the map closes.
        NGUITools.SetActive( radioButton.gameObject, false );
        NGUITools.SetActive( mapButton.gameObject, false );
        NGUITools.SetActive( backButton.gameObject, false );

        UnSelected( false );
        Top.Kitty.ForceHide( false );

        mapScreen.Populate();
        mapScreen.SetToDisplayMode();
        // Only unlocked stereotypes become clickable; clicks reach OnMapStereotypeClicked through
        // the delegate set in Populate.
        for( int i = 0; i < Progression.stereotypesUnlocked.Count; i++ )
        {
            mapScreen.SetStereotypeSelectable( Progression.stereotypesUnlocked[i] );
        }
    }
    
    public void BellButton()
    {
        bellAudio.Play();
        bellPressed++;
		bellRung = true;
		
		// The eleventh press clears the count, so the phone must be pressed after exactly ten
		// rings.
		if(bellPressed >= 11)
		{
			bellPressed = 0;
			bellRung = false;
			bellTimer = 0.0f;
		}
    }

    public void PhoneButton()
    {
        phoneAudio.Play();
		
        // Toggles Top.bigHead, unlocks the achievement, and repopulates from zero so every slot is
        // regenerated and re-enters.
        if(bellPressed >= 10)
        {
            bellPressed = 0;
			bellRung = false;
			bellTimer = 0.0f;	
			
			Top.bigHead = !Top.bigHead;
			
            // unlock BIG HEADS Achievement
            Top.UnlockAchievement( "#achievement26" );

            populatedWithCount = 0;
            Populate();
        }
    }

    public void PanicButtonStart()
    {
        bellPressed = 0;
        bellRung = false;
        
        panicAudio.Play();
        Top.Kitty.ShowComment( "#kitty_alarm_lobby" );
        // Closing the alarm message calls PanicButtonStop, which plays the matching undo.
        Top.Kitty.MessageFinished = new TopKittyMessage.MessageEventHandler( PanicButtonStop );
        UnSelected( false );

        // Only active slots change expression; an empty slot is left alone.
        if( NGUITools.GetActive( client1.gameObject) )
        {
            client1.body.charAnim.characterAnimation.ExpressionChange("worried player");
        }
        if( NGUITools.GetActive( client2.gameObject) )
        {
            client2.body.charAnim.characterAnimation.ExpressionChange("worried player");
        }
        if( NGUITools.GetActive( client3.gameObject) )
        {
            client3.body.charAnim.characterAnimation.ExpressionChange("worried player");
        }
    }

    public void PanicButtonStop( string msg )
    {
        // Turns every active client's worried expression back to default.
        panicAudio.Stop();

        if( NGUITools.GetActive( client1.gameObject) )
        {
            client1.body.charAnim.characterAnimation.ExpressionChange("default player");
        }
        if( NGUITools.GetActive( client2.gameObject) )
        {
            client2.body.charAnim.characterAnimation.ExpressionChange("default player");
        }
        if( NGUITools.GetActive( client3.gameObject) )
        {
            client3.body.charAnim.characterAnimation.ExpressionChange("default player");
        }
    }

    /**
     * Clear the current lobby and setup a new one.
     */
    public void ClearLobby()
    {
        // Zeroing the count and setting refillLobby make Populate rebuild and animate all three
        // slots.
        CreateCharacters.ClearLobby();
        Top.refillLobby = true;
        populatedWithCount = 0;
        Populate();
    }

    /**
     * Attempt to add a new client to the lobby from a button
     */
    public void AddClient()
    {
        // The lobby holds at most three clients, so the button does nothing once full;
        // Setup(false) keeps shown slots and builds the new one.
        if( Top.queueSize < 3 )
        {
            Top.queueSize++;
            Top.refillLobby = true;
            Setup( false );
        }
    }

    /**
     * Move onto the next screen in the flow.
     */
    public void NextScreenInFlow()
    {
        // Zeroing the count means the next visit to the lobby rebuilds every slot.
        panicAudio.Stop();

        if( Top.musicAudiosource.isPlaying == false )
        {        
            Top.musicAudiosource.Play();
        }

        flowDatingAgency.hotSeat.ResetDatabaseForNewClient();
        
        populatedWithCount = 0;
        flowDatingAgency.NextScreen();
    }
    
    /**
     * Begin the arrival/exit screens in between dates.
     */
    public void NextAreaInFlow()
    {
        flowDatingAgency.NextArea();
    }

    /**
     * Called by the overlay when finished.
     */
    public void OverlayFinished()
    {
        // LobbyOverlay calls this after its badge-out animation ends.
        Setup( false );
    }
    
    /**
     * Add on the specified amount of characters to the lobby.
     */
    public void CreateNewCharacters( int amountOfNewCharacters, bool setup )
    {
        // Clamped to three, for example 2 + 2 = 4 becomes 3.
        Top.queueSize += amountOfNewCharacters;
        if( Top.queueSize > 3 )
        {
            Top.queueSize = 3;
        }
        
        CreateCharacters.MakeLobby();

        // update last client created time and reset checking for clients being late
        Player.lastClientCreatedDateTime = System.DateTime.UtcNow;
        // The new timestamp restarts the LobbyClock countdown from now.
        Player.UpdateQueueClientTimespan();
        
        for( int i = 0; i < Top.queueList.Count; i++ )
        {
            Top.queueList[i].clientSeenInLobby = true;
        }

        // save the game
        Player.SaveGame();

        // top map
        Top.refillLobby = true;

        // LobbyClock.CheckForNewClientsOnEntry passes false because it runs inside Setup;
        // LobbyClock.UpdateClock passes true to redraw the lobby.
        if( setup == true )
        {
            Setup( false );
        }
        else
        {
            // hide clock - when lobby is full
            if( Top.queueSize == 3 )
            {
                lobbyClock.Hide();
            }
        }
    }

    /**
     * Should we show the walkout overlay instead of the lobby screen?
     * Set to true if we do, false otherwise.
     */
    bool CheckInactivity()
    {
        return false;
    }

    /**
     * Inform the user of any walked out characters.
     */
    void ShowClientWalkoutMessage()
    {
        string amt = string.Empty;
        // Exactly one gives "One person"; any other count reads like "3 people"; the text replaces
        // @NoOfClients.
        if( charactersRemoved == 1 ) amt = "One person";
        else amt = charactersRemoved + " people";

        string dialog = (string)ConversationData.englishText["#kittylobby02"];
        dialog = dialog.Replace( "@NoOfClients", amt );

        string kittyExpression = Top.Kitty.GetHUDExpression( "#kittylobby02" );

        Top.Kitty.MessageFinished = new TopKittyMessage.MessageEventHandler( OnMessageFinished );
        Top.Kitty.ShowMessage( "#kittylobby02", dialog, kittyExpression, kittyMessageUI );
    }

    /**
     * Bring in the players
     */
    IEnumerator BringInCharacters( float delay )
    {        
        yield return new WaitForSeconds( delay ); // This wants to pause until the delay has passed

        // Activates only the slots with a queued client; slots kept from earlier are already
        // active.
        if( Top.queueList.Count >= 1 ) NGUITools.SetActive( client1.gameObject, true );
        if( Top.queueList.Count >= 2 ) NGUITools.SetActive( client2.gameObject, true );
        if( Top.queueList.Count >= 3 ) NGUITools.SetActive( client3.gameObject, true );

        // animate the lobby scene and play SFX for characters entering the lobby
        if( populatedWithCount == 0 )
        {
            // Count 0 plays the three-client entry, 1 the two-client one and 2 the single one; a
            // count of 3 plays no entry.
            clientAnim.Play( "EnterClients3" );
            // this will allow PlayClientEnterSFX notice a 'EnterClients3' animation has been triggered
            // so it can play 'EnterClients3' client used SFX properly with the animation
            StartCoroutine( PlayClientEnterSFX( "EnterClients3" ) );
        }
        else if( populatedWithCount == 1 )
        {
            clientAnim.Play( "EnterClients2" );
            StartCoroutine( PlayClientEnterSFX( "EnterClients2" ) );
        }
        else if( populatedWithCount == 2 )
        {
            clientAnim.Play( "EnterClients1" );
            StartCoroutine( PlayClientEnterSFX( "EnterClients1" ) );
        }
        
        // Wait for the reputation bar to be left alone
        int newCharactersInLobby = Top.queueSize - populatedWithCount;
        // New arrivals are queueSize minus the slots already shown; for example, 3 - 1 = 2 waits
        // 1.2 s, three waits 1.6 s and one waits 0.75 s.
        float barDelay = 0.75f;

        if( newCharactersInLobby == 3 ) barDelay = 1.6f;
        else if( newCharactersInLobby == 2 ) barDelay = 1.2f;

        // Recording the count here means later Setups keep these slots even if StopAllCoroutines
        // cancels the rest of this coroutine.
        populatedWithCount = Top.queueSize;
        StartCoroutine( ShowMapAndRadioButton( 1.8f ) );

        yield return new WaitForSeconds( barDelay );
        
        // Skipped while another kitty message, such as the tutorial, is open.
        if( Top.IsKittyMessageOpen() == false )
        {
            ShowKitty();
        }
    }

    /**
     * Handle the playing of client Enter sounds
     */
    IEnumerator PlayClientEnterSFX( string animName )
    {
        float delayTime = 0.0f;

        // Sounds follow the entry timing: the first plays at once, the next after 0.7 s if its
        // slot is active, and the last 0.5 s later; clientEnterAudio needs two clips.
        switch( animName )
        {
            case "EnterClients3":
            {                
                audioSource.PlayOneShot( clientEnterAudio[0] );
                delayTime = 0.7f;                
                yield return new WaitForSeconds( delayTime );

                if( NGUITools.GetActive( client2.gameObject ) == true )
                {                    
                    audioSource.PlayOneShot( clientEnterAudio[1] );
                }
                
                delayTime = 0.5f;                
                yield return new WaitForSeconds( delayTime );

                if( NGUITools.GetActive( client3.gameObject ) == true )
                {                    
                    audioSource.PlayOneShot( clientEnterAudio[0] );
                }
            }
            break;

            case "EnterClients2":
            {                
                audioSource.PlayOneShot( clientEnterAudio[0] );
                delayTime = 0.7f;                
                yield return new WaitForSeconds( delayTime );

                if( NGUITools.GetActive( client3.gameObject ) == true )
                {                    
                    audioSource.PlayOneShot( clientEnterAudio[1] );
                }         
            }
            break;

            case "EnterClients1":
            {                
                audioSource.PlayOneShot ( clientEnterAudio[0] );
            }
            break;

            default:
                Debug.LogError( "Wrong Anim Name: " + animName );
            break;
        }
    }

    /**
     * Show kitty message
     */
    void ShowKitty()
    {
        // Does nothing while another kitty message is open, so it never replaces a tutorial or
        // warning.
        if( Top.IsKittyMessageOpen() == false )
        {
            string dialog = (string)ConversationData.englishText["#kittylobby01"];            
            string kittyExpression = Top.Kitty.GetHUDExpression( "#kittylobby01" );
            
            Top.Kitty.ShowTitleMessage(dialog, kittyExpression, new Vector3(0.0f, 225.0f, 0.0f));
            Top.Kitty.MakeCurrentMessageGlitzy();
            kittyOnscreen = true;            
        }
    }
    
    /**
     * Event handler for when the user closes the message.
     */
    void OnMessageFinished( string hash )
    {
        // Clearing the callback makes the tutorial hook fire only once.
        Top.SetTutorialCallback( null );

        // tutorial
        if( hash == "#tutorial11" )
        {
            ShowKitty();
        }
        else if( hash == "#kitty_not_enough_coins" )
        {
            ShowKitty();
            kittyOnscreen = true;
        }
    }

    /**
     * Stereotype was clicked
     */
    void OnMapStereotypeClicked( int stereotypeIndex )
    {
        // The row is offset by 24 into kitty_new_player; for example, stereotype 2 reads row 26,
        // whose entry 2 is the dialog and entry 3 the hash.
        int index = 24 + stereotypeIndex;
        string[] arr = ConversationData.kitty_new_player[index];

        string dialog = arr[2];            
        string hash = arr[3];

        Top.Kitty.ShowMessage( hash, dialog, kittyMessageMapUI );
    }
    
    /**
     * Map screen is closed
     */
    void OnMapClosed()
    {
        // Restores the lobby kitty and, after 0.1 s, the map and radio buttons.
        Top.Kitty.ForceHide( false );
        ShowKitty();
        StartCoroutine( ShowMapAndRadioButton( 0.1f ) );
    }

    /**
     * Show Map and Radio buttons
     */
    IEnumerator ShowMapAndRadioButton( float delay )
    {
        yield return new WaitForSeconds( delay );

        bool kittyInQueue = false;

        for( int i = 0; i < Top.queueList.Count; i++ )
        {
            if( Top.queueList[i].IsKittyPowers() == true )
            {
                kittyInQueue = true;
                break;
            }
        }

        // The radio refill needs radio ads unlocked, an open slot and no kitty-powers client; the
        // map and back buttons always return.
        if( Progression.radioAdsUnlocked == true && Top.queueSize < 3 && kittyInQueue == false )
        {
            NGUITools.SetActive( radioButton.gameObject, true );
        }
        
        NGUITools.SetActive( mapButton.gameObject, true );
        NGUITools.SetActive( backButton.gameObject, true );
    }
    
    public void BackToTitleScreen()
    {
        // Saves before leaving so the lobby state survives the return to the title screen.
        Player.SaveGame();
        flowDatingAgency.flowTop.BackToTitleScreen();
    }
}
