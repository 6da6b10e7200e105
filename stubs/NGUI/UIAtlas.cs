// Stand-in for NGUI 3's UIAtlas and UISpriteData: an atlas holds sprite records; any name it doesn't hold answers with a blank one.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
	public int paddingLeft = 0;
	public int paddingRight = 0;
	public int paddingTop = 0;
	public int paddingBottom = 0;

	public void SetRect(int x, int y, int width, int height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	// Blank records handed out for names the atlas doesn't hold (missing art), one per name.
	Dictionary<string, UISpriteData> mBlank;

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < spriteList.Count; ++i)
			if (spriteList[i] != null && spriteList[i].name == name) return spriteList[i];
		if (mBlank == null) mBlank = new Dictionary<string, UISpriteData>();
		UISpriteData sd;
		if (!mBlank.TryGetValue(name, out sd))
		{
			sd = new UISpriteData();
			sd.name = name;
			mBlank[name] = sd;
		}
		return sd;
	}
}
