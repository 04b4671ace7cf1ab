/*
 * Checks the splash, the audio toggles, tips, daily rewards, cards, the free chest and sharing,
 * then the storage, text and tutorial rules those flows depend on. The constructor resets the
 * shared scene and data, sets English and clears the restoring flag before every test. Each test
 * then seeds EncryptedPlayerPrefs (aliased EPP), builds its scene inside Host.Load so every
 * reference is wired before the components start, and drives it with taps, frames and time
 * advances. Ads, notifications, share sheets and app events are read back from StandInAds,
 * StandInNative and StandInFacebook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;
using static TestScene;
using EPP = EncryptedPlayerPrefs;

/// <summary>The splash, music and sound, tips, daily rewards, cards, the free chest and sharing the app; then the
/// saved data, the texts and the tutorial files they rest on.</summary>
public class CoreJobsTests
{
    /// <summary>
    /// Shared by every component that switches looks; tests compare materials by reference, with
    /// pixel as the live look and grey as the locked one.
    /// </summary>
    readonly Material pixel = new Material(), grey = new Material();

    public CoreJobsTests()
    {
        TestScene.Fresh();
        LocalizationText.SetLanguage("EN");
        // A test that left restoring on would silence OnValueChanged for the next test, so the
        // flag is cleared here.
        EPP.restoring = false;
    }

    /// <summary>
    /// Builds an active object with the Animator first and any extra components after it, and
    /// returns the Animator.
    /// </summary>
    static Animator Anim(string name, GameObject parent = null, params Type[] more)
    {
        return Obj(name, parent, true, new[] { typeof(Animator) }.Concat(more).ToArray()).GetComponent<Animator>();
    }

    static EasyFontTextMesh Label(string name, GameObject parent)
    {
        return Obj(name, parent, true, typeof(EasyFontTextMesh)).GetComponent<EasyFontTextMesh>();
    }

    static SpriteRenderer Sprite(string name, GameObject parent)
    {
        return Obj(name, parent, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
    }

    static string Text(Component c) { return c.GetComponent<EasyFontTextMesh>().Text; }

    // ------------------------------------------------------------------ job 1: the splash

    GameObject splash, menu, slots;
    GameLogic logic;

    /// <summary>The splash (FishBuild with two fish slots) and GameLogic, asleep, with 12 fish and 4 treasures.</summary>
    void SplashScene()
    {
        Host.Load(() =>
        {
            MainCamera();
            // GameLogic starts inactive; the splash wakes it, after which GameLogic.Instance
            // refers to it.
            logic = Obj("GameLogic", null, false, typeof(GameLogic)).GetComponent<GameLogic>();
            for (int n = 0; n < 12; n++)
                logic.fishes.Add(new FishData { partName = new[] { "Body" + n, "FinRight" + n }, assetsPositions = new Vector3[2], sprites = new Sprite[2], sortLayer = new int[2], isMirrored = true, climateNumber = 1 });
            for (int t = 0; t < 4; t++) logic.treasures.Add(new TreasureData());
            logic.balloons = new[] { Obj("Balloon0"), Obj("Balloon1") };
            splash = Obj("Splash");
            slots = Obj("Fishes", Obj("Holder", splash), true, typeof(AudioSource), typeof(FishBuild));
            for (int i = 0; i < 2; i++)
            {
                // Each slot holds Fish, then Puppet, with three sprite parts under the puppet;
                // slots start inactive, and the test expects them to be active after the splash.
                GameObject puppet = Anim("Puppet", Anim("Fish", Obj("Slot" + i, slots, false)).gameObject).gameObject;
                for (int j = 0; j < 3; j++) Sprite("Part" + j, puppet);
            }
            FishBuild build = slots.GetComponent<FishBuild>();
            build.gameLogic = logic;
            build.fade = Anim("Fade");
            build.backGround = Obj("Background", null, false);
            build.mainMenu = menu = Obj("MainMenu", null, false);
        });
    }

    [Fact]
    public void Splash_SeedsAndMigratesSaves_SchedulesReminders_AndWakesGameLogic()
    {
        SplashScene();
        // A fresh save gets 23 zero digits for the fish and four zeros for the treasures.
        Assert.Equal(new string('0', 23), EPP.GetString("FishNumbers"));
        Assert.Equal("0000", EPP.GetString("Treasures"));

        // An older save: 11 fish caught once, 10 legendaries, 3 treasures. The new fish and legendary start uncaught.
        TestScene.Fresh();
        // The older save has 21 digits. Migration puts a 0 after the first eleven and another 0 at
        // the end, making 23, and pads the treasures 101 to 1010. A TreasurePorcentage of 50
        // matches 2 of the 4 treasures found.
        EPP.SetString("FishNumbers", new string('1', 11) + new string('2', 10));
        EPP.SetString("Treasures", "101");
        SplashScene();
        Assert.Equal(new string('1', 11) + "0" + new string('2', 10) + "0", EPP.GetString("FishNumbers"));
        Assert.Equal("1010", EPP.GetString("Treasures"));
        Assert.Equal(50, EPP.GetInt("TreasurePorcentage"));
        Transform puppet = slots.transform.GetChild(0).GetChild(0).GetChild(0);
        Assert.True(slots.transform.GetChild(1).gameObject.activeSelf);
        Assert.StartsWith("Body", puppet.GetChild(0).name);
        Assert.True(puppet.GetChild(1).GetComponent<SpriteRenderer>().flipX);
        // The fish has two parts, so the puppet's third sprite gets the name extraPart0, and the
        // mirrored second part has flipX set.
        Assert.Equal("extraPart0", puppet.GetChild(2).name);

        DateTime tomorrow = DateTime.Now.Date.AddDays(1);
        // Two reminders are set for tomorrow at 12:00 and 21:00 with the same text, and the noon
        // reminder's id is kept under midDayId.
        Assert.Equal(new[] { tomorrow.AddHours(12), tomorrow.AddHours(21) }, StandInNative.Notifications.Values.Select(n => n.FireDate).OrderBy(d => d));
        Assert.All(StandInNative.Notifications.Values, n => Assert.Equal("Your cats are waiting. Time to fish!", n.AlertBody));
        Assert.True(StandInNative.Notifications.ContainsKey(EPP.GetString("midDayId")));
        Assert.True(slots.GetComponent<AudioSource>().isPlaying);

        // After 4.5 s the menu replaces the splash, GameLogic is awake and the music source under
        // the camera plays.
        Host.Advance(4.5f);
        Assert.True(menu.activeSelf);
        Assert.False(splash.activeSelf);
        Assert.Same(logic, GameLogic.Instance);
        Assert.Equal(1, logic.tutorialTexts.CatSizeBalloon());
        Assert.True(Camera.main.transform.GetChild(0).GetComponent<AudioSource>().isPlaying);
    }

    // ------------------------------------------------------------------ job 2: music and sound

    static GameObject[] Toggle(string name, GameObject panel, int first)
    {
        GameObject parent = Obj(name, panel);
        return new[] { first, first + 1 }.Select(n =>
        {
            GameObject b = Button(n % 2 == 1 ? "On" : "Off", parent, typeof(MusicSFX));
            b.AddComponent<EasyFontTextMesh>();
            b.GetComponent<MusicSFX>().musicSfx = n;
            return b;
        }).ToArray();
    }

    [Fact]
    public void MusicAndSound_TurnOffAndOn()
    {
        PlayerPrefs.SetInt("music", 1);
        PlayerPrefs.SetInt("SFX", 1);
        GameObject[] music = null, sound = null;
        Host.Load(() =>
        {
            MainCamera();
            Obj("GameLogic", null, true, typeof(GameLogic));
            GameObject panel = Obj("Settings");
            music = Toggle("Music", panel, 1);
            sound = Toggle("SFX", panel, 3);
        });
        AudioSource track = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();
        AudioSource[] ambience = Camera.main.GetComponents<AudioSource>();
        Host.Frame();
        Assert.True(track.isPlaying);
        // Tapping On while the music already plays is expected to be refused, with Tap reporting
        // false.
        Assert.False(Host.Tap(music[0]));

        Assert.True(Host.Tap(music[1]));
        // Five frames give the music time to stop after the Off tap.
        Host.Frame(5);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        Assert.False(track.isPlaying);
        Assert.True(Host.Tap(music[0]));
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(track.isPlaying);

        Assert.True(Host.Tap(sound[1]));
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        // Turning SFX off stops both audio sources on the camera; turning it back on plays both,
        // with the first at volume 0.3.
        Assert.False(ambience[0].isPlaying || ambience[1].isPlaying);
        Assert.True(Host.Tap(sound[0]));
        Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
        Assert.True(ambience[0].isPlaying && ambience[1].isPlaying);
        Assert.Equal(0.3f, ambience[0].volume);
    }

    // ------------------------------------------------------------------ job 5: tips

    [Fact]
    public void Tips_PageBothWaysAndWrap()
    {
        EasyFontTextMesh tip = null, count = null;
        GameObject left = null, right = null;
        Host.Load(() =>
        {
            MainCamera();
            GameObject panel = Obj("Tips");
            tip = Label("Tip", panel);
            count = Label("Count", panel);
            GameObject Arrow(bool toRight)
            {
                GameObject a = Button(toRight ? "Right" : "Left", panel, typeof(ArrowsTips));
                var s = a.GetComponent<ArrowsTips>();
                s.leftRight = toRight;
                s.tipsText = tip;
                s.actualTips = count;
                s.tipsBoing = s.descriptionBoing = s.countBoing = Anim("Boing", panel);
                return a;
            }
            left = Arrow(false);
            right = Arrow(true);
        });
        // There are nine tips. One step right from 1/9 gives 2/9, and two steps left from there go
        // to 1 and then wrap to 9.
        Assert.Equal(("Equip the bait that matches today's weather to catch more fish.", "1/9"), (tip.Text, count.Text));
        Assert.True(Host.Tap(right));
        Assert.Equal(("Repair broken lines in the gear menu.", "2/9"), (tip.Text, count.Text));
        Host.Tap(left);
        Host.Tap(left);
        Assert.Equal(("Catch every fish with three stars to complete your collection.", "9/9"), (tip.Text, count.Text));
    }

    // ------------------------------------------------------------------ job 6: daily rewards

    DailyRewardsButton daily;
    GameObject dailyBanner, days, confirm;
    RewardButton[] rewards;

    /// <summary>The daily-rewards button with its banner (10 day tiles) and the confirm panel: a 100-coin claim
    /// now and a 5-gem claim by ad.</summary>
    void DailyScene(int claims, int cycleStartedDaysAgo, string loginDay = null)
    {
        // The button appears when the days since FirstDayCicle equal the claims already taken.
        // LoginDay defaults to today, and an empty string tests the case of an empty saved day.
        EPP.SetInt("DailyRewards", claims);
        EPP.SetString("FirstDayCicle", DateTime.Now.Date.AddDays(-cycleStartedDaysAgo).ToString());
        EPP.SetInt("SpecialTreasure", 2);
        EPP.SetString("LoginDay", loginDay ?? DateTime.Now.Date.ToString());
        Host.Load(() =>
        {
            MainCamera();
            Catalog.Particles();
            GameObject mainMenu = Obj("MainMenu");
            dailyBanner = Anim("DailyBanner", Obj("DailyHolder")).gameObject;
            Obj("Close", dailyBanner, true, typeof(CircleCollider2D));
            days = Obj("Days", dailyBanner);
            Obj("Chest", dailyBanner, true, typeof(BoxCollider2D));
            Label("Count", Obj("Bubble", Obj("Tag", dailyBanner)));
            for (int i = 4; i < 7; i++) Label("Text" + i, dailyBanner);
            for (int d = 0; d < 10; d++)
            {
                GameObject tile = Obj("Day" + d, days, true, typeof(BoxCollider2D), typeof(DayButton));
                // Tile colliders start disabled; opening the banner is expected to enable only the
                // tile at the index of the claims taken.
                tile.GetComponent<BoxCollider2D>().enabled = false;
                for (int c = 0; c < 9; c++) Sprite("Part" + c, tile);
            }
            daily = Button("DailyRewards", mainMenu, typeof(DailyRewardsButton)).GetComponent<DailyRewardsButton>();
            daily.daysParent = days;
            daily.dailyRewardsBanner = dailyBanner;
            daily.storePlusImage = Sprite("Plus", mainMenu);
            daily.idleChest = daily.yellowTagCount = daily.fadeDailyRewards = Anim("Anim");
            daily.pixelPerfect = pixel;
            daily.blackWhite = grey;
            confirm = Obj("ConfirmHolder", null, false);
            GameObject panel = Anim("Confirm", confirm).gameObject;
            rewards = new[] { (1, 100), (2, 5) }.Select(r =>
            {
                RewardButton b = Button("Reward" + r.Item1, panel, typeof(RewardButton), true).GetComponent<RewardButton>();
                for (int c = 0; c < 4; c++) Sprite("Part" + c, b.gameObject);
                // Each reward's label sits under its fourth sprite part, child 3.
                Label("Label", b.transform.GetChild(3).gameObject);
                b.choiceReward = r.Item1;
                b.quantity = r.Item2;
                b.dailyRewardsButton = daily.gameObject;
                b.dailyRewardsBanner = dailyBanner;
                b.pixelPerfect = pixel;
                b.blackWhite = grey;
                b.fadeConfirmDailyRewards = Anim("Fade");
                return b;
            }).ToArray();
            foreach (DayButton tile in days.GetComponentsInChildren<DayButton>())
            {
                tile.confirmDailyRewards = panel;
                tile.dailyRewardsBanner = dailyBanner;
                tile.fadeConfirmDailyRewards = rewards[0].fadeConfirmDailyRewards;
            }
        });
    }

    [Fact]
    public void DailyRewardsButton_ShowsOnTheClaimDay_HidesAfterAMissedDay_RestartsAfterTen()
    {
        // Two claims with a cycle begun two days ago shows the button. Begun three days ago, one
        // day was missed, and the button hides.
        DailyScene(2, 2);
        Assert.True(daily.gameObject.activeSelf);
        Assert.False(dailyBanner.transform.parent.gameObject.activeSelf);

        TestScene.Fresh();
        DailyScene(2, 3);
        Assert.False(daily.gameObject.activeSelf);

        TestScene.Fresh();
        DailyScene(2, 2, "");
        Assert.Equal(DateTime.Now.Date.ToString(), EPP.GetString("LoginDay")); // an empty login day is saved as today

        TestScene.Fresh();
        // Ten claims after ten days ends a cycle: the count resets to 0, the cycle restarts today,
        // and tile 0 becomes the tappable one.
        DailyScene(10, 10);
        Assert.True(daily.gameObject.activeSelf);
        Assert.Equal(0, EPP.GetInt("DailyRewards"));
        Assert.Equal(DateTime.Now.Date.ToString(), EPP.GetString("FirstDayCicle"));
        Assert.True(Host.Tap(daily.gameObject));
        Host.Advance(0.5f);
        Assert.True(days.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled); // the new cycle's first day, this launch
    }

    [Fact]
    public void DailyRewards_ClaimNow_AndByAd()
    {
        DailyScene(3, 3);
        Assert.True(Host.Tap(daily.gameObject));
        Host.Advance(0.5f);
        Assert.True(dailyBanner.activeInHierarchy);
        // With 3 claims, only tile 3, the fourth, takes input.
        Assert.Equal(new[] { false, false, false, true, false }, days.GetComponentsInChildren<BoxCollider2D>().Take(5).Select(c => c.enabled));

        Assert.True(Host.Tap(days.transform.GetChild(3).gameObject));
        Assert.True(confirm.activeSelf);
        // While the confirm panel is open, the banner's close button stays disabled.
        Assert.False(dailyBanner.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled);
        Assert.True(Host.Tap(rewards[0].gameObject));
        Host.Advance(0.5f);
        Assert.Equal(100, EPP.GetInt("coin_currency_ID"));
        Assert.Equal(4, EPP.GetInt("DailyRewards"));
        Assert.False(confirm.activeSelf);
        Assert.True(days.transform.GetChild(3).GetChild(0).gameObject.activeSelf);
        Assert.False(Host.Tap(days.transform.GetChild(3).gameObject)); // the claimed tile opens no second, dead confirm panel

        TestScene.Fresh();
        DailyScene(3, 3);
        Assert.True(Host.Tap(daily.gameObject));
        Host.Advance(0.5f);
        Assert.True(Host.Tap(days.transform.GetChild(3).gameObject));
        // The ad claim pays 5 gems, counts the claim and logs a DailyRewardAds app event.
        Assert.True(Host.Tap(rewards[1].gameObject));
        Host.Advance(0.5f);
        Assert.Equal(1, StandInAds.RewardedShown);
        Assert.Equal(5, EPP.GetInt("jewel_currency_ID"));
        Assert.Equal(4, EPP.GetInt("DailyRewards"));
        Assert.Equal("DailyRewardAds", StandInFacebook.AppEvents.Last().Name);
        Assert.False(confirm.activeSelf);

        TestScene.Fresh();
        DailyScene(3, 3);
        Host.Tap(daily.gameObject);
        Host.Advance(0.5f);
        Host.Tap(days.transform.GetChild(3).gameObject);
        StandInAds.CloseNextEarly();
        Assert.True(Host.Tap(rewards[1].gameObject));
        Assert.True(Host.Tap(rewards[1].gameObject)); // an ad closed before its reward leaves the choices live
        Assert.Equal((5, 4), (EPP.GetInt("jewel_currency_ID"), EPP.GetInt("DailyRewards")));

        TestScene.Fresh();
        DailyScene(3, 3);
        rewards[0].quantity = 10; // ten is jewels here too, as by ad
        Host.Tap(daily.gameObject);
        Host.Advance(0.5f);
        Host.Tap(days.transform.GetChild(3).gameObject);
        Assert.True(Host.Tap(rewards[0].gameObject));
        Assert.Equal((10, 0), (EPP.GetInt("jewel_currency_ID"), EPP.GetInt("coin_currency_ID")));
    }

    // ------------------------------------------------------------------ job 7: cards

    CardsBanner cards;
    GameObject cardsHolder, cancelCards, ok;
    CardsButton[] deck;
    EasyFontTextMesh cardText, revealText;
    Sprite[] prizes;

    /// <summary>
    /// Builds the cards button, its banner with three cards, an Ok button and a cancel button, plus
    /// six prize sprites Prize0 to Prize5 indexed by prize value. Every banner collider starts
    /// disabled. Two frames run afterwards so the components finish starting before the test acts.
    /// </summary>
    void CardsScene()
    {
        Host.Load(() =>
        {
            MainCamera();
            Catalog.Particles();
            GameObject mainMenu = Obj("MainMenu");
            cardsHolder = Obj("CardsHolder", null, false);
            Animator banner = Anim("CardsBanner", cardsHolder), fade = Anim("Fade");
            cancelCards = Button("Cancel", banner.gameObject, typeof(CancelCards), true);
            CircleCollider2D cancelCollider = cancelCards.GetComponent<CircleCollider2D>();
            GameObject table = Anim("Cards", banner.gameObject).gameObject;
            ok = Button("Ok", banner.gameObject, typeof(OkButton));
            ok.AddComponent<Animator>();
            Animator reveal = Anim("WatchReveal", banner.gameObject, typeof(EasyFontTextMesh)), description = Anim("Description", banner.gameObject, typeof(EasyFontTextMesh));
            revealText = reveal.GetComponent<EasyFontTextMesh>();
            cardText = description.GetComponent<EasyFontTextMesh>();
            prizes = Enumerable.Range(0, 6).Select(i => new Sprite { name = "Prize" + i }).ToArray();
            deck = Enumerable.Range(0, 3).Select(i =>
            {
                GameObject card = Button("Card" + i, table, typeof(CardsButton));
                card.AddComponent<Animator>();
                card.AddComponent<SpriteRenderer>();
                Sprite("Prize", card);
                var c = card.GetComponent<CardsButton>();
                c.cardNumber = i;
                c.buttonOk = ok;
                c.cancelBanner = cancelCollider;
                c.pixelPerfect = pixel;
                c.blackWhite = grey;
                c.watchReveal = reveal;
                c.descriptionText = description;
                return c;
            }).ToArray();
            var o = ok.GetComponent<OkButton>();
            o.cardsAnimation = table;
            o.cancelBanner = cancelCollider;
            o.pixelPerfect = pixel;
            o.blackWhite = grey;
            o.watchReveal = reveal;
            o.descriptionCardText = description;
            cards = Button("Cards", mainMenu, typeof(CardsBanner)).GetComponent<CardsBanner>();
            Sprite("Icon", cards.gameObject);
            Label("Countdown", cards.gameObject);
            cards.cardsComponents = cardsHolder;
            cards.cardsAnimation = table;
            cards.storePlusSprite = Sprite("Plus", mainMenu);
            cards.cancelBanner = cancelCollider;
            cards.cardAvailableText = Anim("Available", banner.gameObject);
            cards.timerText = Anim("Clock", banner.gameObject, typeof(EasyFontTextMesh));
            cards.watchAdText = reveal;
            cards.cardsBanner = banner;
            cards.fadeCards = fade;
            cards.pixelPerfect = pixel;
            cards.blackWhite = grey;
            cards.pricesImages = prizes;
            foreach (Collider2D c in cardsHolder.GetComponentsInChildren<Collider2D>(true)) c.enabled = false;
            var cancel = cancelCards.GetComponent<CancelCards>();
            cancel.mainMenu = mainMenu;
            cancel.cardsButton = cards;
            cancel.storePlusSprite = cards.storePlusSprite;
            cancel.cardsBanner = banner;
            cancel.fadeCards = fade;
        });
        Host.Frame(2);
    }

    /// <summary>
    /// Prize value p pays prizeAmounts[p] under prizeKeys[p]: 0 pays 250 coins, 1 pays 3 gems, and
    /// 2 to 5 pay one of their key each.
    /// </summary>
    static readonly string[] prizeKeys = { "coin_currency_ID", "jewel_currency_ID", "PowerUp1Card", "PowerUp8Card", "PowerUp7Card", "PowerUp9" };
    static readonly int[] prizeAmounts = { 250, 3, 1, 1, 1, 1 };

    [Fact]
    public void Cards_LockedCountdown_ThreePrizes_PrizeByAd_Ok_AndTheSixHourLock()
    {
        // A lock three hours ahead reads 02h:59m, because a moment has already passed. Every card
        // is then grey, and taps on it are refused.
        EPP.SetString("CardsTime", DateTime.Now.AddHours(3).ToString());
        CardsScene();
        Assert.Equal("02h:59m", Text(cards.transform.GetChild(1)));
        Assert.True(Host.Tap(cards.gameObject));
        Host.Advance(0.5f);
        Assert.True(cardsHolder.activeSelf);
        Assert.All(deck, c => Assert.Same(grey, c.GetComponent<SpriteRenderer>().sharedMaterial));
        Assert.False(Host.Tap(deck[0].gameObject));

        TestScene.Fresh();
        // A 0 digit in the fish string and in the treasures string leaves uncaught fish and a
        // missing treasure among the possible prizes.
        EPP.SetString("FishNumbers", "0123");
        EPP.SetString("Treasures", "01");
        CardsScene();
        Assert.False(cards.transform.GetChild(1).gameObject.activeSelf);
        Assert.True(Host.Tap(cards.gameObject));
        Host.Advance(0.5f);
        int[] won = deck.Select(c => c.priceValue).ToArray();
        Assert.All(deck, c => Assert.Same(prizes[c.priceValue], c.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite));
        Assert.Equal(won.Where(p => p != 0), won.Where(p => p != 0).Distinct()); // only coins hold two entries
        Assert.Equal("Watch an ad and pick a card!", revealText.Text);

        // The first pick plays an ad and pays that card's prize at once; its description appears 2
        // s later.
        Assert.True(Host.Tap(deck[1].gameObject));
        Assert.Equal(1, StandInAds.RewardedShown);
        Assert.Equal(prizeAmounts[won[1]], EPP.GetInt(prizeKeys[won[1]]));
        Host.Advance(2f);
        Assert.Equal(LocalizationText.GetText("CardsDescription" + (won[1] + 1)), cardText.Text);

        Assert.True(Host.Tap(ok));
        Host.Advance(3f);
        Assert.Equal("One more ad, one more card!", revealText.Text);
        // After Ok, the card already picked (deck[1]) no longer takes input, while the other two
        // do.
        Assert.Equal(new[] { true, false, true }, deck.Select(c => c.GetComponent<BoxCollider2D>().enabled));
        Assert.True(Host.Tap(deck[0].gameObject)); // the second card's ad pays that card alone
        // The totals equal the two picked prizes summed per key, so if both cards hold the same
        // prize, the key gets it twice.
        Assert.Equal(prizeKeys.Select((key, p) => (won[0] == p ? prizeAmounts[p] : 0) + (won[1] == p ? prizeAmounts[p] : 0)), prizeKeys.Select(EPP.GetInt));
        Host.Advance(3f);

        Assert.True(Host.Tap(cancelCards));
        Host.Advance(1.5f);
        Assert.False(cardsHolder.activeSelf);
        // Closing starts a six-hour lock, saved in CardsTime and shown on the button as 05h:5
        // followed by the minute digit.
        Assert.InRange((DateTime.Parse(EPP.GetString("CardsTime")) - DateTime.Now).TotalHours, 5.99, 6);
        Assert.StartsWith("05h:5", Text(cards.transform.GetChild(1)));
    }

    [Fact]
    public void Cards_WithEveryFishAtThreeStarsAndEveryTreasureFound_DealOnlyCoinsGemsAndTheBonus()
    {
        EPP.SetString("FishNumbers", "3333");
        EPP.SetString("Treasures", "11");
        CardsScene();
        Assert.True(Host.Tap(cards.gameObject));
        Host.Advance(0.5f);
        // With every fish at three stars and every treasure found, only values 0, 1 and 5 are
        // dealt.
        Assert.All(deck, c => Assert.Contains(c.priceValue, new[] { 0, 1, 5 }));
    }

    [Fact]
    public void Cards_AnAdClosedBeforeItsReward_LeavesNoHandlerForTheNextAd()
    {
        CardsScene();
        Assert.True(Host.Tap(cards.gameObject));
        Host.Advance(0.5f);
        StandInAds.CloseNextEarly();
        Assert.True(Host.Tap(deck[0].gameObject));
        StandInAds.CloseNextEarly();
        Assert.True(Host.Tap(deck[1].gameObject));
        Assert.True(Host.Tap(deck[1].gameObject)); // pays that card, once
        // The two ads closed early paid nothing, and the third pays deck[1]'s prize once, so no
        // handler from an abandoned ad stayed attached.
        Assert.Equal(prizeKeys.Select((key, p) => deck[1].priceValue == p ? prizeAmounts[p] : 0), prizeKeys.Select(EPP.GetInt));
    }

    [Fact]
    public void Cards_WithEveryFishCaughtAndATreasureMissing_GiveTheCaughtFishWeightToEntryFive()
    {
        EPP.SetString("FishNumbers", "1233");
        EPP.SetString("Treasures", "01");
        CardsScene();
        for (int seed = 0; ; seed++) // a first spin of 84..86: entry 5 (prize 4) spans 70..86 once it holds the weight
        {
            // Reseeding with the seed that was found makes the first Range(1, 101) draw made after
            // it take that value.
            UnityEngine.Random.InitState(seed);
            if (UnityEngine.Random.Range(1, 101) is >= 84 and <= 86) { UnityEngine.Random.InitState(seed); break; }
        }
        Assert.True(Host.Tap(cards.gameObject));
        Assert.Equal(4, deck[0].priceValue);
    }

    // ------------------------------------------------------------------ job 8: the free chest

    [Fact]
    public void Chest_AdPays_TheDoubleOfferPaysTwice_ThenTheFourHourLockAndItsReminder()
    {
        TreasureGiftButton button = null;
        OpenTreasureButton open = null;
        Animator chest = null;
        EasyFontTextMesh quantity = null;
        Host.Load(() =>
        {
            MainCamera();
            Catalog.Particles();
            GameObject mainMenu = Obj("MainMenu");
            GameObject holder = Obj("ChestHolder", null, false);
            Animator banner = Anim("ChestBanner", holder), fade = Anim("Fade");
            for (int i = 0; i < 4; i++) Label("Text" + i, banner.gameObject);
            GameObject cancel = Button("Cancel", banner.gameObject, typeof(CancelGiftTreasure), true);
            open = Button("Open", banner.gameObject, typeof(OpenTreasureButton)).GetComponent<OpenTreasureButton>();
            open.gameObject.AddComponent<Animator>();
            open.gameObject.AddComponent<SpriteRenderer>();
            Label("Label", open.gameObject);
            Animator A(string name) { return Anim(name, banner.gameObject); }
            chest = A("Chest");
            Animator timer = Anim("Timer", banner.gameObject, typeof(EasyFontTextMesh)), count = Anim("Quantity", banner.gameObject, typeof(EasyFontTextMesh));
            quantity = count.GetComponent<EasyFontTextMesh>();
            button = Button("Chest", mainMenu, typeof(TreasureGiftButton)).GetComponent<TreasureGiftButton>();
            Sprite("Icon", button.gameObject);
            Label("Countdown", button.gameObject);
            open.circleImage = Obj("Circle", banner.gameObject);
            open.circleTimer = A("CircleTimer").gameObject;
            Label("Count", open.circleTimer);
            open.circleTimer.SetActive(false);
            open.coinsGemImage = Sprite("Reward", banner.gameObject);
            open.imagePriceChest = Sprite("Price", banner.gameObject);
            open.treasureGiftButton = button;
            // The button and the open button share the chest and text animators, so either one
            // drives the same banner state.
            open.chest = button.chest = chest;
            open.watchAdText = button.watchAdText = A("WatchAd");
            open.wantSomeText = button.wantSomeText = A("WantSome");
            open.coinGemParent = button.coinImage = A("CoinGem");
            open.quantityText = button.quantityText = count;
            open.openChestText = button.openChestText = A("OpenChest");
            open.timerText2 = button.timerText2 = timer;
            open.watchDoubleText = button.watchDoubleText = A("Double");
            open.pixelPerfect = pixel;
            open.blackWhite = grey;
            button.treasureComponents = holder;
            button.openWatchButton = open.gameObject;
            button.storePlusSprite = Sprite("Plus", mainMenu);
            button.cancelGiftTreasure = cancel.GetComponent<CircleCollider2D>();
            button.treasureBanner = banner;
            button.fadeTreasure = fade;
            var close = cancel.GetComponent<CancelGiftTreasure>();
            close.storePlusSprite = button.storePlusSprite;
            close.mainMenu = mainMenu;
            close.treasureGiftButton = button;
            close.openWatchButton = open;
            close.treasureBanner = banner;
            close.fadeTreasure = fade;
        });
        Host.Frame(2);
        // With no TreasureTime saved, the chest starts ready, with TimeUp set.
        Assert.True(chest.GetBool("TimeUp"));
        Assert.True(Host.Tap(button.gameObject));
        Host.Advance(0.5f);

        // The first open pays either 300, 400 or 500 coins or 2, 3 or 4 gems, never both, and
        // shows the amount as x followed by the number.
        Assert.True(Host.Tap(open.gameObject));
        int coins = EPP.GetInt("coin_currency_ID"), gems = EPP.GetInt("jewel_currency_ID");
        Assert.True(coins == 0 ? new[] { 2, 3, 4 }.Contains(gems) : gems == 0 && new[] { 300, 400, 500 }.Contains(coins));
        Assert.Equal("x" + (coins + gems), quantity.Text);
        // One second later the double offer's circle countdown appears.
        Host.Advance(1f);
        Assert.True(open.circleTimer.activeSelf);
        StandInAds.CloseNextEarly();
        Assert.True(Host.Tap(open.gameObject)); // closed before its reward: the offer's countdown runs on
        string left = Text(open.circleTimer.transform.GetChild(0));
        Host.Advance(1.1f);
        Assert.NotEqual(left, Text(open.circleTimer.transform.GetChild(0)));

        // The double offer pays twice the first amount, so after three ads, one of them closed
        // early, the total is three times the first amount. The circle hides, and the chest locks
        // for four hours with a reminder at the same moment, whose id is kept under ChestNotif.
        Assert.True(Host.Tap(open.gameObject));
        Assert.Equal(3, StandInAds.RewardedShown);
        Assert.Equal(3 * (coins + gems), EPP.GetInt(coins == 0 ? "jewel_currency_ID" : "coin_currency_ID"));
        Assert.False(open.circleTimer.activeSelf);
        CrossPlatformNotification reminder = StandInNative.Notifications[EPP.GetString("ChestNotif")];
        Assert.Equal("Your chest is ready. Come and open it!", reminder.AlertBody);
        Assert.InRange((reminder.FireDate - DateTime.Now).TotalHours, 3.99, 4);
        Assert.InRange((DateTime.Parse(EPP.GetString("TreasureTime")) - DateTime.Now).TotalHours, 3.99, 4);
        Host.Advance(1.1f);
        Assert.False(chest.GetBool("TimeUp"));
        // The main-menu button then counts down from just under four hours.
        Assert.StartsWith("03h:5", Text(button.transform.GetChild(1)));
    }

    // ------------------------------------------------------------------ job 19: share the app

    [Fact]
    public void ShareButton_SendsTheAppImageToTheShareSheet()
    {
        GameObject share = null;
        var image = new Texture2D(64, 64);
        Host.Load(() =>
        {
            MainCamera();
            share = Button("Share", Obj("Panel"), typeof(ShareButton));
            share.AddComponent<Animator>();
            share.GetComponent<ShareButton>().textureBytes = image;
        });
        Assert.True(Host.Tap(share));
        // The texture set as textureBytes is the single image on the single share sheet.
        Assert.Same(image, Assert.Single(StandInNative.ImagesOf(Assert.Single(StandInNative.SharedSheets))));
    }

    // ------------------------------------------------------------------ the rules

    [Fact]
    public void EncryptedPlayerPrefs_RoundTripUnderTheCallersKey_NeverStoredPlain()
    {
        // Values are kept under the caller's own key, but the raw PlayerPrefs strings contain
        // neither 1234 nor 0123.
        EPP.SetInt("coin_currency_ID", 1234);
        EPP.SetString("FishNumbers", "0123");
        Assert.Equal(1234, EPP.GetInt("coin_currency_ID"));
        Assert.Equal("0123", EPP.GetString("FishNumbers"));
        Assert.True(PlayerPrefs.HasKey("coin_currency_ID"));
        Assert.DoesNotContain("1234", PlayerPrefs.GetString("coin_currency_ID"));
        Assert.DoesNotContain("0123", PlayerPrefs.GetString("FishNumbers"));

        // A missing key reads as 0 or as an empty string, and DeleteKey removes the underlying
        // PlayerPrefs entry.
        Assert.False(EPP.HasKey("Level"));
        Assert.Equal(0, EPP.GetInt("Level"));
        Assert.Equal("", EPP.GetString("Level"));
        EPP.DeleteKey("coin_currency_ID");
        Assert.False(PlayerPrefs.HasKey("coin_currency_ID"));
        Assert.Equal(0, EPP.GetInt("coin_currency_ID"));
    }

    [Fact]
    public void OnValueChanged_FollowsEachChange_ButIsSilentWhileRestoring()
    {
        // SetInt, SetString and DeleteKey each raise OnValueChanged with their key. With restoring
        // on, the writes still happen (Level reads 4) but raise nothing.
        var changed = new List<string>();
        Action<string> record = changed.Add;
        EPP.OnValueChanged += record;
        try
        {
            EPP.SetInt("Level", 3);
            EPP.SetString("FishNumbers", "1");
            EPP.DeleteKey("Level");
            EPP.restoring = true;
            EPP.SetInt("Level", 4);
            EPP.DeleteKey("FishNumbers");
        }
        finally
        {
            // Reset in finally so a failed assertion cannot leave the flag or the handler in place
            // for later tests.
            EPP.restoring = false;
            EPP.OnValueChanged -= record;
        }
        Assert.Equal(new[] { "Level", "FishNumbers", "Level" }, changed);
        Assert.Equal(4, EPP.GetInt("Level"));
    }

    [Fact]
    public void LocalizationText_HasEveryLanguage_AndAKeyTheFileLacksComesBackAsItself()
    {
        // A key the text file lacks comes back unchanged as its own text.
        Assert.Equal("NoSuchText", LocalizationText.GetText("NoSuchText"));
        var yes = new HashSet<string>();
        // Twelve language codes, where FishName187 must resolve in each. At least ten distinct
        // words for Yes leaves room for a few languages to share one.
        foreach (string code in new[] { "EN", "ES", "PO", "CHS", "CHT", "GER", "RU", "TRK", "JP", "FR", "KR", "HD" })
        {
            LocalizationText.SetLanguage(code);
            yes.Add(LocalizationText.GetText("Yes"));
            Assert.NotEqual("FishName187", LocalizationText.GetText("FishName187"));
        }
        Assert.True(yes.Count >= 10);
    }

    [Fact]
    public void GameLogic_LoadsTheTutorialFileOfEachLanguage()
    {
        var firstLines = new HashSet<string>();
        // Languages 0 to 11 each load a tutorial that starts at node 0 with destination node 1.
        for (int language = 0; language <= 11; language++)
        {
            TestScene.Fresh();
            PlayerPrefs.SetInt("language", language);
            GameLogic logic = null;
            Host.Load(() => { MainCamera(); logic = Obj("GameLogic", null, true, typeof(GameLogic)).GetComponent<GameLogic>(); });
            TutorialConversation tutorial = logic.tutorialTexts;
            Assert.Equal((0, 1), (tutorial.TutorialNodeId(), tutorial.DestinationNode()));
            firstLines.Add(tutorial.CatNodeText());
        }
        Assert.Equal(11, firstLines.Count); // Hindi reads the English file
    }
}
