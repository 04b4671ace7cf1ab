/*
 * A pressable menu button that opens one of two popups, chosen by the stored "ActualClimate"
 * value: a weather banner for values below 8, or an event window for 8 and above. Pressing shrinks
 * the button to 80%, and releasing restores the scale captured in Start, then starts the matching
 * coroutine. Each coroutine first disables colliders across a wider hierarchy so nothing behind
 * the popup can be tapped. It then fills in localized text and per-language font sizes, starts the
 * fade and grow animations and a sound, and after 0.3 seconds re-enables only the popup's own
 * colliders. OpenWindowTimeOver follows the same steps for another panel, but nothing in this
 * class starts it.
 */
using UnityEngine;
using System.Collections;

public class WeatherButton : MonoBehaviour
{
    /// <summary>
    /// Scale captured in Start; OnMouseUp assigns it back rather than dividing by 0.8, so repeated
    /// presses cannot compound the shrink.
    /// </summary>
    Vector3 originalSize;

    public GameObject weatherBanner;
    public GameObject storeButton;
    public Animator fadeWeather;

    public GameObject mainMenu;
    public SpriteRenderer plusSprite;
    public Transform allEventsBanner;
    public Animator fadeEvent;

    /// <summary>
    /// Indexed 0 to 3 for climate values 8 to 11 in both event windows, so it needs at least four
    /// entries.
    /// </summary>
    public Sprite[] events;

