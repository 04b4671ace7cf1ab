/*
 * Closes the next-update popup when its button is released. It disables the Facebook button's
 * collider and this one, shows the store plus sprite, and fades and shrinks the panel. After 0.3
 * seconds it re-enables the main menu's colliders and deactivates the popup's grandparent. On
 * enable, the text on the parent's third child is sized 0.9 for language index 8 and 0.95
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelNextUpdate : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public BoxCollider2D facebookButton;

    public SpriteRenderer plusStore;
    public Animator fadeNextUpdate;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("language") == 8)
        {
            transform.parent.GetChild(2).GetComponent<EasyFontTextMesh>().Size = .9f;
        }

        else
        {
            transform.parent.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.95f;
        }
    }
    void Start()
    {
        originalSize = transform.localScale;
    }

    public IEnumerator DeactivateBanner()
    {
        // Both colliders go off together, so neither can be clicked while the 0.3-second close is
        // running.
        facebookButton.enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;

        plusStore.enabled = true;
        fadeNextUpdate.SetBool("Fade", false);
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
