/*
 * Plays Level1 without passing through the hub. Line picks one object's line out of a dump, or
 * null when the object is absent. Pos reads a coordinate from that line, index 0 for x and 1 for
 * y. The tests cover movement, attacks, pickups, death and game over, and the pause panel. Two of
 * them begin with the hub's save so the game can return to levelselection or restart through the
 * hub. The comments' timings assume 60 frames per second, since 24 frames are called 0.4 s.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Run;

/// <summary>Level1 started directly (no GameManager: 3 lives, 0 items); map in the README.</summary>
public class LevelTests
{
    [Fact]
    public void WalkJumpFloorsWallsCeilingAndCamera()
    {
        var s = Shows(new Run().Scene("Level1",
            "20\n1 Jump\n5\nshow\n20\nshow\n" +         // a tap
            "10\n10 Horizontal=1\nshow\n26 Horizontal=1\n20 Jump\nshow\n24\nshow\n" + // held under the ceiling: bumps it and lands
            "24 Horizontal=1\n36 Horizontal=1 Jump\n30\nshow\n" + // held onto the ledge
            "200 Horizontal=-1\nshow\n"));              // to the left wall
        // Five frames after a one-frame Jump, the player is between 0.5 and 1 unit up.
        Assert.InRange(Pos(Line(s[0], "Player"), 1), 0.5f, 1);
        Assert.Contains("jumping", Line(s[0], "Model"));
        Assert.Contains("particles playing", Line(s[0], "JumpDust"));
        Assert.Contains("[grounded] playing landing", Line(s[1], "Model"));
        Assert.DoesNotContain("particles", Line(s[1], "JumpDust"));
        Assert.Contains("playing footsteps", Line(s[2], "Model"));
        // A held jump under the ceiling tops out at y 0.99.
        Assert.Equal(0.99f, Pos(Line(s[3], "Player"), 1), 2);
        Assert.Contains("[grounded] playing landing", Line(s[4], "Model"));
        Assert.DoesNotContain("particles", Line(s[4], "JumpDust"));
        // A held jump onto the ledge ends at y 2.51. Facing right gives rotation 90, while walking
        // left at the wall below gives 270.
        Assert.Equal(2.51f, Pos(Line(s[5], "Player"), 1), 2);
        Assert.Contains("rotation (0, 90, 0)", Line(s[5], "Model"));
        // 200 frames of walking left stop at the left wall near x -5.59, with the camera following
        // to between -6 and -5.
        Assert.Equal(-5.59f, Pos(Line(s[6], "Player"), 0), 2);
        Assert.Contains("rotation (0, 270, 0) animator speed 1 [grounded, speed=1] playing footsteps", Line(s[6], "Model")); // 3 s on
        Assert.InRange(Pos(Line(s[6], "Camera"), 0), -6, -5);
    }

    [Fact]
    public void AttackHitboxFollowsTheClipEventsWithACooldown()
    {
        var s = Shows(new Run().Scene("Level1", "20\n1 Fire1\n8\nshow\n12\nshow\n3\n1 Fire1\n8\nshow\n10\n1 Fire1\n8\nshow\n"));
        // Eight frames after the press the hitbox is out at (0.8, 0.91); twelve frames later it is
        // gone.
        Assert.Equal("Hitbox (0.8, 0.91)", Line(s[0], "Hitbox"));
        Assert.Contains("[trigger attack, grounded] playing sword swing", Line(s[0], "Model"));
        Assert.Null(Line(s[1], "Hitbox"));
        Assert.Null(Line(s[2], "Hitbox"));   // pressed 0.4 s after the first: cooldown
        // Frame count: the first press comes at frame 20 and the second at 20+1+8+12+3 = 44, which
        // is blocked. The third press comes at 63, 43 frames after the first but only 19 after the
        // blocked second. So the blocked press does not restart the cooldown.
        Assert.NotNull(Line(s[3], "Hitbox")); // 0.7 s after
    }

    [Fact]
    public void ItemsCountPlayTheirEffectsAndTheShieldTakesTheFire()
    {
        // a minute of bobbing first: the coins still float at their place
        var s = Shows(new Run().Scene("Level1", "3620\n40 Horizontal=-1\nshow\n175 Horizontal=1\nshow\n80 Horizontal=1\nshow\n30 Horizontal=1\nshow\n"));
        // After that long, the coin's y still stays within 0.3 of 1, so the bobbing does not
        // drift.
        Assert.InRange(Pos(Line(s[0], "Coin"), 1), 0.7f, 1.3f);
        Assert.Contains("one-shot shield", Line(s[0], "AudioManager"));
        Assert.Contains("particles playing", Line(s[0], "Shield"));
        Assert.Contains("text \" x 003\"", Line(s[1], "Coins"));
        Assert.Contains("one-shot coin", Line(s[1], "AudioManager"));
        Assert.Contains("particles playing", Line(s[1], "CoinSparkle"));
        Assert.Contains("rotation (0, 352.5, 0)", Line(s[1], "DragonKey"));
        Assert.NotEqual(1f, Pos(Line(s[1], "DragonKey"), 1));
        // past the fire: the shield is gone, the player alive; key and life taken
        Assert.Null(Line(s[2], "Shield"));
        Assert.Contains("[trigger damage, grounded, speed=1]", Line(s[2], "Model"));
        Assert.NotNull(Line(s[2], "KeyFrag"));
        // Level1 started directly begins with three lives, so " x 04" means the Life pickup added
        // one.
        Assert.Contains("text \" x 04\"", Line(s[2], "Lives"));
        Assert.Contains("text \"00'' 00' \"", Line(s[3], "TimerText"));
        Assert.Contains("one-shot activator", Line(s[3], "AudioManager"));
    }

    [Fact]
    public void DeathFadesAndResetsTheLevelThenGameOverAndExit()
    {
        // Hub() writes the save that the level selection loads after the final Exit.
        var run = HubTests.Hub();
        var s = Shows(run.Scene("Level1",
            "20\n40 Horizontal=-1\n290 Horizontal=1\n" + // shield, past the fire to the activator
            "130 Horizontal=-1\nshow\n60\nshow\n" +        // back into the fire
            "860 Horizontal=1\nshow\n1 Cancel\n1\n1 Cancel\n1\nshow\n1 Vertical=-1\n1 Submit\n70\n"));
        Assert.Contains("collider off", Line(s[0], "Player"));
        Assert.Contains("dead] playing player death", Line(s[0], "Model"));
        Assert.DoesNotContain("renderer off", Line(s[0], "SwordDropped"));
        // The alpha is parsed with the invariant culture so the decimal point parses on any
        // locale. A value between 0.1 and 0.99 means the fade is partway through.
        Assert.InRange(float.Parse(Regex.Match(Line(s[0], "DeathFade"), @"alpha ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture), 0.1f, 0.99f);
        // reset: a life lost, the player back at the start, items back but Life, the clock hidden
        Assert.Contains("text \" x 03\"", Line(s[1], "Lives"));
        // The lives drop from four after the Life pickup to three, and the player is back at x 0.
        Assert.Equal(0, Pos(Line(s[1], "Player"), 0));
        foreach (var item in new[] { "Shield", "Coin", "DragonKey", "Activator" }) Assert.NotNull(Line(s[1], item));
        Assert.Null(Line(s[1], "Life"));
        Assert.Null(Line(s[1], "Timer"));
        Assert.Null(Line(s[1], "KeyFrag"));
        Assert.Contains("renderer off", Line(s[1], "SwordDropped"));
        // four more deaths: game over, stats hidden, restart selected; Cancel, even twice, neither pauses nor leaves it
        Assert.Contains("Restart (0, 0) selected", Line(s[2], "Restart"));
        Assert.Null(Line(s[2], "Stats"));
        Assert.Contains("one-shot game over music", Line(s[2], "Music"));
        Assert.Null(Line(s[3], "PauseMenu"));
        Assert.Contains("Restart (0, 0) selected", Line(s[3], "Restart"));
        // On the game-over panel, Vertical=-1 then Submit leads to the hub.
        Assert.Contains("scene loaded: levelselection", run.Output);
    }

    [Fact]
    public void HundredItemsGiveALifeAndRestartThroughTheHubBringsBackWhatTheLevelBeganWith()
    {
        var run = new Run();
        // With itemsLifes at 99 the first coin makes 100 items, which adds a life: the lives read
        // 4 while the coin counter shows 1.
        run.WriteSave(new Game { index = 1, CoinsLevel = new byte[3], TimeLevel = new[] { "0000", "0000", "0000" }, DragonKeys = new bool[3], itemsLifes = 99 });
        var s = Shows(run.Scene("levelselection", "72 Horizontal=1\n1 Action\n125\n20\n40 Horizontal=1\nshow\n1400 Horizontal=1\nshow\n1 Submit\n30\nshow\n" +
            "130 Horizontal=1\n12 Horizontal=1 Jump\n160 Horizontal=1\n1 Action\n50 Horizontal=1\n1 Action\n220 Horizontal=1\n62\n80 Horizontal=1\n200\n72 Horizontal=1\n1\nshow\n"));
        Assert.Contains("text \" x 04\"", Line(s[0], "Lives"));
        Assert.Contains("text \" x 001\"", Line(s[0], "Coins"));
        // 1400 frames of walking right end in game over.
        Assert.Contains("Restart (0, 0) selected", Line(s[1], "Restart"));
        Assert.Null(Line(s[1], "Stats"));
        // Restart restores 3 lives, the counter of 99 and the Life pickup, the state the level
        // began with.
        Assert.Contains("text \" x 03\"", Line(s[2], "Lives"));
        Assert.Contains("text \" x 99\"", Line(s[2], "Coins"));
        Assert.NotNull(Line(s[2], "Life"));
        // then the goal: door 1 shows the three coins of this attempt alone, not those of the one that ended in game over
        Assert.Contains("Coins (6, 5) text \"03/97\"", s[3]);
    }

    [Fact]
    public void PauseFreezesShowsTheSettingsAndSavesThemOnResume()
    {
        var run = new Run();
        // The pause lands 10 frames into a walk, and 30 more frames of Horizontal=1 follow while
        // paused.
        var s = Shows(run.Scene("Level1",
            "20\n10 Horizontal=1\n1 Cancel\n30 Horizontal=1\nshow\n" +
            "1 Vertical=-1\n1 Submit\n1\n1 Vertical=-1\n1\n1 Vertical=-1\n1\n1 Horizontal=-1\n1\nshow\n1 Cancel\n10 Horizontal=1\nshow\n" +
            "1 Cancel\n1\n1 Submit\n1\n1 Cancel\n1\nshow\n"));   // resumed with the Resume button, Cancel pauses again
        Assert.Contains("Resume (0, 0) selected", Line(s[0], "Resume"));
        Assert.Contains("animator speed 0", Line(s[0], "Model"));
        Assert.Contains("text \"1920x1080\"", Line(s[0], "ResolutionText"));
        // Identical Player lines show that the walk during the pause had no effect.
        Assert.Equal(Line(s[0], "Player"), Line(s[1], "Player"));
        Assert.Contains("text \"1280x720\"", Line(s[1], "ResolutionText"));
        // One Horizontal=-1 on the SFX slider gives 0.9 and SFXVol=-8.
        Assert.Contains("slider 0.9 selected", Line(s[1], "SFX"));
        Assert.Contains("SFXVol=-8", s[1]);
        Assert.Null(Line(s[2], "PauseMenu"));
        Assert.Contains("animator speed 1", Line(s[2], "Model"));
        Assert.NotEqual(Line(s[1], "Player"), Line(s[2], "Player"));
        Assert.NotNull(Line(s[3], "PauseMenu"));
        // In the level's pause panel Down(5) reaches Quit; the hub's panel has a Level1 button at
        // that place.
        var next = Shows(run.Scene("Level1", "20\n1 Cancel\n5\nshow\n" + HubTests.Down(5) + "1 Submit\n1\n"));
        // The second Scene on the same Run starts with the resolution and slider stored on resume.
        Assert.Contains("text \"1280x720\"", Line(next[0], "ResolutionText"));
        Assert.Contains("slider 0.9", Line(next[0], "SFX"));
        Assert.EndsWith("\nquit\n", run.Output);                    // the last button, Quit
    }
}
