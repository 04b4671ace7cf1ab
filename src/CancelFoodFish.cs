/*
 * Closes a popup panel when this button is released. The press shrinks the button to 0.8 scale.
 * The release restores the scale and starts a coroutine that fades and shrinks the panel, waits
 * 0.3 seconds, switches the main menu's 2D colliders back on and deactivates the panel's
 * grandparent. On enable, the text on the parent's second child gets its size from the stored
 * language index: 0.7 for 9, 1 for 10, 1.09 otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelFoodFish : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public Animator fadeFoodFish;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("language") == 9)
        {
            transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().Size = .7f;
        }

        else if (PlayerPrefs.GetInt("language") == 10)
        {
            transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().Size = 1;
        }

        else
        {
            transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().Size = 1.09f;
        }
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    IEnumerator DeactivateBanner()
    {
        // Turning off this button's own collider first stops a second click from starting another
        // close while the 0.3-second wait runs.
        GetComponent<CircleCollider2D>().enabled = false;

        fadeFoodFish.SetBool("Fade", false);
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
        transform.localScale *= .8f;
    }

    private void OnMouseUp()
    {

        transform.localScale = originalSize;
        StartCoroutine(DeactivateBanner());
    }

}
