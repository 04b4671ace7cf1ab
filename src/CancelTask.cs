/*
 * Closes the task popup when its button is released or, on Android and the macOS editor, when
 * Escape is seen by a check that repeats every 0.02 seconds. Closing disables this collider and
 * the box collider on the parent's second child, then fades and shrinks the popup. It also shows
 * the plus sprite and disables the coins image animator. After 0.3 seconds it re-enables the main
 * menu's colliders and deactivates the grandparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelTask : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;

    public SpriteRenderer plusSprite;
    public Animator coinsImage;
    public Animator fadeTask;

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
        // Disabling this collider first makes the Escape check fail, so a close that is already
        // running cannot be started a second time.
        GetComponent<CircleCollider2D>().enabled = false;
        transform.parent.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;

        fadeTask.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        plusSprite.enabled = true;
        coinsImage.enabled = false;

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

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
