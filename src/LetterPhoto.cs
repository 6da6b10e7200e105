/*
 * Builds a staged photo of a matched couple from a MatchedCoupleInformation. MakePhoto copies the
 * couple's preset random flags and background index, generates both characters, then picks a
 * positive or negative layout before freezing the characters and showing the photo. Positive
 * photos are chosen by relationship level, and level 4 also dresses the pair in wedding clothes.
 * Lower levels and negative photos pick among numbered background layouts. Because the flags come
 * from the couple info rather than being rolled here, the same couple information gives the same
 * choices.
 */
using UnityEngine;

public class LetterPhoto : MonoBehaviour
{
#region Public Fields
	public UISprite background;

	public CharacterBody clientBody;
	public CharacterBody candidateBody;
#endregion
#region Private Fields
	/// <summary>
	/// Copied from the couple info. These flags pick between paired expressions and, for weddings,
	/// between outfits and colours.
	/// </summary>
	bool random1;
	bool random2;
	bool random3;
	bool random4;
	
	/// <summary>
	/// Selects among the numbered layouts; values outside the listed cases fall to the last layout.
	/// </summary>
	int photoBackground;
#endregion
#region Setup Methods
    /// <summary>
    /// Makes the photo by changing the expression, animation of 
    /// Characters if it is a bad photo based on the 
    /// coupleInfo.
    /// </summary>
    /// <param name='coupleInfo'>
    /// Couple info which is going to be used to for randomizing the photo.
    /// </param>
	public void MakePhoto(MatchedCoupleInformation coupleInfo)
	{
		random1 = coupleInfo.random1;
		random2 = coupleInfo.random2;
		random3 = coupleInfo.random3;
		random4 = coupleInfo.random4;
		
		photoBackground = coupleInfo.photoBackground;

		// The characters are generated before any layout code runs, so expressions and positions
		// are applied to freshly built bodies.
		clientBody.character = coupleInfo.client;
        candidateBody.character = coupleInfo.candidate;

		clientBody.GenerateCharacter();
		candidateBody.GenerateCharacter();
		
		// Only Positive takes this branch; every other status goes to MakeNegativePhoto.
		if(coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive)	//we are making a positive photo
		{
			MakePositivePhoto(coupleInfo);
		}
		else//we are making a negative photo
		{
			MakeNegativePhoto(coupleInfo);
		}
		
		// Idle animation and blinking are switched off so the characters hold the pose chosen for
		// the photo.
		clientBody.charAnim.idleAnimate = false;
		clientBody.charAnim.DontBlink();
		
		candidateBody.charAnim.idleAnimate = false;
		candidateBody.charAnim.DontBlink();
		
		// The photo object is activated only after both characters are posed and placed.
		NGUITools.SetActive(gameObject, true);
	}
    
    /// <summary>
    /// Hide this instance.
    /// </summary>
	public void Hide()
	{
		// Deactivates the whole photo object.
		NGUITools.SetActive(gameObject, false);
	}
    
