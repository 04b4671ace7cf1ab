/*
 * Closes the spot popup when its button is released or, on Android and the macOS editor, when
 * Escape is seen by a check that repeats every 0.02 seconds. Closing disables every collider under
 * the popup and fades and shrinks it. After 0.3 seconds it re-enables the main menu's colliders
 * and deactivates the popup's grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelSpot : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public Animator fadeSpot;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            // Polling starts on each enable and is cancelled in OnDisable, so it runs only while
            // the popup is active.
            InvokeRepeating("BackAndroid", 0, 0.02f);
        }
    }
    void Start()
    {
        originalSize = transform.localScale;
    }

    void BackAndroid()
    {
        // Requiring this collider to be enabled ignores further presses, because the close
        // disables it along with the popup's other colliders.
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

        fadeSpot.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        yield return new WaitForSeconds(.3f);

        foreach (var item in mainMenu.transform.GetComponentsInChildren<Collider2D>())
        {

            item.enabled = true;
        }


        transform.parent.parent.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        transform.localScale *= .9f;
    }

    private void OnMouseUp()
    {

        transform.localScale = originalSize;
        StartCoroutine(DeactivateBanner());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