	void Awake()
    {
        // Hides the weather popup's parent before any Start runs; ActivateBanner reactivates the
        // same parent.
        weatherBanner.transform.parent.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start ()
    {
        originalSize = transform.localScale;
    }

    public IEnumerator ActivateBanner()
    {
        // This covers every collider under this button's parent, including the button's own, and
        // none of them are re-enabled here.
        foreach (Collider2D col in transform.parent.GetComponentsInChildren<Collider2D>()) 
        {
            col.enabled = false;
        }

        // Language code 6 gets a smaller size for the text at child 2; every other code uses 0.95.
        if (PlayerPrefs.GetInt("language") == 6) 
        {
            weatherBanner.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.8f;
        } 
        else 
        {
            weatherBanner.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.95f;
        }

        int clima = EncryptedPlayerPrefs.GetInt("ActualClimate");

        // Climate 7 hides child 1 and swaps both messages. In this branch child 6's size is never
        // set, so it keeps whatever size it already had.
        if (clima == 7) 
        {
            weatherBanner.transform.GetChild(1).gameObject.SetActive(false);

            weatherBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("HaveOneHour"); 
            weatherBanner.transform.GetChild(8).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("SomeFish"); 
        } 
        else 
        {
            weatherBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("TodaysFishes"); 
            weatherBanner.transform.GetChild(8).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("YouCanWatch"); 
           
            if (PlayerPrefs.GetInt("language") == 9)
            {
                weatherBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.46f;
            }
            else 
            {
                weatherBanner.transform.GetChild(6).GetComponent<EasyFontTextMesh>().Size = 0.52f;
            }
        }

        // The parent is activated only after the text and sizes are set, so the popup appears with
        // its final content.
        weatherBanner.transform.parent.gameObject.SetActive(true);
        fadeWeather.SetBool("Fade", true);

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
        weatherBanner.GetComponent<Animator>().SetBool("Grow", true);

        // Colliders come back only after 0.3 seconds, so taps during the opening animation are
        // ignored.
        yield return new WaitForSeconds(0.3f);

        storeButton.GetComponent<BoxCollider2D>().enabled = true;
        weatherBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true; 
        weatherBanner.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
    }

    public IEnumerator OpenWindowTimeOver()
    {
        // Unlike ActivateBanner, this disables colliders under mainMenu rather than under this
        // button's parent.
        foreach (Collider2D col in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }

        allEventsBanner.transform.parent.gameObject.SetActive(true);

        // Of the four panels, only child 3 is shown; OpenWindowEvent shows child 2 instead.
        allEventsBanner.transform.GetChild(0).gameObject.SetActive(false);
        allEventsBanner.transform.GetChild(1).gameObject.SetActive(false);
        allEventsBanner.transform.GetChild(2).gameObject.SetActive(false);
        allEventsBanner.transform.GetChild(3).gameObject.SetActive(true);

        // Three size tiers: 0.7 for language 6, 0.87 for language 9, and 0.91 for all others.
        if (PlayerPrefs.GetInt("language") == 6)
        {
            allEventsBanner.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.7f;
        }
        else if (PlayerPrefs.GetInt("language") == 9)
        {
            allEventsBanner.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.87f;
        }
        else 
        {
            allEventsBanner.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.91f;
        }

        plusSprite.enabled = false;

        fadeEvent.SetBool("Fade", true);
        allEventsBanner.GetComponent<Animator>().SetBool("Grow", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

        // Values 8 to 11 each pick a text key and a sprite; for example, 10 gives "HalloweenEvent"
        // and events[2]. Any other value leaves the previous text and sprite in place.
        switch (EncryptedPlayerPrefs.GetInt("ActualClimate"))
        {
            case 8:
                allEventsBanner.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("SoccerEvent");
                allEventsBanner.transform.GetChild(3).GetChild(3).GetComponent<SpriteRenderer>().sprite = events[0];
                break;
            case 9:
                allEventsBanner.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("JurassicEvent");
                allEventsBanner.transform.GetChild(3).GetChild(3).GetComponent<SpriteRenderer>().sprite = events[1];
                break;
            case 10:
                allEventsBanner.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("HalloweenEvent");
                allEventsBanner.transform.GetChild(3).GetChild(3).GetComponent<SpriteRenderer>().sprite = events[2];
                break;
            case 11:
                allEventsBanner.transform.GetChild(3).GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("ChristmasEvent");
                allEventsBanner.transform.GetChild(3).GetChild(3).GetComponent<SpriteRenderer>().sprite = events[3];
                break;
        }

        yield return new WaitForSeconds(0.3f);

        // The circle collider on child 0 and the two box colliders inside panel 3 are re-enabled
        // together once the wait ends.
        allEventsBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        allEventsBanner.transform.GetChild(3).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
        allEventsBanner.transform.GetChild(3).GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Mirrors OpenWindowTimeOver on panel 2, with the text at 2/1 and the sprite at 2/2. It
    /// re-enables one box collider there instead of two.
    /// </summary>
    public IEnumerator OpenWindowEvent()
    {
        foreach (Collider2D col in mainMenu.GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }

        allEventsBanner.transform.parent.gameObject.SetActive(true);

        allEventsBanner.transform.GetChild(0).gameObject.SetActive(false);
        allEventsBanner.transform.GetChild(1).gameObject.SetActive(false);
        allEventsBanner.transform.GetChild(2).gameObject.SetActive(true);
        allEventsBanner.transform.GetChild(3).gameObject.SetActive(false);

        if (PlayerPrefs.GetInt("language") == 6)
        {
            allEventsBanner.transform.GetChild(2).GetChild(1).GetComponent<EasyFontTextMesh>().Size = 0.7f;
        }
        else if (PlayerPrefs.GetInt("language") == 9)
        {
            allEventsBanner.transform.GetChild(2).GetChild(1).GetComponent<EasyFontTextMesh>().Size = 0.87f;
        }
        else 
        {
            allEventsBanner.transform.GetChild(2).GetChild(1).GetComponent<EasyFontTextMesh>().Size = 0.91f;
        }

        plusSprite.enabled = false;

        fadeEvent.SetBool("Fade", true);
        allEventsBanner.transform.GetComponent<Animator>().SetBool("Grow", true);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);

        switch (EncryptedPlayerPrefs.GetInt("ActualClimate"))
        {
            case 8:
                allEventsBanner.transform.GetChild(2).GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("SoccerEvent");
                allEventsBanner.transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().sprite = events[0];
                break;
            case 9:
                allEventsBanner.transform.GetChild(2).GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("JurassicEvent");
                allEventsBanner.transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().sprite = events[1];
                break;
            case 10:
                allEventsBanner.transform.GetChild(2).GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("HalloweenEvent");
                allEventsBanner.transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().sprite = events[2];
                break;
            case 11:
                allEventsBanner.transform.GetChild(2).GetChild(1).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("ChristmasEvent");
                allEventsBanner.transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().sprite = events[3];
                break;
        }

        yield return new WaitForSeconds(0.3f);

        allEventsBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = true;
        allEventsBanner.transform.GetChild(2).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
    }

	void OnMouseDown()
    {
        // Multiplies the scale in place; the exact original is restored from originalSize on
        // release.
        transform.localScale *= 0.8f;
    }

    void OnMouseUp()
    {
        transform.localScale = originalSize;

        // Values below 8 open the weather banner and everything else opens the event window. For
        // example, 7 calls CheckCaughtDaily and then starts ActivateBanner, while 9 starts
        // OpenWindowEvent.
        if (EncryptedPlayerPrefs.GetInt("ActualClimate") < 8)
        {
            // Called synchronously before the coroutine starts, so it finishes before any banner
            // text is set.
            GameLogic.Instance.CheckCaughtDaily();

            StartCoroutine(ActivateBanner());
        }
        else
        {
            StartCoroutine(OpenWindowEvent());
        }
    }
}
