/*
 * Forwards a Play call to the assigned AudioSource.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{

    public AudioSource source;

    public void Play()
    {
        source.Play();
    }
}
