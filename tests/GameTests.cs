/*
 * Plays the cleaning game end to end through Host commands (click, drag, wait, ads) and checks the
 * result in the active scene, PlayerPrefs, sprite sorting orders, object positions and the
 * captured console text. Every test starts from a fresh Host.Start with wiped prefs. The tests
 * share static state: Host objects, PlayerPrefs, the static Drag events, the ad managers and
 * Console output. Play, ClearWaste and Clean replay the level's stages in the order the game
 * unlocks them, so later stages must follow earlier ones.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game played through the Host as a player would.</summary>
public class GameTests
{
    /// <summary>
    /// Collects everything the game and Host print, such as "does not respond" and the ad "shown"
    /// lines, for assertions on the text.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        // Wiping prefs gives first-run state, where only level 1 is active.
        PlayerPrefs.DeleteAll();
        // No ad provider fills, so by default no ad shows and a level other than 1 loads through
        // the one-second delay.
        Advertisement.Filling = RewardBasedVideoAd.Filling = InterstitialAd.Filling = false;
    }

    static void Do(string command) => Host.Do(command);
    static GameObject O(string name) => Host.Objects[name];
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Tests read sorting order as visible state, for example -1 once an object has been put away.
    /// </summary>
    static int Order(string name) => O(name).GetComponent<SpriteRenderer>().sortingOrder;
    /// <summary>
    /// A press only reaches a tk2dButton while it is enabled, so enabled means pressable.
    /// </summary>
    static bool Pressable(string name) => O(name).GetComponent<tk2dButton>().enabled;
    /// <summary>
    /// Levels 1, 3 and 4 have seven waste objects and the others eight, for example Waste(2) = 8.
    /// </summary>
    static int Waste(int n) => n == 1 || n == 3 || n == 4 ? 7 : 8;

    /// <summary>Starts the game with levels up to unlocked open and plays level n (no ads: it loads after a second).</summary>
    static void Play(int n, int unlocked = 0)
    {
        // Math.Max keeps level n open and higher progress intact, for example Play(1, 5) stores 5.
        PlayerPrefs.SetInt("Active_Levels", Math.Max(n, unlocked));
        Host.Start();
        Do("click play");
        Do("click level" + n);
        // 1.1 s covers the one-second load delay; level 1 has already loaded by then.
        Do("wait 1.1");
        Assert.Equal("Scene-" + n, Scene);
    }

    static void ClearWaste(int n, int count = 99)
    {
        // Waste can only be dragged after the chair is set upright.
        Do("click Chair");
        // count caps the drags without passing the level's total, for example ClearWaste(4, 6)
        // bins waste1 to waste6 and leaves waste7.
        for (int i = 1; i <= Math.Min(count, Waste(n)); i++)
        {
            Do($"drag waste{i} DustBin");
        }
    }

    static void Clean(int n)
    {
        // Each tool button is enabled only after the previous tool has finished, so the order 1,
        // 2, 3 is required.
        Do("click 1");
        for (int i = 1; i <= 4; i++) Do($"drag Sweeper wash{i} 11");
        Do("click 2");
        // Level 4 has a third jaal patch; the other levels have two.
        for (int i = 1; i <= (n == 4 ? 3 : 2); i++) Do($"drag Cleaner jaal{i} 11");
        Do("click 3");
        Do("drag Cloth mud1 11");
        Do("drag Cloth mud2 11");
    }

    [Fact]
    public void PlayOpensLevelSelection()
    {
        Host.Start();
        Assert.Equal("MainMenu", Scene);
        Do("click play");
        Assert.Equal("levelSelection", Scene);
    }

    [Fact]
    public void FirstRunUnlocksOnlyLevelOneAndLockedLevelsLoadNothing()
    {
        Host.Start();
        Do("click play");
        // Entering level selection on a first run sets both keys to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Selected_Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("Active_Levels"));
        Assert.True(Pressable("level1"));
        Assert.False(O("lock1").activeSelf);
        Assert.False(Pressable("level2"));
        Assert.True(O("lock2").activeSelf);
        // level2 is disabled, so the Host reports it does not respond, and no scene loads even
        // after the delay.
        Do("click level2");
        Do("wait 1.1");
        Assert.Contains("level2 does not respond", output.ToString());
        Assert.Equal("levelSelection", Scene);
    }

    [Fact]
    public void LevelOneLoadsAtOnce()
    {
        // A stale selection is overwritten by the click, and level 1 loads with no wait.
        PlayerPrefs.SetInt("Selected_Level", 4);
        Host.Start();
        Do("click play");
        Do("click level1");
        Assert.Equal("Scene-1", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Selected_Level"));
    }

    [Theory]
    [InlineData("ads unity", "Unity ad shown")]
    [InlineData("ads rewarded", "AdMob rewarded video shown")]
    [InlineData("ads interstitial", "AdMob interstitial shown")]
    public void AnotherLevelLoadsAfterTheAd(string ads, string shown)
    {
        PlayerPrefs.SetInt("Active_Levels", 3);
        Host.Start();
        Do("click play");
        Do("click level1");
        // nextScene returns to level selection, so a second level can be picked while an ad fills.
        Do("click nextScene");
        Do(ads);
        Do("click level3");
        Assert.Contains(shown, output.ToString());
        // The reward callback fires only when the rewarded video is the ad shown.
        Assert.Equal(ads == "ads rewarded" ? 1 : 0, Regex.Matches(output.ToString(), "HandleRewardBasedVideoRewarded").Count);
        // Once an ad is shown the level is already loaded, with no wait.
        Assert.Equal("Scene-3", Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("Selected_Level"));

        // "ads" with no provider clears every fill, so level 2 falls back to the one-second delay.
        Do("ads");
        Do("click nextScene");
        Do("click level2");
        Do("wait 1.1");
        Assert.Equal("Scene-2", Scene);
    }

    [Fact]
    public void WithNoAdTheLevelLoadsOneSecondLater()
    {
        PlayerPrefs.SetInt("Active_Levels", 2);
        Host.Start();
        Do("click play");
        Do("click level2");
        // 0.8 s is under the delay, so the scene has not changed; 0.3 s more crosses one second.
        Do("wait 0.8");
        Assert.Equal("levelSelection", Scene);
        Do("wait 0.3");
        Assert.Equal("Scene-2", Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("Selected_Level"));
    }

    [Fact]
    public void SkippedOrFailedAdLoadsNothing()
    {
        PlayerPrefs.SetInt("Active_Levels", 2);
        Host.Start();
        Do("click play");
        // Sets the level number directly and feeds both results to the handler: neither a skipped
        // nor a failed ad loads the level.
        LevelManager.Static._levelNum = 2;
        AdsManager._adsManager.handleShowResult(ShowResult.Skipped);
        AdsManager._adsManager.handleShowResult(ShowResult.Failed);
        Do("wait 1.1");
        Assert.Equal("levelSelection", Scene);
    }

    [Fact]
    public void LeavingALevelShowsAnInterstitialAdMobFirstThenReturnsToLevelSelection()
    {
        Play(1);
        // With both Unity and interstitial filled, leaving a level picks the AdMob interstitial.
        Do("ads unity interstitial");
        Do("click nextScene");
        Assert.Equal("levelSelection", Scene);
        Assert.Contains("AdMob interstitial shown", output.ToString());
        Assert.DoesNotContain("Unity ad shown", output.ToString());

        // showChartboost also ends in the Unity ad, as the cleared output shows.
        AdsManager._adsManager.showUnityAd();
        Assert.Contains("Unity ad shown", output.ToString());
        output.GetStringBuilder().Clear();
        AdsManager._adsManager.showChartboost();
        Assert.Contains("Unity ad shown", output.ToString());

        // When only Unity fills, leaving a level shows that ad instead.
        Do("ads unity");
        Do("click level1");
        output.GetStringBuilder().Clear();
        Do("click nextScene");
        Assert.Contains("Unity ad shown", output.ToString());

        // With nothing filled no ad shows, but the return still happens.
        Do("ads");
        Do("click level1");
        output.GetStringBuilder().Clear();
        Do("click nextScene");
        Assert.DoesNotContain(" shown", output.ToString());
        Assert.Equal("levelSelection", Scene);
    }

    [Fact]
    public void SettingTheChairUprightMakesTheWasteDraggable()
    {
        Play(1);
        var start = O("waste1").transform.position;
        // Before the chair is upright the drag leaves the waste where it was and the bin stays
        // idle.
        Do("drag waste1 DustBin");
        Assert.Equal(start, O("waste1").transform.position);
        Assert.False(O("binParticles").activeSelf);

        Do("click Chair");
        // Setting the chair upright rotates it to z 0, puts it at order 3, makes the waste
        // draggable with its Animator on, and disables the chair's button.
        Assert.Equal(0, O("Chair").transform.localRotation.eulerAngles.z);
        Assert.Equal(3, Order("Chair"));
        Assert.NotNull(O("waste7").GetComponent<Drag>());
        Assert.True(O("waste7").GetComponent<Animator>().enabled);
        Do("click Chair");
        Assert.Contains("Chair does not respond", output.ToString());
    }

    [Fact]
    public void DraggingFollowsThePointerAndReturnsOnRelease()
    {
        Play(1);
        Do("click Chair");
        var waste = O("waste1");
        var start = waste.transform.position;
        var events = "";
        bool duringDrag = false;
        Action down = () => events += "down ", up = () => events += "up";
        // Records state during the move: the waste sits on the drop target, the hand is raised to
        // order 5 and the Animator is paused.
        Action move = () =>
        {
            events += "move ";
            duringDrag = waste.transform.position.Equals(O("front").transform.position) && Order("hand") == 5
                && !waste.GetComponent<Animator>().enabled;
        };
        Drag.ActionDownEvent += down;
        Drag.ActionMoveEvent += move;
        Drag.ActionUpEvent += up;
        // The events are static and outlive this instance, so they are unsubscribed in finally
        // even when the drag throws.
        try
        {
            Do("drag waste1 front");
        }
        finally
        {
            Drag.ActionDownEvent -= down;
            Drag.ActionMoveEvent -= move;
            Drag.ActionUpEvent -= up;
        }
        Assert.Equal("down move up", events);
        Assert.True(duringDrag);
        // A drop off the bin returns the waste, hides the hand at -1, turns its Animator back on
        // and shows the cursor.
        Assert.Equal(start, waste.transform.position);
        Assert.Equal(-1, Order("hand"));
        Assert.True(waste.GetComponent<Animator>().enabled);
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void WasteInTheBinIsCountedOnceAndFliesToTheFront()
    {
        Play(4);
        ClearWaste(4, 6);
        // waste1 is already in the bin; dropping it again resets its flight but must not add to
        // the count.
        Do("drag waste1 DustBin");
        Assert.Equal(O("front").transform.position, O("waste1").transform.position);
        Assert.True(O("binParticles").activeSelf);
        Assert.Equal(10, O("1").transform.position.x);
        // After 2.5 s the particles stop and the waste is hidden at order -1, yet tool button 1
        // stays at x 10 until waste7 becomes the seventh counted item.
        Do("wait 2.5");
        Assert.False(O("binParticles").activeSelf);
        Assert.Equal(-1, Order("waste1"));
        Assert.Equal(10, O("1").transform.position.x);
        Do("drag waste7 DustBin");
        Assert.Equal(-3.95f, O("1").transform.position.x);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void TheFullBinOpensTheSceneNextStep(int n)
    {
        Play(n);
        ClearWaste(n);
        // The bin's next step follows a short delay after the last waste.
        Do("wait 2.1");
        // Only level 1 ends at the bin, so only level 1 unlocks level 2 here.
        Assert.Equal(n == 1 ? 2 : n, PlayerPrefs.GetInt("Active_Levels"));
        Assert.Equal(n == 1 ? 3.5f : 10, O("nextScene").transform.position.x);
        if (n == 2 || n == 5) Assert.True(O("Toy#1").GetComponent<Drag>() != null && O("Toy1").GetComponent<Acceptor>().enabled);
        if (n == 3) Assert.True(Pressable("item6"));
        // Only levels 4 and 6 move tool button 3 at this stage, to -3.95 and 4.
        Assert.Equal(n == 4 ? -3.95f : n == 6 ? 4 : 10, O("3").transform.position.x);
        Assert.Equal(n == 4 || n == 6 ? -1 : 0, Order("bgBinLid"));
    }

    [Fact]
    public void RoomItemsGoOnlyToTheirOwnSpot()
    {
        Play(2);
        ClearWaste(2);
        var start = O("Toy#1").transform.position;
        int lit = 0;
        // While Toy#1 is dragged, its own spot Toy1 lights at order 2, even over the wrong spot.
        Action move = () => lit = Order("Toy1");
        Drag.ActionMoveEvent += move;
        try
        {
            Do("drag Toy#1 Toy2");
        }
        finally
        {
            Drag.ActionMoveEvent -= move;
        }
        Assert.Equal(2, lit);
        // A wrong drop returns the item and hides both the spot and the dust hand.
        Assert.Equal(start, O("Toy#1").transform.position);
        Assert.Equal(-1, Order("Toy1"));
        Assert.Equal(-1, Order("handDust"));

        // The right spot snaps the item in place and removes its Drag and Collider, so it cannot
        // move again; the spot hides after one second.
        Do("drag Toy#1 Toy1");
        Assert.Equal(O("Toy1").transform.position, O("Toy#1").transform.position);
        Assert.Null(O("Toy#1").GetComponent<Drag>());
        Assert.Null(O("Toy#1").GetComponent<Collider>());
        Do("wait 1");
        Assert.False(O("Toy1").activeSelf);
        Assert.Equal(10, O("1").transform.position.x);
        // Only when all 17 items are placed does tool button 1 move to x 4; bgBin hides two
        // seconds later.
        for (int k = 2; k <= 17; k++)
        {
            Do($"drag Toy#{k} Toy{k}");
        }
        Assert.Equal(4, O("1").transform.position.x);
        Do("wait 2");
        Assert.Equal(-1, Order("bgBin"));
    }

    [Fact]
    public void SceneFiveFirstPlacedItemEnablesTheItemButtons()
    {
        Play(5);
        ClearWaste(5);
        // In level 5 the item buttons stay disabled until the first toy is placed, and one placed
        // toy does not finish the stage.
        Assert.False(Pressable("item1"));
        Do("drag Toy#1 Toy1");
        Assert.True(Pressable("item1") && Pressable("item3"));
        Do("drag Toy#2 Toy2");
        Assert.Equal(10, O("1").transform.position.x);
    }

    [Theory]
    [InlineData(3, 6)]
    [InlineData(5, 3)]
    public void ArrangingEveryItemBringsTheToolButtons(int n, int items)
    {
        Play(n);
        ClearWaste(n);
        // Level 5 needs the first toy placed before its item buttons work.
        if (n == 5) Do("drag Toy#1 Toy1");
        for (int i = 1; i < items; i++)
        {
            Do("click item" + i);
        }
        // A used item button stops responding and its pulse ends at scale 1; the stage completes
        // only with the last item.
        Do("click item1");
        Assert.Contains("item1 does not respond", output.ToString());
        Assert.Equal(1, O("item1").transform.localScale.x);
        Assert.Equal(10, O("1").transform.position.x);
        Do("click item" + items);
        Assert.Equal(n == 3 ? -3.95f : 4, O("1").transform.position.x);
        Do("wait 2");
        Assert.Equal(-1, Order("bgBin"));
        // Level 3 leaves item1 at a fixed point after arranging.
        if (n == 3) Assert.Equal(new Vector3(3.43f, 0.62f, 0f), O("item1").transform.position);
    }

    [Fact]
    public void EachToolCleansItsPatchesAndOpensTheNextTool()
    {
        Play(4);
        ClearWaste(4);
        // Tool 2 is locked until tool 1 is done.
        Do("click 2");
        Assert.Contains("2 does not respond", output.ToString());
        Do("click 1");
        // Clicking a tool button disables it while the tool is in use.
        Assert.False(Pressable("1"));
        // One plain pass fades the patch to 0.75 alpha; a run of 9 leaves the collider on, and one
        // more pass turns it off.
        Do("drag Sweeper wash1");
        Assert.Equal(0.75f, O("wash1").GetComponent<SpriteRenderer>().color.a, 3);
        Do("drag Sweeper wash1 9");
        Assert.True(O("wash1").GetComponent<Collider>().enabled);
        Do("drag Sweeper wash1");
        Assert.False(O("wash1").GetComponent<Collider>().enabled);
        var alpha = O("wash1").GetComponent<SpriteRenderer>().color.a;
        // Once its collider is off, the patch no longer fades.
        Do("drag Sweeper wash1 3");
        Assert.Equal(alpha, O("wash1").GetComponent<SpriteRenderer>().color.a);
        for (int i = 2; i <= 4; i++) Do($"drag Sweeper wash{i} 11");
        Assert.True(Pressable("2"));
        // After all four patches the Sweeper loses its Drag and tool 2 opens.
        Assert.Null(O("Sweeper").GetComponent<Drag>());

        Do("click 2");
        Do("drag Cleaner jaal1 11");
        Do("drag Cleaner jaal2 11");
        // In level 4 two jaal patches hide the stain but tool 3 waits for the third.
        Assert.False(O("jaal2Stain").activeSelf);
        Assert.False(Pressable("3"));
        Do("drag Cleaner jaal3 11");
        Assert.True(Pressable("3"));

        Do("click 3");
        Do("drag Cloth mud1 11");
        // nextScene moves to 3.5 only after the second mud patch.
        Assert.Equal(10, O("nextScene").transform.position.x);
        Do("drag Cloth mud2 11");
        Assert.Equal(3.5f, O("nextScene").transform.position.x);
    }

    [Fact]
    public void CompletingTheHighestLevelUnlocksTheNextOne()
    {
        Play(6);
        ClearWaste(6);
        Clean(6);
        // Finishing the highest open level raises Active_Levels by one, starts the MCP particles,
        // hides tool button 1 and moves MORE-GAMES and star to their spots.
        Assert.Equal(7, PlayerPrefs.GetInt("Active_Levels"));
        Assert.True(O("MCP").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(-1, Order("1"));
        Assert.Equal(O("moreGamesSpot").transform.position, O("MORE-GAMES").transform.position);
        Assert.Equal(O("starSpot").transform.position, O("star").transform.position);

        // Restarts the Host with level 2 open and plays it through all four stages.
        Play(2, 2);
        ClearWaste(2);
        for (int k = 1; k <= 17; k++) Do($"drag Toy#{k} Toy{k}");
        Clean(2);
        Assert.Equal(3, PlayerPrefs.GetInt("Active_Levels"));
        // Here the star stays at x 10.
        Assert.Equal(10, O("star").transform.position.x);
        // Back in level selection, level 3 is open and level 4 stays locked.
        Do("click nextScene");
        Assert.True(Pressable("level3"));
        Assert.False(O("lock3").activeSelf);
        Assert.True(O("lock4").activeSelf);
    }

    [Fact]
    public void ReplayingALowerLevelKeepsProgress()
    {
        Play(1, 5);
        ClearWaste(1);
        Assert.Equal(3.5f, O("nextScene").transform.position.x);
        // Replaying level 1 shows nextScene but leaves the stored progress of 5 alone.
        Assert.Equal(5, PlayerPrefs.GetInt("Active_Levels"));
    }

    [Fact]
    public void MoreGamesAndRateUsOpenTheStorePages()
    {
        Play(1);
        // Each button prints an "open" line with its store page, which the assertions match.
        Do("click MORE-GAMES");
        Do("click star");
        Assert.Contains("open https://play.google.com/store/apps/developer?id=Example+Studio", output.ToString());
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.housecleaning&hl=en", output.ToString());
    }

    [Fact]
    public void EnabledItemButtonsPulse()
    {
        Play(3);
        ClearWaste(3);
        // Enabled item buttons pulse, read here at scale 1.1 on both axes.
        Assert.Equal(1.1f, O("item1").transform.localScale.x);
        Assert.Equal(1.1f, O("item6").transform.localScale.y);
    }
}
