/*
 * Drives the menu panels through taps, the back key and timed advances, then checks which holders
 * are active, which animator flags are set and which colliders take input. The constructor builds
 * one shared scene and wires every panel script to its objects. xUnit makes a new instance for
 * each test, so each test starts from `TestScene.Fresh()` and that wiring. Tests that need the
 * store, spot, task, social or quit objects add them in their own `Host.Load` block. Those blocks
 * reuse `mainMenu` and `settingsBanner` from the constructor, so the constructor must run first.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;

/// <summary>Settings, about us, social links, quit, the language panel and the closes of the store, spot and task panels.</summary>
public class MenuJobsTests
{
    /// <summary>
    /// Scene objects built in the constructor and shared by the tests. `musicTexts` and `sfxTexts`
    /// each hold an "On" child at index 0 and an "Off" child at index 1, and the tests reach those
    /// children by index.
    /// </summary>
    GameObject mainMenu, settingsButton, settingsHolder, settingsBanner, closeSettings, musicTexts, sfxTexts;
    GameObject aboutButton, aboutHolder, aboutBanner, closeAbout, languageButton, languageHolder, languageBanner, closeLanguage;

    /// <summary>
    /// Builds the menu inside one `Host.Load` call, so every reference below is assigned before any
    /// test body runs.
    /// </summary>
    public MenuJobsTests()
    {
        TestScene.Fresh();
        Host.Load(() =>
        {
            MainCamera();
            // A single fade animator is handed to every panel script below, so the settings, about
            // and language panels all share one fade.
            Animator fade = Obj("Fade", null, true, typeof(Animator)).GetComponent<Animator>();
            mainMenu = Obj("MainMenu");
            settingsButton = Button("Settings", mainMenu, typeof(SettingsButton));
            settingsHolder = Obj("SettingsHolder");
            settingsBanner = Obj("SettingsBanner", settingsHolder, true, typeof(Animator));
            closeSettings = Button("Close", settingsBanner, typeof(CancelSettings), true);
            musicTexts = Obj("Music", settingsBanner);
            sfxTexts = Obj("SFX", settingsBanner);
            // Child order matters: "On" is created first (index 0) and "Off" second (index 1), and
            // the tests read `GetChild(0)` and `GetChild(1)` by that order.
            foreach (GameObject toggle in new[] { musicTexts, sfxTexts })
            {
                Obj("On", toggle, true, typeof(BoxCollider2D));
                Obj("Off", toggle, true, typeof(BoxCollider2D));
            }
            aboutButton = Button("AboutUs", settingsBanner, typeof(AboutUs));
            languageButton = Button("Language", settingsBanner, typeof(ChangeLanguage));
            // The about and language holders start inactive, so the tests can check that a tap
            // switches them on.
            aboutHolder = Obj("AboutHolder", null, false);
            aboutBanner = Obj("AboutBanner", aboutHolder, true, typeof(Animator));
            closeAbout = Button("Close", aboutBanner, typeof(CancelAboutUs), true);
            languageHolder = Obj("LanguageHolder", null, false);
            languageBanner = Obj("LanguageBanner", languageHolder, true, typeof(Animator));
            closeLanguage = Button("Close", languageBanner, typeof(CancelLanguageBanner), true);

            // The settings opener gets both toggle groups so it can set their colliders from the
            // stored music and SFX preferences when the panel opens.
            var settings = settingsButton.GetComponent<SettingsButton>();
            settings.mainMenu = mainMenu;
            settings.settingsBanner = settingsBanner;
            settings.musicTexts = musicTexts;
            settings.sfxTexts = sfxTexts;
            settings.fadeSettings = fade;
            var cancel = closeSettings.GetComponent<CancelSettings>();
            cancel.mainMenu = mainMenu;
            cancel.fadeSettings = fade;
            aboutButton.GetComponent<AboutUs>().aboutUsBanner = aboutBanner;
            aboutButton.GetComponent<AboutUs>().fadeAboutUs = fade;
            // Each close script for a sub-panel gets `settingsBanner` and the toggle groups,
            // because closing returns to settings and must restore the toggle colliders there.
            var cancelAbout = closeAbout.GetComponent<CancelAboutUs>();
            cancelAbout.settingsBanner = settingsBanner;
            cancelAbout.musicTexts = musicTexts;
            cancelAbout.sfxTexts = sfxTexts;
            cancelAbout.fadeAboutUs = fade;
            var language = languageButton.GetComponent<ChangeLanguage>();
            language.languageBanner = languageBanner;
            // The language opener holds the collider of a "Facebook" object made under the
            // language banner in this same call.
            language.facebookButton = Obj("Facebook", languageBanner, true, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
            language.fadeLanguage = fade;
            var cancelLanguage = closeLanguage.GetComponent<CancelLanguageBanner>();
            cancelLanguage.settingsBanner = settingsBanner;
            cancelLanguage.musicTexts = musicTexts;
            cancelLanguage.sfxTexts = sfxTexts;
            cancelLanguage.fadeLanguage = fade;
        });
    }

    /// <summary>
    /// Opens settings and waits half a second so the grow animation and its timed steps finish. The
    /// assert requires that the tap was actually taken.
    /// </summary>
    void OpenSettings()
    {
        Assert.True(Host.Tap(settingsButton));
        Host.Advance(0.5f);
    }

    [Fact]
    public void SettingsOpenAndCloseByTap()
    {
        // The holder must be inactive before the tap, so the later active check proves the tap
        // opened it.
        Assert.False(settingsHolder.activeSelf);
        PlayerPrefs.SetInt("music", 1);
        OpenSettings();
        Assert.True(settingsHolder.activeSelf);
        Assert.True(settingsBanner.GetComponent<Animator>().GetBool("Grow"));
        // While settings is open, the settings button's own collider is off, which stops a second
        // tap from reopening the panel.
        Assert.False(settingsButton.GetComponent<Collider2D>().enabled);
        // music on: only its "off" toggle can be pressed
        Assert.False(musicTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
        Assert.True(musicTexts.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled);

        // Closing hands input back: the holder goes inactive and the settings button collider is
        // on again.
        Assert.True(Host.Tap(closeSettings));
        Host.Advance(0.5f);
        Assert.False(settingsHolder.activeSelf);
        Assert.True(settingsButton.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void SettingsCloseByBackKeyOnlyWhileTheCloseButtonListens()
    {
        OpenSettings();
        // With the close button's collider off, the back key must be ignored and a tap on that
        // button must not register.
        closeSettings.GetComponent<CircleCollider2D>().enabled = false;
        Host.KeyUp(KeyCode.Escape);
        Host.Advance(0.5f);
        Assert.True(settingsHolder.activeSelf);
        Assert.False(Host.Tap(closeSettings));

        // After the collider is back on, the same key closes the panel. This shows the back key
        // only acts while the close button can take input.
        closeSettings.GetComponent<CircleCollider2D>().enabled = true;
        Host.KeyUp(KeyCode.Escape);
        Host.Advance(0.5f);
        Assert.False(settingsHolder.activeSelf);
    }

    [Fact]
    public void AboutUsOpensOverSettingsAndClosesBackToIt()
    {
        // With SFX stored as on, opening the about panel is expected to play a one-shot on the
        // main camera's third `AudioSource` (index 2).
        PlayerPrefs.SetInt("SFX", 1);
        OpenSettings();
        Host.Tap(aboutButton);
        Host.Advance(0.5f);
        Assert.True(aboutHolder.activeSelf);
        // The settings close button is off while the about panel covers it, and it comes back on
        // when the about panel closes.
        Assert.False(closeSettings.GetComponent<Collider2D>().enabled);
        Assert.True(Camera.main.GetComponents<AudioSource>()[2].oneShots.Count > 0);

        Host.Tap(closeAbout);
        Host.Advance(0.5f);
        Assert.False(aboutHolder.activeSelf);
        Assert.True(closeSettings.GetComponent<Collider2D>().enabled);
        // With SFX on, its "On" toggle (child 0) is off after returning, mirroring the music case
        // in the first test.
        Assert.False(sfxTexts.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void LanguagePanelOpensAndClosesByBackKey()
    {
        OpenSettings();
        Host.Tap(languageButton);
        Host.Advance(0.5f);
        Assert.True(languageHolder.activeSelf);
        Assert.True(languageBanner.GetComponent<Animator>().GetBool("Grow"));
        // The back key closes the language panel too, and the about button under settings becomes
        // tappable again.
        Host.KeyUp(KeyCode.Escape);
        Host.Advance(0.5f);
        Assert.False(languageHolder.activeSelf);
        Assert.True(aboutButton.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void SocialLinksOpenTheirPagesAndQuitQuits()
    {
        // Social buttons and the quit button are added only for this test, inside their own
        // `Host.Load` call.
        GameObject facebook = null, twitter = null, other = null, quit = null;
        Host.Load(() =>
        {
            facebook = Button("Facebook", settingsBanner, typeof(SocialMedia));
            twitter = Button("Twitter", settingsBanner, typeof(SocialMedia));
            other = Button("Other", settingsBanner, typeof(SocialMedia));
            quit = Button("Yes", null, typeof(YesExit));
            // Facebook gets 1 and Twitter gets 2. "Other" keeps its default value, and the test
            // expects no page for it: three taps, only two URLs, in tap order.
            facebook.GetComponent<SocialMedia>().socialButton = 1;
            twitter.GetComponent<SocialMedia>().socialButton = 2;
        });
        OpenSettings();
        Host.Tap(facebook);
        Host.Tap(twitter);
        Host.Tap(other);
        Assert.Equal(2, Host.OpenedUrls.Count);
        Assert.Contains("facebook", Host.OpenedUrls[0]);
        Assert.Contains("twitter", Host.OpenedUrls[1]);
        // Quitting is recorded only after the "Yes" tap, not by the social taps before it.
        Assert.False(Host.Quitted);
        Host.Tap(quit);
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void StoreCloseGivesInputBackToThePartItsFlagNames()
    {
        GameObject storeHolder = null, close = null, weatherBanner = null, storeButton = null;
        Host.Load(() =>
        {
            // The store is built over the shared menu, with a weather banner and a store button
            // whose input the close must restore.
            storeHolder = Obj("StoreHolder");
            GameObject store = Obj("Store", storeHolder, true, typeof(Animator));
            close = Button("Close", store, typeof(CancelStore), true);
            weatherBanner = Obj("Weather", null, true, typeof(BoxCollider2D));
            storeButton = Button("StoreButton", mainMenu, typeof(AudioFromAnim));
            var cancel = close.GetComponent<CancelStore>();
            cancel.mainMenu = mainMenu;
            cancel.weatherBanner = weatherBanner;
            cancel.storeButton = storeButton;
            cancel.needCoins = Obj("NeedCoins", null, true, typeof(BoxCollider2D), typeof(Animator));
            cancel.needGems = Obj("NeedGems", null, true, typeof(BoxCollider2D), typeof(Animator));
            cancel.plusSprite1 = Obj("Plus", null, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // `fadeStore` reuses the `needCoins` animator, so one animator serves two roles here.
            cancel.fadeStore = cancel.needCoins.GetComponent<Animator>();
            // With `weather` set, closing the store is expected to hand input to the weather
            // banner and the store button only, not the settings button, and to clear the flag.
            cancel.weather = true;
        });
        // Turns off every collider in the main menu and on the weather banner first, so each one
        // the close turns on again is visible in the asserts.
        foreach (Collider2D c in mainMenu.GetComponentsInChildren<Collider2D>().Concat(weatherBanner.GetComponents<Collider2D>())) c.enabled = false;

        Host.Tap(close);
        Host.Advance(0.5f);
        Assert.False(storeHolder.activeSelf);
        Assert.True(weatherBanner.GetComponent<Collider2D>().enabled);
        Assert.False(settingsButton.GetComponent<Collider2D>().enabled);
        Assert.True(storeButton.GetComponent<Collider2D>().enabled);
        Assert.False(close.GetComponent<CancelStore>().weather);
    }

    [Fact]
    public void SpotPanelClosesAndTheTaskPanelOpensFromItsButton()
    {
        // Stored task 3 with 2 steps drives the task button's label. The test expects the
        // "Mission2" text with "#" replaced by "2".
        EncryptedPlayerPrefs.SetInt("ActualTask", 3);
        EncryptedPlayerPrefs.SetInt("Steps", 2);
        GameObject spotHolder = null, closeSpot = null, taskHolder = null, closeTask = null, taskButton = null;
        Animator coins = null;
        Host.Load(() =>
        {
            spotHolder = Obj("SpotHolder");
            // The spot close button's fade animator is the `Animator` of its parent "Spot" object.
            closeSpot = Button("Close", Obj("Spot", spotHolder, true, typeof(Animator)), typeof(CancelSpot), true);
            closeSpot.GetComponent<CancelSpot>().mainMenu = mainMenu;
            closeSpot.GetComponent<CancelSpot>().fadeSpot = closeSpot.transform.parent.GetComponent<Animator>();
            taskHolder = Obj("TaskHolder", null, false);
            GameObject task = Obj("Task", taskHolder, true, typeof(Animator));
            closeTask = Button("Close", task, typeof(CancelTask), true);
            Obj("Go", task, true, typeof(BoxCollider2D));
            // Turns off all task colliders, inactive ones included, so the asserts after the tap
            // show the panel turned them on. "Go" is child 1 of the task.
            foreach (Collider2D c in task.GetComponentsInChildren<Collider2D>(true)) c.enabled = false;
            coins = Obj("Coins", null, true, typeof(Animator)).GetComponent<Animator>();
            var cancel = closeTask.GetComponent<CancelTask>();
            cancel.mainMenu = mainMenu;
            cancel.coinsImage = coins;
            // The coin image and the task fade share one animator. The test later sees it enabled
            // while the task is open and disabled after closing.
            cancel.fadeTask = coins;
            cancel.plusSprite = Obj("Plus", null, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            taskButton = Button("TaskButton", mainMenu, typeof(TaskButton));
            Obj("Tag", taskButton, true, typeof(EasyFontTextMesh));
            // The task button opens the panel through this `CancelTask`, so opening and closing
            // use the same object.
            taskButton.GetComponent<TaskButton>().cancelTask = cancel;
        });
        Assert.Equal(LocalizationText.GetText("Mission2").Replace("#", "2"), taskButton.GetComponentInChildren<EasyFontTextMesh>().Text);
        Assert.True(Host.Tap(taskButton));
        Host.Advance(0.5f);
        // Opening the task must activate its holder, enable the coins animator and turn on both
        // the close button and "Go" (child 1 of the task).
        Assert.True(taskHolder.activeSelf && coins.enabled && closeTask.GetComponent<Collider2D>().enabled && closeTask.transform.parent.GetChild(1).GetComponent<Collider2D>().enabled);
        Assert.False(closeTask.GetComponent<CancelTask>().plusSprite.enabled);
        Assert.False(settingsButton.GetComponent<Collider2D>().enabled);

        // One back key press is expected to close both the spot and the task panels, give the
        // settings button its input back, disable the coins animator and show the plus sprite
        // again.
        Host.KeyUp(KeyCode.Escape);
        Host.Advance(0.5f);
        Assert.False(spotHolder.activeSelf);
        Assert.False(taskHolder.activeSelf);
        Assert.True(settingsButton.GetComponent<Collider2D>().enabled);
        Assert.False(coins.enabled);
        Assert.True(closeTask.GetComponent<CancelTask>().plusSprite.enabled);
    }
}
