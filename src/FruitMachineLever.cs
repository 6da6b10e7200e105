/*
 * The pull lever of the fruit machine. Dragging moves it along a fixed x of 15 and grows it as it
 * is pulled down, and releasing lets it spring back up. Pulling past minPositionY spins the wheels
 * once and locks the lever until Reset.
 */
using UnityEngine;

public class FruitMachineLever : MonoBehaviour
{
	public void Reset()
	{
		base.transform.localScale = Vector3.one;
		base.transform.parent.localScale = Vector3.one;
		base.transform.localPosition = new Vector3(15f, this.maxPositionY, 1f);
		this.canControl = true;
	}

	private void OnPress(bool down)
	{
		this.controllingHead = down;
		if (down)
		{
			// The same amount is removed on release, so the press scale change does not build up.
			base.transform.localScale += this.pressedScaleChange;
		}
		else
		{
			base.transform.localScale -= this.pressedScaleChange;
		}
	}

	private void Update()
	{
		if (!this.controllingHead && this.headObject.transform.localPosition.y < this.maxPositionY)
		{
			Vector3 b = new Vector3(0f, this.springBackSpeed * Time.deltaTime, 0f);
			base.transform.localPosition += b;
			// Scale follows position: with the defaults, y 170 gives 1, y 50 gives 1.25, and y 110
			// gives t 0.5 and scale 1.125.
			float t = Mathf.InverseLerp(this.maxPositionY, this.minPositionY, base.transform.localPosition.y);
			float scale = Mathf.Lerp(1f, this.maxScale, t);
			base.transform.localScale = new Vector3(scale, scale, 1f);
		}
		if (base.transform.localPosition.y > this.maxPositionY)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.maxPositionY, 0f);
		}
	}

	private void OnDrag()
	{
		if (!this.canControl)
		{
			return;
		}
		this.currentTouchPos = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0f);
		this.currentTouchPos = UICamera.current.camera.ScreenToWorldPoint(this.currentTouchPos);
		base.transform.position = this.currentTouchPos;
		float x = 15f;
		float y = base.transform.localPosition.y;
		// Crossing the bottom clamps the lever there, spins the wheels and clears canControl, so
		// further drags are ignored until Reset.
		if (y < this.minPositionY)
		{
			y = this.minPositionY;
			this.fruitMachine.SpinWheels();
			this.anim.Play();
			this.controllingHead = false;
			this.canControl = false;
		}
		base.transform.localPosition = new Vector3(x, y, 0f);
		float t = Mathf.InverseLerp(this.maxPositionY, this.minPositionY, base.transform.localPosition.y);
		float scale = Mathf.Lerp(1f, this.maxScale, t);
		base.transform.localScale = new Vector3(scale, scale, 1f) + this.pressedScaleChange;
	}

	public GameObject headObject;

	public FruitMachine fruitMachine;

	public Animation anim;

	private Vector3 currentTouchPos;

	private Vector3 lastTouchPos;

	private bool controllingHead;

	private Vector3 pressedScaleChange = new Vector3(0.1f, 0.1f, 0f);

	public float maxScale = 1.25f;

	public float minScale = 1f;

	public float maxPositionY = 170f;

	public float minPositionY = 50f;

	public float springBackSpeed = 15f;

	private bool canControl = true;
}
