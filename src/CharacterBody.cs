/*
 * Builds a character's on-screen look from the index fields of a Character by reading rows of the
 * static CharacterData tables and applying sprite names, atlases, colours, depths and eye textures
 * to NGUI widgets that are wired up in the scene. GenerateCharacter is the entry point: it runs
 * the Make* steps, which fill the default eye, eyebrow and mouth names and the descriptive
 * strings, then sets a default expression through CharAnim and copies seven descriptors into
 * physical. Naked, HeadOnly and StaticEyes are later overrides that hide or swap widgets on a body
 * that has already been built. Throughout, a table cell holding the text "null", or an index of -1
 * for the body and hair accessories, means the part is absent and its widget is switched off.
 * Colours are stored as slash-separated 0–255 channels and are scaled to Unity's 0–1 range.
 */
using UnityEngine;

public class CharacterBody : MonoBehaviour {

	/// <summary>
	/// Source of every table index used below. genderNumber 0 selects the male tables and the
	/// male-only facial hair; any other value takes the female tables and makeup.
	/// </summary>
	public Character character;
	/// <summary>
	/// Receives the mouth and eyebrow frame counters, the current eye name and the pupil reset once
	/// a default expression is applied.
	/// </summary>
	public CharAnim charAnim;
	WWW url;
	
	public UIAtlas maleClothesAtlas, femaleClothesAtlas;
	/// <summary>
	/// Slots are addressed by fixed index. skin is 0 body, 1 face, 2 nose, 3 mouth. hair is 0 back
	/// hair, 1 fringe, 2 eyebrows. makeup is 0 blusher, 1 mascara. clothes is 0 inner, 1 outer, 2
	/// body accessory. headWear is 0 glasses, 1 hair accessory, 2 earrings.
	/// </summary>
	public UISprite[] skin, hair, facialHair, makeup, clothes, headWear, staticEyes;
	/// <summary>
	/// eyes[0] shows the eye texture. eyes[1] and eyes[2] are the two pupils, each tinted with the
	/// eye colour and masked through its own material.
	/// </summary>
	public UITexture[] eyes;
	/// <summary>
	/// Base sprite or texture names, filled by MakeEyes, MakeHair and MakeSkin. The Default*
	/// methods rebuild the resting expression from them.
	/// </summary>
	public string defaultEyes, defaultEyebrows, defaultMouth;
	
	public bool naked, headOnly, mannequin;
	
	Material pupilMaterialL, pupilMaterialR;
	
	/// <summary>
	/// Descriptive text copied from the lookup rows. Some of it is gathered into physical at the
	/// end of GenerateCharacter.
	/// </summary>
	public string hairColour, hairShade, hairDied, hairStyle, hairLength, eyeColour, eyeShade;
	public string makeupPresent, makeupStyle, facialHairPresent, facialHairTidyness, facialHairStyle;
	public string clothesStyle, clothesStereotype;
	public string[] physical;
	
	//status
	public bool generated;
	
	/// <summary>
	/// Order matters here. MakeEyes must run before the expression is applied, because it sets
	/// defaultEyes and gives each pupil its own material. MakeSkin must run before it too, because
	/// it sets defaultMouth. MakeClothes reads skin[0].depth when it layers a body accessory. The
	/// three flags are cleared because any earlier Naked or HeadOnly call changed widget
	/// visibility, which the Make* steps have just restored.
	/// </summary>
	public void GenerateCharacter (){
		character.isUsedInBody=true;
		MakeHair ();
		MakeEyes ();
		MakeSkin ();
		MakeClothes ();
		MakeHeadWear ();
		naked = false;
		headOnly = false;
		mannequin = false;
		charAnim.Populate ();
		DefaultExpression ();
		//define physicals
		generated = true;
		// Fixed layout. 0 is hair length, 1 hair colour, 2 eye colour, 3 stereotype, 4 clothes
		// style. Slots 5 and 6 hold whether facial hair is present and its style for genderNumber
		// 0, and whether makeup is present and its style for any other gender.
		physical = new string[7];
		physical[0] = hairLength;
		physical[1] = hairColour;
		physical[2] = eyeColour;
		physical[3] = clothesStereotype;
		physical[4] = clothesStyle;
		if (character.genderNumber == 0){
			physical[5] = facialHairPresent;
		} else {
			physical[5] = makeupPresent;
		}
		if (character.genderNumber == 0){
			physical[6] = facialHairStyle;
		} else {
			physical[6] = makeupStyle;
		}
		// The scale goes on the face sprite's great-grandparent, so the transform hierarchy above
		// skin[1] must be at least three levels deep. Only x and y are scaled, by 1.25, and depth
		// is left at 1.
		if (Top.bigHead){
			skin[1].transform.parent.parent.parent.localScale = new Vector3 (1.25f, 1.25f, 1f);
		} else {
			skin[1].transform.parent.parent.parent.localScale = new Vector3 (1f, 1f, 1f);
		}
	}
	
