/*
 * Animates one raindrop falling across the screen.
 */
using UnityEngine;

public class RainDrop : MonoBehaviour
{

    public TweenPosition positionTween;

    private void Start()
    {
        MoveRainDrop();
    }

    public void MoveRainDrop()
    {
        // Disabled before reconfiguring so the tween does not run with half-updated values.
        positionTween.enabled = false;

        float posX = Random.Range(-600f, 600f);
        positionTween.from = new Vector3(posX, 550f, 0f);
        // Each fall drops from y 550 to -550 and drifts 150 units to the right from a random x.
        positionTween.to = new Vector3(posX+150f, -550f, 0f);
        positionTween.delay = Random.Range(0, 2f);
        positionTween.duration = Random.Range(0.2f, 0.5f);

        // Rewinds to the new from value before playing, so the drop restarts from the top.
        positionTween.ResetToBeginning();
        positionTween.PlayForward();
    }
}
