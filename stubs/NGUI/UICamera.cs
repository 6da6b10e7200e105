// Stand-in for NGUI 3's UICamera: the current event's camera and touch; the host delivers the touches (its drag command).
using UnityEngine;

// On its orthographic camera (size 1: the screen's height is 2 world units, the UI root's manualHeight pixels).
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		// The object the touch is over.
		public GameObject current;
	}

	// Set only while an event is delivered.
	public static UICamera current;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;
}
