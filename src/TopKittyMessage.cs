using UnityEngine;
using System.Collections;


/// <summary>
/// Drives the top-level mascot message. It shows one bubble type at a time (speech, title,
/// multiline or bubble-below), chains lettered follow-up tutorial and new-player messages, and
/// raises MessageFinished once the player taps.
/// </summary>
public class TopKittyMessage : MonoBehaviour
{
	#region Constants
	
	public static readonly Vector3 TopCenterPosition = new Vector3(0, 222, 0);
    public static readonly Vector3 MiddleCenterPosition = new Vector3(0, 20, 0);
	public static readonly Vector3 BottomCenterPosition = new Vector3(0f, -180f, 0f);
	public static readonly Vector3 BottomLeftPosition = new Vector3(-180f, -220f, 0f);
	
	public static string stereotypeText1 = "Edgy";
	public static string stereotypeText2 = "Vintage";
	public static string stereotypeText3 = "Hippy";
	
	#endregion // Constants
	
	#region Public variables
	
	public delegate void MessageEventHandler(string hash);
	
	public MessageEventHandler MessageFinished;
	
	public SmallKitty smallKittyDialogue;

	public KittyMessageTitle titleMessage;

	public KittyMessageMultiline multilineMessage;

	public KittyMessageBubbleBelow bubbleBelowMessage;

	public KittyMessageGlitzyBubble glitzyBubble;

	public GameObject kittyParentObject;
	
	public GameObject[] tapGameObject;
	
	public GameObject highlightGameObject;

	public UIButton backgroundButton;

	public UISprite highlightSprite;

	#endregion // Public variables
	
	#region Private variables
	
	private KittyMessageProvider messageProvider = new KittyMessageProvider();
	private string currentHash;
	private string currentHashBase;
	/// <summary>
	/// A space means no follow-up letter has been used yet. Follow-ups then go 'a', 'b', 'c' and so
	/// on after currentHashBase.
	/// </summary>
	private char currentHashChar = ' ';
	private KittyMessageInfo currentInfo;
	private KittyMessageUI currentUI;
	private KittyMessageType currentMessageType;
	
	private KittyMessageBubble currentBubbleType;

	private bool canTap;
	private bool isAnimatingOut;
	
	#endregion // Private variables

	#region Unity events
	
	void Awake()
	{
		// Title and multiline messages call back here so the bounce-in plays when they are ready
		// to animate.
		titleMessage.CanAnimate += this.AnimateTitleOrMultilineMessage;

		multilineMessage.CanAnimate += this.AnimateTitleOrMultilineMessage;
	}
	
	#endregion // Unity events

	#region Pen-to-Pad messages
	
	/// <summary>
	/// Shows a comment that has been downloaded from Pen-to-Pad
	/// </summary>
	/// <param name="hash">Hash Id of the comment</param>
	public void ShowComment(string hash)
	{
		ShowComment(hash, KittyMessageUI.MakeDefault());
	}
	
	/// <summary>
	/// Shows a comment that has been downloaded from Pen-to-Pad
	/// </summary>
	/// <param name="hash">Hash Id of the comment</param>
	public void ShowComment(string hash, KittyMessageUI ui)
	{
		currentInfo = messageProvider.GetCommentInfoFromHash(hash);
		if(currentInfo != null) {
			currentMessageType = KittyMessageType.Comment;
			UpdateCurrentHash(hash);
			currentUI = ui;
			Setup();
		}
	}
	
	#endregion // Pen-to-Pad Messages
	
	#region Tutorial messages
	
	/// <summary>
	/// Shows a tutorial
	/// </summary>
	/// <param name="hash">Tutorial hash Id</param>
	public void ShowTutorial(string hash)
	{
		ShowTutorial(hash, KittyMessageUI.MakeDefault());
	}
	