	/// <summary>
	/// Replaces the textured, animated eyes with plain sprites. staticEyes[0] takes the default eye
	/// sprite name, and staticEyes[1] and [2] take the current pupil colour of eyes[1]. This relies
	/// on MakeEyes having set defaultEyes and the colours first.
	/// </summary>
	public void StaticEyes (){
		staticEyes[0].spriteName = defaultEyes;
		staticEyes[1].color = eyes[1].color;
		staticEyes[2].color = eyes[1].color;
		NGUITools.SetActive (staticEyes[0].gameObject, true);
		NGUITools.SetActive (staticEyes[1].gameObject, true);
		NGUITools.SetActive (staticEyes[2].gameObject, true);
		
		// Blinking is stopped here before the animated eye widgets are hidden.
		charAnim.DontBlink ();
		
		NGUITools.SetActive (eyes[0].gameObject, false);
		NGUITools.SetActive (eyes[1].gameObject, false);
		NGUITools.SetActive (eyes[2].gameObject, false);
	}
	
	/// <summary>
	/// Every headwear and clothing widget is switched off first. For the female tables a fixed
	/// inner garment sprite is then shown, drawn from whichever atlas MakeClothes last assigned to
	/// clothes[0]. In both branches a body accessory whose depth column reads "skin" is shown
	/// again, because it sits directly on the body. The index check comes before the table access,
	/// so -1 never indexes the array.
	/// </summary>
	public void Naked (){
		if (character.genderNumber == 1){
			foreach (UISprite black in headWear){
				NGUITools.SetActive (black.gameObject, false);
			}
			foreach (UISprite black in clothes){
				NGUITools.SetActive (black.gameObject, false);
			}
			clothes[0].spriteName = "clothing_inner_female28";
			NGUITools.SetActive (clothes[0].gameObject, true);
			if (character.accessories_body != -1 && CharacterData.accessories_body_female[character.accessories_body][2] == "skin"){
				NGUITools.SetActive (clothes[2].gameObject, true);
			}
		} else {
			foreach (UISprite black in headWear){
				NGUITools.SetActive (black.gameObject, false);
			}
			foreach (UISprite black in clothes){
				NGUITools.SetActive (black.gameObject, false);
			}
			if (character.accessories_body != -1 && CharacterData.accessories_body_male[character.accessories_body][2] == "skin"){
				NGUITools.SetActive (clothes[2].gameObject, true);
			}
		}
		// Nothing here clears this flag or restores the clothes. Only a new GenerateCharacter call
		// resets both.
		naked = true;
	}
	
