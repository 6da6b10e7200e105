using UnityEngine;

// Token: 0x02000194 RID: 404
public class FruitMachineLever : MonoBehaviour
{
	// Token: 0x06000AC7 RID: 2759 RVA: 0x000767A8 File Offset: 0x000749A8
	public void Reset()
	{
		base.transform.localScale = Vector3.one;
		base.transform.parent.localScale = Vector3.one;
		// Always puts the lever back at the top, at x = 15, and allows control again for the next
		// pull.
		base.transform.localPosition = new Vector3(15f, this.maxPositionY, 1f);
		this.canControl = true;
	}

	// Token: 0x06000AC8 RID: 2760 RVA: 0x00076805 File Offset: 0x00074A05
	private void OnPress(bool down)
	{
		this.controllingHead = down;
		if (down)
		{
			// Press and release change the scale by the same amount, so every press needs a
			// matching release or the scale drifts.
			base.transform.localScale += this.pressedScaleChange;
		}
		else
		{
			base.transform.localScale -= this.pressedScaleChange;
		}
	}

	// Token: 0x06000AC9 RID: 2761 RVA: 0x0007683C File Offset: 0x00074A3C
	private void Update()
	{
		if (!this.controllingHead && this.headObject.transform.localPosition.y < this.maxPositionY)
		{
			// The spring-back test reads headObject's y but moves this transform. They only agree
			// when the head is this object.
			Vector3 b = new Vector3(0f, this.springBackSpeed * Time.deltaTime, 0f);
			base.transform.localPosition += b;
			// Scale grows as the lever goes down: 1 at maxPositionY up to maxScale at
			// minPositionY. At y = 110 with the defaults it is 1.125.
			float t = Mathf.InverseLerp(this.maxPositionY, this.minPositionY, base.transform.localPosition.y);
			float num2 = Mathf.Lerp(1f, this.maxScale, t);
			base.transform.localScale = new Vector3(num2, num2, 1f);
		}
		if (base.transform.localPosition.y > this.maxPositionY)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.maxPositionY, 0f);
		}
	}

	// Token: 0x06000ACA RID: 2762 RVA: 0x00076928 File Offset: 0x00074B28
	private void OnDrag()
	{
		if (!this.canControl)
		{
			return;
		}
		this.currentTouchPos = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0f);
		// Works out the world point of the touch and then clamps in local space, because the
		// limits are local y values.
		this.currentTouchPos = UICamera.current.camera.ScreenToWorldPoint(this.currentTouchPos);
		base.transform.position = this.currentTouchPos;
		float x = 15f;
		float num = base.transform.localPosition.y;
		// Pulling below the bottom spins the wheels once and locks the lever until Reset.
		if (num < this.minPositionY)
		{
			num = this.minPositionY;
			this.fruitMachine.SpinWheels();
			this.anim.Play();
			this.controllingHead = false;
			this.canControl = false;
		}
		base.transform.localPosition = new Vector3(x, num, 0f);
		float t = Mathf.InverseLerp(this.maxPositionY, this.minPositionY, base.transform.localPosition.y);
		float num2 = Mathf.Lerp(1f, this.maxScale, t);
		base.transform.localScale = new Vector3(num2, num2, 1f) + this.pressedScaleChange;
	}

	// Token: 0x04000FB0 RID: 4016
	public GameObject headObject;

	// Token: 0x04000FB1 RID: 4017
	public FruitMachine fruitMachine;

	// Token: 0x04000FB2 RID: 4018
	public Animation anim;

	// Token: 0x04000FB3 RID: 4019
	private Vector3 currentTouchPos;

	// Token: 0x04000FB4 RID: 4020
	private Vector3 lastTouchPos;

	// Token: 0x04000FB5 RID: 4021
	private bool controllingHead;

	// Token: 0x04000FB6 RID: 4022
	private Vector3 pressedScaleChange = new Vector3(0.1f, 0.1f, 0f);

	// Token: 0x04000FB7 RID: 4023
	public float maxScale = 1.25f;

	// Token: 0x04000FB8 RID: 4024
	public float minScale = 1f;

	// Token: 0x04000FB9 RID: 4025
	public float maxPositionY = 170f;

	// Token: 0x04000FBA RID: 4026
	public float minPositionY = 50f;

	// Token: 0x04000FBB RID: 4027
	public float springBackSpeed = 15f;

	// Token: 0x04000FBC RID: 4028
	private bool canControl = true;
}
