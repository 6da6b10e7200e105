/*
 * Shows progress through the appearance steps. SetSegment marks segments before the given index
 * complete, that index active and later ones incomplete, moves the label under the active segment
 * and sets its title from text lookup. Each frame, the label's scale follows the active segment's
 * TweenFactor.
 */
using UnityEngine;

public class AppearanceProgressBar : MonoBehaviour {

	public	CreateCharacterProgressBarSegment[] segments;
	public	UILabel	label;
	CreateCharacterProgressBarSegment	currentSegment;
	public	Vector3	labelMaxScale = Vector3.one;
	
	public	void	SetSegment( int segmentIndex ){
		for( int i = 0; i < segments.Length; i ++ ){
			if( i == segmentIndex ){
				segments[ i ].SetActive();
				currentSegment = segments[i];
				// The label sits 40 units below the active segment.
				label.transform.localPosition = segments[i].transform.localPosition + new Vector3(0f, -40f, 0f);
			}
			else if( i < segmentIndex ){
				segments[ i ].SetComplete();
			}
			else
			{
				segments[ i ].SetIncomplete();
			}
		}
		
		SetSegmentTitle( segmentIndex );
	}
	
	void	SetSegmentTitle( int segmentIndex ){
		
		// Only indexes 0 to 4 have titles; any other index leaves the label text unchanged.
		switch( segmentIndex )
		{
		case 0: //head
			label.text = ConversationData.englishText[ "#avatarflow01" ] as string;
			break;
		case 1: //Fur
			label.text = ConversationData.englishText[ "#avatarflow02" ] as string;
			break;
		case 2://Eyes
			label.text = ConversationData.englishText[ "#avatarflow03" ] as string;
			break;
		case 3://Ears
			label.text = ConversationData.englishText[ "#avatarflow04" ] as string;
			break;
		case 4://Clothing
			label.text = ConversationData.englishText[ "#avatarflow05" ] as string;
			break;
		}
		
	}
	
	void Update(){
		if( currentSegment != null ){
			// A TweenFactor of 0 gives unit scale and 1 gives labelMaxScale; 0.5 with a max of
			// (1.2, 1.2, 1) gives (1.1, 1.1, 1).
			label.transform.localScale = Vector3.Lerp( Vector3.one, labelMaxScale, currentSegment.TweenFactor );
		}
	}
}
