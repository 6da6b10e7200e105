using UnityEngine;

/// <summary>
/// One segment of a character creation progress bar. The active segment pulses: TweenFactor runs
/// 0 to 1 and back, scaling the icon holder between startScale and endScale, and the bars pulse
/// their title label with it. Complete and incomplete segments rest at startScale.
/// </summary>
public class CreateCharacterProgressBarSegment : MonoBehaviour
{
	public UISprite backgroundSprite;
	public UISprite iconSprite;
	/// <summary>
	/// Parent of the icon. The scale goes here because MakePixelPerfect resets the icon's own scale.
	/// </summary>
	public Transform iconHolder;
	public UISprite[] lights;

	public Color activeColour = Color.white;
	public Color completeColour = Color.green;
	public Color incompleteColour = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color lightOnColour = Color.yellow;
	public Color lightOffColour = new Color(0.3f, 0.3f, 0.3f, 1f);

	public float startScale = 1f;
	public float endScale = 1.1f;
	/// <summary>
	/// Seconds for the pulse to grow from startScale to endScale; shrinking back takes as long.
	/// </summary>
	public float pulseTime = 0.5f;

	private bool pulsing;
	private float pulseTimer;
	private float tweenFactor;

	public float TweenFactor
	{
		get { return tweenFactor; }
	}

	public void SetActive()
	{
		pulsing = true;
		pulseTimer = 0f;
		tweenFactor = 0f;
		backgroundSprite.color = activeColour;
		CommitScaleChanges();
	}

	public void SetComplete()
	{
		pulsing = false;
		tweenFactor = 0f;
		backgroundSprite.color = completeColour;
		CommitScaleChanges();
	}

	public void SetIncomplete()
	{
		pulsing = false;
		tweenFactor = 0f;
		backgroundSprite.color = incompleteColour;
		CommitScaleChanges();
	}

	/// <summary>
	/// Applies new startScale and endScale values at the current point of the pulse.
	/// </summary>
	public void CommitScaleChanges()
	{
		if (iconHolder != null)
		{
			float scale = Mathf.Lerp(startScale, endScale, tweenFactor);
			iconHolder.localScale = new Vector3(scale, scale, 1f);
		}
	}

	/// <summary>
	/// Lights the first count lights (one per answered question) and dims the rest.
	/// </summary>
	public void TurnOnLights(int count)
	{
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].color = (i < count) ? lightOnColour : lightOffColour;
		}
	}

	void Update()
	{
		if (pulsing)
		{
			pulseTimer += Time.deltaTime;
			// 0..2 over one grow and shrink, folded into 0..1..0.
			float t = (pulseTimer / pulseTime) % 2f;
			tweenFactor = (t <= 1f) ? t : 2f - t;
			CommitScaleChanges();
		}
	}
}
