/*
 * Closes the power-ups banner when its button is released or, on Android and the macOS editor,
 * when Escape is seen by a check that repeats every 0.02 seconds. Closing disables every collider
 * under the banner, shows the plus sprite, and fades and shrinks the banner. After 0.3 seconds it
 * re-enables the main menu's colliders and deactivates the banner's grandparent, which runs
 * OnDisable and stops the Escape polling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class CancelPowerupsBanner : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public SpriteRenderer spritePlus;

    public Animator fadePowerups;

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
        // Requiring this collider to be enabled stops repeated presses, since the close disables
        // it together with the rest of the banner's colliders.
        if (GetComponent<CircleCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateBaitBanner());
        }
    }

    IEnumerator DeactivateBaitBanner()
    {
        foreach (var item in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }

        spritePlus.enabled = true;
        fadePowerups.SetBool("Fade", false);

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        yield return new WaitForSeconds(.3f);


        foreach (var item in mainMenu.GetComponentsInChildren<Collider2D>())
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
        StartCoroutine(DeactivateBaitBanner());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
