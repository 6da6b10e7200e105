/*
 * Holds like-icon sprites and preference labels; it has no behaviour of its own.
 */
using UnityEngine;

public class ScoringPreferences : MonoBehaviour 
{
    public UISprite[] likeIcon;
    public UILabel[] preference;
   }
