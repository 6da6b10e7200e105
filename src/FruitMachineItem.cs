using UnityEngine;

// Token: 0x0200018F RID: 399
public class FruitMachineItem : MonoBehaviour
{
	// Token: 0x06000AA7 RID: 2727 RVA: 0x00075B9E File Offset: 0x00073D9E
	private void Start()
	{
		// Needs the item to sit two levels under the reel transform, because the reel's offset is
		// added in Update.
		this.tr = base.transform;
		this.parentObject = base.transform.parent.parent;
	}

	// Token: 0x06000AA8 RID: 2728 RVA: 0x00075BC2 File Offset: 0x00073DC2
	private void OnOutside()
	{
		this.on = false;
	}

	// Token: 0x06000AA9 RID: 2729 RVA: 0x00075BCC File Offset: 0x00073DCC
	private void Update()
	{
		// Clears on when the item has scrolled below min in reel space. It is only ever set again
		// from outside this class.
		if ((this.tr.localPosition + this.parentObject.localPosition).y < this.min && this.on)
		{
			this.OnOutside();
		}
	}

	// Token: 0x06000AAA RID: 2730 RVA: 0x00075C16 File Offset: 0x00073E16
	public void ActivateButton(bool playAnimation)
	{
		// The collider is enabled only by ButtonAnimationFinished. When playAnimation is true, the
		// animation must call it through an event, or the button stays untappable.
		NGUITools.SetActive(this.background, true);
		if (playAnimation)
		{
			this.anim.Play();
		}
		else
		{
			this.ButtonAnimationFinished();
		}
	}

	// Token: 0x06000AAB RID: 2731 RVA: 0x00075C3F File Offset: 0x00073E3F
	public void ButtonAnimationFinished()
	{
		base.collider.enabled = true;
		NGUITools.SetActive(this.background, true);
		// The z scale is set to 0, which suits a flat NGUI widget.
		this.background.transform.localScale = new Vector3(1f, 1f, 0f);
	}

	// Token: 0x06000AAC RID: 2732 RVA: 0x00075C7B File Offset: 0x00073E7B
	public void DeactivateButton()
	{
		base.collider.enabled = false;
		NGUITools.SetActive(this.background, false);
	}

	// Token: 0x04000F9A RID: 3994
	private Transform tr;

	// Token: 0x04000F9B RID: 3995
	[HideInInspector]
	public bool on;

	// Token: 0x04000F9C RID: 3996
	private Transform parentObject;

	// Token: 0x04000F9D RID: 3997
	public Animation anim;

	// Token: 0x04000F9E RID: 3998
	public GameObject background;

	// Token: 0x04000F9F RID: 3999
	public UISprite sprite;

	// Token: 0x04000FA0 RID: 4000
	public UILabel label;

	// Token: 0x04000FA1 RID: 4001
	public float min = -100f;

	// Token: 0x04000FA2 RID: 4002
	public float max = 500f;

	// Token: 0x04000FA3 RID: 4003
	public string buttonTopic;

	// Token: 0x04000FA4 RID: 4004
	public int topicNumber;

	// Token: 0x04000FA5 RID: 4005
	public int buttonNumber;
}
