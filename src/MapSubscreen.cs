/*
 * Shows the town map, where building i stands for stereotype index i. `Populate` moves the
 * buildings into an order taken from `Player.playerTownOrder`, turns each on or off by whether its
 * stereotype is unlocked, and plays the intro animation. A click on a new building selects it,
 * moves the rotating marker under it and raises `StereotypeVenueClicked`. The continue button then
 * raises `StereotypeSelected` and turns off buildings whose pointers are showing. In display mode,
 * clicks leave the call-to-action label and continue button as they are, the close button is
 * shown, and `BackButtonClicked` raises `Closed` and hides the map.
 */
using UnityEngine;

public class MapSubscreen : MonoBehaviour
{
    public delegate void EventHandler();
    public delegate void StereotypeHandler( int stereotypeIndex );

    /// <summary>
    /// Subscribers receive the building's index in `buildings`, which doubles as the stereotype
    /// index.
    /// </summary>
    public StereotypeHandler    StereotypeSelected;
    public StereotypeHandler    StereotypeVenueClicked;
    public EventHandler         Closed;

    public MapBuilding[]        buildings;
    public UILabel              townNameLabel;
    public GameObject           continueButtonObject;
    public UIButton             closeButton;
    public TweenRotation        selectedTweenRotation;
    public UILabel              callToActionLabel;    
    public AudioClip            appearAudio;
    public AudioClip            confirmAudio;
    public AudioClip[]          selectAudio;

    private bool                inDisplayMode;
    /// <summary>
    /// -1 means nothing is selected; the range checks below treat any index outside `buildings` the
    /// same way.
    /// </summary>
    private int                 selectedStereotypeIndex = -1;
    private Vector3[]           buildingPositions;
    /// <summary>
    /// The editor layout is captured only on the first `Populate`, because later calls would
    /// otherwise read positions that have already been reordered.
    /// </summary>
    private bool                firstPopulate = true;

    public void Populate()
    {
        NGUITools.SetActive( gameObject, true );
        NGUITools.SetActive( callToActionLabel.gameObject, true );
        NGUITools.SetActive( continueButtonObject, false );
        NGUITools.SetActive( closeButton.gameObject, false );
        NGUITools.SetActive( selectedTweenRotation.gameObject, false );
        
        if( firstPopulate == true )
        {
            buildingPositions = new Vector3[buildings.Length];
            for( int i = 0; i < buildingPositions.Length; i++ )
            {
                buildingPositions[ i ] = buildings[ i ].transform.localPosition;
            }

            firstPopulate = false;
        }

        for( int i = 0; i < buildingPositions.Length; i++ )
        {
            // Building i takes the captured position of building `playerTownOrder[i]`, so each
            // entry must index into `buildingPositions`. For example, with order {2, 0, 1},
            // building 0 moves to where building 2 was laid out.
            buildings[ i ].transform.localPosition = buildingPositions[ Player.playerTownOrder[ i ] ];
            SetupBuilding( i, buildings[ i ] );
        }

        townNameLabel.text = Player.playerTown;

        // Cleared so that the first click on any building counts as a change of selection.
        selectedStereotypeIndex = -1;

        animation.Play( "mapAnimateIn" );
        audio.PlayOneShot(appearAudio);
    }

    public void AnimateInFinished()
    {

    }

    public void StereotypeClicked( int stereotypeIndex )
    {
        if( inDisplayMode == false )
        {
            NGUITools.SetActive( callToActionLabel.gameObject, false );
        }

        // A click on the already selected building does nothing: no sound, no event, no button.
        if( stereotypeIndex != selectedStereotypeIndex )
        {
            // The previous building is reset only when it is a valid index, so on the first click
            // (-1) this step is skipped.
            if( selectedStereotypeIndex >= 0 && selectedStereotypeIndex < buildings.Length )
            {
                SetStereotypeSelectable( selectedStereotypeIndex );
            }

            selectedStereotypeIndex = stereotypeIndex;
            // `SetStereotypeSelected` places the marker from the field rather than from its
            // parameter, so the field has to be assigned first.
            SetStereotypeSelected( selectedStereotypeIndex );

            //audio
            audio.PlayOneShot(selectAudio[Random.Range(0, selectAudio.Length)]);

            if( inDisplayMode == false )
            {
                NGUITools.SetActive( continueButtonObject, true );
            }

            if( StereotypeVenueClicked != null )
            {
                StereotypeVenueClicked( selectedStereotypeIndex );
            }
        }
    }

    public void ContinueButtonClicked()
    {
        // Without a valid selection, the button has no effect.
        if( selectedStereotypeIndex >= 0 && selectedStereotypeIndex < buildings.Length )
        {
            if( StereotypeSelected != null )
            {
                StereotypeSelected( selectedStereotypeIndex );
            }

            for( int i = 0; i < buildings.Length; i++ )
            {
                if( buildings[ i ].pointer.gameObject.activeSelf == true )
                {
                    buildings[ i ].TurnOff();
                }
            }

            audio.PlayOneShot(confirmAudio);
        }
    }

    public void BackButtonClicked()
    {
        if( Closed != null )
        {
            Closed();
        }

        NGUITools.SetActive( gameObject, false );
    }

    public void ShowBackButton()
    {
        NGUITools.SetActive( closeButton.gameObject, true );
    }

    public void SetToDisplayMode()
    {
        inDisplayMode = true;
        ShowBackButton();
    }

    public void SetAllStereotypesSelectable()
    {
        for( int i = 0; i < buildings.Length; i++ )
        {
            SetStereotypeSelectable( i );
        }
    }

    public void SetStereotypeSelectable( int stereotypeIndex )
    {
        buildings[ stereotypeIndex ].SetSelectable();
    }

    public void SetStereotypeSelected( int stereotypeIndex )
    {
        buildings[ stereotypeIndex ].SetSelected();

        NGUITools.SetActive( selectedTweenRotation.gameObject, true );
        // The marker's position is taken from `selectedStereotypeIndex`, not from
        // `stereotypeIndex`, so it tracks whatever the field holds when this is called.
        selectedTweenRotation.transform.position = buildings[ selectedStereotypeIndex ].buildingBaseTransform.position;
        selectedTweenRotation.enabled = true;
    }

    private void SetupBuilding( int stereotypeIndex, MapBuilding building )
    {
        // A building is turned on only when its index appears in
        // `Progression.stereotypesUnlocked`.
        if( Progression.stereotypesUnlocked.Contains( stereotypeIndex ) == false )
        {
            building.TurnOff();
        }
        else
        {
            building.TurnOn();
        }
    }
}
