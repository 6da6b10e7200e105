/*
 * Fits an atlas sprite inside a maxWidth by maxHeight box, in the editor and at runtime, by
 * scaling it uniformly and shifting it to balance uneven padding. Update recomputes only when the
 * limits change, so ForceUpdate is needed after swapping the sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIGiftImageController : MonoBehaviour {

	public UISprite giftSprite;
	private UISpriteData spriteData;
	public int maxWidth = 100;
	public int maxHeight = 100;
	private int width = -1;
	private int height = -1;
	
	// Update is called once per frame
	void Update () {
		if(giftSprite != null)
		{
			if(maxWidth != width || maxHeight != height)
			{
				ForceUpdate();
			}
		}
	}
	
	public void ForceUpdate()
	{
		width = maxWidth;
		height = maxHeight;
		UpdateSprite();
	}
	
	private void UpdateSprite()
	{
		spriteData = giftSprite.GetAtlasSprite();
		
		if(spriteData != null)
		{
			int rx = spriteData.width + spriteData.paddingLeft + spriteData.paddingRight;
			int ry = spriteData.height + spriteData.paddingTop + spriteData.paddingBottom;
			
			float offsetX = rx / 2.0f;
			float offsetY = ry / 2.0f;
					
			// This reduces to (paddingRight - paddingLeft) / 2, and vertically (paddingTop -
			// paddingBottom) / 2; padding 4 left and 10 right gives 3.
			float realoffsetX = offsetX - (spriteData.paddingLeft + (spriteData.width/2.0f));
			float realoffsetY = offsetY - (spriteData.paddingBottom + (spriteData.height/2.0f));

			float scaleX = 1.0f;
			float scaleY = 1.0f;
			
			// Width is fitted first, then height if still too tall: a 200x100 sprite in a 100x50
			// box gets 0.5, and its height of 50 then fits.
			if(spriteData.width > width)
			{
				float scale = (float)width / (float)spriteData.width;
				scaleX = scale;
				scaleY = scale;
			}
			
			if(spriteData.height*scaleY > height)
			{
				float scale = (float)height / (float)spriteData.height;
				scaleX = scale;
				scaleY = scale;
			}

			realoffsetX = realoffsetX * scaleX;
			realoffsetY = realoffsetY * scaleY;
		
			giftSprite.transform.localPosition = new Vector3(realoffsetX, realoffsetY, giftSprite.transform.localPosition.z);
			giftSprite.transform.localScale = new Vector3(scaleX, scaleY, giftSprite.transform.localScale.z);
		}
	}
}
