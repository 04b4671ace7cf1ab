using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Back-button and tap handler that closes the card banner and, once a prize has been taken, starts
/// the six-hour lock.
/// </summary>
public class CancelCards : MonoBehaviour
{
    private Vector3 originalSize; //Size of the button

    /// <summary>
    /// Reset to false on every enable, so the lock is written only if a prize is taken during this
    /// opening.
    /// </summary>
    public bool take; //Controller of the price card if is taked

    public GameObject mainMenu; //Main menu
    public CardsBanner cardsButton; //Store+ button

    public SpriteRenderer storePlusSprite; //Store+ sprite
    public Animator cardsBanner; //Banner of CardsButton animator
    public Animator fadeCards; //FadeCards image animator

    private void OnEnable()
    {
        take = false;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            // Polls every 0.02 s because GetKeyUp is true for one frame only. Runs only while
            // enabled, and OnDisable cancels it.
            InvokeRepeating("BackAndroid", 0, 0.02f); //Cancel button of the power-up when you touch the backbutton of Android
        }
    }

    void Start()
    {
        originalSize = transform.localScale; //Size begin
    }

    void BackAndroid() //Back method
    {
        // Back works only while this cancel collider is enabled, so it cannot interrupt the reveal
        // sequences that switch colliders off.
        if (this.gameObject.GetComponent<CircleCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape))
            StartCoroutine(DeactivateCards());
    }

    public IEnumerator DeactivateCards() //Method to hide the cards
    {
        if (take)
        {
            // The lock is saved as a local-time string in the current culture's format, and
            // CardsBanner.Start reads it back with DateTime.Parse.
            cardsButton.endCards = DateTime.Now.AddHours(6.0); //Block the cards for 6 hours
            EncryptedPlayerPrefs.SetString("CardsTime", cardsButton.endCards.ToString());
        }

        // All sibling colliders go off first, so nothing can be tapped while the banner animates
        // closed.
        Collider2D[] colloff = transform.parent.GetComponentsInChildren<Collider2D>(); //Array of Colliders2D

        for (int i = 0; i < colloff.Length; i++) //Turn all Colliders off
            colloff[i].enabled = false;

        storePlusSprite.enabled = true; //Store+ sprite show

        fadeCards.SetBool("Fade", false); //Back to normal of the fade image
        cardsBanner.SetBool("Grow", false);
        this.gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

        // Waits out the close animation before the main menu becomes clickable again and the
        // banner root is hidden.
        yield return new WaitForSeconds(0.3f);

        Collider2D[] coll = mainMenu.GetComponentsInChildren<Collider2D>(); //Array of Colliders2D

        for (int i = 0; i < coll.Length; i++) //Turn again the collider
            coll[i].enabled = true;

        transform.parent.parent.gameObject.SetActive(false);
    }

    void OnMouseDown() //OnMouseDown
    {
        transform.localScale *= 0.9f;
    }
    void OnMouseUp() //OnMouseUp
    {
        transform.localScale = originalSize;
        StartCoroutine(DeactivateCards());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid"); //Stops the BackAndroid method
    }

    void OnApplicationQuit()
    {
        // Repeats the lock on quit, so a prize taken without closing the banner still blocks the
        // cards.
        if (take)
        {
            cardsButton.endCards = DateTime.Now.AddHours(6.0); //Block the cards for 6 hours
            EncryptedPlayerPrefs.SetString("CardsTime", cardsButton.endCards.ToString());
        }
    }
}
