// Stand-in for NGUI 3's UICamera: the current event's camera and touch; there is no input processing here.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		// The object the touch is over.
		public GameObject current;
	}

	// Set only while NGUI delivers an event; nothing delivers touch events here.
	public static UICamera current;
	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;
}