	/// <summary>
	/// Hides every clothing slot and the body sprite (skin[0]). The face, hair, eyes and headwear
	/// stay as they are.
	/// </summary>
	public void HeadOnly (){
		foreach (UISprite black in clothes){
			NGUITools.SetActive (black.gameObject, false);
		}
		NGUITools.SetActive (skin[0].gameObject, false);
		headOnly = true;
	}
	public void DefaultExpression (){
		DefaultMouth ();
		DefaultEyes ();
		DefaultEyebrows ();
	}
	public void DefaultMouth (){
		// Mouth sprites are named with a numbered frame suffix. "_01" is the resting frame, and
		// CharAnim's mouth counter is set to match it.
		skin[3].spriteName = defaultMouth + "_01";
		charAnim.noOfMouth = 1;
	}
	/// <summary>
	/// Loads the eye texture "eyes/&lt;defaultEyes&gt;" and its companion
	/// "eyes/&lt;defaultEyes&gt;_mask" from Resources. The mask goes into each pupil material's
	/// _AlphaTex slot. A missing asset comes back as null through the as-cast and is assigned as
	/// null. The pupil materials are the per-body copies made in MakeEyes.
	/// </summary>
	public void DefaultEyes (){
		eyes[0].mainTexture = Resources.Load ("eyes/" + defaultEyes) as Texture;
		eyes[1].material.SetTexture ("_AlphaTex", Resources.Load ("eyes/" + defaultEyes + "_mask") as Texture);
		eyes[2].material.SetTexture ("_AlphaTex", Resources.Load ("eyes/" + defaultEyes + "_mask") as Texture);
		charAnim.ResetPupils();
		charAnim.currentEyes = defaultEyes;

		NGUITools.SetActive (eyes[1].gameObject, true);
		NGUITools.SetActive (eyes[2].gameObject, true);
		NGUITools.SetActive (eyes[0].gameObject, true);
	}
	public void DefaultEyebrows (){
		// This reads the eyebrow row again instead of using defaultEyebrows. Both resolve to the
		// same name as long as character.eyebrows has not changed since MakeHair ran.
		hair[2].spriteName = CharacterData.eyebrows[character.eyebrows][1] + "_01";
		charAnim.noOfEyebrows = 1;
	}
	
	/// <summary>
	/// Column 1 of the face, body, nose and mouth rows is the sprite name. The mouth name is kept
	/// in defaultMouth so that DefaultMouth can rebuild the "_01" frame later.
	/// </summary>
	void MakeSkin (){
		skin[1].spriteName = CharacterData.faces[character.face][1];
		NGUITools.SetActive (skin[1].gameObject, true);
		skin[0].spriteName = CharacterData.body[character.body][1];
		NGUITools.SetActive (skin[0].gameObject, true);
		skin[2].spriteName = CharacterData.noses[character.nose][1];
		NGUITools.SetActive (skin[2].gameObject, true);
		defaultMouth = CharacterData.mouths[character.mouth][1];
		skin[3].spriteName = defaultMouth + "_01";
		NGUITools.SetActive (skin[3].gameObject, true);
		
		
		int skinNumber = character.colour_skin;
		// The colour cell is split on '/' into channels, and each channel is divided by 255. For
		// example, "255/204/153" gives roughly (1, 0.8, 0.6). A cell with fewer than three parts,
		// or a non-numeric part, throws here.
		string[] skinLookUp = CharacterData.colour_skin[skinNumber][1].Split ("/"[0]);
		float skinR = (float.Parse (skinLookUp[0])/255);
		float skinG = (float.Parse (skinLookUp[1])/255);
		float skinB = (float.Parse (skinLookUp[2])/255);
		// This tint reaches every skin slot, including the mouth. For genderNumber 0 the mouth
		// keeps the skin tone. Otherwise the lip colour set further down overrides it.
		foreach (UISprite skinTone in skin){
			skinTone.color = new Color (skinR, skinG, skinB);
		}
		
		if (character.genderNumber == 0){
			NGUITools.SetActive (makeup[0].gameObject, false);
			NGUITools.SetActive (makeup[1].gameObject, false);
		} else {
			// Make-up row columns: 0 style, 1 mascara colour, 2 blusher colour, 3 lipstick colour,
			// 4 presence text. Unlike skin colours, these colour cells carry a fourth alpha
			// channel, which is also divided by 255.
			string mascara = CharacterData.make_up[character.make_up][1];
			string blusher = CharacterData.make_up[character.make_up][2];
			string lipstick = CharacterData.make_up[character.make_up][3];
			
			makeupPresent = CharacterData.make_up[character.make_up][4];
			makeupStyle = CharacterData.make_up[character.make_up][0];
			string[] makeUpLookUp;
			
			// An absent blusher or mascara is both hidden and made fully transparent. If something
			// else later turns the widget back on, it still draws nothing.
			if (blusher == "null"){
				NGUITools.SetActive (makeup[0].gameObject, false);
				makeup[0].color = new Color (0f, 0f, 0f, 0f);
			} else {
				makeUpLookUp = blusher.Split ("/"[0]);
				float blushR = (float.Parse (makeUpLookUp[0])/255);
				float blushG = (float.Parse (makeUpLookUp[1])/255);
				float blushB = (float.Parse (makeUpLookUp[2])/255);
				float blushA = (float.Parse (makeUpLookUp[3])/255);
				makeup[0].color = new Color (blushR, blushG, blushB, blushA);
				NGUITools.SetActive (makeup[0].gameObject, true);
			}
			if (mascara == "null"){
				NGUITools.SetActive (makeup[1].gameObject, false);
				makeup[1].color = new Color (0f, 0f, 0f, 0f);
			} else {
				makeUpLookUp = mascara.Split ("/"[0]);
				float mascR = (float.Parse (makeUpLookUp[0])/255);
				float mascG = (float.Parse (makeUpLookUp[1])/255);
				float mascB = (float.Parse (makeUpLookUp[2])/255);
				float mascA = (float.Parse (makeUpLookUp[3])/255);
				makeup[1].color = new Color (mascR, mascG, mascB, mascA);
				NGUITools.SetActive (makeup[1].gameObject, true);
			}
			// With no lipstick, the lips take a natural colour from colour_lips. That table is
			// indexed by the skin colour index, not the make-up index, and its alpha is forced to
			// 1 because only three channels are read.
			if (lipstick == "null"){
				makeUpLookUp = CharacterData.colour_lips[character.colour_skin][1].Split ("/"[0]);
				float lipBR = (float.Parse (makeUpLookUp[0])/255);
				float lipBG = (float.Parse (makeUpLookUp[1])/255);
				float lipBB = (float.Parse (makeUpLookUp[2])/255);
				float lipBA = (1);	
				skin[3].color = new Color (lipBR, lipBG, lipBB, lipBA);
			} else {
				makeUpLookUp = lipstick.Split ("/"[0]);
				float lipR = (float.Parse (makeUpLookUp[0])/255);
				float lipG = (float.Parse (makeUpLookUp[1])/255);
				float lipB = (float.Parse (makeUpLookUp[2])/255);
				float lipA = (float.Parse (makeUpLookUp[3])/255);	
				skin[3].color = new Color (lipR, lipG, lipB, lipA);
			}
		}
	}
	
