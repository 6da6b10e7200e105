using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates an atlas of character portrait images on-the-fly. Use Reset(), then
/// AddCharactersToAtlas().
/// </summary>
public class CharacterPortraitMaker : MonoBehaviour
{
	public delegate void EventHandler();
	public delegate void CharacterHandler(CharacterBody charBody);

	/// <summary>
	/// The render camera is expected to cull to this layer, so only the hidden portrait objects
	/// reach currentRTex.
	/// </summary>
	const int portraitLayer = 10; // Note this is the layer to narrow down camera visibility
	const int textureSize = 2048;

	/// <summary>
	/// This is the CharacterBody we will use to create atlas sprites. There should be only
	/// one instance of this, which is a child of this object.
	/// </summary>
	public CharacterBody bigCharacter;

	/// <summary>
	/// Group all game objects that are used to draw atlas images
	/// </summary>
	public GameObject objectParent;

	/// <summary>
	/// If set to 1, produced images will match the size of the rendered images.
	/// If set to values greater than 1, images will be saved at greater resolution.
	/// If set to values between 0-1, images will be saved lower resolution.
	/// </summary>
	public float characterScale = 1;

	/// <summary>
	/// Called when updated sprites are available in the atlas
	/// </summary>
	public EventHandler SpritesAdded;

	/// <summary>
	/// The current atlas
	/// </summary>
	public UIAtlas atlas;

	/// <summary>
	/// Current atlas texture. This grows as more items are added
	/// </summary>
	Texture2D atlasTexture;

	/// <summary>
	/// Stores current sprite location on texture
	/// </summary>
	int nextPositionX = 1;
	/// <summary>
	/// Reset sets both positions to the padding, so the first sprite starts at (5, 5).
	/// </summary>
	int nextPositionY;

	/// <summary>
	/// Images are laid out in rows
	/// </summary>
	int currentRowHeight = 0;

    /// <summary>
    /// Enables adding characters separate to objects
    /// </summary>
    bool inCharacterMode = true;

	/// <summary>
	/// Camera that renders the hidden character(s) that are translated into images
	/// </summary>
	public Camera renderCamera;

	/// <summary>
	/// Render texture created when character is rendered
	/// </summary>
	public RenderTexture currentRTex;
	Texture2D currentRTexAsTex2D;
	
	/// <summary>
	/// Padding is used to prevent bleeding of one sprite into another
	/// </summary>
	int padding = 5; 

	UIPanel panel;

	/// <summary>
	/// For clipped panels: bottom left
	/// </summary>
	Vector3 clippingBottomLeftWorld;

	/// <summary>
	/// For clipped panels: top right
	/// </summary>
	Vector3 clippingTopRightWorld;

	/// <summary>
	/// Must be called before AddCharactersToAtlas
	/// </summary>
	public void Reset()
	{
		// Remove stored sprites, images, and camera texture
		atlas.spriteList.Clear();
		RemoveAtlasTexture();
		// A fixed 2048 square. Sprites that do not fit after a row wrap are dropped and an error
		// is logged; the texture never grows.
		atlasTexture = new Texture2D(textureSize, textureSize);
		atlasTexture.name = "Portrait Atlas";
		atlas.spriteMaterial.mainTexture = atlasTexture;
		RemoveRenderTexture();
		// RemoveRenderTexture has just destroyed and nulled this, so the readback texture is
		// always rebuilt here at the current size of currentRTex.
		if (currentRTexAsTex2D == null)
		{
            currentRTexAsTex2D = new Texture2D(currentRTex.width, currentRTex.height, TextureFormat.ARGB32, false);
			currentRTexAsTex2D.name = "PortraitRenderTex";
		}
		
		// Used when not yet instantiated. During the first call this ensures that sprites are
		// sorted correctly
		bigCharacter.character = ScriptableObject.CreateInstance<Character>();
		bigCharacter.character.NewRandomCharacter();
		bigCharacter.GenerateCharacter();
		bigCharacter.charAnim.idleAnimate = false;
		
		panel = GetComponent<UIPanel>();
		
		nextPositionX = padding;
		nextPositionY = padding;
		currentRowHeight = 0;
	}
	
	/// <summary>
	/// Turn the sprites on
	/// </summary>
	public void AddCharactersToAtlas(Character[] characterArray, bool autoUpdateTexture)
	{
		NGUITools.SetActive(gameObject, true);	
        StartCoroutine(RunLoop(characterArray, autoUpdateTexture, null));
    }

    public void AddCharactersToAtlas(Character[] characterArray, bool autoUpdateTexture, CharacterHandler handler)
    {
        NGUITools.SetActive(gameObject, true);
        StartCoroutine(RunLoop(characterArray, autoUpdateTexture, handler));
    }

    public void AddObjectToAtlas(GameObject go, string name, float scale)
	{
		StartCoroutine(RunSingleObject(go, name, scale));
	}

	/// <summary>
	/// Turn the sprites off
	/// </summary>
	public void TurnOff()
	{
		NGUITools.SetActive(gameObject, false);	
	}

