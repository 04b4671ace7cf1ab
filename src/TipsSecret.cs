/*
 * Opens the tips banner: a press shrinks the button to 80%, and the release runs ActivateTips.
 * That coroutine disables the colliders under this button's parent, shows the banner with a fade,
 * sound and grow animation, then after 0.3 s makes the secret-code field interactable and enables
 * the banner's colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipsSecret : MonoBehaviour {

    Vector3 originalSize;
    public GameObject tipsBanner;
    public InputField secretCode;
    public Animator fadeTips;

    // Use this for initialization
    void Start () {
        originalSize = transform.localScale;
    }

    IEnumerator ActivateTips()
    {
        //Activar Banner
        foreach (Collider2D coll in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = false;
        }
        tipsBanner.transform.parent.gameObject.SetActive(true);
        fadeTips.SetBool("Fade", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        tipsBanner.GetComponent<Animator>().SetBool("Grow", true);
        yield return new WaitForSeconds(0.3f);
        secretCode.interactable = true;

        foreach (Collider2D coll in tipsBanner.GetComponentsInChildren<Collider2D>())
        {
            coll.enabled = true;
        }

    }

    void OnMouseDown ()
    {
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateTips());
    }

}
