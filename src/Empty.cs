/*
 * Logs "Empty" when it awakens and does nothing else.
 */
using UnityEngine;

public class Empty : MonoBehaviour
{
	private void Awake()
	{
		Debug.Log("Empty");
	}
}
