/*
 * Drives the game through text commands and checks the status line each command returns, along
 * with scene objects, saved PlayerPrefs and console output. Each test starts from a scene loaded
 * by Player.Load, either the splash (0) or the game (1). Helpers layer on each other: Menu loads
 * the game scene, Play starts a level from it, Pay drops dollar coins, and Marked and Buy choose
 * and purchase rows. Assertions match the status format "shown: <active UI objects> | money:
 * <display text>".
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state: one test at a time, each from a fresh scene and empty PlayerPrefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter printed = new StringWriter();

    /// <summary>
    /// Runs before every test, because xUnit makes a new instance per test. Clearing PlayerPrefs
    /// stops unlocks, levels and counters from leaking between tests, and redirecting Console lets
    /// tests search the log lines written by Debug.Log, such as the ad, analytics, sound and URL
    /// messages.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        System.Console.SetOut(printed);
    }

    /// <summary>
    /// Only the status from the last command is returned, and it is null when no commands are
    /// given. Earlier statuses are thrown away, so each check must look at the step it cares about
    /// last.
    /// </summary>
    static string Run(params string[] commands)
    {
        string status = null;
        foreach (string command in commands)
            status = Player.Command(command);
        return status;
    }

    /// <summary>
    /// The 0.2 s wait lets the scene's start-up run, after which the status shows only UI_MainMenu.
    /// </summary>
    static GameManager Menu()
    {
        Player.Load(1);
        Run("wait 0.2");
        return Object.FindObjectOfType<GameManager>();
    }

    /// <summary>
    /// The 1 s wait after StartGame lets the in-game UI and the tutorial appear before a test buys
    /// or pays.
    /// </summary>
    static GameManager Play()
    {
        var gm = Menu();
        Run("press GameManager StartGame", "wait 1");
        return gm;
    }

    /// <summary>
    /// Each Coin_1d click adds 100 cents. Coin.Drop waits 0.5 s before calling AddMoney, so the
    /// trailing 1 s wait lets every coin land. For example, Pay(3) gives 300 cents.
    /// </summary>
    static void Pay(int dollars) => Run(Enumerable.Repeat("click Coin_1d", dollars).Append("wait 1").ToArray());

    /// <summary>
    /// A row counts as needed for the level exactly when its arrow object is active.
    /// </summary>
    static VendingRow[] Marked(GameManager gm) => gm.VendingRows.Where(r => r.Arrow.activeSelf).ToArray();

    static string Buy(VendingRow row) => Run("click " + row.name);

    [Fact]
    public void Start_SplashFadesInAfterThreeSecondsAndLoadsTheGameScene()
    {
        // The checks trace the splash timing: fade-out is done by 2.9 s, fade-in is running at 3.1
        // s with no GameManager yet, and by 3.6 s the game scene's main menu is showing.
        Player.Load(0);
        var fader = Object.FindObjectOfType<ScreenFader>();
        Run("wait 2.9");
        Assert.True(fader.FadingOutDone);
        Run("wait 0.2");
        Assert.True(fader.FadingIn);
        Assert.True(Object.FindObjectOfType<GameManager>() == null);
        Assert.Contains("UI_MainMenu", Run("wait 0.5"));
    }

    [Fact]
    public void MainMenu_ShowsOnlyTheMenuPausedWithTheSavedSkinAndPrices()
    {
        // Skin 2 is saved as unlocked and selected, so loading must put material 2 on the machine.
        // Skin 0 must also come out unlocked even though nothing set it.
        PlayerPrefs.SetInt("VendingMachineSkin_2_Unlocked", 1);
        PlayerPrefs.SetInt("SelectedMaterial", 2);
        Player.Load(1);
        Assert.Equal("shown: UI_MainMenu | money: ¥:00,00", Run("wait 0.2"));
        var gm = Object.FindObjectOfType<GameManager>();
        Assert.True(gm.PauseGame);
        Assert.Equal(1, PlayerPrefs.GetInt("VendingMachineSkin_0_Unlocked"));
        Assert.Same(gm.VendingMachineMaterials[2], gm.VendingMachineRenderer.materials[0]);
        Assert.Equal("¥:01,20", gm.VendingRows[7].PriceTxt.text);
    }

    [Fact]
    public void Play_ShowsTheTutorialAndMarksTheLevelsItems()
    {
        var gm = Menu();
        Assert.Equal("shown: UI_InGame UI_Tutorial UI_DisableAtReviewScreen UI_Tut_1 | money: ¥:00,00",
            Run("press GameManager StartGame", "wait 1"));
        Assert.False(gm.PauseGame);
        // Levels[i] holds the number of items level i asks for, so the count of marked rows must
        // equal Levels[0].
        Assert.Equal(gm.Levels[0], Marked(gm).Length);
        Assert.All(Marked(gm), r => Assert.True(r.IsLevelItem));
    }

    [Fact]
    public void LevelSelection_UnlocksButtonsUpToTheUnlockedLevelAndIgnoresLockedOnes()
    {
        // With two levels unlocked, Level_2 is open and Level_3 stays locked. Pressing a locked
        // button leaves the level selection on screen, while pressing Level_2 starts level index
        // 1.
        PlayerPrefs.SetInt("Game_LevelsUnlocked", 2);
        var gm = Menu();
        Run("press GameManager ShowLevelSelection");
        Assert.False(Player.Find("Level_2").transform.Find("LevelLock").gameObject.activeSelf);
        Assert.True(Player.Find("Level_3").transform.Find("LevelLock").gameObject.activeSelf);
        Assert.Contains("UI_LevelSelection", Run("press Level_3 LevelButtonPressed", "wait 1"));
        Assert.Contains("UI_InGame", Run("press Level_2 LevelButtonPressed", "wait 1"));
        Assert.Equal(1, gm.CurrentLevel);
        Assert.Equal(gm.Levels[1], Marked(gm).Length);
    }

    [Fact]
    public void Coins_DropThroughTheSlotAndAddTheirValue()
    {
        var gm = Play();
        // 100 + 50 + 10 = 160 cents shows as ¥:01,60. The three keypad keys add another 160,
        // giving 320, or ¥:03,20. Once dropped, every pooled coin is inactive again.
        Assert.EndsWith("¥:01,60", Run("click Coin_1d", "click Coin_50c", "click Coin_10c", "wait 1"));
        Assert.EndsWith("¥:03,20", Run("key Keypad1", "key Keypad2", "key Keypad3", "wait 1"));
        Assert.True(gm.CoinRemover.isPlaying);
        Assert.All(gm.Pool_Coins_1d.Concat(gm.Pool_Coins_10c).Concat(gm.Pool_Coins_50c), c => Assert.False(c.activeSelf));
    }

    [Fact]
    public void ClearCash_EmptiesTheMachineAndPressesTheButton()
    {
        Play();
        Pay(1);
        var button = Player.Find("ClearCash").transform;
        // ClearCash empties the machine at once, and its button moves in to z 0.05. After 0.2 s it
        // is back at 0.
        Assert.EndsWith("¥:00,00", Run("click ClearCash"));
        Assert.Equal(0.05f, button.localPosition.z, 3);
        Run("wait 0.2");
        Assert.Equal(0f, button.localPosition.z);
        Run("click NumberButton");
        Assert.Equal(0.05f, Player.Find("NumberButton").transform.localPosition.z, 3);
        Assert.Contains("Sound: clear cash", printed.ToString());
        Assert.Contains("Sound: click", printed.ToString());
    }

    [Fact]
    public void Buy_TakesThePriceAndDropsTheItemOnlyWithEnoughMoney()
    {
        var gm = Play();
        var row = Marked(gm)[0];
        // The first purchase happens with zero money, so nothing may drop. After Pay(3) the same
        // row costs row.Price, and the display shows 300 − Price.
        Buy(row);
        Assert.Empty(gm.DroppedItems);
        Pay(3);
        Assert.EndsWith(gm.CentsToString(300 - row.Price), Buy(row));
        var item = Assert.Single(gm.DroppedItems);
        Assert.Equal(row.DropPos.position, item.transform.position);
        Assert.True(item.GetComponent<VendingItem>().Bought);
        Assert.True(gm.HasItemWaiting);
        Assert.Equal(1, gm.ItemsBought);
    }

    [Fact]
    public void Review_TurnsTheItemAtTheReviewPlaceAndTakesItAwayOnTheNextClick()
    {
        var gm = Play();
        Pay(3);
        Buy(Marked(gm)[0]);
        var item = gm.DroppedItems[0];
        // Clicking a dropped item moves it to ItemReviewPos and turns it about y. The rotating
        // background replaces the UI_DisableAtReviewScreen group. A second click destroys the item
        // and brings the in-game UI back.
        string status = Run("click " + item.name, "wait 0.5");
        Assert.Contains("UI_RotatingBG", status);
        Assert.DoesNotContain("UI_DisableAtReviewScreen", status);
        Assert.Equal(gm.ItemReviewPos.position, item.transform.position);
        Assert.True(item.transform.eulerAngles.y > 0);
        status = Run("click " + item.name);
        Assert.True(item == null);
        Assert.Empty(gm.DroppedItems);
        Assert.Equal("shown: UI_InGame UI_DisableAtReviewScreen | money: " + gm.MoneyInVendingMachineTxt.text, status);
    }

    [Fact]
    public void Finish_ShowsNextLevelUnlocksItAndOpensTheStorePageEveryThirdTime()
    {
        // With the counter preset to 2, this finish is the one that opens the store page through
        // Socials.RateGame's market URL.
        PlayerPrefs.SetInt("ShowRateMe", 2);
        var gm = Play();
        Pay(4);
        foreach (var row in Marked(gm))
            Buy(row);
        Assert.Contains("UI_LevelFinished UI_Tutorial UI_Tut_3 \"Next Level\"", Run("wait 1"));
        Assert.Equal(2, PlayerPrefs.GetInt("Game_LevelsUnlocked"));
        Assert.Contains("Open URL: market://details?id=" + Application.identifier, printed.ToString());
        Assert.Contains("UI_InGame", Run("press GameManager NextLevel"));
        Assert.Equal(1, gm.CurrentLevel);
        Assert.Equal(gm.Levels[1], Marked(gm).Length);
        // Jumping to the last level checks that NextLevel keeps CurrentLevel at the last index
        // instead of going past the Levels array.
        gm.CurrentLevel = gm.Levels.Length - 1;
        Assert.Contains("UI_InGame", Run("press GameManager NextLevel"));
        Assert.Equal(gm.Levels.Length - 1, gm.CurrentLevel);
    }

    [Fact]
    public void Fail_AWrongItemExplodesTheMachineAndReplayKeepsTheLevel()
    {
        var gm = Play();
        Pay(1);
        var marked = Marked(gm);
        // Pay(1) gives only 100 cents, so the row is chosen with Price ≤ 100 to make the wrong
        // purchase go through and set off the explosion and both smoke effects.
        Buy(gm.VendingRows.First(r => !r.IsLevelItem && r.Price <= 100));
        Assert.True(gm.MachineExplosion.isPlaying && gm.MachineSmoke.isPlaying && gm.MachineSmoke2.isPlaying);
        Assert.StartsWith("shown: UI_LevelFailed UI_Tutorial", Run("wait 1"));
        Assert.Contains("UI_InGame", Run("press GameManager ReplayLevel", "wait 1"));
        Assert.False(gm.PauseGame);
        Assert.Equal(marked, Marked(gm));
        Assert.Contains("Analytics: Gameplay / Level / GameOver / 1", printed.ToString());
        Assert.Contains("Analytics: Gameplay / Level / Replay game  / 1", printed.ToString());
    }

    [Fact]
    public void Pause_TogglesWithEscapeAndMenusTakeTheItemsAway()
    {
        // Escape on the main menu keeps the menu. In game it toggles between the pause menu and
        // the in-game UI. Going back to the main menu, or using ClearItems from pause, destroys
        // dropped items.
        var gm = Menu();
        Assert.Contains("UI_MainMenu", Run("key Escape"));
        Run("press GameManager StartGame", "wait 1");
        Assert.Contains("UI_PauseMenu", Run("key Escape"));
        Assert.True(gm.PauseGame);
        Assert.Contains("UI_InGame", Run("key Escape"));
        Pay(3);
        Buy(Marked(gm)[0]);
        Assert.StartsWith("shown: UI_MainMenu UI_Tutorial", Run("press GameManager BackToMainMenu"));
        Assert.Empty(gm.DroppedItems);
        Run("press GameManager StartGame", "wait 1");
        Pay(3);
        Buy(Marked(gm)[0]);
        var item = gm.DroppedItems[0];
        Run("press GameManager PauseTheGame");
        Assert.Contains("UI_InGame", Run("press GameManager ClearItems"));
        Assert.True(item == null);
        Assert.False(gm.PauseGame);
    }

    [Fact]
    public void Endless_HasNoArrowsCountsAnyItemAndContinues()
    {
        var gm = Menu();
        // Endless mode resets the level to 0 even though level 4 was set, shows no arrows, and
        // accepts any two items without an explosion. It ends with "Continue" and does not unlock
        // a level.
        gm.CurrentLevel = 4;
        Run("press GameManager StartGame true", "wait 1");
        Assert.Equal(0, gm.CurrentLevel);
        Assert.Empty(Marked(gm));
        Pay(2);
        Buy(gm.VendingRows[0]);
        Assert.False(gm.MachineExplosion.isPlaying);
        Buy(gm.VendingRows[1]);
        Assert.Contains("UI_LevelFinished UI_Tutorial UI_Tut_3 \"Continue\"", Run("wait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Game_LevelsUnlocked"));
        Assert.Contains("UI_InGame", Run("press GameManager NextLevel"));
        Assert.Equal(0, gm.CurrentLevel);
        Assert.Empty(Marked(gm));
    }

    [Fact]
    public void Tutorial_StepsFromMoneyToBuyingToLookingOnTheFirstThreeLevelsOnly()
    {
        var gm = Menu();
        // Index 3 shows no tutorial, while index 2 does. A single 10c coin leaves step 1 showing,
        // paying 2 dollars moves to step 2, buying moves to step 3, and looking at the item ends
        // the tutorial.
        gm.CurrentLevel = 3;
        Assert.DoesNotContain("UI_Tutorial", Run("press GameManager StartGame", "wait 1"));
        Run("press GameManager BackToMainMenu");
        gm.CurrentLevel = 2;
        Assert.Contains("UI_Tut_1", Run("press GameManager StartGame", "wait 1"));
        Assert.Contains("UI_Tut_1", Run("click Coin_10c", "wait 1"));
        Pay(2);
        Assert.Contains("UI_Tut_2", Run("wait 0"));
        Assert.Contains("UI_Tut_3", Buy(Marked(gm)[0]));
        Assert.DoesNotContain("UI_Tut", Run("click " + gm.DroppedItems[0].name));
    }

    [Fact]
    public void Skins_AnUnlockedSkinIsPutOnALockedOneNeedsTheRewardedVideo()
    {
        var gm = Menu();
        Assert.Contains("UI_SkinsMenu", Run("press GameManager ShowSkinsMenu"));
        // Skin 1 starts locked, so selecting it runs the rewarded video, which unlocks and applies
        // it. Re-selecting the already unlocked skin 0 must not run another video, as the count of
        // exactly one video line checks.
        Run("press GameManager SelectOrUnlockVendingMachineSkin 1");
        Assert.Equal(1, PlayerPrefs.GetInt("VendingMachineSkin_1_Unlocked"));
        Assert.Same(gm.VendingMachineMaterials[1], gm.VendingMachineRenderer.materials[0]);
        Run("press GameManager SelectOrUnlockVendingMachineSkin 0");
        Assert.Same(gm.VendingMachineMaterials[0], gm.VendingMachineRenderer.materials[0]);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedMaterial"));
        Assert.Single(printed.ToString().Split('\n'), l => l.StartsWith("Rewarded video watched"));
        Assert.True(gm.NewSkinsTextObject.activeSelf);
        Run("press GameManager SelectOrUnlockVendingMachineSkin 2");
        Assert.False(gm.NewSkinsTextObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedMaterial"));
        Assert.Contains("UI_InGame", Run("press GameManager CloseSkinsMenu"));
    }

    [Fact]
    public void InstantCash_PlaysTheRewardedVideoThenAddsADollar()
    {
        Play();
        // Reward type 2 in VideoAdHandler adds 100 cents, so the display goes from 0 to ¥:01,00.
        Assert.EndsWith("¥:01,00", Run("press GameManager InstantCash"));
        Assert.Contains("Rewarded video watched", printed.ToString());
    }

    [Fact]
    public void Ads_BannerInGameHiddenInMenusHouseInterstitialAfterTheFourthLevel()
    {
        var gm = Menu();
        // Finishing level index 3, the fourth level, logs "Finished: 3" and shows house
        // interstitial 0 instead of the network interstitial. AddMoney(1000) covers any prices.
        gm.CurrentLevel = 3;
        Run("press GameManager StartGame", "wait 1");
        Assert.EndsWith("Ads: banner shown", printed.ToString().Trim());
        Run("press GameManager PauseTheGame");
        Assert.EndsWith("Ads: banner hidden", printed.ToString().Trim());
        Run("press GameManager PauseTheGame");
        gm.AddMoney(1000);
        foreach (var row in Marked(gm))
            Buy(row);
        Run("wait 1");
        Assert.Contains("Analytics: Gameplay / Level / Finished: 3 / 1", printed.ToString());
        Assert.Contains("Ads: house interstitial 0 shown", printed.ToString());
        Assert.DoesNotContain("Ads: interstitial shown", printed.ToString());
    }

    [Fact]
    public void Camera_MovesTowardsItsTarget()
    {
        var gm = Menu();
        var camera = Camera.main.transform;
        float before = camera.position.z;
        Run("wait 0.5");
        // Lerp moves the camera a fraction of the remaining distance each frame, so after 0.5 s it
        // has moved forward but not past the target's z.
        Assert.InRange(camera.position.z, before + 0.01f, gm.CM.CurrentTarget.position.z);
    }

    [Fact]
    public void Effects_PulseTurnAndShowOneRandomVariant()
    {
        var gm = Menu();
        var houseAd = Player.Find("HouseAd").transform;
        float adScale = houseAd.localScale.x;
        Run("wait 0.3");
        Assert.NotEqual(adScale, houseAd.localScale.x);
        var variants = Player.Find("RandomRotation").GetComponent<RandomRotation>().TreeList;
        // Exactly one of the variants after the first is active, and the first gets a y turn in
        // 0–359 and an x position between −4 and −3.
        Assert.Single(variants.Skip(1), t => t.gameObject.activeSelf);
        Assert.InRange(variants[0].eulerAngles.y, 0, 359);
        Assert.InRange(variants[0].localPosition.x, -4, -3);

        Run("press GameManager StartGame", "wait 1");
        var arrow = Marked(gm)[0].Arrow.transform;
        float arrowScale = arrow.localScale.x;
        Run("wait 0.1");
        Assert.NotEqual(arrowScale, arrow.localScale.x);
    }

    [Fact]
    public void CentsToString_PadsDollarsAndCentsAndCapsTheDisplayAt9999()
    {
        var gm = Menu();
        // Dollars and cents are each padded to two digits, for example 1234 becomes ¥:12,34. Above
        // 9999 cents the money text is fixed at 99,99 with its own prefix.
        Assert.Equal("¥:00,00", gm.CentsToString(0));
        Assert.Equal("¥:00,05", gm.CentsToString(5));
        Assert.Equal("¥:12,34", gm.CentsToString(1234));
        Assert.Equal("¥:99,99", gm.CentsToString(9999));
        gm.AddMoney(10000);
        Assert.Equal("$: 99,99", gm.MoneyInVendingMachineTxt.text);
    }
}