    /// <summary>
    /// Makes the positive photo.
    /// </summary>
    /// <param name='coupleInfo'>
    /// Couple info.
    /// </param>
	private void MakePositivePhoto(MatchedCoupleInformation coupleInfo)
	{
		// Levels 5 to 2 each have a dedicated scene. Any other level falls to OtherPositivePhotos,
		// which uses photoBackground instead.
		switch(coupleInfo.GetRelationshipLevelForCouple())
		{
			case 5: // Positive
			{
				// Level 5 places both characters left of centre with positive x scale, so neither
				// is mirrored, unlike most other scenes where the candidate's negative x scale
				// flips it horizontally.
				background.spriteName = "Baby";
				
				if(random1)
				{
					clientBody.charAnim.ChangeExpression("scared down");
				}
				else
				{
					clientBody.charAnim.ChangeExpression("ecstatic down");
				}
				
				if(random2)
				{
					candidateBody.charAnim.ChangeExpression("ecstatic down");
				}
				else
				{
					candidateBody.charAnim.ChangeExpression("ooh down");
				}
				
				clientBody.transform.localPosition = new Vector3(-140, 65, 0);
				clientBody.transform.localScale = new Vector3(0.45f, 0.45f, 1);
				
				candidateBody.transform.localPosition = new Vector3(-25, 50, 0);
				candidateBody.transform.localScale = new Vector3(0.45f, 0.45f, 0);
				break;
			}
			case 4:
			{
				// Clothes go on first because SetupWeddingClothes regenerates both characters, and
				// the expressions below are then set on the rebuilt bodies.
				SetupWeddingClothes();
				
				background.spriteName = "Marrige";
				
				if(random1)
				{
					clientBody.charAnim.ChangeExpression("ecstatic player");
				}
				else
				{
					clientBody.charAnim.ChangeExpression("content player");
				}
				
				if(random2)
				{
					candidateBody.charAnim.ChangeExpression("happy player");
				}
				else
				{
					candidateBody.charAnim.ChangeExpression("ecstatic player");
				}
				
				clientBody.transform.localPosition = new Vector3(-100, 50, 0);
				clientBody.transform.localScale = new Vector3(0.45f, 0.45f, 1);
				
				candidateBody.transform.localPosition = new Vector3(130, 50, 0);
				candidateBody.transform.localScale = new Vector3(-0.45f, 0.45f, 0);
				break;
			}
			case 3:
			{
				background.spriteName = "Engaged";
				
				if(random1)
				{
					clientBody.charAnim.ChangeExpression("worried up");
				}
				else
				{
					clientBody.charAnim.ChangeExpression("happy up");
				}
				
				if(random2)
				{
					candidateBody.charAnim.ChangeExpression("ecstatic down");
				}
				else
				{
					candidateBody.charAnim.ChangeExpression("surprised down");
				}
				
				clientBody.transform.localPosition = new Vector3(-100, 0, 0);
				clientBody.transform.localScale = new Vector3(0.45f, 0.45f, 1);
				
				candidateBody.transform.localPosition = new Vector3(120, 80, 0);
				candidateBody.transform.localScale = new Vector3(-0.45f, 0.45f, 0);
				
				break;
			}
			case 2:
			{
				background.spriteName = "House";
				
				if(random1)
				{
					clientBody.charAnim.ChangeExpression("ecstatic");
				}
				else
				{
					clientBody.charAnim.ChangeExpression("happy");
				}
				
				if(random2)
				{
					candidateBody.charAnim.ChangeExpression("happy");
				}
				else
				{
					candidateBody.charAnim.ChangeExpression("ecstatic");
				}
				
				// This is the only positive scene that uses the smaller 0.35 scale.
				clientBody.transform.localPosition = new Vector3(-120, 30, 0);
				clientBody.transform.localScale = new Vector3(0.35f, 0.35f, 1);
				
				candidateBody.transform.localPosition = new Vector3(130, 30, 0);
				candidateBody.transform.localScale = new Vector3(-0.35f, 0.35f, 0);
				break;
			}
			default:
			{
				OtherPositivePhotos();
				break;
			}
		}
	}
        /// <summary>
        /// random1 and random2 each choose between "happy" and "content" on their own.
        /// photoBackground 1 to 4 picks the background and positions, and any other value uses the
        /// fifth layout.
        /// </summary>
        private void OtherPositivePhotos()
        {
            if(random1)
            {
                        clientBody.charAnim.ChangeExpression("happy");
            }
            else
            {
                        clientBody.charAnim.ChangeExpression("content");
            }

            if(random2)
            {
                        candidateBody.charAnim.ChangeExpression("happy");
            }
            else
            {
                        candidateBody.charAnim.ChangeExpression("content");
            }

            switch(photoBackground)
            {
                case 1:
                {
                        background.spriteName = "General1";

                        clientBody.transform.localPosition = new Vector3(-75, 30, 0);
                        clientBody.transform.localScale = new Vector3(0.4f, 0.4f, 1);

                        candidateBody.transform.localPosition = new Vector3(100, 30, 0);
                        candidateBody.transform.localScale = new Vector3(-0.4f, 0.4f, 0);
                        break;
                }
                case 2:
                {
                        background.spriteName = "General2";

                        clientBody.transform.localPosition = new Vector3(-75, 30, 0);
                        clientBody.transform.localScale = new Vector3(0.4f, 0.4f, 1);

                        candidateBody.transform.localPosition = new Vector3(70, 30, 0);
                        candidateBody.transform.localScale = new Vector3(-0.4f, 0.4f, 0);
                        break;
                }
                case 3:
                {
                        background.spriteName = "General3";

                        clientBody.transform.localPosition = new Vector3(-90, 45, 0);
                        clientBody.transform.localScale = new Vector3(0.45f, 0.45f, 1);

                        candidateBody.transform.localPosition = new Vector3(50, 40, 0);
                        // In this layout the candidate is not mirrored, so both characters share
                        // the same horizontal orientation.
                        candidateBody.transform.localScale = new Vector3(0.43f, 0.43f, 0);
                        break;
                }
                case 4:
                {
                        background.spriteName = "General4";

                        clientBody.transform.localPosition = new Vector3(-90, 40, 0);
                        clientBody.transform.localScale = new Vector3(0.4f, 0.4f, 1);

                        candidateBody.transform.localPosition = new Vector3(130, 40, 0);
                        candidateBody.transform.localScale = new Vector3(-0.4f, 0.4f, 0);
                        break;
                }
                default:
                {
                        background.spriteName = "General5";

                        clientBody.transform.localPosition = new Vector3(-80, 55, 0);
                        clientBody.transform.localScale = new Vector3(0.45f, 0.45f, 1);

                        candidateBody.transform.localPosition = new Vector3(100, 55, 0);
                        candidateBody.transform.localScale = new Vector3(-0.45f, 0.45f, 0);
                        break;
                }
            }
        }
        /// <summary>
        /// genderNumber 0 and 1 are treated as male and female. A mixed pair puts the male in the
        /// black suit and the female in the non-black dress, while same-gender pairs use the random
        /// flags. Any other combination leaves the clothes untouched, but both characters are still
        /// regenerated.
        /// </summary>
        private void SetupWeddingClothes()
        {
            if(
                (clientBody.character.genderNumber == 0 && candidateBody.character.genderNumber == 1) //client is male, candidate is female
            )
            {
                MaleSuit(clientBody.character, true);
                FemaleDress(candidateBody.character, false);
            }
            else if(
                (clientBody.character.genderNumber == 1 && candidateBody.character.genderNumber == 0) //client is female, candidate is male
            )
            {
                FemaleDress(clientBody.character, false);
                MaleSuit(candidateBody.character, true);
            }
            else if(clientBody.character.genderNumber == 0 && candidateBody.character.genderNumber == 0) //both are male
            {
                MaleSuit(clientBody.character, random1);
                MaleSuit(candidateBody.character, random2);
            }
            else if(clientBody.character.genderNumber == 1 && candidateBody.character.genderNumber == 1) //both are female
            {
                // Example: random1 true, random2 false, random3 true and random4 true give the
                // client the non-black suit and the candidate the black dress.
                if(random1)
                {
                                FemaleSuit(clientBody.character, random2);
                }
                else
                {
                                FemaleDress(clientBody.character, random2);
                }

                if(random3)
                {
                                FemaleDress(candidateBody.character, random4);
                }
                else
                {
                                FemaleSuit(candidateBody.character, random4);
                }
            }
            // Regenerating applies the clothing values just written to the Character data.
            clientBody.GenerateCharacter();
            candidateBody.GenerateCharacter();
        }
        /// <summary>
        /// Like FemaleSuit and FemaleDress, writes the same six clothing fields, so the last outfit
        /// applied wins. black chooses index 3 for the outer piece and accessory, otherwise 22.
        /// </summary>
        private void MaleSuit(Character character, bool black)
        {
            character.clothing_inner = 10;//shirt
            character.clothing_outer = 16;//tie
            character.accessories_body = 15;//pocket

            if(black)
            {
                character.colour_clothes_inner = 5;//white shirt
                character.colour_clothes_outer = 3;//black
                character.colour_clothes_accessory = 3;//black
            }
            else
            {
                character.colour_clothes_inner = 5;//white shirt
                character.colour_clothes_outer = 22;//purple
                character.colour_clothes_accessory = 22;//purple
            }
        }
        private void FemaleSuit(Character character, bool black)
        {
            character.clothing_inner = 12;//shirt
            character.clothing_outer = 19;//jacket
            character.accessories_body = 18;//flower, brooch

            if(black)
            {
                character.colour_clothes_inner = 15;//agent black shirt
                character.colour_clothes_outer = 3;//black
                character.colour_clothes_accessory = 3;//black


            }
            else
            {
                character.colour_clothes_inner = 5;// shirt white
                character.colour_clothes_outer = 22;//purple
                character.colour_clothes_accessory = 22;//purple
            }

        }
        /// <summary>
        /// Used for the female in a mixed pair with black false, and for either woman in a
        /// same-gender pair when the flags pick a dress.
        /// </summary>
        private void FemaleDress(Character character, bool black)
        {
            character.clothing_inner = 5;//top
            character.clothing_outer = 1;//dress
            character.accessories_body = 25;//necklace

            if(black)
            {
                character.colour_clothes_inner = 3;//black
                character.colour_clothes_outer = 3;//black
                character.colour_clothes_accessory = 3;//black

            }
            else
            {
                // The non-black dress uses colour 5 for both the inner and outer piece and keeps
                // 22 only for the accessory, unlike the suits, which use 22 for the outer piece.
                character.colour_clothes_inner = 5;
                character.colour_clothes_outer = 5;
                character.colour_clothes_accessory = 22;
            }
        }

