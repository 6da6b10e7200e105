/*
 * Every 5 to 15 seconds, chosen at random, shows the car and plays its animation facing a random
 * direction. The car is hidden again once the clip's length has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GermanBackgroundAnimation : MonoBehaviour
{
    public Animation carAnimation;
    public GameObject carParentObject;

    void Start()
    {
        NGUITools.SetActive(carParentObject, false);
        StartCoroutine(CarAnimation());
    }

    IEnumerator CarAnimation()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 15f));

            // Integer Range excludes 2, so 0 and 1 are equally likely, and a -1 x scale mirrors
            // the car.
            int random = UnityEngine.Random.Range(0, 2);

            if (random == 0)
            {
                carParentObject.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                carParentObject.transform.localScale = new Vector3(-1f, 1f, 1f);
            }

            NGUITools.SetActive(carParentObject, true);
            carAnimation.Play();             
            // Waiting the clip's length keeps the car visible for exactly one play.
            yield return new WaitForSeconds(carAnimation.clip.length);
            NGUITools.SetActive(carParentObject, false);
        }
    }
}
