/*
 * Plain data for one kitty message: its text and face, an optional highlight rectangle packed as
 * x, y, width, height in a Vector4, and an optional tap-icon position. KittyMessageUI holds
 * presets for placement and size.
 */
using UnityEngine;

public class KittyMessageInfo
{
    public string expression;
    public string messageText;

    public bool showHighlight;
    public Vector4 highlightRegion = Vector4.zero;
    public bool moveTapIcon;
    public Vector2 tapIconPosition = Vector2.zero;
}

public class KittyMessageUI
{
    public KittyMessageScreenPosition position;
    public Vector2 explicitPosition;
    public KittyMessageSize size;
    public bool tapToContinue;

    /// <summary>
    /// Top-centre preset that waits for a tap; MakeHUD instead centres the message and does not
    /// wait. Neither preset sets explicitPosition.
    /// </summary>
    public static KittyMessageUI MakeDefault()
    {
        KittyMessageUI ui = new KittyMessageUI();

        ui.position = KittyMessageScreenPosition.TopCenter;
        ui.size = KittyMessageSize.Normal;
        ui.tapToContinue = true;

        return ui;
    }

    public static KittyMessageUI MakeHUD()
    {
        KittyMessageUI ui = new KittyMessageUI();

        ui.position = KittyMessageScreenPosition.MiddleCenter;
        ui.size = KittyMessageSize.Normal;
        ui.tapToContinue = false;

        return ui;
    }
}
