/*
 * Shows a map building in one of several states: off (black), on (white), selectable (pointer and
 * collider on) or selected (scale tween and name label). TurnOn and TurnOff both clear
 * selectability first. A click, possible only while the collider is on, sends stereotypeIndex to
 * the map screen.
 */
using UnityEngine;

public class MapBuilding : MonoBehaviour 
{
    public MapSubscreen mapScreen;
    public UISprite building;
    public UISprite pointer;
    public UILabel nameLabel;
    public Transform buildingBaseTransform;
    public int stereotypeIndex;
    
    void Start () 
    {
        NGUITools.SetActive(nameLabel.gameObject, false);
    }

    public void TurnOn()
    {
        building.color = Color.white;
        SetUnselectable();
    }

    public void TurnOff()
    {
        building.color = Color.black;
        SetUnselectable();
    }

    /// <summary>
    /// The bounce-out plays only if a previous SetSelected left the name label active.
    /// </summary>
    public void SetSelectable()
    {
        TurnOn();
        NGUITools.SetActive(pointer.gameObject, true);
        collider.enabled = true;
        
        if(nameLabel.gameObject.activeSelf)
        {
            nameLabel.animation.Play("generalBounceOut");
        }
    }

    /// <summary>
    /// TurnOn runs SetUnselectable first, which stops the tween and resets the scale, so the tween
    /// restarts from scale one.
    /// </summary>
    public void SetSelected()
    {
        TurnOn();
        
        TweenScale tweenScale = building.GetComponent<TweenScale>();
        if(tweenScale != null) tweenScale.enabled = true;
        
        NGUITools.SetActive(nameLabel.gameObject, true);
        nameLabel.animation.Play("generalBounceIn");
    }
    
    void SetUnselectable()
    {
        NGUITools.SetActive(pointer.gameObject, false);
        collider.enabled = false;
        
        TweenScale tweenScale = building.GetComponent<TweenScale>();
        if(tweenScale != null) tweenScale.enabled = false;
        
        building.transform.localScale = Vector3.one;
    }
    
    void OnClick()
    {
        mapScreen.StereotypeClicked(stereotypeIndex);
    }
}