	void MakeHair (){
		// Eyebrows are shown whatever the gender, at their resting "_01" frame.
		defaultEyebrows = CharacterData.eyebrows[character.eyebrows][1];
		hair[2].spriteName = defaultEyebrows + "_01";
		NGUITools.SetActive (hair[2].gameObject, true);
		string backHair;
		string fringe;
		// Hair style rows: 1 back hair sprite, 2 fringe sprite, 3 style text, 4 length text.
		// Facial hair rows: 1 sprite, 2 style, 4 presence, 5 tidiness. Facial hair is read only in
		// the genderNumber 0 branch. The female branch hides it and leaves the facial-hair strings
		// unchanged from any earlier run.
		if (character.genderNumber == 0){
			hairStyle = CharacterData.hairstyles_male[character.hairstyle][3];
			hairLength = CharacterData.hairstyles_male[character.hairstyle][4];
			facialHairStyle = CharacterData.facial_hair[character.facial_hair][2];
			facialHairPresent = CharacterData.facial_hair[character.facial_hair][4];
			facialHairTidyness = CharacterData.facial_hair[character.facial_hair][5];

			backHair = CharacterData.hairstyles_male[character.hairstyle][1];
			fringe = CharacterData.hairstyles_male[character.hairstyle][2];
			string facialHairName = CharacterData.facial_hair[character.facial_hair][1];
			if (facialHairName == "null"){
				NGUITools.SetActive (facialHair[0].gameObject, false);
			} else {
				facialHair[0].spriteName = facialHairName;
				NGUITools.SetActive (facialHair[0].gameObject, true);
			}
		} else {
			hairStyle = CharacterData.hairstyles_female[character.hairstyle][3];
			hairLength = CharacterData.hairstyles_female[character.hairstyle][4];
			backHair = CharacterData.hairstyles_female[character.hairstyle][1];
			fringe = CharacterData.hairstyles_female[character.hairstyle][2];

			NGUITools.SetActive (facialHair[0].gameObject, false);
		}
		// Back hair and fringe are separate layers, so a style may lack either one. Each "null"
		// hides only its own widget.
		if (backHair == "null"){
			NGUITools.SetActive (hair[0].gameObject, false);
		} else {
			hair[0].spriteName = backHair;
			NGUITools.SetActive (hair[0].gameObject, true);
		}
		if (fringe == "null"){
			NGUITools.SetActive (hair[1].gameObject, false);
		} else {
			hair[1].spriteName = fringe;
			NGUITools.SetActive (hair[1].gameObject, true);
		}
		string[] hairLookUp;
		// Hair colour rows: 0 colour name, 1 RGB cell, 2 shade, 3 dyed text. Separate male and
		// female tables are chosen by the same genderNumber test.
		if (character.genderNumber == 0){
			hairLookUp = CharacterData.colour_hair_male[character.colour_hair][1].Split ("/"[0]);
			hairColour = CharacterData.colour_hair_male[character.colour_hair][0];
			hairShade = CharacterData.colour_hair_male[character.colour_hair][2];
			hairDied = CharacterData.colour_hair_male[character.colour_hair][3];
		} else {
			hairLookUp = CharacterData.colour_hair_female[character.colour_hair][1].Split ("/"[0]);
			hairColour = CharacterData.colour_hair_female[character.colour_hair][0];
			hairShade = CharacterData.colour_hair_female[character.colour_hair][2];
			hairDied = CharacterData.colour_hair_female[character.colour_hair][3];
		}
		float hairR = (float.Parse (hairLookUp[0])/255);
		float hairG = (float.Parse (hairLookUp[1])/255);
		float hairB = (float.Parse (hairLookUp[2])/255);
		// One hair colour tints the back hair, the fringe and the eyebrows, and the loop below
		// applies it to facial hair too. This includes widgets that were just hidden, so they
		// match if shown later.
		foreach (UISprite hairColourChange in hair){
			hairColourChange.color = new Color (hairR, hairG, hairB);
		}
		foreach (UISprite facialHairColourChange in facialHair){
			facialHairColourChange.color = new Color (hairR, hairG, hairB);
		}
	}
	
