/*
 * Holds the avatar data category components; there is no logic.
 */
using UnityEngine;

public class AvatarDataTop : MonoBehaviour {
	public AvatarDataCategory[] dataCategory;
}