	/// <summary>
	/// Called automatically if parameter is true in the RunLoop method. Otherwise, must be 
	/// called for new images to be added into the atlas.
	/// </summary>
	public void UpdateAtlasTexture()
	{
		// Update atlas texture
		atlasTexture.Apply();
	}

	/// <summary>
	/// Ensures the panel clipping is off
	/// </summary>
	public void ResetPanelClip()
	{
		panel.clipping = UIDrawCall.Clipping.None;
	}

	public void SetPanelClip(Vector2 center, Vector2 size)
	{
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.baseClipRegion = new Vector4(center.x, center.y, size.x, size.y);
		panel.clipSoftness = Vector2.one;

		// finalClipRegion is centre plus size, so half the size on each side gives the corners.
		// They are turned into world space because GetCropRect compares them with world-space
		// widget bounds.
		Vector3 bottomLeft = new Vector3(panel.finalClipRegion.x - panel.finalClipRegion.z / 2, panel.finalClipRegion.y - panel.finalClipRegion.w / 2, 0);
		Vector3 topRight = new Vector3(panel.finalClipRegion.x + panel.finalClipRegion.z / 2, panel.finalClipRegion.y + panel.finalClipRegion.w / 2, 0);
	
		clippingBottomLeftWorld = panel.transform.localToWorldMatrix.MultiplyPoint3x4(bottomLeft);
		clippingTopRightWorld = panel.transform.localToWorldMatrix.MultiplyPoint3x4(topRight);
	}

	public void RemoveRenderTexture()
	{
		if (currentRTexAsTex2D != null)
		{
			Destroy(currentRTexAsTex2D);
			currentRTexAsTex2D = null;
		}
	}

	public void RemoveAtlasTexture()
	{
		if (atlasTexture != null)
		{
			Destroy(atlasTexture);
			atlasTexture = null;
		}
	}

	/// <summary>
	/// Characters are drawn one at a time, since they all share bigCharacter. Each render must
	/// finish before the next character replaces it.
	/// </summary>
	IEnumerator RunLoop(Character[] characterArray, bool autoUpdateTexture, CharacterHandler handler)
    {
        inCharacterMode = true;
		for(int i = 0; i < characterArray.Length; i++)
		{
			string characterName = string.Format("{0}_{1}", characterArray[i].firstName, characterArray[i].lastName);
			yield return StartCoroutine(AddCharacterToAtlas(characterName, characterScale, characterArray[i], handler));
		}
        // The atlas texture is applied and listeners are told only after the last capture has
        // finished.
        yield return new WaitForEndOfFrame();

        if (autoUpdateTexture)
        {
            // Update atlas texture
            UpdateAtlasTexture();
        }

        if (SpritesAdded != null)
        {
            SpritesAdded();
        }
    }
	
	IEnumerator RunSingleObject(GameObject go, string name, float scale)
	{
		inCharacterMode = false;
		// Hides the character so only the added object shows in the capture. The object is
		// destroyed afterwards and the character shown again.
		NGUITools.SetActive(bigCharacter.gameObject, false);
        GameObject newObj = NGUITools.AddChild(objectParent, go);
		newObj.transform.localScale = new Vector3(scale, scale, 1);
		// Sets the layer on the copy and its children, so only the culling camera draws it.
		SetLayerRecursively(newObj, portraitLayer);
		NGUITools.SetActive(newObj, true);
		yield return StartCoroutine(AddToAtlas(name));
		Destroy(newObj);
		NGUITools.SetActive(bigCharacter.gameObject, true);
		if (SpritesAdded != null)
		{
			SpritesAdded();
		}
	}
	
	IEnumerator AddCharacterToAtlas(string characterName, float characterScale, Character newCharacter, CharacterHandler handler)
	{
		bigCharacter.character = newCharacter;
		bigCharacter.GenerateCharacter();
		
		bigCharacter.transform.localScale = new Vector3(characterScale, characterScale, 1);

        if (handler != null)
        {
            handler(bigCharacter);
        }
       
        // Waits a frame so the regenerated character and any changes from the handler are drawn
        // before the capture.
        yield return new WaitForEndOfFrame();

        yield return StartCoroutine(AddToAtlas(characterName));
    }
    
    IEnumerator AddToAtlas(string name)
	{
		// ReadPixels must run after rendering has finished for this frame, or it would read a
		// partly drawn image.
		yield return new WaitForEndOfFrame();

		RenderTexture.active = currentRTex;
        
        currentRTexAsTex2D.ReadPixels(new Rect(0, 0, currentRTex.width, currentRTex.height), 0, 0);
        currentRTexAsTex2D.Apply();

		yield return new WaitForEndOfFrame();

		// The crop rectangle comes from the object's current bounds, so it must be computed while
		// the same object is still shown.
		Rect cropRect = GetCropRect();
		
		int width = (int)cropRect.width;
		int height = (int)cropRect.height;
		
		// Where current render character will be placed on atlas image
		if (UpdateStartPositionForImage(width, height))
		{
			int pixelX = nextPositionX;

			//flip the location of the crop region to be from the bottom instead of the top.
			int pixelY = textureSize - height - nextPositionY;

			Color[] pixels;	

			pixels = currentRTexAsTex2D.GetPixels((int)cropRect.xMin, (int)cropRect.yMin, width, height);	
						
			atlasTexture.SetPixels(pixelX, pixelY, width, height, pixels);
			
			if (height > currentRowHeight)
			{
				currentRowHeight = height;	
			}
			
			// Add new item to the atlas specifying its location
			AddImageDataToAtlas(name, width, height);
			
			// Position in atlas for next sprite
			nextPositionX += width + padding;
		}
		else
		{
			Debug.LogError("The portrait atlas is full");
		}
    }
    