	/// <summary>
	/// Shows a tutorial
	/// </summary>
	/// <param name="hash">Tutorial hash Id</param>
	public void ShowTutorial(string hash, KittyMessageUI ui)
	{
		// A tutorial shows only once. It is marked seen before Setup runs, so showing it again has
		// no effect.
		if (!Player.tutorial.HasSeenMessage(hash))
		{
			currentInfo = messageProvider.GetTutorialInfoFromHash(hash);
			if(currentInfo != null) {
				currentMessageType = KittyMessageType.Tutorial;
				Player.tutorial.SetMessageSeen(hash);
				UpdateCurrentHash(hash);
				currentUI = ui;
				// Runs after currentUI is set because the provider may adjust ui's position for
				// this hash.
				messageProvider.UpdateTutorialPositionFromHash(hash, ui);
				Setup();
			}
		}
	}
	
	#endregion // Tutorial Messages
	
	#region HUD messages
	
	/// <summary>
	/// Shows a HUD message
	/// </summary>
	/// <param name="hash">HUD hash Id</param>
	public void ShowHUD(string hash)
	{
		ShowHUD(hash, KittyMessageUI.MakeDefault());
	}
	
	/// <summary>
	/// Shows a HUD message
	/// </summary>
	/// <param name="hash">HUD hash Id</param>
	public void ShowHUD(string hash, KittyMessageUI ui)
	{
		currentInfo = messageProvider.GetHUDInfoFromHash(hash);
		if(currentInfo != null) {
			currentMessageType = KittyMessageType.HUD;
			UpdateCurrentHash(hash);
			currentUI = ui;
			Setup();
		}
	}
	
	#endregion // HUD Messages
	
	#region New Player Messages
	
	/// <summary>
	/// Shows a new player message
	/// </summary>
	/// <param name="hash">New player message hash Id</param>
	public void ShowNewPlayer(string hash)
	{
		ShowNewPlayer(hash, KittyMessageUI.MakeDefault());
	}
	
	/// <summary>
	/// Shows a new player message
	/// </summary>
	/// <param name="hash">New player message hash Id</param>
	public void ShowNewPlayer(string hash, KittyMessageUI ui)
	{
		currentInfo = messageProvider.GetNewPlayerInfoFromHash(hash);
		if(currentInfo != null) {
			currentMessageType = KittyMessageType.NewPlayer;
			UpdateCurrentHash(hash);
			currentUI = ui;
			Setup();
		}
	}
	
	#endregion // New Player Messages
	
	#region Standard message
		
	/// <summary>
	/// Shows a standard message
	/// </summary>
	/// <param name="messageText">Message to show in the kitty bubble</param>
	/// <param name="expression">Expression for the kitty to display</param>
    public void ShowMessage(string messageText, string expression)
    {
        ShowMessage(null, messageText, expression, KittyMessageUI.MakeDefault());
    }
	
	/// <summary>
	/// Shows a standard message
	/// </summary>
	/// <param name="hash">Hash Id of the message</param>
	/// <param name="messageText">Message to show in the kitty bubble</param>
	/// <param name="expression">Expression for the kitty to display</param>
    public void ShowMessage(string hash, string messageText, string expression)
    {
        ShowMessage(hash, messageText, expression, KittyMessageUI.MakeDefault());
    }
	
	/// <summary>
	/// Shows a standard message
	/// </summary>
	/// <param name="messageText">Message to show in the kitty bubble</param>
	/// <param name="expression">Expression for the kitty to display</param>
    /// <param name="ui">Explicit position the message should appear at</param>
    public void ShowMessage(string messageText, string expression, KittyMessageUI ui)
    {
        ShowMessage(null, messageText, expression, ui);
    }

    /// <summary>
    /// Shows a standard message
    /// </summary>
    /// <param name="hash">Hash Id of the message</param>
    /// <param name="messageText">Message to show in the kitty bubble</param>
    /// <param name="expression">Expression for the kitty to display</param>
    /// <param name="ui">Explicit position the message should appear at</param>
	public void ShowMessage(string hash, string messageText, string expression, KittyMessageUI ui)
	{
		UpdateCurrentHash(hash);
		currentInfo = new KittyMessageInfo();
		currentInfo.messageText = messageText;
		currentInfo.expression = expression;
		currentUI = ui;
		// Free-form messages use the Unknown type, so HideMessage never chains a follow-up for
		// them.
		currentMessageType = KittyMessageType.Unknown;
		Setup();
	}
	