	void MakeEyes (){
		
		// The eye row's column 1 names both the eye texture and, with "_mask" appended, the pupil
		// alpha mask under Resources/eyes.
		defaultEyes = CharacterData.eyes[character.eyes][1];
		eyes[0].mainTexture = Resources.Load ("eyes/" + defaultEyes) as Texture;	
		// Each pupil gets a new Material copied from its current one and is then pointed at that
		// copy. The _AlphaTex and colour changes that follow, and those in DefaultEyes, therefore
		// work on these copies and not on the materials the widgets started with.
		pupilMaterialL = new Material (eyes[1].material);
		pupilMaterialR = new Material (eyes[2].material);
		eyes[1].material = pupilMaterialL;
		eyes[2].material = pupilMaterialR;
		eyes[1].material.SetTexture ("_AlphaTex", Resources.Load ("eyes/" + defaultEyes + "_mask") as Texture);
		eyes[2].material.SetTexture ("_AlphaTex", Resources.Load ("eyes/" + defaultEyes + "_mask") as Texture);
		
		// Eye colour rows: 0 colour name, 1 RGB cell, 2 shade. The colour is applied to the two
		// pupils only and not to eyes[0].
		string[] eyeLookUp = CharacterData.colour_eyes[character.colour_eyes][1].Split ("/"[0]);
		eyeColour = CharacterData.colour_eyes[character.colour_eyes][0];
		eyeShade = CharacterData.colour_eyes[character.colour_eyes][2];
		float eyesR = (float.Parse (eyeLookUp[0])/255);
		float eyesG = (float.Parse (eyeLookUp[1])/255);
		float eyesB = (float.Parse (eyeLookUp[2])/255);
		eyes[1].color = new Color (eyesR, eyesG, eyesB);
		eyes[2].color = new Color (eyesR, eyesG, eyesB);
	}
	