    Rect GetCropRect()
    {
		Transform t = null;

		if (inCharacterMode)
		{
			t = bigCharacter.transform;
		}
		else
		{
			t = objectParent.transform;
		}

		// Calculate total bounds of the character
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(t);
		Vector3 bottomLeft = bounds.min;
		bottomLeft.z = 0;
		Vector3 topRight = bounds.max;
		topRight.z = 0;

		// If panel clipping is on, then this crops the portrait even further
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			if (clippingBottomLeftWorld.x > bottomLeft.x)
			{
				bottomLeft.x = clippingBottomLeftWorld.x;
			}
			if (clippingBottomLeftWorld.y > bottomLeft.y)
			{
				bottomLeft.y = clippingBottomLeftWorld.y;
			}
			if (clippingTopRightWorld.x < topRight.x)
			{
				topRight.x = clippingTopRightWorld.x;
			}
			if (clippingTopRightWorld.y < topRight.y)
			{
				topRight.y = clippingTopRightWorld.y;
			}
		}
		
		// Convert to screenspace
		Vector3 bottomLeftPx = renderCamera.WorldToScreenPoint(bottomLeft);
		Vector3 topRightPx = renderCamera.WorldToScreenPoint(topRight);
		
		// Create pixel Rect
		Rect r = new Rect(bottomLeftPx.x, bottomLeftPx.y, topRightPx.x - bottomLeftPx.x, topRightPx.y - bottomLeftPx.y);
		// Drops the part below the bottom of the screen so GetPixels does not read a negative row.
		// Overflow on the other sides is not trimmed here.
		if (r.y < 0) 
		{ 
			int adjust = (int)Mathf.Abs(r.y);
			r.y = 0;
			r.height -= adjust;
		}
		return r;
    }

	/// <summary>
	/// Updates next starting position for the current image. If that image cannot fit
	/// in the current row, moves the image to the next available row.
	/// </summary>
	/// <returns><c>true</c> if there is space in the texture for the image. <c>false</c> otherwise.</returns>
	bool UpdateStartPositionForImage(int width, int height)
	{
		// Make sure image fits in the remainder of the row
		if (nextPositionX + width < textureSize && nextPositionY + height < textureSize)
		{
			return true;
		}

		// Move to the next row
		else
		{
			// A wrapped row starts at x 0, not at the padding, so only the first row has a left
			// margin.
			nextPositionX = 0;
			nextPositionY += currentRowHeight + padding;
			currentRowHeight = 0;

			// Make sure image fits in the next row
			if (nextPositionX + width < textureSize && nextPositionY + height < textureSize)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Create a UISpriteData object for the new image and adds it to the atlas.
	/// </summary>
	/// <param name="characterName">Sprite name.</param>
	/// <param name="imageWidth">Image width.</param>
	/// <param name="imageHeight">Image height.</param>
	void AddImageDataToAtlas(string characterName, int imageWidth, int imageHeight)
	{
		// Ensure name does not already exist
		List<UISpriteData> spriteList = atlas.spriteList;
		string newName = characterName;
		bool foundUniqueName = false;
		int i = 1;
		
		do
		{
			bool isDuplicate = false;
			
			for (int j = 0; j < spriteList.Count; j++ )
			{
				if (spriteList[j].name == newName)
				{
					// Tries suffixes -01, -02 and so on, and rescans the whole list after each
					// rename until the name is unused.
					newName = string.Format("{0}-{1:00}", characterName, i);
					i++;
					isDuplicate = true;
					break;
				}
			}
			
			if (isDuplicate == false)
			{
				foundUniqueName = true;
			}
		}
		while (foundUniqueName == false);
		
		// Create and assign sprite data
		UISpriteData o = new UISpriteData();
		// Trims one pixel on each side, so edge pixels that could bleed from the neighbouring
		// render are not sampled.
		o.SetRect(nextPositionX + 1, nextPositionY + 1, imageWidth - 2, imageHeight - 2);
		o.name = newName;
		spriteList.Add(o);
	}
	
	void SetLayerRecursively(GameObject go, int layer) 
	{
		go.layer = layer;
		for (int i = 0; i < go.transform.childCount; i++) 
		{
			SetLayerRecursively(go.transform.GetChild(i).gameObject, layer);
		}	
	}
}
