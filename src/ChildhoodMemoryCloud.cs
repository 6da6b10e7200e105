/*
 * One tile of the memory grid: a click shows its icon and then passes the cloud to
 * ChildhoodMemories.CloudPressed, which compares topic values between picks. SetTopic chooses the
 * icon sprite for a topic, and HideIcon, SetAlpha and Reset cover the icon again or dim and
 * restore the tile.
 */
using UnityEngine;

public class ChildhoodMemoryCloud : MonoBehaviour
{
	public ChildhoodMemories memories;

	public UISprite cloudSprite;

	public UISprite iconSprite;

	public ChildhoodMemoriesTopic topic;

	private void OnClick()
	{
		this.SelectCloud();
	}

	public void Reset()
	{
		this.HideIcon();
		this.SetAlpha(1f);
	}

	public void SetTopic(ChildhoodMemoriesTopic memoryTopic)
	{
		this.topic = memoryTopic;
		// A topic without a case keeps whatever sprite name is already set.
		switch (memoryTopic)
		{
		case ChildhoodMemoriesTopic.Pets:
			this.iconSprite.spriteName = "memory_pets";
			break;
		case ChildhoodMemoriesTopic.Vehicles:
			this.iconSprite.spriteName = "memory_vehicle";
			break;
		case ChildhoodMemoriesTopic.Talent:
			this.iconSprite.spriteName = "memory_talent";
			break;
		case ChildhoodMemoriesTopic.Nature:
			this.iconSprite.spriteName = "memory_nature";
			break;
		case ChildhoodMemoriesTopic.Music:
			this.iconSprite.spriteName = "memory_music";
			break;
		case ChildhoodMemoriesTopic.Adventures:
			this.iconSprite.spriteName = "memory_adventure";
			break;
		case ChildhoodMemoriesTopic.School:
			this.iconSprite.spriteName = "memory_school";
			break;
		case ChildhoodMemoriesTopic.Sport:
			this.iconSprite.spriteName = "memory_sports";
			break;
		case ChildhoodMemoriesTopic.Spooky:
			this.iconSprite.spriteName = "memory_spooky";
			break;
		case ChildhoodMemoriesTopic.Holiday:
			this.iconSprite.spriteName = "memory_holidays";
			break;
		}
	}

	public void HideIcon()
	{
		NGUITools.SetActive(this.iconSprite.gameObject, false);
	}

	public void ShowIcon()
	{
		NGUITools.SetActive(this.iconSprite.gameObject, true);
	}

	public void SetAlpha(float alpha)
	{
		this.iconSprite.alpha = alpha;
		this.cloudSprite.alpha = alpha;
	}

	public void UpdateDepth(int depthChange)
	{
		// Adds to the current depths rather than setting them, so a fresh prefab instance ends at
		// its prefab depth plus depthChange.
		this.cloudSprite.depth += depthChange;
		this.iconSprite.depth += depthChange;
	}

	private void SelectCloud()
	{
		this.ShowIcon();
		this.memories.CloudPressed(this);
	}
}