	/// <summary>
	/// Both branches follow the same steps with either the male or female atlas and tables.
	/// Clothing rows give the sprite in column 1, and inner garments give the style text in column
	/// 4. Each of the inner, outer and accessory layers has its own colour index into the clothes
	/// colour table.
	/// </summary>
	void MakeClothes (){
		
		if (character.genderNumber == 0){
			clothes[0].atlas = maleClothesAtlas;
			clothes[0].spriteName = CharacterData.clothing_inner_male[character.clothing_inner][1];
			clothesStyle = CharacterData.clothing_inner_male[character.clothing_inner][4];
			clothesStereotype = character.stereotypeText;
			string clothesLookUpString = CharacterData.colour_clothes_male[character.colour_clothes_inner][1];
			string[] colourLookUp = clothesLookUpString.Split ("/"[0]);
			float clothesR = (float.Parse (colourLookUp[0])/255);
			float clothesG = (float.Parse (colourLookUp[1])/255);
			float clothesB = (float.Parse (colourLookUp[2])/255);
			clothes[0].color = new Color (clothesR, clothesG, clothesB);
			NGUITools.SetActive (clothes[0].gameObject, true);
			
			string outerClothes = CharacterData.clothing_outer_male[character.clothing_outer][1];
			if (outerClothes == "null"){
				NGUITools.SetActive (clothes[1].gameObject, false);
			} else {
				clothes[1].atlas = maleClothesAtlas;
				clothes[1].spriteName = outerClothes;
				clothesLookUpString = CharacterData.colour_clothes_male[character.colour_clothes_outer][1];
				colourLookUp = clothesLookUpString.Split ("/"[0]);
				float clothes1R = (float.Parse (colourLookUp[0])/255);
				float clothes1G = (float.Parse (colourLookUp[1])/255);
				float clothes1B = (float.Parse (colourLookUp[2])/255);
				clothes[1].color = new Color (clothes1R, clothes1G, clothes1B);
				NGUITools.SetActive (clothes[1].gameObject, true);
			}
			
			string bodyAccessories;
			string depthPosition;
			// An accessory index of -1 means none. Mapping it to "null" sends it down the same
			// hide path as a table entry reading "null", without indexing the array.
			if (character.accessories_body == -1){
				bodyAccessories = "null";
				depthPosition = string.Empty;
			} else {
				bodyAccessories = CharacterData.accessories_body_male[character.accessories_body][1];
				depthPosition = CharacterData.accessories_body_male[character.accessories_body][2];
			}
			if (bodyAccessories == "null"){
				NGUITools.SetActive (clothes[2].gameObject, false);
			} else {
				clothes[2].atlas = maleClothesAtlas;
				clothes[2].spriteName = bodyAccessories;
				// The accessory's depth column places it relative to the body sprite. With
				// skin[0].depth = 10: "skin" gives accessory 11, inner 12, outer 13; "inner" gives
				// inner 11, accessory 12, outer 13; anything else gives inner 11, outer 12,
				// accessory 13. When there is no accessory, these depths are left as previously
				// set.
				if (depthPosition == "skin"){
					clothes[0].depth = skin[0].depth + 2;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 1;
				} else if (depthPosition == "inner"){
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 2;
				} else {
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 2;
					clothes[2].depth = skin[0].depth + 3;
				}
				clothesLookUpString = CharacterData.colour_clothes_male[character.colour_clothes_accessory][1];
				colourLookUp = clothesLookUpString.Split ("/"[0]);
				float accessoryR = (float.Parse (colourLookUp[0])/255);
				float accessoryG = (float.Parse (colourLookUp[1])/255);
				float accessoryB = (float.Parse (colourLookUp[2])/255);
				clothes[2].color = new Color (accessoryR, accessoryG, accessoryB);
				NGUITools.SetActive (clothes[2].gameObject, true);
			}
		}
		else {
			// This mirrors the male branch step for step, using femaleClothesAtlas and the female
			// clothing, colour and accessory tables. The depth layering rules are the same.
			clothes[0].atlas = femaleClothesAtlas;
			clothes[0].spriteName = CharacterData.clothing_inner_female[character.clothing_inner][1];
			clothesStyle = CharacterData.clothing_inner_female[character.clothing_inner][4];
			clothesStereotype = character.stereotypeText;
			string clothesLookUpString = CharacterData.colour_clothes_female[character.colour_clothes_inner][1];
			string[] colourLookUp = clothesLookUpString.Split ("/"[0]);
			float clothesR = (float.Parse (colourLookUp[0])/255);
			float clothesG = (float.Parse (colourLookUp[1])/255);
			float clothesB = (float.Parse (colourLookUp[2])/255);
			clothes[0].color = new Color (clothesR, clothesG, clothesB);
			NGUITools.SetActive (clothes[0].gameObject, true);
			
			string outerClothes = CharacterData.clothing_outer_female[character.clothing_outer][1];
			if (outerClothes == "null"){
				NGUITools.SetActive (clothes[1].gameObject, false);
			} else {
				clothes[1].atlas = femaleClothesAtlas;
				clothes[1].spriteName = outerClothes;
				clothesLookUpString = CharacterData.colour_clothes_female[character.colour_clothes_outer][1];
				colourLookUp = clothesLookUpString.Split ("/"[0]);
				float clothes1R = (float.Parse (colourLookUp[0])/255);
				float clothes1G = (float.Parse (colourLookUp[1])/255);
				float clothes1B = (float.Parse (colourLookUp[2])/255);
				clothes[1].color = new Color (clothes1R, clothes1G, clothes1B);
				NGUITools.SetActive (clothes[1].gameObject, true);
			}
			
			string bodyAccessories;
			string depthPosition;
			if (character.accessories_body == -1){
				bodyAccessories = "null";
				depthPosition = string.Empty;
			} else {
				bodyAccessories = CharacterData.accessories_body_female[character.accessories_body][1];
				depthPosition = CharacterData.accessories_body_female[character.accessories_body][2];
			}
			if (bodyAccessories == "null"){
				NGUITools.SetActive (clothes[2].gameObject, false);
			} else {
				clothes[2].atlas = femaleClothesAtlas;
				clothes[2].spriteName = bodyAccessories;
				// The same three layer orders as the male branch. The body accessory is placed
				// directly on the skin, between the inner and outer garments, or on top, depending
				// on its depth column.
				if (depthPosition == "skin"){
					clothes[0].depth = skin[0].depth + 2;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 1;
				} else if (depthPosition == "inner"){
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 3;
					clothes[2].depth = skin[0].depth + 2;
				} else {
					clothes[0].depth = skin[0].depth + 1;
					clothes[1].depth = skin[0].depth + 2;
					clothes[2].depth = skin[0].depth + 3;
				}
				clothesLookUpString = CharacterData.colour_clothes_female[character.colour_clothes_accessory][1];
				colourLookUp = clothesLookUpString.Split ("/"[0]);
				float accessoryR = (float.Parse (colourLookUp[0])/255);
				float accessoryG = (float.Parse (colourLookUp[1])/255);
				float accessoryB = (float.Parse (colourLookUp[2])/255);
				clothes[2].color = new Color (accessoryR, accessoryG, accessoryB);
				NGUITools.SetActive (clothes[2].gameObject, true);
			}
		}
	}
	
