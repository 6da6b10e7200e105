/*
 * Blinks a row of podium lights in alternating pairs. Swap flips the on flag and lights the
 * even-indexed lamps when it is set, otherwise the odd-indexed ones. Update calls Swap each time
 * the timer passes timeToChange.
 */
using UnityEngine;

public class PodiumLamp : MonoBehaviour
{

    public UISprite[] lamp;
    private float changeTimer;
    public float timeToChange = 0.3f;
    public bool on;

    private void Start()
    {
        // Flips the serialized starting value at once, so a lamp set with on = false begins with
        // its even lamps lit.
        Swap();
    }

    private void Swap()
    {
        changeTimer = 0;
        on = !on;

        if (on) {
            for (int i=0; i<lamp.Length; i++) {
                // With four lamps and on set, lamps 0 and 2 are lit and 1 and 3 are dark; the next
                // swap inverts this.
                if (i%2 == 0)
                    lamp[i].spriteName = "podium_light_on";
                else
                    lamp[i].spriteName = "podium_light_off";
                lamp[i].MakePixelPerfect();
            }
        } else {
            for (int i=0; i<lamp.Length; i++) {
                if (i%2 == 0)
                    lamp[i].spriteName = "podium_light_off";
                else
                    lamp[i].spriteName = "podium_light_on";
                lamp[i].MakePixelPerfect();
            }
        }
    }

    private void Update()
    {
        // smoothDeltaTime evens out frame spikes, so the 0.3 second interval stays roughly steady.
        changeTimer += Time.smoothDeltaTime;

        if (changeTimer > timeToChange)
            Swap();
    }
}
