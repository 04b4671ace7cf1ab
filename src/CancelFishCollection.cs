/*
 * Closes the fish collection panel, either from a tap on this button or, on Android and in the
 * Windows editor, from the Escape key. The close coroutine blocks input on the panel and plays the
 * exit animations. After 0.3 seconds it gives touch back to the tank or the aquarium, then
 * deactivates the panel's root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelFishCollection : MonoBehaviour
{
    private Vector3 originalSize;

    public Transform backGrounds;
    public GameObject aquarium;
    public GameObject touchParticles;
    public GameObject fishDescriptionBanner;
    public Animator fadeFishColllection;
    public Transform aquariumFishesParent;
    public Animator bakuLeech;

    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            InvokeRepeating("BackAndroid", 0, 0.02f);
        }
    }

    private void Start()
    {
        originalSize = transform.localScale;
    }

    private void BackAndroid()
    {
        // Polled every 0.02 s from OnEnable; the collider check stops a second close once the
        // coroutine has disabled this collider.
        if (GetComponent<CircleCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateFishCollection());
        }
    }

    private IEnumerator DeactivateFishCollection()
    {
        // Includes inactive children and this button's own collider, so neither a tap nor Escape
        // can start the close again.
        foreach (Collider2D itemBoxCollider in transform.parent.GetComponentsInChildren<Collider2D>(true))
        {
            itemBoxCollider.enabled = false;
        }

        fadeFishColllection.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);
        yield return new WaitForSeconds(0.3f);

        // In tank mode only the current tank's colliders and the bakuLeech animator come back;
        // otherwise each aquarium fish's circle collider is re-enabled.
        if (TanksButton.isTank)
        {
            bakuLeech.enabled = true;
            foreach (Collider2D itemBoxCollider in backGrounds.transform.GetChild(2 + TanksButton.currentTank).GetChild(1).GetComponentsInChildren<Collider2D>())
            {
                itemBoxCollider.enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < aquariumFishesParent.childCount; i++)
            {
                aquariumFishesParent.GetChild(i).GetComponent<CircleCollider2D>().enabled = true;
            }
        }
        touchParticles.SetActive(true);
        aquarium.transform.GetChild(0).GetComponent<AquariumScroll>().enabled = true;
        foreach (Collider2D itemBoxCollider in aquarium.transform.GetComponentsInChildren<Collider2D>())
        {
            itemBoxCollider.enabled = true;
        }

        // Deactivating the root triggers OnDisable, which stops the Escape polling.
        transform.parent.parent.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        transform.localScale *= .8f;
    }

    private void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(DeactivateFishCollection());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
