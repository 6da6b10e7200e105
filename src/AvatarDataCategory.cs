/*
 * Holds the labels of one avatar data category; there is no logic.
 */
using UnityEngine;

public class AvatarDataCategory : MonoBehaviour {
	public UILabel[] dataLabel;
}
