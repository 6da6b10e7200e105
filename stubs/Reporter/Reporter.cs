// Stand-in for the 'Reporter' in-game log viewer: a component whose GUI pass draws nothing.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	/// <summary>
	/// Nothing is drawn here (no GUI), so the pass does nothing.
	/// </summary>
	public void OnGUIDraw()
	{
	}
}
