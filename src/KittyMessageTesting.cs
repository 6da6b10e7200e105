/*
 * Previews the kitty message variants: the arrow keys step messageNumber up or down, and
 * ShowMessage displays the matching sample, whether a comment, a tutorial, a HUD line, a title, a
 * multiline or a bubble message. Start shows the message for the initial inspector value.
 */
using UnityEngine;

public class KittyMessageTesting : MonoBehaviour
{
    public TopKittyMessage kitty;
    public int messageNumber;

    private void Start ()
    {
        ShowMessage(messageNumber);
    }

    private void Update ()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // The number has no bounds; stepping outside 0 to 9 matches no case, so no new message
            // is shown.
            messageNumber++;
            ShowMessage(messageNumber);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            messageNumber--;
            ShowMessage(messageNumber);
        }
    }

    private void ShowMessage (int number)
    {
        switch (number)
        {
            case 0:
                // Cases 0 to 3 use the default UI settings, cases 4 and 5 use the HUD settings,
                // and cases 6 to 9 pass a position offset instead.
                KittyMessageUI kittyUI0= KittyMessageUI.MakeDefault();
                kitty.ShowComment("#kitty_intro01", kittyUI0);
                break;

            case 1:
                KittyMessageUI kittyUI1 = KittyMessageUI.MakeDefault();
                kitty.ShowMessage("Here is some long text to try out how the border works with long text.", "neutral", kittyUI1);
                break;

            case 2:
                KittyMessageUI kittyUI2 = KittyMessageUI.MakeDefault();
                kitty.ShowTutorial("#tutorial08", kittyUI2);
                break;

            case 3:
                KittyMessageUI kittyUI3 = KittyMessageUI.MakeDefault();
                kitty.ShowTutorial("#tutorial33", kittyUI3);
                break;

            case 4:
                KittyMessageUI kittyUI4= KittyMessageUI.MakeHUD();
                kitty.ShowHUD("#kittygame01", kittyUI4);
                break;

            case 5:
                KittyMessageUI kittyUI5 = KittyMessageUI.MakeHUD();
                kitty.ShowMessage("I like cheesestrings and pie so if you are taking me out for a date, make sure they are on the menu!", "positive01", kittyUI5);
                break;

            case 6:
                kitty.ShowTitleMessage("Wow!", "positive01", new Vector3(0f, 100f, 0f));
                break;

            case 7:
                kitty.ShowTitleMessage("Choose a cool trailer!!!", "positive01", new Vector3(0f, 100f, 0f));
                break;

            case 8:
                kitty.ShowMultilineMessage("What do you think of...", "Flying Horses!", "neutral01", Vector3.zero);
                break;

            case 9:
                kitty.ShowBubbleBelowMessage("You are correct!", "positive", Vector3.zero);
                break;
        }

        // This runs after every switch, including numbers that showed nothing new, so it acts on
        // whichever message is current.
        kitty.MakeCurrentMessageGlitzy();
    }
}
