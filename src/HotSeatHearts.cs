/*
 * Drives a row of three heart icons and one shared Animation. ThreeStrikes turns all three icons
 * into shrunken "cancel" marks. Fill and FillBrokenHearts reset the icons to full size with a
 * heart or broken-heart sprite, play one queued clip per remaining heart, and fade the icons
 * beyond noOfHearts to 25% alpha. Every method stops heartAnim first and reads only indices 0 to
 * 2, so heartIcons needs at least three entries.
 */
using UnityEngine;

public class HotSeatHearts : MonoBehaviour {
public UISprite[] heartIcons;
/// <summary>
/// Hearts left to show. Values of 3 or more act as 3, and 0 or any negative value dims every icon.
/// </summary>
public int noOfHearts;
public Animation heartAnim;

	public void ThreeStrikes()
	{
		// Stopping first drops any clips still queued by an earlier Fill, so they cannot play over
		// the cancel marks.
		heartAnim.Stop();
		
		// The scale goes on each icon's parent, so everything under that parent shrinks to 80%
		// with the icon.
		heartIcons[0].transform.parent.localScale = new Vector3(.8f, .8f, 1);
		heartIcons[1].transform.parent.localScale = new Vector3(.8f, .8f, 1);
		heartIcons[2].transform.parent.localScale = new Vector3(.8f, .8f, 1);
		
		heartIcons[0].spriteName = "cancel";
		heartIcons[1].spriteName = "cancel";
		heartIcons[2].spriteName = "cancel";
		
		heartIcons[0].color = new Color(1,1,1,1);
		heartIcons[1].color = new Color(1,1,1,1);
		heartIcons[2].color = new Color(1,1,1,1);
		
		// Resized after the sprite swap so each icon matches the new sprite's pixel size.
		heartIcons[0].MakePixelPerfect();
		heartIcons[1].MakePixelPerfect();
		heartIcons[2].MakePixelPerfect();
	}

	public void Fill()
	{
		heartAnim.Stop();

		heartIcons[0].transform.parent.localScale = new Vector3(1, 1, 1);
		heartIcons[1].transform.parent.localScale = new Vector3(1, 1, 1);
		heartIcons[2].transform.parent.localScale = new Vector3(1, 1, 1);

		heartIcons[0].spriteName = "heart";
		heartIcons[1].spriteName = "heart";
		heartIcons[2].spriteName = "heart";

		heartIcons[0].MakePixelPerfect();
		heartIcons[1].MakePixelPerfect();
		heartIcons[2].MakePixelPerfect();



		// Example: with noOfHearts = 2 this branch is skipped. The next branch plays clip "1" then
		// queued "2", and leaves icons 0 and 1 opaque with icon 2 at 25% alpha.
		if(noOfHearts >= 3)
		{
			heartAnim.Play("1");
			heartAnim.PlayQueued("2");
			heartAnim.PlayQueued("3");

			heartIcons[0].color = new Color(1,1,1,1);
			heartIcons[1].color = new Color(1,1,1,1);
			heartIcons[2].color = new Color(1,1,1,1);
		}
		else if(noOfHearts >= 2)
		{
			heartAnim.Play("1");
			heartAnim.PlayQueued("2");

			heartIcons[0].color = new Color(1,1,1,1);
			heartIcons[1].color = new Color(1,1,1,1);
			heartIcons[2].color = new Color(1,1,1,.25f);

		}
		else if(noOfHearts >= 1)
		{
			heartAnim.Play("1");

			heartIcons[0].color = new Color(1,1,1,1);
			heartIcons[1].color = new Color(1,1,1,.25f);
			heartIcons[2].color = new Color(1,1,1,.25f);
		}
		else
		{
			heartIcons[0].color = new Color(1,1,1,.25f);
			heartIcons[1].color = new Color(1,1,1,.25f);
			heartIcons[2].color = new Color(1,1,1,.25f);
		}

	}

	public void FillBrokenHearts()
	{
		heartAnim.Stop();

		heartIcons[0].transform.parent.localScale = new Vector3(1,1,1);
		heartIcons[1].transform.parent.localScale = new Vector3(1,1,1);
		heartIcons[2].transform.parent.localScale = new Vector3(1,1,1);

		// Same layout and count logic as Fill; only the sprite name differs.
		heartIcons[0].spriteName = "heart_broken";
		heartIcons[1].spriteName = "heart_broken";
		heartIcons[2].spriteName = "heart_broken";

		heartIcons[0].MakePixelPerfect();
		heartIcons[1].MakePixelPerfect();
		heartIcons[2].MakePixelPerfect();

		if(noOfHearts >= 3)
		{
			heartAnim.Play("1");
			heartAnim.PlayQueued("2");
			heartAnim.PlayQueued("3");

			heartIcons[0].color = new Color(1,1,1,1);
			heartIcons[1].color = new Color(1,1,1,1);
			heartIcons[2].color = new Color(1,1,1,1);
		}
		else if(noOfHearts >= 2)
		{
			heartAnim.Play("1");
			heartAnim.PlayQueued("2");
			
			heartIcons[0].color = new Color(1,1,1,1);
			heartIcons[1].color = new Color(1,1,1,1);
			heartIcons[2].color = new Color(1,1,1,.25f);
			
		}
		else if(noOfHearts >= 1)
		{
			heartAnim.Play("1");
			
			heartIcons[0].color = new Color(1,1,1,1);
			heartIcons[1].color = new Color(1,1,1,.25f);
			heartIcons[2].color = new Color(1,1,1,.25f);
		}
		else
		{
			heartIcons[0].color = new Color(1,1,1,.25f);
			heartIcons[1].color = new Color(1,1,1,.25f);
			heartIcons[2].color = new Color(1,1,1,.25f);
		}
	}
}
