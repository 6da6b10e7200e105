using UnityEngine;
using System.Collections;

/**
 * Controls the overlay when the user leaves the lobby.
 */
public class LobbyOverlay : MonoBehaviour 
{
    public Lobby lobby;
    public NameBadge nameBadge;
    public UILabel reputationLabel;
    public UILabel informationLabel;
    public TweenAlpha reputationTweenAlpha;

    int reputation;
    int previousPlayerLevel;
    
    /**
     * Make the overlay appear and remove the reputation.
     */
    public void Populate( int reputation )
    {
        this.reputation = reputation;
        
        NGUITools.SetActive( gameObject, true );
        
        animation.Play( "lobbyAnimateInBadge" );

        // don't allow the player's reputation to result in a negative total
        if( Mathf.Abs( reputation ) > Player.reputationTotal )
        {
            reputation = -Player.reputationTotal;
        }

        // The level is recorded before the change, so OnReputationChanged can tell whether it went
        // up or down.
        previousPlayerLevel = Player.reputationLevel;

        nameBadge.Populate();
        
        Player.reputationTotal += reputation;
        Player.UpdateReputation();
        
        reputationLabel.text = reputation.ToString();
        reputationLabel.color = Color.red;
    }
    
    /**
     * Animate the badge in has been completed.
     */
    public void BadgeAnimateInComplete()
    {
        AnimateRepIn();
    }
    
    /**
     * Animate the badge out has been completed.
     */
    public void BadgeAnimateOutComplete()
    {
        lobby.OverlayFinished();
    }

    /**
     * Animate the reputation in
     */
    public void AnimateRepIn()
    {
        NGUITools.SetActive( reputationTweenAlpha.gameObject, true );
        reputationTweenAlpha.transform.localPosition = new Vector3( 0, 80, 0 );
        reputationTweenAlpha.transform.localScale = Vector3.one;
        reputationTweenAlpha.ResetToBeginning();
        reputationTweenAlpha.PlayForward();
    }

    /**
     * Rep has faded already, start the reputation animation
     */
    public void RepFadeComplete()
    {
        StartCoroutine( RepFadeCompleteCoroutine() );
    }
    
    /**
     * Animates the reputation bar.
     */
    IEnumerator RepFadeCompleteCoroutine()
    {
        yield return new WaitForSeconds( 0.75f );
        animation.Play( "lobbyAnimateRep" );
    }

    /**
     * Reputation animation has been finished by an animation.
     */
    public void RepAnimationFinished()
    {
        nameBadge.FillRepMeter( true );
        // These callbacks are cleared in OnReputationChanged, so they fire once per overlay. Both
        // AnimateRepOut paths finish the overlay through the out animation.
        nameBadge.ReputationAnimationFinished = new NameBadge.EventHandler( AnimateRepOut );
        nameBadge.ReputationChanged = new NameBadge.EventHandler( OnReputationChanged );

        NGUITools.SetActive( reputationTweenAlpha.gameObject, false );
    }

    void OnReputationChanged()
    {
        NGUITools.SetActive( informationLabel.gameObject, true );
        FadeOutWidget fadeOut = informationLabel.GetComponent<FadeOutWidget>();
        fadeOut.FadeOutFinished = new FadeOutWidget.EventHandler( AnimateRepOut );
        fadeOut.animation.Play( "letterAnimateInfoText" );

        // Equal levels are reported as "Reputation Down". The red colour set here is never reset
        // to another colour anywhere in this class.
        if( previousPlayerLevel < Player.reputationLevel )
        {
            informationLabel.text = "Reputation Up";
        }
        else
        {
            informationLabel.text = "Reputation Down";
            informationLabel.color = Color.red;
        }

        // hook into Stats Counter
        Top.Stats.UpdateStat( "Reputation", reputation );

        nameBadge.ReputationAnimationFinished = null;
        nameBadge.ReputationChanged = null;
    }

    /**
     * Animate the badge and reputation out
     */
    void AnimateRepOut()
    {
        StartCoroutine( RepHoldAndAnimateOut() );
    }
    
    /**
     * A few seconds pause 
     */
    IEnumerator RepHoldAndAnimateOut()
    {
        NGUITools.SetActive( reputationTweenAlpha.gameObject, false );
        NGUITools.SetActive( informationLabel.gameObject, false );
        yield return new WaitForSeconds( 0.2f );
        animation.Play( "lobbyAnimateOutBadge" );
    }
}