	#endregion // Standard message
			
	#region Title Message

	/// <summary>
	/// Shows the title style message.
	/// </summary>
	/// <param name='messageText'>
	/// Message to show in the kitty bubble (note that this message cant be displayed through the KittyMessageProvider).
	/// </param>
	/// <param name='expression'>
	/// The Kitty expression.
	/// </param>
	/// <param name='position'>
	/// The position of the message text.
	/// </param>
	public void ShowTitleMessage(string messageText, string expression, Vector3 position)
	{
		// "[L]" splits the text into two lines. The text before it becomes line 1 and the text up
		// to "[/L]" becomes line 2. For "Hi[L]there[/L]", lineStart is 2, lineEnd is 10, line1 is
		// "Hi" and line2 is "there". A missing "[/L]" makes lineEnd -1 and Substring throws.
		if(messageText.Contains("[L]"))
		{
			int lineStart = messageText.IndexOf("[L]");
			int lineEnd = messageText.IndexOf("[/L]");

			string line1 = messageText.Substring(0, lineStart);
			string line2 = messageText.Substring(lineStart + 3, lineEnd - lineStart - 3);

			this.ShowMultilineMessage(line1, line2, expression, position);
		}
		else
		{
			// Allow animation again when the message is next hidden
			DetachGlitzyBubble();
			
			// Ensure that we should not be animating out
			isAnimatingOut = false;
			
			NGUITools.SetActive(this.gameObject, true);
			
			transform.localScale = Vector3.one;
			
			// The title uses scale one straight away. Setup instead starts from zero and lets the
			// bounce-in grow the kitty.
			kittyParentObject.transform.localScale = Vector3.one;

			// Disable other message types
			ClearDialogueKitty();
			// ClearDialogueKitty also resets the hash state through UpdateCurrentHash(null), so
			// tutorial chaining stops.
			ClearMultilineKitty();
			ClearBubbleBelowKitty();

			// Update the title message
			NGUITools.SetActive(titleMessage.gameObject, true);
			titleMessage.SetTextAndExpression(messageText, expression);
			titleMessage.SetToPositiveColour();

			kittyParentObject.transform.localPosition = position;

			currentBubbleType = KittyMessageBubble.Title;
		}
	}

	/// <summary>
	/// Sets the title message colour to the negative colour. Should typically be used for game over states.
	/// </summary>
	public void SetTitleMessageToNegativeColour()
	{
		titleMessage.SetToNegativeColour();
	}
	
	#endregion // Title Message

	#region Multiline Message

	/// <summary>
	/// Shows a multiline message.
	/// </summary>
	/// <param name="line1">
	/// Top line (this is on a separate label due to differing text size).
	/// </param>
	/// <param name="line2">
	/// Bottom line.
	/// </param>
	/// <param name="expression">
	/// Kitty expression
	/// </param>
	/// <param name="position">
	/// Kitty position
	/// </param>
	public void ShowMultilineMessage(string line1, string line2, string expression, Vector3 position)
	{
		// Allow animation again when the message is next hidden
		DetachGlitzyBubble();

		// Ensure that we should not be animating out
		isAnimatingOut = false;
		
		NGUITools.SetActive(this.gameObject, true);

		this.transform.localScale = Vector3.one;

		kittyParentObject.transform.localScale = Vector3.one;

		// Disable other message types
		ClearDialogueKitty();
		ClearTitleKitty();
		ClearBubbleBelowKitty();

		// Update the multiline message
		
		NGUITools.SetActiveSelf(multilineMessage.gameObject, true);
		multilineMessage.SetTextAndExpression(line1, line2, expression);
		
		// Plays before the position is set, but the position is assigned in the same frame so no
		// jump shows.
		kittyParentObject.animation.Play("generalBounceIn");

		kittyParentObject.transform.localPosition = position;
		
		currentBubbleType = KittyMessageBubble.Multiline;
	}

