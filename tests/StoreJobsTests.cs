/*
 * Builds the gear scene with GearScene.Build and drives the store through taps, escape presses,
 * typed codes and casts. Results are read back through EncryptedPlayerPrefs, the Coins and Gems
 * helpers, StandInStore records and panel states. In these tests a tap with no matching PayNext is
 * recorded in StandInStore.Attempts and grants nothing, while SetPrice supplies the price text.
 * TestScene.Fresh runs before each test.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static GearScene;

/// <summary>The store (packs, ad pack, promos, power-ups) through the billing stand-in, the post-cast banners, secret codes and levels.</summary>
public class StoreJobsTests
{
    public StoreJobsTests()
    {
        TestScene.Fresh();
    }

    /// <summary>
    /// Reads the VIPMember count that the purchases below raise.
    /// </summary>
    static int Vip { get { return EncryptedPlayerPrefs.GetInt("VIPMember"); } }

    static GearScene OpenStore()
    {
        // Returns with the store button already tapped, so storeHolder is shown.
        GearScene s = Build(false);
        Tap(s.storeButton);
        return s;
    }

    [Fact]
    public void PacksGrantOnlyWhenPaidAndVipUnlocksGear()
    {
        Saved(12);
        Coins = 100;
        Gems = 5;
        // The VIP count starts at 1950. The paid pack 1 adds 25 to reach 1975, pack 2 adds 50 to
        // reach 2025, and the ad pack adds 5 to reach 2030.
        EncryptedPlayerPrefs.SetInt("VIPMember", 1950);
        // What the game's ad state reads as the video closes (before AdsController's own close asks for the next one).
        bool? loadedAtClose = null;
        RewardBasedVideoAd.Instance.OnAdClosed += (o, e) => loadedAtClose = AdsController.Loaded;
        GearScene s = OpenStore();
        Assert.True(s.storeHolder.activeSelf);

        Tap(s.packs[1]);
        // The unpaid tap is recorded as an attempt, and coins, gems and VIP stay unchanged.
        Assert.Equal(new[] { "pack1_id" }, StandInStore.Attempts);
        Assert.Equal(100, Coins);
        Assert.Equal(5, Gems);
        Assert.Equal(1950, Vip);

        StandInStore.PayNext("pack1_id");
        Tap(s.packs[1]);
        // The paid pack 1 raises coins from 100 to 1100 and gems from 5 to 20.
        Assert.Equal(1100, Coins);
        Assert.Equal(20, Gems);
        Assert.Equal(1975, Vip);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("CatCharacter9"));

        StandInStore.PayNext("pack2_id");
        Tap(s.packs[2]);
        Assert.Equal(2025, Vip);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatCharacter9"));
        // In each of slots 1 to 3, the Rod6 and Line6 values add up to 2.
        for (int slot = 1; slot < 4; slot++)
            Assert.Equal(2, EncryptedPlayerPrefs.GetInt("Slot" + slot + "Rod6") + EncryptedPlayerPrefs.GetInt("Slot" + slot + "Line6"));
        Assert.Equal(6, EncryptedPlayerPrefs.GetInt("GearUnlock"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatCollection"));

        StandInAds.CloseNextEarly(); // closed without its reward, then watched to the end: granted once
        // Both taps show a video, but coins rise from 1100 to 3250 only once, for the video
        // watched to the end.
        Tap(s.packs[0]);
        Tap(s.packs[0]);
        Assert.Equal(2, StandInAds.RewardedShown);
        Assert.Equal(3250, Coins);
        Assert.Equal(2030, Vip);
        // AdsController.Loaded reads false at the moment the video closes.
        Assert.False(loadedAtClose);

        Application.platform = RuntimePlatform.WindowsPlayer;
        // On WindowsPlayer the pack 3 tap adds no attempt. The count stays at 3: pack 1 twice and
        // pack 2 once.
        Tap(s.packs[3]);
        Assert.Equal(3, StandInStore.Attempts.Count);
    }

    [Fact]
    public void PricesComeFromTheStoreOnlyOnline()
    {
        StandInStore.SetPrice("pack1_id", "$0.99");
        GearScene s = OpenStore();
        // The price label of pack 1 is shown with the price that SetPrice gave it.
        EasyFontTextMesh price = Kid(s.packs[1], 6, 0).GetComponent<EasyFontTextMesh>();
        Assert.Equal("$0.99", price.Text);

        Tap(Kid(s.storeBanner, 0));
        Assert.False(s.storeHolder.activeSelf);
        // With no network, reopening the store keeps the earlier $0.99 even though the price is
        // now $1.99.
        Application.internetReachability = NetworkReachability.NotReachable;
        StandInStore.SetPrice("pack1_id", "$1.99");
        Tap(s.storeButton);
        Assert.Equal("$0.99", price.Text);
    }

    [Fact]
    public void StarterPromoAndPowerUpGrantsShowWhatIsOwned()
    {
        Saved(12);
        GearScene s = Build(false);
        Tap(s.promoButton);
        Assert.True(s.promoButton.GetComponent<PromoButton>().bannerEnter);
        StandInStore.PayNext("promo1_id");
        // The paid starter promo grants its items and closes its panel, clearing bannerEnter.
        Tap(s.buyPromo);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("StarterPack"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatCharacter2"));
        Assert.Equal(2500, Coins);
        Assert.Equal(34, EncryptedPlayerPrefs.GetInt("BaitQuantity0"));
        Assert.False(s.promoPanel.transform.parent.gameObject.activeSelf);
        Assert.False(s.promoButton.GetComponent<PromoButton>().bannerEnter);

        s.powerUpsPanel.transform.parent.gameObject.SetActive(true);
        // The power-ups panel is shown by hand, and a frame runs before the owned marks are read.
        Host.Frame();
        Assert.False(s.powerUps[2].ownedMark.activeSelf);
        StandInStore.PayNext("powerup2_id");
        Tap(s.powerUps[2].gameObject);
        // Buying power-up 2 marks it as owned, leaves the mark on power-up 3 off and closes the
        // panel.
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("PowerUp2"));
        Assert.True(s.powerUps[2].ownedMark.activeSelf);
        Assert.False(s.powerUps[3].ownedMark.activeSelf);
        Assert.False(s.powerUpsPanel.transform.parent.gameObject.activeSelf);
    }

    /// <summary>The last banner gone (its menu given back), opens the gear panel of slot 1 and casts.</summary>
    static void Cast(GearScene s, int launches)
    {
        // Turns the menu colliders back on, since a banner shown by an earlier cast may have left
        // them off.
        foreach (Collider2D c in s.mainMenu.GetComponentsInChildren<Collider2D>()) c.enabled = true;
        Tap(s.gearOption);
        // The launch count is set after the gear panel opens and before Ready, so the close reads
        // it.
        EncryptedPlayerPrefs.SetInt("RodLaunches", launches);
        Tap(s.ready);
        Assert.False(s.gearHolder.activeSelf);
    }

    static bool Shown(GameObject banner) { return banner.transform.parent.gameObject.activeSelf && banner.GetComponent<Animator>().GetBool("Grow"); }

    [Fact]
    public void ClosingTheGearPanelAfterACastShowsItsBanner()
    {
        Saved(12);
        Gems = 0;
        StandInStore.SetPrice("powerup4_id", "$2.99");
        GearScene s = Build(false);
        // With 3 launches, the food-fish banner shows the first time. After it is hidden, a second
        // cast with 3 launches shows nothing.
        Cast(s, 3);
        Assert.True(Shown(s.foodFish));
        s.foodFish.transform.parent.gameObject.SetActive(false);
        Cast(s, 3);
        Assert.False(Shown(s.foodFish));
        Assert.All(s.mainMenu.GetComponentsInChildren<Collider2D>(), c => Assert.True(c.enabled)); // no banner: the menu is back

        Cast(s, 5);
        Assert.True(Shown(s.remember));
        s.remember.transform.parent.gameObject.SetActive(false);
        Cast(s, 5);
        Assert.False(Shown(s.remember));

        Cast(s, 6);
        Assert.True(Shown(s.instantCatch));
        Tap(Kid(s.instantCatch, 0));
        // Tapping the instant-catch banner's first child takes gems from 0 to 3 and closes the
        // banner.
        Assert.Equal(3, Gems);
        Assert.False(s.instantCatch.transform.parent.gameObject.activeSelf);

        Cast(s, 10);
        Assert.True(Shown(s.promoPanel));
        Tap(Kid(s.promoPanel, 0));
        // With power-ups 1, 2, 3, 5 and 6 owned, the offer that was on 1 is expected to move to 4
        // and show its $2.99 price.
        foreach (int n in new[] { 1, 2, 3, 5, 6 }) EncryptedPlayerPrefs.SetInt("PowerUp" + n, 1);
        s.powerUps[0].powerupNumber = 1; // the offer shown last time, of a power-up now owned
        Cast(s, 20);
        Assert.True(Shown(s.offerBanner));
        Assert.Equal(4, s.powerUps[0].powerupNumber);
        Host.Frame();
        Assert.False(s.powerUps[0].ownedMark.activeSelf);
        Assert.Equal("$2.99", Kid(s.offerBanner, 3).GetComponent<EasyFontTextMesh>().Text);
        Tap(Kid(s.offerBanner, 0));
        Cast(s, 30);
        Assert.True(Shown(s.promoPanel));
    }

    static void Type(GearScene s, string code)
    {
        var field = s.codes.GetComponent<UnityEngine.UI.InputField>();
        field.text = "";
        // The code is appended one character at a time. Advancing 1.5 seconds then lets the
        // field's check run.
        foreach (char c in code) field.text += c;
        Host.Advance(1.5f);
    }

    [Fact]
    public void SecretCodesRewardOnceAndLevelCodesRaiseTheLevel()
    {
        Saved(12);
        GearScene s = Build();
        Type(s, "12377495");
        Assert.Equal(1000, Coins);
        Assert.Equal(15, Gems);
        // Entering the same code again, or entering 11111111, leaves coins at 1000 and gems at 15.
        Type(s, "12377495");
        Type(s, "11111111");
        Assert.Equal(1000, Coins);
        Assert.Equal(15, Gems);

        Type(s, "26743456");
        // The level code sets Level to 25, resets FishestoLevel to 0 and updates the level button
        // text.
        Assert.Equal(25, EncryptedPlayerPrefs.GetInt("Level"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("FishestoLevel"));
        Assert.Equal("25", s.mainMenu.GetComponentInChildren<LevelButton>().levelText.Text);
    }

    [Fact]
    public void PowerUpsAreSeededOnlyOnAFirstRun()
    {
        GearScene s = Build();
        // The first build creates the PowerUp10 key with the value 0.
        Assert.True(PlayerPrefs.HasKey("PowerUp10"));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("PowerUp10"));
        EncryptedPlayerPrefs.SetInt("PowerUp3", 1);
        // A second IAPManager loaded afterwards leaves the PowerUp3 value of 1 as it is.
        Host.Load(() => TestScene.Obj("IAPManager2", null, true, typeof(AudioFromAnim), typeof(IAPManager)));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("PowerUp3"));
    }

    [Fact]
    public void APurchaseFailureLeavesEverythingAsItWas()
    {
        Saved(12);
        Coins = 100;
        Gems = 5;
        GearScene s = OpenStore();
        string[] keys = { "coin_currency_ID", "jewel_currency_ID", "VIPMember", "StarterPack", "CatCharacter2", "CatCharacter9", "Slot1Rod6",
            "BaitQuantity0", "BaitQuantity3", "PowerUp1", "PowerUp2", "PowerUp7", "PowerUp8", "PowerUp10", "CatCollection", "GearUnlock" };
        // Every listed key is read before any purchase, so the test can compare them all
        // afterwards.
        int[] before = keys.Select(EncryptedPlayerPrefs.GetInt).ToArray();
        foreach (GameObject pack in s.packs.Skip(1)) Tap(pack);
        Tap(Kid(s.storeBanner, 0));
        Tap(s.promoButton);
        Tap(s.buyPromo);
        s.powerUpsPanel.transform.parent.gameObject.SetActive(true);
        foreach (PowerUpButton p in s.powerUps.Skip(1).Where(p => p != null)) Tap(p.gameObject);
        // Every id tapped is recorded in tap order: packs 1 to 7, promo 1, then the power-ups
        // other than 9. Paid stays empty and every key keeps its value.
        Assert.Equal(Enumerable.Range(1, 7).Select(n => "pack" + n + "_id").Append("promo1_id")
            .Concat(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 10 }.Select(n => "powerup" + n + "_id")), StandInStore.Attempts);
        Assert.Empty(StandInStore.Paid);
        Assert.Equal(before, keys.Select(EncryptedPlayerPrefs.GetInt).ToArray());
    }
}
