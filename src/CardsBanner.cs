using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Store+ button. It shows the cooldown and opens the three prize cards when no lock is active.
/// </summary>
public class CardsBanner : MonoBehaviour
{
    private string fishCapture; //String do registro dos peixes coletados
    private string treasures; //String do registro dos tesouros coletados

    private int countFish; //Values if you capture all brackets of fish
    private int countTreasures; //Values if you find all treasures
    private int countThreeStars; //Values if you get three stars in only lvl

    private List<int[]> cardSelection; //List of index and propreties

    public GameObject cardsComponents; //Components do cards (GameObject)
    private Vector3 originalSize; //Size of the button
    public GameObject cardsAnimation; //Animation do cards (GameObject)
    public SpriteRenderer storePlusSprite; //Store+ sprite
    public CircleCollider2D cancelBanner; //cancel background

    public Animator cardAvailableText; //CardAvailable Text animator
    public Animator timerText; //Countdown relogio animator
    public Animator watchAdText; //WatchAdButton animator
    public Animator cardsBanner; //Banner of CardsButton animator
    public Animator fadeCards; //FadeCards image animator

    //Int
    private readonly int growAnimation = Animator.StringToHash("Grow");
    private readonly int fadeAnimation = Animator.StringToHash("Fade");

    public Material pixelPerfect; //Pixel perfect material
    public Material blackWhite; //Black and White material

    public Sprite[] pricesImages;

    //Timer
    private DateTime startCards; //UTC count
    public DateTime endCards; //Timer to finish
    private string timer; //Count to put on and only showing ho and mi bottom text
    private string timer2; //Real time to put on countdown
    private System.TimeSpan timeLeft; //Time left

    void Start()
    {
        originalSize = transform.localScale; //Begin size

        // The first run stores "now", so the cards are available straight away.
        if (!EncryptedPlayerPrefs.HasKey("CardsTime"))
        {
            startCards = DateTime.Now;
            endCards = DateTime.Now;

            EncryptedPlayerPrefs.SetString("CardsTime", endCards.ToString());
        }

        endCards = DateTime.Parse(EncryptedPlayerPrefs.GetString("CardsTime"));
        InvokeRepeating("CardsChecker", 0f, 1f);
    }

    /// <summary>
    /// Refreshes the icon and the two countdown texts from the saved lock time.
    /// </summary>
    public void CardsChecker() //CardsChecker method
    {
        startCards = DateTime.Now;

        if (startCards >= endCards)
        {
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(1).gameObject.SetActive(false);

            timerText.GetComponent<EasyFontTextMesh>().Text = "00:00:00";
        }
        else
        {
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            timeLeft = endCards - startCards;
            transform.GetChild(1).gameObject.SetActive(true);

            // TotalHours is cast rather than using Hours, so more than a day still shows in hours,
            // e.g. 5 h 3 min 7 s gives "05h:03m" and "05:03:07".
            timer = ((int)timeLeft.TotalHours).ToString("D2") + "h:" + timeLeft.Minutes.ToString("D2") + "m"; //Only the hours
            timer2 = ((int)timeLeft.TotalHours).ToString("D2") + ":" + timeLeft.Minutes.ToString("D2") + ":" + timeLeft.Seconds.ToString("D2"); //Complete timer

            transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = timer;
            timerText.GetComponent<EasyFontTextMesh>().Text = timer2;
        }
    }