	#endregion // Multiline Message

	#region Bubble below message

	/// <summary>
	/// Show a message in the bubble below kitty
	/// </summary>
	/// <param name='messageText'>
	/// Message to show in the kitty bubble.
	/// </param>
	/// <param name='expression'>
	/// Kitty expression.
	/// </param>
	/// <param name='position'>
	/// Kitty position.
	/// </param>
	public void ShowBubbleBelowMessage(string messageText, string expression, Vector3 position)
	{
		// Allow animation again when the message is next hidden
		DetachGlitzyBubble();

		// Ensure that we should not be animating out
		isAnimatingOut = false;

		NGUITools.SetActive(this.gameObject, true);

		this.transform.localScale = Vector3.one;

		kittyParentObject.transform.localScale = Vector3.one;

		// Disable other message types
		ClearDialogueKitty();
		ClearTitleKitty();
		ClearMultilineKitty();

		// Update the bubble below message
		NGUITools.SetActive(bubbleBelowMessage.gameObject, true);
		bubbleBelowMessage.SetTextAndExpression(messageText, expression);
		bubbleBelowMessage.SetToPositiveColour();

		kittyParentObject.animation.Play("generalBounceIn");

		kittyParentObject.transform.localPosition = position;

		currentBubbleType = KittyMessageBubble.BubbleBelow;
	}
	
	/// <summary>
	/// Sets the bubble below message colour to the negative colour. Should typically be used for game over states.
	/// </summary>
	public void SetBubbleBelowMessageToNegativeColour()
	{
		bubbleBelowMessage.SetToNegativeColour();
	}
	

	#endregion // Bubble below Message
	
	#region Glitzy
	
	/// <summary>
	/// Makes the currently showing message glitzy, with a radial flare behind the kitty
	/// </summary>
	public void MakeCurrentMessageGlitzy()
	{
		// Uses whichever bubble was shown last. Call this after a Show method.
		switch(currentBubbleType)
		{
			case KittyMessageBubble.Speech:
				glitzyBubble.Attach(smallKittyDialogue);
				break;

			case KittyMessageBubble.Title:
				glitzyBubble.Attach(titleMessage);
				break;
				
			case KittyMessageBubble.Multiline:
				glitzyBubble.Attach(multilineMessage);
				break;

			case KittyMessageBubble.BubbleBelow:
				glitzyBubble.Attach(bubbleBelowMessage);
				break;
		}
	}
	
	#endregion // Glitzy
	
	#region Other
	
	/// <summary>
	/// Enables the tap to continue option
	/// </summary>
	public void EnableTapToContinue()
	{
		// Tapping only takes effect 0.75 s after this call, through canTap.
		StartCoroutine(this.CanTapTimeout());
		NGUITools.SetActive(backgroundButton.gameObject, true);
	}

