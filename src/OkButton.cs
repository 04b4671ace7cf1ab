/*
 * The OK button shown after a card's prize is revealed, with two jobs chosen by picked. The first
 * press runs ActivateSecondCard. That coroutine hides the button and the description, moves the
 * cards back and restores their colours, and shows the second watch-ad text. It then re-enables
 * the unchosen cards so that another can be revealed. The next press, with picked now true, closes
 * the panel through CancelCards.DeactivateCards. OnEnable clears picked, so each opening starts
 * with the first step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OkButton : MonoBehaviour
{
    //Vectors
    Vector3 originalSize;

    //Bools
    public bool picked;

    //GameObjects
    [HideInInspector]
    public int cardNumber;

    /// <summary>
    /// Parent of the cards. Its child indices are compared with cardNumber, which
    /// CardsButton.ActivateAnimation1 writes.
    /// </summary>
    public GameObject cardsAnimation;

    //CircleCollider2D
    public CircleCollider2D cancelBanner; //Cancel background

    //Material
    public Material pixelPerfect; //Pixel perfect material
    public Material blackWhite; //Black and White material

    //Animator
    public Animator watchReveal; //Watch ad and reveal animator
    public Animator descriptionCardText; //DescriptionText animator

    private readonly int growAnimation = Animator.StringToHash("Grow");
    private readonly int touchedAnimation = Animator.StringToHash("Touched");
    private readonly int upAnimation = Animator.StringToHash("Up");
    private readonly int choiceAnimation = Animator.StringToHash("Choice");
    private readonly int showAnimation = Animator.StringToHash("Show");

    /// <summary>
    /// Resetting here makes the first press after each opening lead to the second card rather than
    /// to closing.
    /// </summary>
    void OnEnable()
    {
        picked = false;
    }

    void Start()
    {
        originalSize = transform.localScale;    //Begin scale
    }

    IEnumerator ActivateSecondCard()
    {
        // Every collider under the grandparent is switched off, and picked is set, before the
        // first wait, so a repeat tap cannot start the sequence twice.
        Collider2D[] colloff = transform.parent.parent.GetComponentsInChildren<Collider2D>(); //Array of Colliders2D

        picked = true;

        for (int i = 0; i < colloff.Length; i++) //Turn all Colliders off
            colloff[i].enabled = false;

        this.GetComponent<Animator>().SetBool(growAnimation, false);
        descriptionCardText.SetBool(growAnimation, false);

        yield return new WaitForSeconds(0.3f);

        // This undoes the greyscale that CardsButton applied to the other cards. The chosen card
        // only drops Touched and waits 0.3 s.
        for (int i = 0; i < cardsAnimation.transform.childCount; i++)
        {
            if (i != cardNumber)
            {
                cardsAnimation.transform.GetChild(i).GetComponent<Animator>().SetBool(showAnimation, false);
                yield return new WaitForSeconds(0.1666667f); //10 frames

                cardsAnimation.transform.GetChild(i).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                cardsAnimation.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect; //Pixel perfect

                yield return new WaitForSeconds(0.13333334f); //8 frames
            }
            else
            {
                cardsAnimation.transform.GetChild(cardNumber).GetComponent<Animator>().SetBool(touchedAnimation, false);
                yield return new WaitForSeconds(0.3f);
            }
        }

        yield return new WaitForSeconds(0.3f);

        // The Choice integer receives the chosen card's index.
        cardsAnimation.GetComponent<Animator>().SetInteger(choiceAnimation, cardNumber);

        yield return new WaitForSeconds(0.7f);

        cardsAnimation.GetComponent<Animator>().SetBool(upAnimation, false);

        yield return new WaitForSeconds(0.3f);

        watchReveal.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("WatchAdCard2");
        watchReveal.SetBool(growAnimation, true);

        cancelBanner.enabled = true; //Collider to cancel

        // Only the unchosen cards get their BoxCollider2D back, so the card already opened cannot
        // be tapped again.
        for (int i = 0; i < cardsAnimation.transform.childCount; i++)
        {
            if (i != cardNumber)
                cardsAnimation.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    void OnMouseDown() //OnMouseDown
    {
        // The Animator is paused while the button is held, so the 0.9 scale press effect stays
        // visible. OnMouseUp restores the saved scale and turns the Animator back on.
        this.GetComponent<Animator>().enabled = false;
        transform.localScale *= 0.9f;
    }
    void OnMouseUp() //OnMouseUp
    {
        transform.localScale = originalSize;

        this.GetComponent<Animator>().enabled = true;

        // After ActivateSecondCard has run, a further press closes the panel. The coroutine runs
        // on CancelCards, so it keeps going while that object stays active.
        if(!picked)
            StartCoroutine(ActivateSecondCard());
        else
            cancelBanner.GetComponent<CancelCards>().StartCoroutine(cancelBanner.GetComponent<CancelCards>().DeactivateCards());
    }
}