	private void MakeNegativePhoto(MatchedCoupleInformation coupleInfo)
	{
		// MakePhoto calls this only for non-Positive statuses, so the final else covers every
		// status other than ClientNegative and CandidateNegative.
		if(coupleInfo.relationshipStatus == CoupleRelationshipStatus.ClientNegative) // Client upset, candidate TIGHT
		{
			clientBody.charAnim.ChangeExpression("sad");
			candidateBody.charAnim.ChangeExpression("distraught");
		}
		else if(coupleInfo.relationshipStatus == CoupleRelationshipStatus.CandidateNegative) // Client TIGHT, candidate upset
		{
			clientBody.charAnim.ChangeExpression("distraught");
			candidateBody.charAnim.ChangeExpression("sad");
		}
		else // Client upset, candidate upset
		{
			clientBody.charAnim.ChangeExpression("sad");
			candidateBody.charAnim.ChangeExpression("sad");
		}
		
		// photoBackground 1 to 3 picks a layout and anything else uses the fourth. In layouts 1
		// and 3 the client's negative x scale mirrors it horizontally.
		switch(photoBackground)
		{
			case 1:
			{
				background.spriteName = "Negative1";
				
				clientBody.transform.localPosition = new Vector3(-75, 25, 0);
				clientBody.transform.localScale = new Vector3(-0.4f, 0.4f, 1);
				
				candidateBody.transform.localPosition = new Vector3(100, 25, 0);
				candidateBody.transform.localScale = new Vector3(0.4f, 0.4f, 0);
				break;
			}
			case 2:
			{
				background.spriteName = "Negative2";
				
				clientBody.transform.localPosition = new Vector3(-100, 55, 0);
				clientBody.transform.localScale = new Vector3(0.4f, 0.4f, 1);
				
				candidateBody.transform.localPosition = new Vector3(130, 55, 0);
				candidateBody.transform.localScale = new Vector3(-0.4f, 0.4f, 0);
				break;
			}
			case 3:
			{
				background.spriteName = "Negative3";
				
				clientBody.transform.localPosition = new Vector3(-35, 0, 0);
				clientBody.transform.localScale = new Vector3(-0.35f, 0.35f, 1);
				
				candidateBody.transform.localPosition = new Vector3(120, 45, 0);
				candidateBody.transform.localScale = new Vector3(-0.425f, 0.425f, 0);
				break;
			}
			default:
			{
				background.spriteName = "Negative4";
				clientBody.transform.localPosition = new Vector3(-100, 55, 0);
				clientBody.transform.localScale = new Vector3(0.4f, 0.4f, 1);
				
				candidateBody.transform.localPosition = new Vector3(120, 55, 0);
				candidateBody.transform.localScale = new Vector3(-0.4f, 0.4f, 0);
				break;
			}
		}
	}
#endregion 
}
