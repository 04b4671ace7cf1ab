/*
 * Closes the treasure gift popup when its button is released or, on Android and the macOS editor,
 * when Escape is seen by a check that repeats every 0.02 seconds. Closing disables every collider
 * under the popup. If the open button's watch-ad flag is set, it schedules a local notification
 * four hours ahead and stores the notification id and the new treasure end time in encrypted
 * prefs. It then fades and shrinks the popup, re-enables the main menu's colliders after 0.3
 * seconds and deactivates the grandparent. CreateNotification builds the notification with its iOS
 * and Android settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class CancelGiftTreasure : MonoBehaviour
{
    private Vector3 originalSize;

    public SpriteRenderer storePlusSprite;
    public GameObject mainMenu;
    public TreasureGiftButton treasureGiftButton;
    public OpenTreasureButton openWatchButton;
    public Animator treasureBanner;
    public Animator fadeTreasure;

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
        // The collider check blocks a repeat close, because DeactivateTreasure disables this
        // button's collider along with every other collider under the parent.
        if (GetComponent<CircleCollider2D>().enabled && Input.GetKeyUp(KeyCode.Escape))
        {
            StartCoroutine(DeactivateTreasure());
        }
    }

    public IEnumerator DeactivateTreasure()
    {
        foreach (var item in transform.parent.GetComponentsInChildren<Collider2D>())
        {
            item.enabled = false;
        }

        if (openWatchButton.boughtWatchad)
        {
            // Clearing the flag before scheduling means a later close neither schedules another
            // notification nor pushes the end time out again.
            openWatchButton.boughtWatchad = false;
            CrossPlatformNotification notificationFrequent = CreateNotification("ChestNotif", 0, eNotificationRepeatInterval.NONE, DateTime.Now.AddHours(4));
            string chestNotificationId = NPBinding.NotificationService.ScheduleLocalNotification(notificationFrequent);
            EncryptedPlayerPrefs.SetString("ChestNotif", chestNotificationId);

            treasureGiftButton.endTreasure = DateTime.Now.AddHours(4);
            EncryptedPlayerPrefs.SetString("TreasureTime", treasureGiftButton.endTreasure.ToString());
        }

        storePlusSprite.enabled = true;
        fadeTreasure.SetBool("Fade", false);

        treasureBanner.SetBool("Grow", false);

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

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
        StartCoroutine(DeactivateTreasure());
    }

    private void OnDisable()
    {
        CancelInvoke("BackAndroid");
    }

    /// <summary>
    /// Builds a notification whose body is the localized text for the given key. A default DateTime
    /// means no date was passed, so the notification fires _fireAfterSec seconds from now, and any
    /// other date is used as is. Example: the call above passes 0 seconds and now plus 4 hours, so
    /// FireDate is that 4-hour time.
    /// </summary>
    private CrossPlatformNotification CreateNotification(string content, long _fireAfterSec, eNotificationRepeatInterval _repeatInterval, DateTime date = new DateTime())
    {
        CrossPlatformNotification.iOSSpecificProperties iosProperties = new CrossPlatformNotification.iOSSpecificProperties();
        {
            iosProperties.HasAction = true;
            iosProperties.AlertAction = "alert action";
            iosProperties.BadgeCount = 1;
        }

        CrossPlatformNotification.AndroidSpecificProperties androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
        {
            androidProperties.ContentTitle = "CatFish";
            androidProperties.TickerText = "ticker ticks over here";
            androidProperties.LargeIcon = "CatFish_ICON_128.jpg";
        }

        CrossPlatformNotification _notif = new CrossPlatformNotification();
        {
            _notif.AlertBody = LocalizationText.GetText(content);

            if (date == new DateTime())
            {
                _notif.FireDate = DateTime.Now.AddSeconds(_fireAfterSec);
            }

            else
            {
                _notif.FireDate = date;
            }
            _notif.RepeatInterval = _repeatInterval;
            _notif.SoundName = "CatWin.wav";

            _notif.iOSProperties = iosProperties;
            _notif.AndroidProperties = androidProperties;
        }


        return _notif;
    }
}