	/// <summary>
	/// Hides the message
	/// </summary>
	public void HideMessage()
	{
		// Taps that arrive before CanTapTimeout finishes are ignored, which keeps the message from
		// being dismissed by accident.
		if(canTap)
		{
			smallKittyDialogue.Hide();
			NGUITools.SetActive(this.gameObject, false);

			if(!string.IsNullOrEmpty(currentHash))
			{
				if(currentMessageType == KittyMessageType.Tutorial || currentMessageType == KittyMessageType.NewPlayer)
				{
					// Query the dictionary to decide which message it should show. This should allow us to have more messages in that category
					char newChar = ' ';
					// Moves to the next letter. For example, with base "T1" the first follow-up is
					// "T1a" and the one after that is "T1b".
					if(currentHashChar == ' ')
					{
						newChar = 'a' ;
					}
					else
					{
						int intChar = currentHashChar;
						newChar = (char)(intChar + 1);
					}

					string newHashCharacter = currentHashBase + newChar;

					// Find the appropriate message to show
					if(ConversationData.kittyTutorialDictionary.ContainsKey(newHashCharacter))
					{
						// currentHashChar is set before ShowTutorial. UpdateCurrentHash leaves the
						// base as it is because the new hash is the base plus this letter, so the
						// chain keeps counting.
						currentHashChar = newChar;
						// The tutorial dictionary is checked first for every chained type, so a
						// new-player chain can continue into a tutorial hash.
						ShowTutorial(newHashCharacter, currentUI);
					}
					else if(HashExistsForMessageType(newHashCharacter, currentMessageType))
					{
						currentHashChar = newChar;
						switch(currentMessageType)
						{
							case KittyMessageType.NewPlayer:
								ShowNewPlayer(newHashCharacter, currentUI);
								break;
						}
					}
					else
					{
						currentHashChar = ' ';
						if(MessageFinished != null)
						{
							// The base hash is reported, not the last lettered follow-up.
							MessageFinished.Invoke(currentHashBase);
						}
					}
				}
				else if(MessageFinished != null)
				{
					// We should not be taking into account any further messages
					MessageFinished.Invoke(currentHashBase);
				}
			}
			else if(MessageFinished != null)
			{
				// Messages with no hash report null when they finish.
				MessageFinished.Invoke(null);
			}
		}
	}
	
	/// <summary>
	/// Forces the hidden message.
	/// </summary>
    public void ForceHide()
    {
        this.ForceHide(false);
    }

    /// <summary>
    /// Forces the hiding of the message
    /// </summary>
    /// <param name='animate'>
    /// Whether or not the kitty should animate out before being hidden. Use this if hiding the message when the
    /// background is still visible
    /// </param>
    public void ForceHide(bool animate)
    {
        if (animate)
        {
            this.isAnimatingOut = true;
            // Update hides the object once this animation stops playing.
            this.kittyParentObject.animation.Play("generalBounceOut");
        }
        else
        {
            smallKittyDialogue.Hide();
            NGUITools.SetActive(this.gameObject, false);
        }
    }

	/// <summary>
	/// Sets the scale (size) of the topkitty. Useful for gameplay situations
	/// </summary>
	/// <param name='scale'>
	/// Scale of 1.0f will be the standard scale, 2.0f will be twice the size, 0.5f will be half the size
	/// </param>
	public void SetScale(float scale)
	{
		// Z stays at 1 so the depth of the NGUI widgets does not change.
		transform.localScale = new Vector3(scale, scale, 1.0f);
	}
	
	/// <summary>
	/// Given a hash and a message type of, tell us whether or not that hash exists in the 
	/// conversation rows. This is mostly used in the New Player and Tutorial messages, in order
	/// to cycle through all the possible variations, and that require trailing letters
	/// </summary>
	/// <param name='hash'>
	/// Hash.
	/// </param>
	/// <param name='messageType'>
	/// Message type.
	/// </param>
	public bool HashExistsForMessageType(string hash, KittyMessageType messageType)
	{
		switch(messageType)
		{
			case KittyMessageType.NewPlayer:
				string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_new_player);
				return row != null;
		}

