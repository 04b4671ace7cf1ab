/*
 * Closes the status popup when its button is released or, on Android and the macOS editor, when
 * Escape is seen by a check that repeats every 0.02 seconds. Closing moves the coin and gem
 * particle objects to layer 0, disables every collider under the popup and shows the plus sprite.
 * It also turns off the achievement scroll and fades and shrinks the popup. After 0.3 seconds it
 * hides the popup's grandparent and then re-enables the main menu's colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelStatus : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public GameObject scrollStatus;

    public SpriteRenderer plusSprite;
    public Animator fadeStatus;

    public CoinParticle coinParticle;
    public CoinParticle gemParticle;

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
            StartCoroutine(DeactivateStatus());
        }
    }

    IEnumerator DeactivateStatus()
    {
        coinParticle.gameObject.layer = 0;
        gemParticle.gameObject.layer = 0;

        foreach (var item in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }

        plusSprite.enabled = true;
        fadeStatus.SetBool("Fade", false);

        scrollStatus.GetComponent<AchievementScroll>().enabled = false;

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
        transform.parent.GetComponent<Animator>().SetBool("Grow", false);


        yield return new WaitForSeconds(.3f);

        // The main menu's colliders are gathered before the popup is deactivated and switched on
        // after it, so the popup is already hidden when the menu takes input again.
        Collider2D[] collOn = mainMenu.GetComponentsInChildren<Collider2D>();
        transform.parent.parent.gameObject.SetActive(false);

        for (int i = 0; i < collOn.Length; i++)
        {
            collOn[i].enabled = true;
        }
    }

    private void OnMouseDown()
    {
        transform.localScale *= .9f;
    }

    private void OnMouseUp()
    {

        transform.localScale = originalSize;
        StartCoroutine(DeactivateStatus());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }
}
