/*
 * Stages a gift reveal: Populate shows the root with the box and present hidden, and BringInBox
 * animates the box in. BringInPresent bursts particles, swaps the present sprite and, after
 * staggered delays, bounces the box out before revealing the present.
 */
using System.Collections;
using UnityEngine;

public class GiftEvent : MonoBehaviour {
  public GameObject         boxParent;
  public GameObject         presentParent;
  public ParticleSystem     giftParticles;
  public UISprite           presentSprite;

  public void Populate() {
    NGUITools.SetActive(gameObject, true);
    NGUITools.SetActive(boxParent, false);
    NGUITools.SetActive(presentParent, false);
  }

  public void BringInBox() {
    NGUITools.SetActive(boxParent, true);
    boxParent.animation.Play();
  }

  public void BringInPresent(string spriteName) {
    giftParticles.Play();
    presentSprite.spriteName = spriteName;
    StartCoroutine(ShowPresent());
  }

  private IEnumerator ShowPresent() {
    yield return new WaitForSeconds(0.6f);
    boxParent.animation.Play("generalBounceOut");
    yield return new WaitForSeconds(0.2f);
    NGUITools.SetActive(presentParent, true);
    presentParent.animation.Play();
    // Resizes the sprite to fit the newly assigned sprite name.
    presentSprite.MakePixelPerfect();
  }
}
