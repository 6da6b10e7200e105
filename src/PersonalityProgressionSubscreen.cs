/// <summary>
/// Lets the player pick one of five personality topics to unlock. Populate ticks off any topic
/// whose conversation (IDs 8–12) is already unlocked. Selecting a button highlights it and reveals
/// Continue, and Continue bounces the panel out and, half a second later, hands the matching
/// progression index (10–14) to ProgressionSubscreen. The title stays hidden until a first-time
/// tutorial message is dismissed.
/// </summary>
public class PersonalityProgressionSubscreen : UnityEngine.MonoBehaviour {
	[System.NonSerializedAttribute]
	private UIButton[] buttonArray = new UIButton[5];
	public UIButton activityButton;
	public UIButton organisationButton;
	public UIButton socialButton;
	public UIButton traditionButton;
	public UIButton spicinessButton;
	public ProgressionSubscreen progressionSubscreen;
	public UnityEngine.GameObject continueButton;
	public UnityEngine.GameObject titleObject;
	[System.NonSerializedAttribute]
	private int selectedButtonNumber = -1;
	public void Populate() {
		NGUITools.SetActive(base.gameObject, true);
		this.buttonArray[0] = this.activityButton;
		this.buttonArray[1] = this.organisationButton;
		this.buttonArray[2] = this.socialButton;
		this.buttonArray[3] = this.traditionButton;
		this.buttonArray[4] = this.spicinessButton;
		this.SetupButtons();
		NGUITools.SetActive(this.continueButton, false);
		this.selectedButtonNumber = -1;
		if (Player.tutorial.HasSeenMessage("#tutorial61")) {
			NGUITools.SetActive(this.titleObject, true);
		} else {
			global::Top.ShowTutorialMessage("#tutorial61");
			global::Top.SetTutorialCallback(new global::TopKittyMessage.MessageEventHandler(this.OnTutorialMessageFinished));
			NGUITools.SetActive(this.titleObject, false);
		}
	}
	/// <summary>
	/// Button n is ticked off when conversation 8 + n is unlocked; for example, conversation 10
	/// disables the social button.
	/// </summary>
	private void SetupButtons() {
		if (global::Progression.conversationsUnlocked.Contains(8)) {
			this.TurnOffButton(this.activityButton);
		}
		if (global::Progression.conversationsUnlocked.Contains(9)) {
			this.TurnOffButton(this.organisationButton);
		}
		if (global::Progression.conversationsUnlocked.Contains(10)) {
			this.TurnOffButton(this.socialButton);
		}
		if (global::Progression.conversationsUnlocked.Contains(11)) {
			this.TurnOffButton(this.traditionButton);
		}
		if (global::Progression.conversationsUnlocked.Contains(12)) {
			this.TurnOffButton(this.spicinessButton);
		}
	}
	public void ContinuePressed() {
		this.animation.Play("generalBounceOut");
		this.StartCoroutine(this.ShowMessageCoroutine());
		this.progressionSubscreen.mainMenu.PlayContinueSFX();
	}
	/// <summary>
	/// Waits for the bounce-out, then maps button n to progression index 10 + n; any other value,
	/// including −1, leaves the index at 0.
	/// </summary>
	private System.Collections.IEnumerator ShowMessageCoroutine() {
		yield return new UnityEngine.WaitForSeconds(0.5f);
		int progressionIndex = 0;
		switch (this.selectedButtonNumber) {
		case 0:
			progressionIndex = 10;
			break;
		case 1:
			progressionIndex = 11;
			break;
		case 2:
			progressionIndex = 12;
			break;
		case 3:
			progressionIndex = 13;
			break;
		case 4:
			progressionIndex = 14;
			break;
		}
		this.progressionSubscreen.progressionIndex = progressionIndex;
		this.progressionSubscreen.ShowPersonalityUnlockMessage();
	}
	/// <summary>
	/// Every button is reset to pink before the chosen one turns green, so exactly one is
	/// highlighted. Continue bounces in only on the first selection.
	/// </summary>
	public void ButtonSelected(int buttonNumber) {
		if (this.selectedButtonNumber == -1) {
			NGUITools.SetActive(this.continueButton, true);
			this.continueButton.animation.Play("generalBounceIn");
		}
		this.selectedButtonNumber = buttonNumber;
		for (int i = 0; i < 5; i++) {
			this.SetButtonSelection(this.buttonArray[i], false);
		}
		this.SetButtonSelection(this.buttonArray[buttonNumber], true);
		this.progressionSubscreen.mainMenu.PlaySelectionSFX();
	}
	private void SetButtonSelection(UIButton button, bool selected) {
		UISprite component = button.GetComponent<UISprite>();
		if (selected) {
			component.spriteName = "button_green";
		} else {
			component.spriteName = "button_pink";
		}
	}
	/// <summary>
	/// Disables the button and hides its sprite, then shows the tick object of its
	/// ProgressionPersonalityButton.
	/// </summary>
	private void TurnOffButton(UIButton button) {
		button.enabled = false;
		UISprite component = button.GetComponent<UISprite>();
		component.enabled = false;
		ProgressionPersonalityButton component2 = button.GetComponent<ProgressionPersonalityButton>();
		NGUITools.SetActive(component2.tickObject, true);
	}
	/// <summary>
	/// Clears the callback so later tutorial messages do not call back here, then reveals the
	/// title.
	/// </summary>
	private void OnTutorialMessageFinished(string hash) {
		global::Top.SetTutorialCallback(null);
		NGUITools.SetActive(this.titleObject, true);
	}
}