		return false;
	}
	
	/// <summary>
	/// Gets the HUD-message-specific expression. Use this when using the small kitty for HUD messages
	/// </summary>
	/// <returns>
	/// The HUD message specific expression.
	/// </returns>
	/// <param name='hash'>
	/// Hash.
	/// </param>
	public string GetHUDExpression(string hash)
	{
		string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_hud_messages);
		if(row != null)
		{
			// Column 3 of the HUD sheet holds the expression. "neutral" is used when the hash is
			// unknown.
			return row[3];
		}
		else
		{
			return "neutral";
		}
	}
	
	/// <summary>
	/// Gets the HUD-message-specific expression for new unlocks. Use this when using the small kitty for HUD messages
	/// </summary>
	/// <returns>
	/// The HUD message specific expression.
	/// </returns>
	/// <param name='hash'>
	/// Hash.
	/// </param>
	public string GetLevelUnlockExpression(string hash)
	{
		string[] row = ConversationData.GetRowFromID(hash, ConversationData.kitty_level_unlock);
		if(row != null)
		{
			// In the level-unlock sheet the expression is in column 5.
			return row[5];
		}
		else
		{
			return "neutral";
		}
	}

    #endregion // Other

    #region Update

    void Update()
    {
        if (isAnimatingOut)
        {
            // If the animation has finished playing, hide
            if (!kittyParentObject.animation.isPlaying)
            {
                isAnimatingOut = false;
                smallKittyDialogue.Hide();
                NGUITools.SetActive(this.gameObject, false);
            }
        }
    }

    #endregion // Update
	
	#region Testing / getting through black box issues
	
	/// <summary>
	/// This is used as a means to simulate the completion of a message in EditMode (in particular TutorialTest)
	/// </summary>
	/// <param name='hash'>
	/// Message hash.
	/// </param>
	public void SimulateMessageFinished(string hash)
	{
		if(MessageFinished != null)
		{
			MessageFinished(hash);
		}
	}
	
	#endregion // Testing / getting through black box issues
	
	#region Private methods
	
	/// <summary>
	/// Sets up the message/tutorial/HUD messages. Shows the Kitty.
	/// Position sets the current kitty kittyMessageRoot to that kittyMessageRoot
	/// </summary>
	private void Setup()
	{
		// Each new message starts out untappable until the timeout runs again.
		canTap = false;

		// Allow animation again when the message is next hidden
		DetachGlitzyBubble();

		// Ensure that we should not be animating out
		isAnimatingOut = false;

		NGUITools.SetActive(this.gameObject, true);

		this.transform.localScale = Vector3.one;

		// Starts at zero so "generalBounceIn" can scale the kitty up from nothing.
		kittyParentObject.transform.localScale = Vector3.zero;

		// Disable other message types
		ClearTitleKitty();
		ClearMultilineKitty();
		ClearBubbleBelowKitty();

		// Update the dialogue kitty
		NGUITools.SetActive(smallKittyDialogue.gameObject, true);
		smallKittyDialogue.NextLine(currentInfo.messageText, currentInfo.expression);
		
		kittyParentObject.animation.Play("generalBounceIn");
		
		// currentUI must not be null. Every Show path assigns it before calling Setup.
		SetPosition(currentUI.position);
		
		if(currentInfo.showHighlight)
		{
			NGUITools.SetActive(highlightGameObject, true);
			// highlightRegion holds x,y as the position and z,w as the width and height. For
			// example, (10,20,100,50) gives a 100×50 highlight at (10,20).
			highlightGameObject.transform.localPosition = new Vector3(currentInfo.highlightRegion.x, currentInfo.highlightRegion.y, 0);
			highlightSprite.width = (int)currentInfo.highlightRegion.z;
			highlightSprite.height = (int)currentInfo.highlightRegion.w;
		}
		else
		{
			NGUITools.SetActive(highlightGameObject, false);
		}

		// The tap objects stay hidden until CanTapTimeout shows them.
		HideTapObjects();
		
        if(currentUI.tapToContinue)
		{
	        StartCoroutine(this.CanTapTimeout());
            NGUITools.SetActive(backgroundButton.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(backgroundButton.gameObject, false);
        }
		
		currentBubbleType = KittyMessageBubble.Speech;
    }

	/// <summary>
	/// Detaches the glitzy bubble, returning it to the kitty parent and hiding it.
	/// </summary>
	private void DetachGlitzyBubble()
	{
		// The bubble is parented back first, so Attach can move it under another bubble later.
		glitzyBubble.transform.parent = kittyParentObject.transform;
		NGUITools.SetActive(glitzyBubble.gameObject, false);
	}
	
	
	/// <summary>
	/// Given the hash, set the current hash to that hash if it's nothing nothing like the current hash
	/// </summary>
	/// <param name='hash'>
	/// Hash.
	/// </param>
	private void UpdateCurrentHash(string hash)
	{
		// If either is empty, or the hash isn't the current base plus the current follow-up letter
		if(string.IsNullOrEmpty(hash) || string.IsNullOrEmpty(currentHashBase) || currentHashChar == ' ' || hash != currentHashBase + currentHashChar)
		{
			currentHashBase = hash;
			currentHashChar = ' ';
		}
		currentHash = hash;
	}
	
	

	/// <summary>
	/// Sets the messages position.
	/// </summary>
	/// <param name='position'>
	/// Position.
	/// </param>
	private void SetPosition(KittyMessageScreenPosition position)
	{
		switch(position)
		{
			// User wants the top center position vector
			case KittyMessageScreenPosition.TopCenter:
				{
					kittyParentObject.transform.localPosition = TopCenterPosition;
				} break;

			// Middle-center position
			case KittyMessageScreenPosition.MiddleCenter:
				{
					kittyParentObject.transform.localPosition = MiddleCenterPosition;
					// The break inside the braces behaves the same as the break after them in the
					// other cases.
					break;
				}
	
			// Bottom center position vector
			case KittyMessageScreenPosition.BottomCenter:
				{
					kittyParentObject.transform.localPosition = BottomCenterPosition;
				} break;
			
			// Bottom left position vector
			case KittyMessageScreenPosition.BottomLeft:
				{
					kittyParentObject.transform.localPosition = BottomLeftPosition;
				} break;
				
			// Explicit position vector
			case KittyMessageScreenPosition.Explicit:
				{
					// Z is forced to 0 so the kitty stays on the UI plane.
					kittyParentObject.transform.localPosition = new Vector3(currentUI.explicitPosition.x, currentUI.explicitPosition.y, 0);
				} break;
		}
	}
	
	/// <summary>
	/// Animates the title/multiline message when it appears.
	/// </summary>
	private void AnimateTitleOrMultilineMessage()
	{
		kittyParentObject.animation.Play("generalBounceIn");
	}
	
	/// <summary>
	/// Clear and deactivates the dialogue kitty. Used when moving between messages
	/// </summary>
	private void ClearDialogueKitty()
	{
		NGUITools.SetActiveSelf(smallKittyDialogue.gameObject, false);
		
		NGUITools.SetActive(highlightGameObject, false);

		HideTapObjects();

        NGUITools.SetActive(backgroundButton.gameObject, false);
		
		// Passing null resets the base and letter, ending any chain in progress.
		UpdateCurrentHash(null);
	}

	/// <summary>
	/// Clear and deactivates the title kitty. Used when moving between messages
	/// </summary>
	private void ClearTitleKitty()
	{
		NGUITools.SetActiveSelf(titleMessage.gameObject, false);
	}

	/// <summary>
	/// Clear and deactivates the multiline kitty. Used when moving between messages
	/// </summary>
	private void ClearMultilineKitty()
	{
		NGUITools.SetActiveSelf(multilineMessage.gameObject, false);
	}

	/// <summary>
	/// Clear and deactivates the kitty that has the bubble below him. Used when moving between messages
	/// </summary>
	private void ClearBubbleBelowKitty()
	{
		NGUITools.SetActiveSelf(bubbleBelowMessage.gameObject, false);
	}

	/// <summary>
	/// Hides the tap objects.
	/// </summary>
	private void HideTapObjects()
	{
		foreach(GameObject t in tapGameObject)
		{
			NGUITools.SetActive(t, false);
		}
	}
	
	#endregion // Private methods
	
	#region Coroutines
	
	/// <summary>
	/// Delays tapping to prevent kitty messages from appearing and disappearing to 
	/// quickly when the player is mashing the screen
	/// </summary>
	private IEnumerator CanTapTimeout()
	{
		yield return new WaitForSeconds(0.75f);
		// Runs 0.75 s after being started. A coroutine started by an earlier message can still set
		// canTap on the next one.
		canTap = true;
		foreach(GameObject go in tapGameObject)
		{
			NGUITools.SetActive(go, true);
		}
		yield break;
	}
	
	#endregion // Coroutines
}
