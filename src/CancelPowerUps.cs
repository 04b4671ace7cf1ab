/*
 * Closes the power-ups popup when its button is released. It disables every collider under the
 * popup, fades it and plays its shrink animation. After 0.3 seconds it re-enables the main menu's
 * colliders and deactivates the popup's grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelPowerUps : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public Animator fadePowerUps;

    // Start is called before the first frame update
    void Start()
    {
        originalSize = transform.localScale;
    }


    public IEnumerator DeactivateBanner()
    {
        // This set includes this button's own collider, so further clicks are ignored while the
        // close runs.
        foreach (var item in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }

        fadePowerUps.SetBool("Fade", false);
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
        StartCoroutine(DeactivateBanner());
    }

}
