using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the stored climate (ActualClimate) in the scene and runs the event countdown. Climates 1
/// to 6 are weather pairs, odd by day and even by night as ChangeClimate numbers them; 8 to 11 are
/// events that end at EventEnd.
/// </summary>
public class ClimateLogic : MonoBehaviour
{
    /// <summary>
    /// True while the event's time-over window is up; the event button that returns to the
    /// weather clears it.
    /// </summary>
    public static bool redEnvelopeActive;

    /// <summary>
    /// Set by CancelWeather when a climate change closes the weather panel; the main menu then
    /// gets its colliders back from ChangeComponents.
    /// </summary>
    public bool activateBanner;

    /// <summary>
    /// The running EventCountDown, kept so callers can stop it before starting a new one.
    /// </summary>
    public IEnumerator countDownEvent;

    public WeatherButton weatherButton;

    /// <summary>
    /// Shows the stored climate; a first start takes the clear one of the time of day, as
    /// GameLogic.StartClimate does. A running event gets its clock back.
    /// </summary>
    void Start()
    {
        if (!EncryptedPlayerPrefs.HasKey("ActualClimate"))
        {
            EncryptedPlayerPrefs.SetInt("ActualClimate", Day() ? 1 : 2);
        }
        ChangeComponents();

        if (EncryptedPlayerPrefs.GetInt("ActualClimate") >= 8 && DateTime.Now < DateTime.Parse(EncryptedPlayerPrefs.GetString("EventEnd")))
        {
            weatherButton.transform.GetChild(0).gameObject.SetActive(true);
            countDownEvent = EventCountDown();
            StartCoroutine(countDownEvent);
        }
    }

    /// <summary>
    /// Child n - 1 holds the scenery of climate n; only the current climate's child stays active.
    /// </summary>
    public void ChangeComponents()
    {
        int climate = EncryptedPlayerPrefs.GetInt("ActualClimate");

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == climate - 1);
        }

        if (activateBanner)
        {
            activateBanner = false;

            foreach (Collider2D col in weatherButton.mainMenu.GetComponentsInChildren<Collider2D>())
            {
                col.enabled = true;
            }
        }
    }

    /// <summary>
    /// Writes the time left to EventEnd on the weather button's clock (child 0) once a second.
    /// When it runs out the weather button opens the event's time-over window.
    /// </summary>
    public IEnumerator EventCountDown()
    {
        DateTime eventEnd = DateTime.Parse(EncryptedPlayerPrefs.GetString("EventEnd"));

        while (DateTime.Now < eventEnd)
        {
            TimeSpan timeLeft = eventEnd - DateTime.Now;

            // 26h 5m gives "26:05:00".
            weatherButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = ((int)timeLeft.TotalHours).ToString("D2") + ":" + timeLeft.Minutes.ToString("D2") + ":" + timeLeft.Seconds.ToString("D2");

            yield return new WaitForSecondsRealtime(1f);
        }

        weatherButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = "00:00:00";
        redEnvelopeActive = true;
        weatherButton.StartCoroutine(weatherButton.OpenWindowTimeOver());
    }

    /// <summary>
    /// Same HHmm clock as ChangeClimate: day is 0600 to 1759.
    /// </summary>
    public static bool Day()
    {
        int timeNow = int.Parse(DateTime.Now.ToString("HHmm"));
        return timeNow >= 0600 && timeNow <= 1759;
    }

    /// <summary>
    /// Idle check, run once a second: a weather climate follows the clock, switching to the day
    /// (odd) or night (even) climate of its pair. Climate 7 and events are left as they are.
    /// </summary>
    public void ActivateIdle()
    {
        int climate = EncryptedPlayerPrefs.GetInt("ActualClimate");

        if (climate >= 1 && climate <= 6)
        {
            bool day = Day();

            if (day && climate % 2 == 0)
            {
                EncryptedPlayerPrefs.SetInt("ActualClimate", climate - 1);
                ChangeComponents();
            }
            else if (!day && climate % 2 == 1)
            {
                EncryptedPlayerPrefs.SetInt("ActualClimate", climate + 1);
                ChangeComponents();
            }
        }
    }
}