    /// <summary>
    /// Picks three distinct prizes by weight, using saved progress to drop prizes that no longer
    /// apply.
    /// </summary>
    private void SelectCards()
    {
        // The counts are taken afresh on each opening, from the records as they are now.
        countFish = countTreasures = countThreeStars = 0;
        //Fish
        fishCapture = EncryptedPlayerPrefs.GetString("FishNumbers");

        for (int a = 0; a < fishCapture.Length; a++)
        {
            // Counts digits that are 0 in the fish record. Zero such digits removes prize 2 below.
            if (((int)Char.GetNumericValue(fishCapture[a])) == 0)
                countFish++;
        }

        //Treasures
        treasures = EncryptedPlayerPrefs.GetString("Treasures");

        for (int b = 0; b < treasures.Length; b++)
        {
            if (((int)Char.GetNumericValue(treasures[b])) == 0)
                countTreasures++;
        }

        //Three Stars
        for (int c = 0; c < fishCapture.Length; c++)
        {
            // Counts digits other than 3. Zero such digits removes prize 4 below.
            if (((int)Char.GetNumericValue(fishCapture[c])) != 3)
                countThreeStars++;
        }

        // Each entry is {prize index, weight}. The weights total 100, matching the 1..100 spin
        // below.
        cardSelection = new List<int[]>() {
            new int[] { 0, 30 },
            new int[] { 0, 30 },
            new int[] { 1, 6 },
            new int[] { 2, 3 },
            new int[] { 3, 3 },
            new int[] { 4, 14 },
            new int[] { 5, 14 },
        };

        // Each removal adds its weight to a later entry, so the total stays 100. The removals
        // run from the highest index down, because each RemoveAt shifts the later positions.
        if(countThreeStars == 0)
        {
            cardSelection[6][1] += cardSelection[5][1];
            cardSelection.RemoveAt(5);
        }

        if (countTreasures == 0)
        {
            cardSelection[5][1] += cardSelection[4][1];
            cardSelection.RemoveAt(4);
        }

        if(countFish == 0)
        {
            cardSelection[Math.Min(5, cardSelection.Count - 1)][1] += cardSelection[3][1];
            cardSelection.RemoveAt(3);
        }

        // Random.Range with ints excludes the maximum, so the spin runs 1..100.
        int maxRange = 101;

        for(int i = 0; i < 3; i++)
        {
            int randomSpinner = UnityEngine.Random.Range(1, maxRange);
            int perc = 1;
            int priceIndex = 0;

            for (int x = 0; x < cardSelection.Count; x++)
            {
                int perCel = cardSelection[x][1]; //The percentage

                // Each entry owns the span [perc, perc + weight). For example, spin 65 with
                // weights 30, 30, 6 falls in the third span, 61..66.
                if ((randomSpinner >= perc) && (randomSpinner < (perc + cardSelection[x][1])))
                {
                    priceIndex = cardSelection[x][0]; //The price index

                    // The chosen entry is removed and its weight taken out of the range, so the
                    // next spin covers only the remaining prizes and no card repeats a prize.
                    maxRange -= perCel;
                    cardSelection.RemoveAt(x);
                    break;
                }

                perc += perCel;
            }

            cardsAnimation.transform.GetChild(i).GetComponent<CardsButton>().priceValue = priceIndex; //The price index in the ball
            cardsAnimation.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().sprite = pricesImages[priceIndex]; //Image of the prices
        }
    }

    /// <summary>
    /// Opens the banner. Cards become tappable only when no lock is active.
    /// </summary>
    IEnumerator ActivateCardsBanner()
    {
        Collider2D[] coll = transform.parent.GetComponentsInChildren<Collider2D>(); //Array of Colliders2D

        for (int i = 0; i < coll.Length; i++) //Turn off the colliders
            coll[i].enabled = false;

        cardsComponents.gameObject.SetActive(true); //The first text

        //Storeplus sprite
        storePlusSprite.enabled = false; //Store+ sprite hide

        this.gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f); //SFX BUTTON

        //Cards
        cardsBanner.SetBool(growAnimation, true); //Banner of the cards animator
        fadeCards.SetBool(fadeAnimation, true); //FadeCards image animator

        // startCards comes from the last CardsChecker call, so it must run before this for the
        // check to be current.
        if (startCards >= endCards) //If do not have timer --> SHOW CARDS BUTTON
        {
            SelectCards();

            watchAdText.GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("WatchAdCard1");
            watchAdText.SetBool(growAnimation, true);

            for (int j = 0; j < cardsAnimation.transform.childCount; j++)
            {
                cardsAnimation.transform.GetChild(j).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
            }
        }
        else //If have a timer to comeback --> Shows countdown relogio
        {
            cardAvailableText.SetBool(growAnimation, true);
            timerText.SetBool(growAnimation, true);

            for (int j = 0; j < cardsAnimation.transform.childCount; j++)
            {
                cardsAnimation.transform.GetChild(j).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
            }
        }

        // Colliders stay off until the grow animation finishes.
        yield return new WaitForSeconds(0.3f);

        cancelBanner.enabled = true; //Collider to cancel
        if (startCards >= endCards) //If do not have timer --> SHOW CARDS BUTTON
        {
            Collider2D[] cardsColl = cardsAnimation.GetComponentsInChildren<Collider2D>(); //Array of Colliders2D

            for (int j = 0; j < cardsColl.Length; j++) //Turn again the collider
                cardsColl[j].enabled = true;
        }
    }

    void OnMouseDown() //OnMouseDown
    {
        transform.localScale *= 0.9f;
    }
    void OnMouseUp() //OnMouseUp
    {
        transform.localScale = originalSize;
        StartCoroutine(ActivateCardsBanner());
    }
}
