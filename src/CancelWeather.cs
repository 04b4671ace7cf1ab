/*
 * Closes the weather popup when its button is released or, on Android and the macOS editor, when
 * Escape is seen by a check that repeats every 0.02 seconds. The button sound plays only on
 * release. The close disables every collider under the popup, fades and shrinks it, waits 0.3
 * seconds and then branches on changeClimate. If the flag is set, it clears the flag, sets
 * activateBanner and calls ChangeComponents on the climate logic. Otherwise it reactivates the
 * parent's second and ninth children and re-enables the main menu's colliders. In both cases the
 * grandparent is deactivated afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelWeather : MonoBehaviour
{
    private Vector3 originalSize;

    public bool changeClimate;

    public GameObject mainMenu;
    public SpriteRenderer plusStore;

    public ClimateLogic climateLogic;
    public Animator fadeWeather;
    public Animator fadeNextUpdate;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            InvokeRepeating("BackAndroid", 0, 0.02f);
        }
    }
    void Start()
    {
        originalSize = transform.localScale;
    }

    void BackAndroid()
    {
        if (GetComponent<CircleCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateBanner());
        }
    }

    public IEnumerator DeactivateBanner()
    {
        foreach (var item in transform.parent.GetComponentsInChildren<Collider2D>())
        {

            item.enabled = false;
        }

        fadeWeather.SetBool("Fade", false);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        yield return new WaitForSeconds(.3f);

        if (changeClimate)
        {
            // The flag is cleared first, so the next close takes the plain path unless something
            // sets the flag again.
            changeClimate = false;
            climateLogic.activateBanner = true;
            climateLogic.ChangeComponents();
        }

        else
        {
            transform.parent.GetChild(1).gameObject.SetActive(true);
            transform.parent.GetChild(8).gameObject.SetActive(true);

            foreach (var item in mainMenu.GetComponentsInChildren<Collider2D>())
            {

                item.enabled = true;
            }
        }

        transform.parent.parent.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        transform.localScale *= .8f;
    }

    private void OnMouseUp()
    {

        transform.localScale = originalSize;
        GetComponent<AudioFromAnim>().PlayAudioSFX2(0, 1);
        StartCoroutine(DeactivateBanner());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
