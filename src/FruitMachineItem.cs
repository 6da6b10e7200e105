/*
 * A selectable reel item. It carries its topic and numbers, and clears its on flag once its
 * position plus its grandparent's drops below min. The fruit machine turns it on or off through
 * its collider and background.
 */
using UnityEngine;

public class FruitMachineItem : MonoBehaviour
{
	private void Start()
	{
		this.tr = base.transform;
		this.parentObject = base.transform.parent.parent;
	}

	private void OnOutside()
	{
		this.on = false;
	}

	private void Update()
	{
		if ((this.tr.localPosition + this.parentObject.localPosition).y < this.min && this.on)
		{
			this.OnOutside();
		}
	}

	public void ActivateButton(bool playAnimation)
	{
		NGUITools.SetActive(this.background, true);
		if (playAnimation)
		{
			this.anim.Play();
		}
		else
		{
			// Without animation the button is made clickable at once, with its background at full
			// scale.
			this.ButtonAnimationFinished();
		}
	}

	public void ButtonAnimationFinished()
	{
		base.collider.enabled = true;
		NGUITools.SetActive(this.background, true);
		this.background.transform.localScale = new Vector3(1f, 1f, 0f);
	}

	public void DeactivateButton()
	{
		base.collider.enabled = false;
		NGUITools.SetActive(this.background, false);
	}

	private Transform tr;

	[HideInInspector]
	public bool on;

	private Transform parentObject;

	public Animation anim;

	public GameObject background;

	public UISprite sprite;

	public UILabel label;

	public float min = -100f;

	public float max = 500f;

	public string buttonTopic;

	public int topicNumber;

	public int buttonNumber;
}