	/// <summary>
	/// Handles three optional head items in turn: glasses, hair accessory and earrings. Each is
	/// hidden when its sprite cell is "null". Otherwise it is named, tinted from the clothes colour
	/// table through its own colour index, and shown. Only the hair accessory also treats an index
	/// of -1 as none. Unlike the clothes, no atlas is assigned here, so the widgets keep whatever
	/// atlas they already have.
	/// </summary>
	void MakeHeadWear (){
		if (character.genderNumber == 0){
			string glasses = CharacterData.glasses_male[character.glasses][1];
			if (glasses == "null"){
				NGUITools.SetActive (headWear[0].gameObject, false);
			} else {
				headWear[0].spriteName = glasses;
				string headwearLookUp = CharacterData.colour_clothes_male[character.colour_glasses][1];
				string[] colourLookUp = headwearLookUp.Split ("/"[0]);
				float headwearR = (float.Parse (colourLookUp[0])/255);
				float headwearG = (float.Parse (colourLookUp[1])/255);
				float headwearB = (float.Parse (colourLookUp[2])/255);
				headWear[0].color = new Color (headwearR, headwearG, headwearB);
				NGUITools.SetActive (headWear[0].gameObject, true);
			}
			string hairAccessory;
			if (character.accessories_hair == -1){
				hairAccessory = "null";
			} else {
				hairAccessory = CharacterData.accessories_hair_male[character.accessories_hair][1];
			}
			if (hairAccessory == "null"){
				NGUITools.SetActive (headWear[1].gameObject, false);
			} else {
				headWear[1].spriteName = hairAccessory;
				string hairAccessoryLookUp = CharacterData.colour_clothes_male[character.colour_hair_accessory][1];
				string[] colourLookUp = hairAccessoryLookUp.Split ("/"[0]);
				float hairAccessoryR = (float.Parse (colourLookUp[0])/255);
				float hairAccessoryG = (float.Parse (colourLookUp[1])/255);
				float hairAccessoryB = (float.Parse (colourLookUp[2])/255);
				headWear[1].color = new Color (hairAccessoryR, hairAccessoryG, hairAccessoryB);
				NGUITools.SetActive (headWear[1].gameObject, true);
			}
			string earrings = CharacterData.earrings_male[character.earring][1];
			if (earrings == "null"){
				NGUITools.SetActive (headWear[2].gameObject, false);
			} else {
				headWear[2].spriteName = earrings;
				string earringLookUp = CharacterData.colour_clothes_male[character.colour_earring][1];
				string[] colourLookUp = earringLookUp.Split ("/"[0]);
				float earringR = (float.Parse (colourLookUp[0])/255);
				float earringG = (float.Parse (colourLookUp[1])/255);
				float earringB = (float.Parse (colourLookUp[2])/255);
				headWear[2].color = new Color (earringR, earringG, earringB);
				NGUITools.SetActive (headWear[2].gameObject, true);
			}
		} else {
			// The female branch repeats the male steps against the female glasses, hair accessory,
			// earring and clothes colour tables.
			string glasses = CharacterData.glasses_female[character.glasses][1];
			if (glasses == "null"){
				NGUITools.SetActive (headWear[0].gameObject, false);
			} else {
				headWear[0].spriteName = glasses;
				string headwearLookUp = CharacterData.colour_clothes_female[character.colour_glasses][1];
				string[] colourLookUp = headwearLookUp.Split ("/"[0]);
				float headwearR = (float.Parse (colourLookUp[0])/255);
				float headwearG = (float.Parse (colourLookUp[1])/255);
				float headwearB = (float.Parse (colourLookUp[2])/255);
				headWear[0].color = new Color (headwearR, headwearG, headwearB);
				NGUITools.SetActive (headWear[0].gameObject, true);
			}
			string hairAccessory;
			if (character.accessories_hair == -1){
				hairAccessory = "null";
			} else {
				hairAccessory = CharacterData.accessories_hair_female[character.accessories_hair][1];
			}
			if (hairAccessory == "null"){
				NGUITools.SetActive (headWear[1].gameObject, false);
			} else {
				headWear[1].spriteName = hairAccessory;
				string hairAccessoryLookUp = CharacterData.colour_clothes_female[character.colour_hair_accessory][1];
				string[] colourLookUp = hairAccessoryLookUp.Split ("/"[0]);
				float hairAccessoryR = (float.Parse (colourLookUp[0])/255);
				float hairAccessoryG = (float.Parse (colourLookUp[1])/255);
				float hairAccessoryB = (float.Parse (colourLookUp[2])/255);
				headWear[1].color = new Color (hairAccessoryR, hairAccessoryG, hairAccessoryB);
				NGUITools.SetActive (headWear[1].gameObject, true);
			}
			string earrings = CharacterData.earrings_female[character.earring][1];
			if (earrings == "null"){
				NGUITools.SetActive (headWear[2].gameObject, false);
			} else {
				headWear[2].spriteName = earrings;
				string earringLookUp = CharacterData.colour_clothes_female[character.colour_earring][1];
				string[] colourLookUp = earringLookUp.Split ("/"[0]);
				float earringR = (float.Parse (colourLookUp[0])/255);
				float earringG = (float.Parse (colourLookUp[1])/255);
				float earringB = (float.Parse (colourLookUp[2])/255);
				headWear[2].color = new Color (earringR, earringG, earringB);
				NGUITools.SetActive (headWear[2].gameObject, true);
			}
		}
	}
}
