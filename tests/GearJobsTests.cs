/*
 * Drives the gear, cat, catnip, garbage, achievement and mini game 1 scripts through a scene that
 * GearScene builds in code, and checks the saved values, currencies, sorting orders, colliders and
 * Animator state they leave behind. Most tests write a save with Saved and EncryptedPlayerPrefs
 * first and only then call Build, because the scripts read those values as they wake. Build runs
 * Make, which creates the hierarchy, registers named references with Ref and lets Wire fill each
 * script's empty public fields by name. Made supplies shared Animators, sprites and materials for
 * any field name that has no registered reference. Tap then drives the scene and lets 0.7 seconds
 * of animation run after each press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using static GearScene;
using static TestScene;

/// <summary>Gear (rods, lines, baits, the confirm and ready buttons), cats, catnip, garbage, achievements, mini game 1.</summary>
public class GearJobsTests
{
    /// <summary>
    /// xUnit creates a new instance of the class for each test, so TestScene.Fresh runs before
    /// every test.
    /// </summary>
    public GearJobsTests()
    {
        TestScene.Fresh();
    }

    /// <summary>
    /// Reads the sorting order of the first SpriteRenderer in the object or its children. The tests
    /// use it to tell whether an object was brought forward: 7 for a raised prompt, 0 once it drops
    /// back, and 4 for the body on the open gear panel.
    /// </summary>
    static int Order(GameObject go) { return go.GetComponentsInChildren<SpriteRenderer>().First().sortingOrder; }

    /// <summary>The object shows again (its panel reopened): OnEnable reads the saved state anew.</summary>
    static void Reshow(GameObject go) { go.SetActive(false); go.SetActive(true); }

    [Fact]
    public void RodLockedBoughtRefusedAndEquipped()
    {
        // At level 12 with 1600 coins, rod 4 needs level 20 (rodLevels[3]), so it starts locked.
        // Rod 3 costs priceBuy[2] = 1500, which leaves 1600 - 1500 = 100. Rod 2 then costs 500,
        // which is more than the 100 left.
        Saved(12);
        Coins = 1600;
        // With VIPMember set, rod 6 is asserted to read as bought and unlocked without a purchase.
        EncryptedPlayerPrefs.SetInt("VIPMember", 2000);
        GearScene s = Build(false);
        // Opening the gear panel moves slot 1's puppet under puppetParent, raises the body to
        // order 4 and disables the store button's collider. Closing the panel undoes all three.
        Tap(s.gearOption);
        Assert.Same(s.puppetParent.transform, s.puppets[0].transform.parent);
        Assert.Equal(4, Order(s.body));
        Assert.True(s.body.GetComponent<Animator>().GetBool("Equipped"));
        Assert.False(s.storeButton.GetComponent<BoxCollider2D>().enabled);
        RodButton rod2 = s.rods[1], rod3 = s.rods[2], rod4 = s.rods[3];
        Assert.True(rod4.locked);
        Assert.True(s.rods[5].bought && !s.rods[5].locked);

        // Confirming on a locked rod only closes the banner; no Slot1Rod4 key is written.
        Tap(rod4.gameObject);
        Tap(s.confirm);
        Assert.False(s.desc.activeSelf);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Slot1Rod4"));

        // A purchase marks the rod as bought but does not equip it, and it adds one to the
        // GearUnlock counter.
        Tap(rod3.gameObject);
        Tap(s.confirm);
        Assert.Equal(100, Coins);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot1Rod3"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("GearUnlock"));
        Assert.True(rod3.bought && !rod3.selected);
        Assert.False(s.desc.activeSelf);

        // When the buyer is short of coins, nothing is saved and the need-coins prompt is raised
        // to order 7. NoTransaction drops it back to 0 before the description is cancelled.
        Tap(rod2.gameObject);
        Tap(s.confirm);
        Assert.Equal(100, Coins);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Slot1Rod2"));
        Assert.Equal(7, Order(s.needCoins));
        Tap(s.noTx);
        Assert.Equal(0, Order(s.needCoins));
        Tap(s.cancelDesc);

        // Tapping an owned rod equips it. SlotSelectedRod1 holds the rod type, and the sprite
        // comes from rodSprites[type - 1], so rod 3 uses index 2. The Rod node sits at body child
        // 0/0, as Puppet builds it.
        Tap(rod3.gameObject);
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("SlotSelectedRod1"));
        Assert.True(rod3.selected);
        Assert.False(s.rods[0].selected);
        Assert.Equal(rod3.rodSprites[2], Kid(s.body, 0, 0).GetComponent<SpriteRenderer>().sprite);

        // After closing, the puppet is back under CatSlot1.
        Tap(s.closeGear);
        Assert.Same(s.cats.transform.GetChild(0), s.puppets[0].transform.parent);
        Assert.Equal(0, Order(s.body));
        Assert.True(s.storeButton.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void LineBoughtBrokenRepairedWithCoinsAndAdEquipped()
    {
        Saved(12);
        Coins = 1000;
        GearScene s = Build();
        LineButton line2 = s.lines[1];
        Tap(line2.gameObject);
        Tap(s.confirm);
        Assert.Equal(600, Coins);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Slot1Line2"));
        Assert.True(line2.bought && !line2.broken);

        // Setting the life to zero and calling Reshow makes OnEnable read the line as broken.
        EncryptedPlayerPrefs.SetInt("Slot1LineLife2", 0);
        Reshow(line2.gameObject);
        Assert.True(line2.broken);
        Tap(line2.gameObject);
        Tap(s.repair);
        Assert.Equal(500, Coins);
        Assert.Equal(4, EncryptedPlayerPrefs.GetInt("Slot1LineLife2"));
        Assert.False(line2.broken);

        // The ad repair restores the same life without charging coins. RepairGear has counted both
        // repairs, so it reads 2.
        EncryptedPlayerPrefs.SetInt("Slot1LineLife2", 0);
        Reshow(line2.gameObject);
        Tap(line2.gameObject);
        Tap(s.adRepair);
        Assert.Equal(1, StandInAds.RewardedShown);
        Assert.Equal(500, Coins);
        Assert.Equal(4, EncryptedPlayerPrefs.GetInt("Slot1LineLife2"));
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("RepairGear"));

        // An equipped line puts lineColors[type - 1] on the LineRenderer that Puppet adds to the
        // Rod node's second child, at path 0/0/1.
        Tap(line2.gameObject);
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("SlotSelectedLine1"));
        Assert.True(line2.selected);
        Assert.Same(line2.lineColors[1], Kid(s.body, 0, 0, 1).GetComponent<LineRenderer>().colorGradient);
    }

    [Fact]
    public void BaitBoughtWithCoinsAndAdEquippedFaceByClimate()
    {
        // Climate 3 is saved before Build, so the face reads it when it wakes. Bait 2 costs
        // priceBuy[2] = 60, leaving 40 of the 100 coins and a quantity of 10.
        Saved(12);
        Coins = 100;
        EncryptedPlayerPrefs.SetInt("ActualClimate", 3);
        GearScene s = Build();
        MissedTapCat face = s.body.GetComponent<MissedTapCat>();
        Tap(s.baits[2].gameObject);
        // Buying a bait also selects it, so SelectedBait1 changes at once. Under climate 3 the
        // face marks bait 2 as the wrong bait and shows the angry brows.
        Tap(s.repair);
        Assert.Equal(40, Coins);
        Assert.Equal(10, EncryptedPlayerPrefs.GetInt("BaitQuantity2"));
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("SelectedBait1"));
        Assert.True(face.wrongBait);
        Assert.True(face.angryBrows.activeSelf);
        Assert.Same(s.gearOption.GetComponent<GearOption>().yellowBait, s.gearOption.GetComponent<SpriteRenderer>().sprite);

        Tap(s.baits[3].gameObject);
        // The first rewarded ad is closed early, so no reward is given and BaitQuantity3 stays 0.
        // The second ad grants 5 baits and costs no coins.
        StandInAds.CloseNextEarly();
        Tap(s.adRepair);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("BaitQuantity3"));
        Tap(s.adRepair);
        Assert.Equal(40, Coins);
        Assert.Equal(5, EncryptedPlayerPrefs.GetInt("BaitQuantity3"));
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("SelectedBait1"));
        Assert.False(face.wrongBait);
        Assert.Same(face.spritesMouth[2], face.mouth.sprite);

        // Reselecting bait 2 moves the selection back and sets the mouth to spritesMouth[0], while
        // the bait 3 pick used spritesMouth[2].
        Tap(s.baits[2].gameObject);
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("SelectedBait1"));
        Assert.True(s.baits[2].selected && !s.baits[3].selected);
        Assert.Same(face.spritesMouth[0], face.mouth.sprite);
    }

    [Fact]
    public void ClosingABaitBannerDescriptionLeavesTheBaitTabCurrent()
    {
        // With the baitBanner flag set, closing a bait description re-enables the cat tab's
        // collider but leaves the bait tab's collider disabled, so the bait tab stays current.
        Saved(12);
        GearScene s = Build();
        s.cancelDesc.GetComponent<CancelDescription>().baitBanner = true;
        Tap(s.baits[2].gameObject);
        Tap(s.cancelDesc);
        Assert.True(s.gearPanel.transform.Find("TabCat").GetComponent<BoxCollider2D>().enabled);
        Assert.False(s.gearPanel.transform.Find("TabBait").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void ReadyCastsOnlyWithTheFullGearSet()
    {
        // SelectedBait1 = -1 means no bait is chosen, so ReadyButton starts with its collider off.
        Saved(12);
        EncryptedPlayerPrefs.SetInt("SelectedBait1", -1);
        GearScene s = Build();
        BoxCollider2D ready = s.ready.GetComponent<BoxCollider2D>();
        Assert.False(ready.enabled);
        Tap(s.baits[0].gameObject);
        Assert.True(ready.enabled);
        // Each pass zeroes one requirement (rod, line, line life or bait stock), reshows Ready so
        // it rechecks, expects it disabled and restores the value before the next key. All four
        // must hold for Ready to be enabled.
        foreach (string key in new[] { "SlotSelectedRod1", "SlotSelectedLine1", "Slot1LineLife1", "BaitQuantity0" })
        {
            int was = EncryptedPlayerPrefs.GetInt(key);
            EncryptedPlayerPrefs.SetInt(key, 0);
            Reshow(s.ready);
            Assert.False(ready.enabled, key);
            EncryptedPlayerPrefs.SetInt(key, was);
        }
        // With the full set restored, Ready enables again. Tapping it closes the gear holder and
        // returns the body under CatSlot1's third child, which is Puppet1 because S0 and S1 are
        // made before it.
        Reshow(s.ready);
        Assert.True(ready.enabled);
        Tap(s.ready);
        Assert.False(s.gearHolder.activeSelf);
        Assert.Same(s.body.transform.parent, s.cats.transform.GetChild(0).GetChild(2));
        Assert.Equal(2, s.body.GetComponent<Animator>().GetInteger("RandomIdle"));
    }

    [Fact]
    public void CatLockedByLevelBoughtWithGemsEquippedAndInUse()
    {
        // Level 5, with slots 2 and 3 holding cats 3 and 4 and 30 gems. Cell 1 is asserted to show
        // cat type 10, locked, with the UnlockAt2 text and its '#' replaced by 60.
        Saved(5);
        EncryptedPlayerPrefs.SetInt("CatSelected2", 3);
        EncryptedPlayerPrefs.SetInt("CatSelected3", 4);
        EncryptedPlayerPrefs.SetInt("ExtraSlot", 1);
        EncryptedPlayerPrefs.SetInt("StarterPack", 1);
        Gems = 30;
        GearScene s = Build(false);
        Tap(s.gearOption);
        CatCharacterButton cat10 = s.cells[0], cat2 = s.cells[2];
        Assert.Equal(10, cat10.catType);
        Assert.True(cat10.locked);
        Assert.Equal(LocalizationText.GetText("UnlockAt2").Replace("#", "60"), Kid(cat10.gameObject, 4).GetComponent<EasyFontTextMesh>().Text);
        Assert.True(!cat2.locked && !cat2.bought);

        // Cat 2 costs priceCharacters[1] = 20 gems, so 30 becomes 10. CatCollection counts the
        // purchase, and the cat is bought but not yet selected.
        Tap(cat2.gameObject);
        Tap(s.confirm);
        Assert.Equal(10, Gems);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatCharacter2"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatCollection"));
        Assert.True(cat2.bought && !cat2.selected);

        // The second tap equips cat 2 for slot 1. The body sprite becomes cat2_0, the first of the
        // 33 sprites that Puppet gives cat 2.
        Tap(cat2.gameObject);
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("CatSelected1"));
        Assert.True(cat2.selected);
        Assert.Equal("cat2_0", s.body.GetComponent<SpriteRenderer>().sprite.name);

        // When cell 1 is switched to slot 2 and reshown, it reads cat type 2 and flags it as in
        // use, because slot 1 holds that cat. Tapping it leaves CatSelected2 at 3.
        CatCharacterButton slot2Cell = s.cells[0];
        slot2Cell.gearCat = 2;
        Reshow(slot2Cell.gameObject);
        Assert.Equal(2, slot2Cell.catType);
        Assert.True(slot2Cell.inUse);
        Tap(slot2Cell.gameObject);
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("CatSelected2"));

        Tap(s.closeGear);
        Assert.Same(s.cats.transform.GetChild(0), s.puppets[0].transform.parent);
    }

    [Fact]
    public void CatChosenWhileOtherSlotsAreLockedIsKept()
    {
        // Once the three CatSelected keys are deleted, Build ends with CatSelected1 = 1. Choosing
        // cat 2 must stick even though the other slots have no saved cat.
        Saved(12);
        foreach (int slot in new[] { 1, 2, 3 }) EncryptedPlayerPrefs.DeleteKey("CatSelected" + slot);
        EncryptedPlayerPrefs.SetInt("CatCharacter2", 1);
        GearScene s = Build();
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("CatSelected1"));
        Tap(s.cells[2].gameObject);
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("CatSelected1"));
        Assert.Equal("cat2_0", s.body.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void CatnipReachesEveryActiveCat()
    {
        // The catnip button is added by a second Host.Load after the scene exists. Its catButtons
        // are the three CatsButton entries.
        Saved(12);
        GearScene s = Build();
        GameObject catnip = null;
        Host.Load(() =>
        {
            catnip = Button("Catnip", Obj("CatnipHolder"), typeof(CatnipButton));
            catnip.AddComponent<Animator>();
            for (int i = 0; i < 3; i++) Obj("C" + i, catnip, true, typeof(ParticleSystem));
            CatnipButton button = catnip.GetComponent<CatnipButton>();
            button.settingsButton = Obj("Settings", null, true, typeof(CircleCollider2D)).GetComponent<CircleCollider2D>();
            button.catButtons = s.entries.Select(e => e.GetComponent<CatsButton>()).ToArray();
        });
        // Puppet 3 is deactivated, so only the active cats (the slot 1 body and puppet 2) receive
        // the Catnip trigger. The button's collider is then disabled.
        s.puppets[2].gameObject.SetActive(false);
        Assert.True(StandInTouch.Touch(catnip, Vector3.zero));
        Assert.True(s.body.GetComponent<Animator>().IsTriggered("Catnip"));
        Assert.True(Kid(s.puppets[1].gameObject, 0).GetComponent<Animator>().IsTriggered("Catnip"));
        Assert.False(Kid(s.puppets[2].gameObject, 0).GetComponent<Animator>().IsTriggered("Catnip"));
        Assert.False(catnip.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void SellingGarbagePaysAndResetsTheCat()
    {
        // Selling for slot 2 starts from 10 coins and IdleTime2 = 5. The test accepts any payout
        // from 40 to 75.
        Saved(12);
        Coins = 10;
        EncryptedPlayerPrefs.SetInt("IdleTime2", 5);
        GearScene s = Build();
        GameObject sell = null;
        Host.Load(() =>
        {
            sell = Button("Sell", Obj("Garbage", null, true, typeof(Animator)), typeof(SellGarbageButton));
            Node("Text", sell);
            SellGarbageButton button = sell.GetComponent<SellGarbageButton>();
            button.catSlot = 2;
            button.mainMenu = s.mainMenu;
            button.cats = s.cats;
            button.fadeGarbage = sell.transform.parent.GetComponent<Animator>();
        });
        // Phase 3 on slot 2's CatsButton is the state before the sale. After it the phase reads 1,
        // IdleTime2 is deleted, and slot 2's cat plays CatIdleSinEquipo with Equipped off.
        s.entries[1].GetComponent<CatsButton>().phase = 3;
        Tap(sell);
        Assert.InRange(Coins, 50, 85);
        Assert.False(EncryptedPlayerPrefs.HasKey("IdleTime2"));
        Assert.Equal(1, s.entries[1].GetComponent<CatsButton>().phase);
        Animator cat = Kid(s.puppets[1].gameObject, 0).GetComponent<Animator>();
        Assert.Equal("CatIdleSinEquipo", cat.LastPlayed);
        Assert.False(cat.GetBool("Equipped"));
    }

    [Fact]
    public void AchievementClaimPaysCoinsOrJewelsAndStatusCloses()
    {
        // Rod 2 costs 500, which takes the coins from 500 to 0 and raises GearUnlock from 2 to 3.
        // The purchase also runs the AchievementVerifier over the nine rows.
        Saved(10);
        Gems = 1;
        Coins = 500;
        EncryptedPlayerPrefs.SetInt("GearUnlock", 2);
        EncryptedPlayerPrefs.SetInt("TotalCapture", 25);
        EncryptedPlayerPrefs.SetInt("DaysLogged", 7);
        GearScene s = Build();
        // A purchase (here the third piece of gear) runs the progress check.
        Tap(s.rods[1].gameObject);
        Tap(s.confirm);
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("GearUnlock"));
        // With TotalCapture at 25, row 4 becomes claimable with a price of 1000. Row 9 stays
        // disabled at this save.
        GameObject captureRow = s.rows[3];
        Assert.True(captureRow.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(1000, captureRow.GetComponent<AchievementButton>().priceAchievement);
        Assert.True(s.rows[5].GetComponent<BoxCollider2D>().enabled); // the third piece of gear, its first threshold
        Assert.False(s.rows[8].GetComponent<BoxCollider2D>().enabled);

        // Row 4 pays its 1000 in coins, row 1 its 5 in jewels.
        int coins = Coins;
        // Claiming pays the coins, records MasteryAchievement4, disables the row and emits 10 coin
        // particles in total. Row 1 then pays 5 jewels (1 becomes 6) and emits 10 jewel particles.
        Tap(captureRow);
        Assert.Equal(coins + 1000, Coins);
        Assert.Equal(1, Gems);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("MasteryAchievement4"));
        Assert.False(captureRow.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(10, s.coins.emitted.Sum());
        Tap(s.rows[0]);
        Assert.Equal(6, Gems);
        Assert.Equal(coins + 1000, Coins);
        Assert.Equal(10, s.jewels.emitted.Sum());

        // The store collider is turned off first, so the check that CancelStatus re-enables it is
        // meaningful. The close also hides the status holder and disables the AchievementScroll.
        s.storeButton.GetComponent<BoxCollider2D>().enabled = false;
        Tap(s.closeStatus);
        Assert.False(s.statusPanel.transform.parent.gameObject.activeSelf);
        Assert.False(s.statusPanel.GetComponentInChildren<AchievementScroll>(true).enabled);
        Assert.True(s.storeButton.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void MiniGame1PauseResumeAndBuoyEvents()
    {
        // Builds only the mini game objects, with no save and no GearScene. Pause and resume share
        // the release button, fade, arrow and text Animators, and the hidden PauseHolder holds
        // Resume, Release and Fade.
        GameObject pause = null, resume = null, buoy = null, fish = null;
        MiniGame1 game = null;
        Host.Load(() =>
        {
            MainCamera();
            game = Obj("MiniGame1").AddComponent<MiniGame1>();
            game.arrow = Obj("Arrow", game.gameObject, false, typeof(Animator));
            game.catAnimator = Obj("Cat", null, true, typeof(Animator)).GetComponent<Animator>();
            game.fishAnimator = Obj("FishAnim", null, true, typeof(Animator)).GetComponent<Animator>();
            buoy = Obj("Buoy", null, true, typeof(Animator), typeof(BuoyMiniGame));
            buoy.GetComponent<BuoyMiniGame>().minigame1 = game;
            fish = Obj("Fish", game.gameObject, true, typeof(FishEvents));
            Obj("FishSprite", fish, true, typeof(SpriteRenderer), typeof(Animator));
            GameObject fadeHolder = Obj("PauseHolder", null, false);
            pause = Button("Pause", null, typeof(PauseButton), true);
            resume = Button("Resume", fadeHolder, typeof(ResumeButton));
            resume.AddComponent<Animator>();
            GameObject release = Obj("Release", fadeHolder, true, typeof(BoxCollider2D), typeof(Animator));
            var p = pause.GetComponent<PauseButton>();
            p.pauseType = 1; p.miniGame1 = game; p.resumeButton = resume; p.releaseButton = release; p.tapTutorial = Obj("Tap");
            p.arrowMiniGame = game.arrow.GetComponent<Animator>();
            p.fadePause = Obj("Fade", fadeHolder, true, typeof(Animator)).GetComponent<Animator>();
            p.pauseText = Obj("Text", null, true, typeof(Animator)).GetComponent<Animator>();
            var r = resume.GetComponent<ResumeButton>();
            r.resumeType = 1; r.releaseButton = release; r.pauseButton = pause; r.miniGame = game;
            r.arrowMiniGame = p.arrowMiniGame; r.fadePause = p.fadePause; r.pauseText = p.pauseText;
        });
        // Buoy animation events are sent directly. CatArrow shows the arrow, JumpAnimation
        // triggers Jump on both the cat and the fish, and CatCrash triggers Crash.
        buoy.SendMessage("CatArrow");
        Assert.True(game.arrow.activeSelf);
        buoy.SendMessage("CatJump");
        buoy.SendMessage("JumpAnimation");
        Assert.True(game.catAnimator.IsTriggered("Jump") && game.fishAnimator.IsTriggered("Jump"));
        buoy.SendMessage("CatCrash");
        Assert.True(game.catAnimator.IsTriggered("Crash"));

        // Paused during the fish's jump (a swipe): the resume restores the swipe's speed by difficulty.
        game.difficulty = 2;
        // JumpStarted opens a swipe window. Pausing 1 second into it stops time at 0, turns off
        // touch and leaves a positive timetoclick for the resume.
        fish.SendMessage("JumpStarted");
        Host.Advance(1f);
        Assert.True(Host.Tap(pause));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(StandInTouch.Enabled);
        Assert.True(game.timetoclick > 0f);
        Host.Advance(0.5f);
        // At difficulty 2, resuming inside the swipe gives a timeScale of 0.5 half a second later.
        // Touch and the pause collider are back on by then.
        Assert.True(Host.Tap(resume));
        Host.Advance(0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(StandInTouch.Enabled);
        Assert.True(pause.GetComponent<CircleCollider2D>().enabled);

        // Paused outside a swipe: the resume gives full speed.
        fish.SendMessage("JumpEnded");
        Assert.True(Host.Tap(pause));
        Assert.Equal(0f, Time.timeScale);
        Host.Advance(0.5f);
        Assert.True(Host.Tap(resume));
        Host.Advance(0.5f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData(1, 20)]
    [InlineData(3, 400)]
    public void PurchaseNeverGoesThroughShortOfCurrency(int buyType, int price)
    {
        Saved(12);
        string currency = buyType == 1 ? "jewel_currency_ID" : "coin_currency_ID", owned = buyType == 1 ? "CatCharacter2" : "Slot1Line2";
        EncryptedPlayerPrefs.SetInt(currency, price - 1);
        GearScene s = Build();
        GameObject item = buyType == 1 ? s.cells[2].gameObject : s.lines[1].gameObject;
        GameObject prompt = buyType == 1 ? s.needGems : s.needCoins;
        Tap(item);
        Tap(s.confirm);
        Assert.Equal(price - 1, EncryptedPlayerPrefs.GetInt(currency));
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt(owned));
        Assert.Equal(7, Order(prompt));
        // NoTransaction's transactionNumber tells which prompt it is closing: 1 for jewels, 2 for
        // coins.
        Assert.Equal(buyType == 1 ? 1 : 2, s.noTx.GetComponent<NoTransaction>().transactionNumber);
        Tap(s.noTx);
        Tap(s.cancelDesc);

        // Exactly the price is enough, which shows the comparison lets a balance of 0 remain.
        EncryptedPlayerPrefs.SetInt(currency, price);
        Tap(item);
        Tap(s.confirm);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt(currency));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt(owned));
    }

    [Fact]
    public void GearButtonsAdvanceTheTutorialOneToFive()
    {
        // With the Tutorial key deleted, no rod or line selected, rod 2 owned and two of bait 1 in
        // stock, the gear buttons take the tutorial from step 1 to step 5. GameLogic supplies the
        // four balloon Animators.
        Saved(12);
        EncryptedPlayerPrefs.DeleteKey("Tutorial");
        EncryptedPlayerPrefs.SetInt("SlotSelectedRod1", 0);
        EncryptedPlayerPrefs.SetInt("Slot1Rod2", 1);
        EncryptedPlayerPrefs.SetInt("SlotSelectedLine1", 0);
        EncryptedPlayerPrefs.SetInt("BaitQuantity1", 2);
        GearScene s = Build();
        GameObject[] balloons = null;
        Host.Load(() =>
        {
            GameLogic logic = Obj("GameLogic").AddComponent<GameLogic>();
            logic.balloons = balloons = Enumerable.Range(0, 4).Select(i => Obj("Balloon" + i, null, true, typeof(Animator))).ToArray();
        });
        // Tapping rod 2 during the tutorial sets step 1 and disables rod 2's collider. Equipping
        // rod 1 afterwards keeps the step at 1.
        Tap(s.rods[1].gameObject);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Tutorial"));
        Assert.False(s.rods[1].GetComponent<BoxCollider2D>().enabled);
        Tap(s.rods[0].gameObject);
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("SlotSelectedRod1"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Tutorial"));

        // Step 2 and opening the baits belong to the tabs, whose scripts the first commit lacks.
        EncryptedPlayerPrefs.SetInt("Tutorial", 2);
        Tap(s.lines[2].gameObject);
        Tap(s.cancelDesc);
        Assert.Equal(3, EncryptedPlayerPrefs.GetInt("Tutorial"));
        Assert.False(s.lines[1].GetComponent<BoxCollider2D>().enabled);

        Tap(s.lines[0].gameObject);
        Assert.Equal(4, EncryptedPlayerPrefs.GetInt("Tutorial"));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("SlotSelectedLine1"));
        Assert.False(s.lines[0].GetComponent<BoxCollider2D>().enabled);
        // The bait colliders are enabled by hand before bait 1 is tapped. Step 5 hides that bait's
        // twelfth state child, index 11.
        foreach (BaitButton bait in s.baits) bait.GetComponent<BoxCollider2D>().enabled = true;
        Tap(s.baits[1].gameObject);
        Assert.Equal(5, EncryptedPlayerPrefs.GetInt("Tutorial"));
        Assert.False(s.baits[1].transform.GetChild(11).gameObject.activeSelf);
    }

    [Fact]
    public void LockedBaitBannerShowsItsClimate()
    {
        // At level 1, bait 1 needs level 3 (baitLevels[1]), so it is locked and its banner shows
        // the Climate node. Bait 7's banner hides that node again.
        Saved(1);
        GearScene s = Build();
        GameObject climate = s.desc.transform.Find("Climate").gameObject;
        Tap(s.baits[1].gameObject);
        Assert.True(s.baits[1].locked);
        Assert.True(climate.activeSelf);
        Tap(s.confirm);
        Tap(s.baits[7].gameObject);
        Assert.False(climate.activeSelf);
    }
}

/// <summary>
/// The main scene's part that the gear, cat, store and status scripts look up: the main menu with
/// its three cat slots and the gear button of slot 1, the gear panel, closed (rods, lines, baits,
/// cat cells, puppet, ready and close buttons, the description banner with its confirm and pay
/// buttons), the need-coins/gems prompt, the store with its packs, the promos, the power-ups, the
/// post-cast banners, the status rows, the particles and IAPManager. The scripts read saved values as they wake, so a test sets
/// them before Build. Scene references are wired by field name, as the scene's inspector does.
/// </summary>
class GearScene
{
    /// <summary>
    /// These two materials are shared by every wired script. Made hands out Bw for a field named
    /// blackWhite and Px for any other Material field.
    /// </summary>
    public static readonly Material Px = new Material { name = "pixelPerfect" }, Bw = new Material { name = "blackWhite" };
    public GameObject mainMenu, cats, gearHolder, gearPanel, desc, confirm, cancelDesc, repair, adRepair, closeGear, ready,
        noTx, needCoins, needGems, storeButton, storeHolder, storeBanner, puppetParent, body, gearOption, promoButton, promoPanel,
        buyPromo, powerUpsPanel, offerBanner, foodFish, remember, instantCatch, statusPanel, closeStatus, codes;
    /// <summary>
    /// The array sizes match what Make fills: 9 status rows, 8 store packs, and 3 main-menu entries
    /// that hold the CatsButtons.
    /// </summary>
    public GameObject[] rows = new GameObject[9], packs = new GameObject[8], entries = new GameObject[3];
    public RodButton[] rods = new RodButton[6];
    public LineButton[] lines = new LineButton[6];
    public BaitButton[] baits = new BaitButton[8];
    public CatCharacterButton[] cells = new CatCharacterButton[3];
    public CatConstructor[] puppets = new CatConstructor[3];
    /// <summary>
    /// Index 0 is the offer banner's buy button, and indexes 1 to 8 and 10 are the panel's
    /// power-ups. Index 9 stays null, so the reference registered as powerUp9 holds only null and
    /// that field is left unwired.
    /// </summary>
    public PowerUpButton[] powerUps = new PowerUpButton[11];
    public IAPManager iap;
    public ParticleSystem coins, jewels;
    /// <summary>
    /// Each name maps to a list of candidates so one name can serve fields of different types. For
    /// example, cancelDescription supplies the GameObject or the CancelDescription, whichever a
    /// field needs.
    /// </summary>
    readonly Dictionary<string, object[]> refs = new Dictionary<string, object[]>();
    /// <summary>
    /// Cached by "fieldName:TypeName", so every script with a field of the same name and type
    /// receives the same object.
    /// </summary>
    readonly Dictionary<string, object> made = new Dictionary<string, object>();

    /// <summary>A plain scene node (sprite, text, Animator) with kids children on each of depth levels.</summary>
    public static GameObject Node(string name, GameObject parent, int kids = 0, int depth = 1)
    {
        // Recursion stops once depth reaches 0. Node("Row", scroll, 5, 2) makes the row, 5
        // children and 25 grandchildren (31 objects), while the default depth of 1 gives children
        // with no children of their own.
        GameObject go = Obj(name, parent, true, typeof(SpriteRenderer), typeof(EasyFontTextMesh), typeof(Animator));
        for (int i = 0; depth > 0 && i < kids; i++) Node(name + "." + i, go, kids, depth - 1);
        return go;
    }

    public static GameObject Kid(GameObject go, params int[] path)
    {
        // Walks child indexes from the given object. For example, Kid(body, 0, 0, 1) goes body,
        // then its first child, then that child's first child, then that object's second child.
        Transform t = go.transform;
        foreach (int i in path) t = t.GetChild(i);
        return t.gameObject;
    }

    /// <summary>
    /// The names are the prefix plus an index, so Sprites("cat2_", 33) gives cat2_0 to cat2_32, the
    /// names the cat tests check.
    /// </summary>
    static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => new Sprite { name = name + i }).ToArray(); }

    /// <summary>A button with a sprite, an Animator, its script and its state children (two kids each).</summary>
    static T Gear<T>(string name, GameObject parent, int children, bool circle = false) where T : Component
    {
        // Each state child is a Node with two leaf children. A rod button with 8 states is
        // therefore the button plus 8 + 16 objects, and a bait's child 11 is its last state.
        GameObject go = Button(name, parent, typeof(T), circle);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        for (int i = 0; i < children; i++) Node(name + "." + i, go, 2);
        return go.GetComponent<T>();
    }

    /// <summary>A holder (off unless shown), its panel (Animator "Grow") and the panel's close button.</summary>
    GameObject Panel(string name, Type close, out GameObject closeButton, bool shown = false)
    {
        // The holder starts inactive unless shown is true, so the panel's scripts stay asleep
        // until something activates it. A null close type makes no close button, and
        // ClaimCatchButton gets a box collider instead of a circle.
        GameObject holder = Obj(name + "Holder", null, shown);
        GameObject panel = Obj(name, holder, true, typeof(Animator));
        closeButton = close == null ? null : Button("Close" + name, panel, close, close != typeof(ClaimCatchButton));
        return panel;
    }

    /// <summary>A cat puppet: the CatConstructor, the body (Animator, face) with rod/reel/line at 0/0, bait at 9.</summary>
    CatConstructor Puppet(int slot, GameObject parent)
    {
        // The body gets ten children. Its first child receives the Rod node, whose second child
        // carries the LineRenderer (path 0/0/1), and its tenth child receives six bait nodes.
        GameObject puppet = Obj("Puppet" + slot, parent);
        GameObject b = Node("Body" + slot, puppet, 10);
        Node("Rod", Kid(b, 0), 2).transform.GetChild(1).gameObject.AddComponent<LineRenderer>();
        for (int i = 0; i < 6; i++) Node("Bait" + i, Kid(b, 9));
        // The face uses body children 2 (mouth), 3 (brows) and 4 (blink).
        MissedTapCat face = b.AddComponent<MissedTapCat>();
        face.mouth = Kid(b, 2).GetComponent<SpriteRenderer>();
        face.spritesMouth = Sprites("mouth", 3);
        face.angryBrows = Kid(b, 3);
        face.blinks = new[] { Kid(b, 4).GetComponent<SpriteRenderer>() };
        CatConstructor cat = puppet.AddComponent<CatConstructor>();
        cat.catBuild = slot;
        // 33 renderers: the body's own renderer plus 32 parts under child 8. Each of the ten Cats
        // gets 33 sprites, one per renderer.
        cat.actualCatBody = new[] { b.GetComponent<SpriteRenderer>() }
            .Concat(Enumerable.Range(1, 32).Select(i => Obj("Part" + i, Kid(b, 8), true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>())).ToArray();
        for (int c = 1; c <= 10; c++) cat.cats.Add(new Cats(Sprites("cat" + c + "_", 33)));
        return cat;
    }

    /// <summary>The scene with the gear panel closed, or opened for slot 1 by its gear button.</summary>
    public static GearScene Build(bool open = true)
    {
        // Make runs inside Host.Load, so the saved values written beforehand are in place when the
        // scripts wake. Opening taps slot 1's gear button as a player would.
        var s = new GearScene();
        Host.Load(s.Make);
        if (open) Tap(s.gearOption);
        return s;
    }

    void Make()
    {
        MainCamera();
        mainMenu = Obj("MainMenu");
        // Only the first three of the nine entries hold a CatsButton. Each entry also gets five
        // plain nodes.
        for (int i = 0; i < 9; i++)
        {
            GameObject entry = Obj("Entry" + i, mainMenu, true, typeof(BoxCollider2D));
            if (i < 3) entries[i] = Obj("CatsButton" + (i + 1), entry, true, typeof(BoxCollider2D), typeof(CatsButton));
            for (int k = 0; k < 5; k++) Node("E" + i + "." + k, entry);
        }
        cats = Obj("Cats");
        // Each CatSlot gets S0 and S1 before its puppet is added, so the puppet becomes the slot's
        // third child.
        for (int i = 0; i < 3; i++) { GameObject slot = Obj("CatSlot" + (i + 1), cats); Node("S0", slot); Node("S1", slot); }
        storeButton = Button("StoreButton", mainMenu, typeof(StoreButton));
        promoButton = Button("PromoButton", mainMenu, typeof(PromoButton));
        GameObject level = Obj("LevelButton", mainMenu, true, typeof(LevelButton));
        // A list of 99 values from 5 upward: 5, 6, ..., 103.
        level.GetComponent<LevelButton>().quantities = Enumerable.Range(0, 99).Select(i => 5 + i).ToArray();

        // Gear panel, opened by the gear button: 0 equipment strips, 1 description holder.
        gearHolder = Obj("GearHolder", null, false);
        gearPanel = Obj("GearPanel", gearHolder, true, typeof(Animator));
        GameObject equipment = Obj("Equipment", gearPanel), descHolder = Obj("DescHolder", gearPanel);
        GameObject rodsP = Obj("Rods", equipment), linesP = Obj("Lines", equipment), baitsP = Obj("Baits", equipment), cellsP = Obj("Cells", equipment);
        for (int i = 0; i < 6; i++) rods[i] = Gear<RodButton>("Rod" + (i + 1), rodsP, 8);
        for (int i = 0; i < 6; i++) lines[i] = Gear<LineButton>("Line" + (i + 1), linesP, 8);
        for (int i = 0; i < 8; i++) baits[i] = Gear<BaitButton>("Bait" + i, baitsP, 12);
        for (int i = 0; i < 3; i++) cells[i] = Gear<CatCharacterButton>("Cell" + (i + 1), Obj("CellSlot" + i, cellsP), 9);
        // The tab order (cat, rod, line, bait) is the order the references below take from tabs[0]
        // to tabs[3].
        GameObject[] tabs = new[] { "TabCat", "TabRod", "TabLine", "TabBait" }.Select(n => Node(n, gearPanel, 2)).ToArray();
        foreach (GameObject tab in tabs) tab.AddComponent<BoxCollider2D>();
        closeGear = Button("CloseGear", gearPanel, typeof(CancelGear), true);
        ready = Obj("Ready", gearPanel, true, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(ReadyButton));
        gearOption = Gear<GearOption>("GearOption", mainMenu, 0).gameObject;
        GameObject baitsBanner = Obj("BaitsBanner", gearPanel, true, typeof(Animator));
        puppetParent = Obj("PuppetParent", gearPanel);
        // Puppets are created under the cat slots, not under the gear panel. Opening the gear
        // panel reparents slot 1's puppet, and body is that puppet's first child.
        puppets[0] = Puppet(1, cats.transform.GetChild(0).gameObject);
        puppets[1] = Puppet(2, cats.transform.GetChild(1).gameObject);
        puppets[2] = Puppet(3, cats.transform.GetChild(2).gameObject);
        body = Kid(puppets[0].gameObject, 0);

        // The description banner starts inactive. Its children are Confirm, CancelDesc, the Other
        // holder with the pay-coins and pay-ad buttons, and the equip, cat, climate, central and
        // bait component nodes the scripts toggle.
        desc = Obj("Desc", descHolder, false, typeof(Animator));
        confirm = Button("Confirm", desc, typeof(ConfirmButton));
        Node("ConfirmText", confirm);
        cancelDesc = Button("CancelDesc", desc, typeof(CancelDescription), true);
        GameObject other = Obj("Other", desc);
        repair = Gear<BaitsRepairAd>("PayCoins", other, 3).gameObject;
        adRepair = Gear<BaitsRepairAd>("PayAd", other, 3).gameObject;
        // Both pay buttons share the BaitsRepairAd script. This flag sends the second one through
        // a rewarded ad instead of coins.
        adRepair.GetComponent<BaitsRepairAd>().buyAd = true;
        GameObject equip = Node("Equip", Obj("EquipParent", desc), 4), catComps = Node("CatComps", desc, 4), climate = Node("Climate", desc, 1),
            central = Node("Central", desc, 6), baitsComps = Node("BaitsComps", desc, 2);

        // The need-coins/gems prompt (closed by NoTransaction), the store and its packs.
        GameObject prompts = Obj("Prompts");
        needCoins = Node("NeedCoins", prompts, 2);
        needGems = Node("NeedGems", prompts, 2);
        needCoins.AddComponent<BoxCollider2D>();
        needGems.AddComponent<BoxCollider2D>();
        // The No and Yes colliders start disabled, so the prompt's buttons cannot be pressed until
        // a purchase raises it.
        noTx = Button("No", prompts, typeof(NoTransaction));
        noTx.GetComponent<BoxCollider2D>().enabled = false;
        GameObject yes = Obj("Yes", prompts, true, typeof(BoxCollider2D));
        yes.GetComponent<BoxCollider2D>().enabled = false;
        storeBanner = Panel("Store", typeof(CancelStore), out GameObject closeStore);
        storeHolder = storeBanner.transform.parent.gameObject;
        for (int i = 0; i < 8; i++)
        {
            packs[i] = Gear<StorePack>("Pack" + i, storeBanner, 9).gameObject;
            // Each pack's packSelected is its index plus one, from 1 to 8.
            packs[i].GetComponent<StorePack>().packSelected = i + 1;
        }
        Node("Filler9", storeBanner); Node("Filler10", storeBanner); Node("Vip", storeBanner, 1);

        promoPanel = Panel("Promos", typeof(CancelPromos), out _);
        buyPromo = Button("BuyPromo", promoPanel, typeof(BuyPromo));
        Node("BuyText", buyPromo);
        buyPromo.GetComponent<BuyPromo>().promoNumber = 1;
        powerUpsPanel = Panel("PowerUps", typeof(CancelPowerUps), out _);
        // Power-up number 9 is skipped.
        foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 10 })
        {
            powerUps[n] = Obj("PowerUp" + n, powerUpsPanel, true, typeof(BoxCollider2D), typeof(PowerUpButton)).GetComponent<PowerUpButton>();
            powerUps[n].powerupNumber = n;
            powerUps[n].ownedMark = Node("Owned" + n, powerUps[n].gameObject);
        }
        offerBanner = Panel("Offer", typeof(CancelPowerupsBanner), out _);
        powerUps[0] = Obj("OfferBuy", offerBanner, true, typeof(BoxCollider2D), typeof(PowerUpButton)).GetComponent<PowerUpButton>();
        powerUps[0].ownedMark = Node("OfferOwned", powerUps[0].gameObject);
        for (int i = 2; i < 6; i++) Node("Offer" + i, offerBanner);
        foodFish = Panel("FoodFish", null, out _);
        Obj("Close", foodFish, true, typeof(CircleCollider2D));
        remember = Panel("Remember", null, out _);
        Obj("Close", remember, true, typeof(CircleCollider2D));
        instantCatch = Panel("InstantCatch", typeof(ClaimCatchButton), out _);

        // The status panel is the only panel built shown, so its rows and scroll wake with the
        // scene.
        statusPanel = Panel("Status", typeof(CancelStatus), out closeStatus, true);
        GameObject scroll = Obj("Scroll", statusPanel, true, typeof(AchievementScroll));
        for (int i = 0; i < 9; i++)
        {
            // Each row has five children with five grandchildren each. Kid(row, 2, 4) exists and
            // receives the Reward node.
            rows[i] = Node("Row" + (i + 1), scroll, 5, 2);
            rows[i].AddComponent<BoxCollider2D>();
            rows[i].AddComponent<AchievementButton>();
            Node("Reward", Kid(rows[i], 2, 4));
        }
        AchievementVerifier verifier = Obj("Verifier").AddComponent<AchievementVerifier>();
        verifier.achievementButtons = rows;
        GameObject target = Obj("Counter");
        CoinParticle jewel = Obj("Jewels", null, true, typeof(ParticleSystem)).AddComponent<CoinParticle>();
        CoinParticle coin = Obj("Coins", null, true, typeof(ParticleSystem)).AddComponent<CoinParticle>();
        // kind = 1 marks the coin emitter; the jewel emitter keeps the default. Both fly toward
        // the same Counter target.
        coin.kind = 1;
        jewel.Target = coin.Target = target.transform;
        jewels = jewel.GetComponent<ParticleSystem>();
        coins = coin.GetComponent<ParticleSystem>();

        codes = Obj("Codes", null, true, typeof(UnityEngine.UI.InputField), typeof(AudioFromAnim), typeof(SecretCodes));
        Obj("Placeholder", Obj("Area", codes), true, typeof(UnityEngine.UI.Text));
        iap = Obj("IAPManager", null, true, typeof(AudioFromAnim), typeof(IAPManager)).GetComponent<IAPManager>();

        // Each name matches a public field name that the scripts declare. Wire copies the first
        // candidate whose type fits the field.
        Ref("mainMenu", mainMenu); Ref("cats", cats); Ref("puppetParent", puppetParent); Ref("catSlots", (object)Enumerable.Range(0, 3).Select(i => cats.transform.GetChild(i).gameObject).ToArray());
        Ref("descriptionGearBanner", desc); Ref("cancelDescription", cancelDesc, cancelDesc.GetComponent<CancelDescription>());
        Ref("confirmButton", confirm); Ref("otherButtons", other); Ref("equipComponents", equip); Ref("catComponents", catComps, cellsP);
        Ref("climateCircle", climate); Ref("centralTag", central); Ref("blueBarSprite", Node("BlueBar", desc)); Ref("baitsComponents", baitsComps);
        Ref("rodComponents", rodsP); Ref("linesComponents", linesP); Ref("baitComponents", baitsP); Ref("baitsBanner", baitsBanner);
        Ref("readyButton", ready.GetComponent<ReadyButton>()); Ref("gearButton", gearOption.GetComponent<GearOption>());
        Ref("catCharacterButton", tabs[0].GetComponent<BoxCollider2D>()); Ref("rodButton", tabs[1].GetComponent<BoxCollider2D>());
        Ref("fishingLineButton", tabs[2], tabs[2].GetComponent<BoxCollider2D>()); Ref("baitButton", tabs[3], tabs[3].GetComponent<BoxCollider2D>());
        Ref("cancelGear", closeGear.GetComponent<CancelGear>(), closeGear.GetComponent<CircleCollider2D>());
        Ref("noTransaction", noTx.GetComponent<NoTransaction>()); Ref("needCoins", needCoins); Ref("needGems", needGems); Ref("yesButton", yes.GetComponent<BoxCollider2D>());
        Ref("storeButton", storeButton, storeButton.GetComponent<StoreButton>()); Ref("storeBanner", storeBanner); Ref("cancelStore", closeStore.GetComponent<CancelStore>());
        Ref("gearComponents", gearPanel); Ref("gearBanner", gearPanel); Ref("powerUpsBanner", powerUpsPanel); Ref("promoBanner", promoPanel);
        Ref("promoButton", promoButton.GetComponent<PromoButton>()); Ref("cancelPromo", promoPanel.GetComponentInChildren<CancelPromos>(true));
        Ref("cancelPowerUps", powerUpsPanel.GetComponentInChildren<CancelPowerUps>(true)); Ref("levelButton", level.GetComponent<LevelButton>());
        Ref("iapManager", iap); Ref("codeText", codes.GetComponent<UnityEngine.UI.InputField>());
        Ref("rodButtons", (object)rods); Ref("lineButtons", (object)lines); Ref("linesButtons", (object)lines.Select(l => l.gameObject).ToArray()); Ref("baitsButtons", (object)baits);
        Ref("catButtons", cells, entries.Select(e => e.GetComponent<CatsButton>()).ToArray()); Ref("puppets", (object)puppets);
        Ref("foodFishBanner", foodFish); Ref("rememberBanner", remember); Ref("instantCatchBanner", instantCatch); Ref("powerUpBanner", offerBanner);
        Ref("powerUpButton", powerUps[0]); Ref("bottleParent", Obj("Bottle", null, false)); Ref("scrollStatus", Kid(statusPanel, 1));
        // fadeObjects gets a one-element Animator array, and paymentTags below gets an empty
        // GameObject array. Wire treats an empty array as unset, so a later script can still be
        // filled from these.
        Ref("coinParticle", coin); Ref("gemParticle", jewel); Ref("achievementButtons", (object)rows); Ref("fadeObjects", (object)new[] { Node("PromptFade", prompts).GetComponent<Animator>() });
        Ref("paymentTags", (object)new GameObject[0]);
        for (int n = 1; n < 11; n++) Ref("powerUp" + n, powerUps[n]);

        // Wiring happens after every object exists, and inactive children are included, so scripts
        // in closed panels are wired too. Wire only fills empty fields, so references assigned
        // above by hand are kept.
        foreach (GameObject go in new[] { mainMenu, cats, gearHolder, prompts, storeHolder, promoPanel, powerUpsPanel, offerBanner, instantCatch, statusPanel, codes, iap.gameObject, verifier.gameObject })
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Wire(mb);

        int[] rodLevels = { 1, 5, 10, 20, 30, 40 }, lineLevels = { 1, 5, 10, 20, 30, 40 }, baitLevels = { 1, 3, 5, 10, 15, 20, 25, 30 };
        for (int i = 0; i < 6; i++)
        {
            RodButton r = rods[i];
            r.gearCat = 1; r.rodType = i + 1; r.unlockables = rodLevels; r.priceBuy = new[] { 0, 500, 1500, 4000, 9000, 20000 }; r.priceRepair = new int[6];
            LineButton l = lines[i];
            l.gearCat = 1; l.lineType = i + 1; l.maxLifeLine = 3 + i; l.unlockables = lineLevels; l.priceBuy = new[] { 0, 400, 1200, 3000, 8000, 15000 };
            l.priceRepair = new[] { 50, 100, 200, 400, 800, 1600 };
        }
        for (int i = 0; i < 8; i++)
        {
            // baitType starts at 0, unlike rods and lines, so bait 2 costs priceBuy[2] = 60.
            baits[i].gearCat = 1; baits[i].baitType = i; baits[i].nameBait = "Bait" + i; baits[i].unlockables = baitLevels; baits[i].priceBuy = new[] { 30, 60, 60, 60, 60, 60, 60, 200 };
        }
        for (int i = 0; i < 3; i++)
        {
            cells[i].gearCat = 1; cells[i].slotCat = i + 1;
            // Both arrays are indexed by cat type - 1: cat 2 costs 20 and unlocks at level 10.
            cells[i].unlockables = new[] { 1, 10, 20, 30, 40, 50, 60, 70, 99, 80 }; cells[i].priceCharacters = new[] { 0, 20, 40, 60, 80, 100, 120, 140, 500, 160 };
        }
        gearOption.GetComponent<GearOption>().gearCat = 1;
        cancelDesc.GetComponent<CancelDescription>().catComponents = cellsP;
        // Each entry's CatsButton is linked to the puppet with the same index.
        foreach (CatsButton e in entries.Select(e => e.GetComponent<CatsButton>())) e.catPuppet = puppets[Array.IndexOf(entries, e.gameObject)].gameObject;
    }

    /// <summary>
    /// A second Ref with the same name replaces the first.
    /// </summary>
    void Ref(string name, params object[] candidates) { refs[name] = candidates; }

    /// <summary>Sets each empty public field from the references by its name; an Animator, sprite or text the scene
    /// leaves unnamed (fades, marks, labels) gets one object per field name, as do sprites and materials.</summary>
    void Wire(MonoBehaviour mb)
    {
        foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object now = f.GetValue(mb);
            // Value-type fields and fields that already hold a value are skipped. An empty array
            // counts as unset and gets refilled.
            if (f.FieldType.IsValueType || (now != null && !(now is Array a && a.Length == 0))) continue;
            // A registered name never falls back to Made. If none of its candidates fits the
            // field's type, the field stays as it was.
            object value = refs.TryGetValue(f.Name, out object[] found) ? found.FirstOrDefault(f.FieldType.IsInstanceOfType) : Made(f);
            if (value != null) f.SetValue(mb, value);
        }
    }

    object Made(FieldInfo f)
    {
        Type t = f.FieldType;
        string key = f.Name + ":" + t.Name;
        if (made.TryGetValue(key, out object v)) return v;
        // Animator, SpriteRenderer and EasyFontTextMesh fields each get their own scene object,
        // named by the cache key.
        if (t == typeof(Animator) || t == typeof(SpriteRenderer) || t == typeof(EasyFontTextMesh)) v = Obj(key).AddComponent(t);
        else if (t == typeof(Material)) v = f.Name == "blackWhite" ? Bw : Px;
        else if (t == typeof(Sprite)) v = new Sprite { name = f.Name };
        else if (t == typeof(Sprite[])) v = Sprites(f.Name, 12);
        else if (t == typeof(Gradient[])) v = Enumerable.Range(0, 6).Select(i => new Gradient()).ToArray();
        else return null;
        return made[key] = v;
    }

    /// <summary>Taps an object and lets its animations (banners grow, close) run out.</summary>
    public static void Tap(GameObject go)
    {
        // Fails the test if the object cannot take a tap, so a hidden or disabled button is not
        // silently ignored. The 0.7-second advance lets banner grow and close animations finish
        // before the next check.
        if (!Host.Tap(go)) throw new InvalidOperationException(go.name + " cannot be tapped");
        Host.Advance(0.7f);
    }

    /// <summary>
    /// Coins and Gems read and write the saved currency keys directly, so setting them before Build
    /// seeds the balance the scripts read.
    /// </summary>
    public static int Coins { get { return EncryptedPlayerPrefs.GetInt("coin_currency_ID"); } set { EncryptedPlayerPrefs.SetInt("coin_currency_ID", value); } }
    public static int Gems { get { return EncryptedPlayerPrefs.GetInt("jewel_currency_ID"); } set { EncryptedPlayerPrefs.SetInt("jewel_currency_ID", value); } }

    /// <summary>A save after the tutorial: slot 1 with cat 1, rod 1, line 1 (life 3) and bait 0 (9 left), at the given level.</summary>
    public static void Saved(int level)
    {
        // Later writes in a test override these values. For example, Coins is set after Saved, and
        // some tests delete keys. Tutorial 9 means the tutorial steps do not apply unless a test
        // deletes the key.
        foreach (var kv in new Dictionary<string, int> {
            { "Tutorial", 9 }, { "Level", level }, { "CatSelected1", 1 }, { "CatSelected2", 2 }, { "CatSelected3", 3 }, { "CatCharacter1", 1 },
            { "Slot1Rod1", 1 }, { "SlotSelectedRod1", 1 }, { "Slot1Line1", 1 }, { "SlotSelectedLine1", 1 }, { "Slot1LineLife1", 3 },
            { "BaitQuantity0", 9 }, { "SelectedBait1", 0 }, { "ActualClimate", 7 } })
            EncryptedPlayerPrefs.SetInt(kv.Key, kv.Value);
        // Two saved strings that the scripts read alongside the integer keys.
        EncryptedPlayerPrefs.SetString("FishNumbers", "1000000000");
        EncryptedPlayerPrefs.SetString("Treasures", "0000");
    }
}
