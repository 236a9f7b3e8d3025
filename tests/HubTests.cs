/*
 * Drives the level-selection hub with scripted input and checks the scene dumps it prints. Each
 * test writes a save with Hub and feeds Run.Scene a script. The leading number on each script line
 * counts frames: 72 frames of Horizontal=1 cover 6 units at one unit per 12 frames, which reaches
 * door 1. Shows then splits the output into one dump per "show" line. Some tests reuse one Run for
 * a second Scene call to read back what the first call saved.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Run;

/// <summary>The level selection hub and the loading screen. Doors 1, 2, 3 and the boss door stand at x 6, 12, 18, 26;
/// the player starts at x 0 and walks one unit in 12 frames.</summary>
public class HubTests
{
    /// <summary>
    /// Fills any null array with three zeroed coins, "0000" times or false keys, so a test passes
    /// only the level data it checks. Index 1 starts the hub without the intro video that index 0
    /// plays.
    /// </summary>
    internal static Run Hub(byte index = 1, byte[] coins = null, string[] times = null, bool[] keys = null)
    {
        var run = new Run();
        run.WriteSave(new Game { index = index, CoinsLevel = coins ?? new byte[3], TimeLevel = times ?? new[] { "0000", "0000", "0000" }, DragonKeys = keys ?? new bool[3] });
        return run;
    }

    /// <summary>n presses down the pause panel's buttons.</summary>
    internal static string Down(int n) { return string.Concat(Enumerable.Repeat("1 Vertical=-1\n1\n", n)); }

    [Fact]
    public void GameManagerLoadsTheSaveAndSurvivesIntoLoadingAndTheLevel()
    {
        // 72 frames right stop at door 1 and Action starts loading. The dump 60 frames later comes
        // from Loading, and the one 70 frames after that comes from Level1.
        var shows = Shows(Hub().Scene("levelselection", "72 Horizontal=1\n1 Action\n60\nshow\n70\nshow\n"));
        // In both dumps the manager is listed right after the scene name.
        Assert.Contains("Loading)\nGameManager (0, 0)", shows[0]);
        Assert.Contains("Level1)\nGameManager (0, 0)", shows[1]);
    }

    [Fact]
    public void TheGoalStoresTheResultsInTheManagerThatSurvivesAndTheHubShowsThem()
    {
        // door 1, then Level1: over the fire, the key, the key door, the lever, past the spear to the goal
        var shows = Shows(Hub().Scene("levelselection", "72 Horizontal=1\n1 Action\n125\n20\n130 Horizontal=1\n12 Horizontal=1 Jump\n" +
            "160 Horizontal=1\n1 Action\n50 Horizontal=1\n1 Action\n220 Horizontal=1\n62\n80 Horizontal=1\nshow\n200\n72 Horizontal=1\n1\nshow\n"));
        Assert.Contains("one-shot won music", shows[0]);
        Assert.Contains("levelselection)\nGameManager (0, 0)\nEventSystem", shows[1]);
        // Splitting on "GameManager" and dropping the first piece leaves one piece per occurrence,
        // so exactly one manager exists back in the hub.
        Assert.Single(shows[1].Split("GameManager").Skip(1));
        Assert.Contains("Coins (6, 5) text \"03/97\"", shows[1]);
        Assert.Contains("Time (6, 4) text \"00'' 08 '\"", shows[1]);
        Assert.Contains("Key (8, 5) image alpha 1", shows[1]);
    }

    [Fact]
    public void IntroVideoOnTheFirstVisitPausesTheHubUntilAJumpPress()
    {
        // Index 0 marks the first visit. While the video plays, 30 frames of Horizontal=1 leave
        // the player at x 0. After Jump, the same 30 frames move it 30 / 12 = 2.5 units.
        var shows = Shows(Hub(index: 0).Scene("levelselection", "30 Horizontal=1\nshow\n1 Jump\n1\nshow\n30 Horizontal=1\nshow\n"));
        Assert.Contains("Video (0, 0) video playing", shows[0]);
        Assert.DoesNotContain("AudioManager", shows[0]);
        Assert.DoesNotContain("HUD", shows[0]);
        Assert.Contains("Player (0, 0.01)", shows[0]);
        Assert.Contains("BlackPanel (0, 0) image alpha 0.5", shows[0]);  // FadeIn, half way
        Assert.Null(Line(shows[2], "BlackPanel"));
        Assert.DoesNotContain("Video", shows[1]);
        Assert.Contains("Music (0, 0) playing hub music", shows[1]);
        Assert.Contains("HUD (0, 0)", shows[1]);
        Assert.Contains("Player (2.5, 0.01)", shows[2]);
    }

    [Fact]
    public void TheVideoEndingByItselfUnpausesTheHubAndALaterVisitSkipsIt()
    {
        // 600 idle frames let the video finish without any Jump press.
        var shows = Shows(Hub(index: 0).Scene("levelselection", "600\n1\nshow\n30 Horizontal=1\nshow\n"));
        Assert.DoesNotContain("Video", shows[0]);
        Assert.Contains("HUD (0, 0)", shows[0]);
        Assert.Contains("Player (2.5, 0.01)", shows[1]);
        // A save with index 1 opens the hub with no video.
        Assert.DoesNotContain("Video", Shows(Hub(index: 1).Scene("levelselection", "show\n"))[0]);
    }

    [Fact]
    public void DoorPanelShowsTheLevelsCoinsTimeTrophiesAndKeyWhileThePlayerStandsThere()
    {
        // Worked case: time "0125" is shown as "01'' 25 '", its two digit pairs split apart. With
        // 12 coins that time lights Trophy2 and Trophy3.
        var run = Hub(coins: new byte[] { 12, 0, 0 }, times: new[] { "0125", "0000", "0000" }, keys: new[] { true, false, false });
        var shows = Shows(run.Scene("levelselection", "72 Horizontal=1\n1\nshow\n72 Horizontal=-1\nshow\n"));
        Assert.Contains("Level1Stats (6, 4)\n  Coins (6, 5) text \"12/97\"\n  Time (6, 4) text \"01'' 25 '\"\n"
            + "    Trophy2 (6, 3) image alpha 1\n    Trophy3 (7, 3) image alpha 1\n  Key (8, 5) image alpha 1\n", shows[0]);
        // The camera moves to door 1's x while the panel is up.
        Assert.Contains("Camera (6, 3)", shows[0]);
        // Walking 72 frames back to x 0 removes both the panel and its trophy icons.
        Assert.DoesNotContain("Level1Stats", shows[1]);
        Assert.DoesNotContain("Trophy", shows[1]);
    }

    [Fact]
    public void TrophyBandsPerLevelAreClearedOnLeavingAndKeysAndTotalsBelongToTheirLevel()
    {
        var run = Hub(coins: new byte[] { 5, 200, 0 }, times: new[] { "0030", "0530", "0000" }, keys: new[] { false, true, false });
        // Each 72-frame walk advances one door: x 6, then 12, then 18.
        var shows = Shows(run.Scene("levelselection", "72 Horizontal=1\nshow\n72 Horizontal=1\nshow\n72 Horizontal=1\nshow\n"));
        Assert.Contains("\"05/97\"", shows[0]);
        Assert.Contains("Trophy1", shows[0]);
        // Level 1's key is false here, so its panel has no Key line even though level 2's key is
        // true.
        Assert.DoesNotContain("Key", shows[0]);
        Assert.Contains("  Coins (12, 5) text \"200/218\"\n  Time (12, 4) text \"05'' 30 '\"\n    Trophy2 (12, 3) image alpha 1\n"
            + "    Trophy3 (13, 3) image alpha 1\n  Key (14, 5) image alpha 1\n", shows[1]);
        // Level 3, with no coins, time "0000" and no key, lists no trophy or key: its Time line is
        // followed directly by Door1. Each level has its own total: 97, 218, 232.
        Assert.Contains("  Coins (18, 5) text \"00/232\"\n  Time (18, 4) text \"00'' 00 '\"\nDoor1", shows[2]);
    }

    [Fact]
    public void AfterTheHubReloadsThroughMainMenuEachDoorStillShowsItsKey()
    {
        // pause Exit to MainMenu, skip the intro, Continue: the first hub's key icons and panels are gone
        var run = Hub(keys: new[] { true, true, true });
        // Down(6) reaches Exit in the hub's pause panel. The next Submit presses skip the intro
        // and open press start and then the menu. One Vertical=-1 selects Continue, and 130 frames
        // reload the hub.
        var shows = Shows(run.Scene("levelselection", "1 Cancel\n" + Down(6) + "1 Submit\n220\n1 Submit\n70\n1 Submit\n40\n1 Vertical=-1\n1\n1 Submit\n130\n"
            + "72 Horizontal=1\nshow\n72 Horizontal=1\nshow\n72 Horizontal=1\nshow\n"));
        Assert.Contains("scene loaded: MainMenu\nscene loaded: levelselection\n", run.Output);
        // Each key icon sits two units right of its door: 8, 14, 20.
        Assert.Contains("  Key (8, 5) image alpha 1\n", shows[0]);
        Assert.Contains("  Key (14, 5) image alpha 1\n", shows[1]);
        Assert.Contains("  Key (20, 5) image alpha 1\n", shows[2]);
    }

    [Fact]
    public void LockedDoor3DoesNothingAndTheBossDoorWantsAllThreeKeys()
    {
        // 216 frames walk 18 units to door 3, where Action loads nothing. 96 more frames reach the
        // boss door at x 26.
        var output = Hub().Scene("levelselection", "216 Horizontal=1\n1 Action\n70\n96 Horizontal=1\n");
        Assert.DoesNotContain("scene loaded: Loading", output);
        Assert.EndsWith("No pasa nada\n", output);
        // 312 frames reach x 26 directly. With all three keys the boss door prints "Animacion";
        // with any key missing it prints "No pasa nada".
        Assert.EndsWith("Animacion\n", Hub(keys: new[] { true, true, true }).Scene("levelselection", "312 Horizontal=1\n"));
        Assert.EndsWith("No pasa nada\n", Hub(keys: new[] { false, true, true }).Scene("levelselection", "312 Horizontal=1\n"));
    }

    [Fact]
    public void CancelPausesTheHubAndResumingSavesTheSettings()
    {
        var run = Hub();
        // The 30-frame walk happens while paused. The navigation that follows changes resolution
        // and fullscreen before Cancel resumes.
        var shows = Shows(run.Scene("levelselection", "1 Cancel\n30 Horizontal=1\nshow\n1 Vertical=-1\n1 Submit\n1\n1 Vertical=-1\n1 Submit\n1 Cancel\n"));
        Assert.Contains("    Resume (0, 3) selected\n", shows[0]);
        Assert.Contains("Player (0, 0.01)", shows[0]);
        // A second Scene on the same Run starts with the settings stored on resume.
        var next = Shows(run.Scene("levelselection", "1 Cancel\nshow\n"))[0];
        Assert.Contains("ResolutionText (0, 2) text \"1280x720\"", next);
        Assert.Contains("      Off (0, 1) image alpha 1\n", next);
        Assert.Contains("screen 1280x720 fullscreen off", next);
    }

    [Fact]
    public void PauseExitGoesToMainMenuAndItsLevel1ButtonToLevel1()
    {
        // In the hub's pause panel, Down(6) selects Exit and Down(5) selects a button that loads
        // Level1.
        Assert.Contains("scene loaded: MainMenu\n", Hub().Scene("levelselection", "1 Cancel\n" + Down(6) + "1 Submit\n60\n"));
        Assert.Contains("scene loaded: Level1\n", Hub().Scene("levelselection", "1 Cancel\n" + Down(5) + "1 Submit\n60\n"));
    }

    [Fact]
    public void LoadingFillsTheBarAndLoadsTheChosenDoorsLevel()
    {
        // 144 frames reach door 2 at x 12, so Loading targets Level2. 90 frames into Loading the
        // bar is half full, and the percent text matches it.
        var output = Hub().Scene("levelselection", "144 Horizontal=1\n1 Action\n60\n30\nshow\n40\n");
        Assert.Contains("  Bar (0, 0) image alpha 1 fill 0.5\n  Percent (0, -1) text \"50%\"\n", output);
        Assert.Contains("scene loaded: Level2\n", output);
    }
}
