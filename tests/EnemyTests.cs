using System;
using System.Linq;
using Xunit;
using static Run;

/// <summary>Level2 started directly: one enemy of each kind along the floor (map in the README).</summary>
public class EnemyTests
{
    /// <summary>Walks right, swinging every half second: kills the walkers as they come (2.5 units a step).</summary>
    static string Swing(int steps) { return string.Concat(Enumerable.Repeat("29 Horizontal=1\n1 Horizontal=1 Fire1\n", steps)); }

    /// <summary>Past the archer (two arrows parried, then a swing): the player ends at x 119.7, the armor 4.3 ahead.</summary>
    static readonly string PastArcher = "20\n" + Swing(39) + "24 Horizontal=1\n76\n1 Fire1\n30\n24 Horizontal=1\n1 Horizontal=1 Fire1\n30 Horizontal=1\n29\n1 Fire1\n20\n" +
        "32 Horizontal=1\n1 Horizontal=1 Fire1\n30\n9 Horizontal=1\n" + Swing(5);

    static string[] Level2(string input) { return Shows(new Run().Scene("Level2", input)); }

    /// <summary>The line of an enemy (child null) or of its child in a show, trimmed, or null.</summary>
    static string Of(string show, string enemy, string child = null)
    {
        var lines = show.Split('\n');
        int i = Array.FindIndex(lines, l => l.StartsWith(enemy + " ("));
        if (i < 0 || child == null) return i < 0 ? null : lines[i];
        for (i++; i < lines.Length && lines[i].StartsWith(" "); i++)
            if (lines[i].TrimStart().StartsWith(child + " (")) return lines[i].Trim();
        return null;
    }

    [Fact]
    public void SoldierAndExecutionerPatrolStrikeDieDissolveAndComeBackOnReset()
    {
        var s = Level2("20\n120 Horizontal=1\n60\nshow\n200\nshow\n120\n" + Swing(17) + "show\n400\nshow\n");
        Assert.Contains("[running]", Of(s[0], "Soldier", "Animation"));
        Assert.Contains("playing soldier steps", Of(s[0], "Soldier", "Audio"));
        Assert.NotEqual(12, Pos(Of(s[0], "Soldier"), 0));
        Assert.Contains("[trigger attack, running]", Of(s[1], "Soldier", "Animation"));
        Assert.Contains("playing soldier attack", Of(s[1], "Soldier", "Audio"));
        Assert.Contains("collider off", Of(s[1], "Player"));
        // after the reset both fall to the swings: the executioner drops its axe, the soldier dissolves
        Assert.Contains("text \" x 02\"", s[2]);
        Assert.Contains("collider off", Of(s[2], "Soldier"));
        Assert.Contains("[trigger death]", Of(s[2], "Executioner", "Animation"));
        Assert.Contains("renderer off", Of(s[2], "Executioner", "axe"));
        Assert.DoesNotContain("renderer off", Of(s[2], "Executioner", "axe_ref"));
        Assert.Contains("dissolve", Of(s[2], "Soldier", "Animation"));
        // the wolf kills the player standing near it: both come back whole
        Assert.Contains("text \" x 01\"", s[3]);
        Assert.Contains("[trigger reset, running]", Of(s[3], "Soldier", "Animation"));
        Assert.Contains("playing executioner steps", Of(s[3], "Executioner", "Audio"));
        Assert.DoesNotContain("collider off", Of(s[3], "Soldier") + Of(s[3], "Executioner"));
        Assert.DoesNotContain("dissolve", Of(s[3], "Soldier", "Animation") + Of(s[3], "Executioner", "Animation"));
        Assert.DoesNotContain("renderer off", Of(s[3], "Executioner", "axe"));
        Assert.Contains("renderer off", Of(s[3], "Executioner", "axe_ref"));
    }

    [Fact]
    public void WolfChasesAndBitesOrcStrikesWithParticlesAndAStompKills()
    {
        var s = Level2("20\n" + Swing(16) + "24 Horizontal=1\n10\nshow\n80\nshow\n");
        Assert.InRange(Pos(Of(s[0], "Wolf"), 0), 44, 47.9f);
        Assert.Contains("playing wolf run", Of(s[0], "Wolf", "Audio"));
        Assert.Contains("[trigger attack]", Of(s[1], "Wolf", "Animation"));
        Assert.Contains("collider off", Of(s[1], "Player"));

        var orc = Level2("20\n" + Swing(24) + "100\n32\nshow\n8\nshow\n");
        Assert.Contains("playing orc roar", Of(orc[0], "Orc", "Audio"));
        Assert.Contains("particles playing", Of(orc[0], "Orc", "Particles"));
        Assert.NotNull(Of(orc[1], "Orc", "ParticleHitbox"));
        Assert.Contains("collider off", Of(orc[1], "Player"));
        // jumped over, the player is hit on the orc's right by the particles, before the swing's hitbox
        var right = Level2("20\n" + Swing(22) + "86 Horizontal=1\n36 Horizontal=1 Jump\n20 Horizontal=1\n50\nshow\n")[0];
        Assert.True(Pos(Of(right, "Orc", "ParticleHitbox"), 0) > Pos(Of(right, "Orc"), 0));
        Assert.Null(Of(right, "Orc", "Hitbox"));
        Assert.Contains("collider off", Of(right, "Player"));

        var stomp = Level2("20\n120 Horizontal=1\n30 Horizontal=1 Jump\n16 Horizontal=1\nshow\n");
        Assert.Contains("collider off", Of(stomp[0], "Soldier"));
        Assert.Contains("[trigger die, running]", Of(stomp[0], "Soldier", "Animation"));
        Assert.True(Pos(Of(stomp[0], "Player"), 1) > 1);
    }

    [Fact]
    public void MutantPatrolsThenChasesAndJumpsInItsZone()
    {
        var s = Level2("20\n" + Swing(30) + "36 Horizontal=1\nshow\n100\nshow\n30 Jump\nshow\n");
        Assert.NotEqual(Pos(Of(s[0], "Mutant"), 0), Pos(Of(s[1], "Mutant"), 0));
        Assert.DoesNotContain("running", Of(s[0], "Mutant", "Animation"));   // patrolling
        Assert.Contains("[running, jumping]", Of(s[2], "Mutant", "Animation"));
        Assert.Contains("playing mutant jump", Of(s[2], "Mutant", "Audio"));
        Assert.True(Pos(Of(s[2], "Mutant"), 1) > 2);
        // killed, then the archer's arrow costs a life: the mutant comes back with its steps
        var reset = Level2("20\n" + Swing(39) + "show\n24 Horizontal=1\n300\nshow\n");
        Assert.Contains("collider off", Of(reset[0], "Mutant"));
        Assert.Contains("text \" x 02\"", reset[1]);
        Assert.Contains("playing mutant steps", Of(reset[1], "Mutant", "Audio"));
    }

    [Fact]
    public void ArcherShootsPooledArrowsAndTheArmorTurnsAndStrikes()
    {
        var s = Level2("20\n" + Swing(39) + "24 Horizontal=1\n60\nshow\n16\n1 Fire1\n30\nshow\n10 Horizontal=1\nshow\n" +
            "14 Horizontal=1\n1 Horizontal=1 Fire1\n30 Horizontal=1\n29\n1 Fire1\n20\n52\n1 Fire1\n15\n28 Horizontal=1\n36 Horizontal=1 Jump\n24 Horizontal=1\n30\nshow\n");
        Assert.Contains("[attacking]", Of(s[0], "Archer", "Animation"));
        Assert.Contains("playing shoot arrow", Of(s[0], "Archer", "Audio"));
        Assert.InRange(Pos(Of(s[0], "Arrow(Clone)"), 0), 100, 107);
        Assert.Null(Of(s[1], "Arrow(Clone)"));                       // parried by the sword
        Assert.DoesNotContain("collider off", Of(s[1], "Player"));
        Assert.Single(s[2].Split('\n'), l => l.StartsWith("Arrow(Clone) ("));  // the same arrow again, still attacking
        // two more parries, then a jump over the archer: it turns and shoots to the right an arrow back from the pool
        Assert.Contains("rotation (0, 90, 0) animator speed 1 [attacking]", Of(s[3], "Archer", "Animation"));
        Assert.Contains(s[3].Split('\n'), l => l.StartsWith("Arrow(Clone) (") && Pos(l, 0) > 109);
        var armor = Level2(PastArcher + "42 Horizontal=1\n30\nshow\n");
        Assert.Contains("rotation (0, 270, 0) animator speed 1 [trigger attack]", Of(armor[0], "Armor", "Animation"));
        Assert.Contains("collider off", Of(armor[0], "Player"));
        Assert.DoesNotContain("Arrow(Clone) (", armor[0]);              // the dead archer shoots no more
    }

    [Fact]
    public void ArmorKilledComesBackOnResetAndStrikesAgain()
    {
        // a swing kills the armor, the bat kills the player; the way again to the armor
        var s = Level2(PastArcher + "36 Horizontal=1\n1 Fire1\n30\nshow\n162 Horizontal=1\n200\nshow\n" + PastArcher + "42 Horizontal=1\n30\nshow\n");
        Assert.Contains("collider off", Of(s[0], "Armor"));
        Assert.Contains("text \" x 02\"", s[1]);
        Assert.Equal("Armor (124, 0.01)", Of(s[1], "Armor"));
        Assert.Contains("[trigger attack]", Of(s[2], "Armor", "Animation"));
        Assert.Contains("collider off", Of(s[2], "Player"));
    }

    [Fact]
    public void BatSwoopsBatWaveWavesAndFlyingMutantFollowsAndSlams()
    {
        var s = Level2(PastArcher + "36 Horizontal=1\n1 Fire1\n30\n162 Horizontal=1\n18\nshow\n1 Fire1\n30\nshow\n175 Horizontal=1\nshow\n60\nshow\n104\n1 Fire1\n30\nshow\n"
            + "540 Horizontal=1\n75\nshow\n45\nshow\n");
        Assert.Contains("[Attack]", Of(s[0], "Bat", "Animation"));
        Assert.Contains("playing bat wings", Of(s[0], "Bat", "Audio"));
        Assert.InRange(Pos(Of(s[0], "Bat"), 1), 1, 4);
        Assert.Contains("collider off", Of(s[1], "Bat"));
        Assert.Contains("playing bat death", Of(s[1], "Bat", "Audio"));
        foreach (var show in new[] { s[2], s[3] })
        {
            var batWave = Of(show, "BatWave");
            Assert.Equal(1.5f * MathF.Cos(Pos(batWave, 0)), Pos(batWave, 1), 1);
        }
        Assert.True(Pos(Of(s[3], "BatWave"), 0) < Pos(Of(s[2], "BatWave"), 0));
        Assert.Equal(0.31f, Pos(Of(s[2], "Bat"), 1), 2);              // the dead bat fell to the floor
        Assert.Null(Of(s[4], "BatWave"));
        Assert.InRange(Pos(Of(s[5], "FlyingMutant"), 1), 1, 3.9f);
        Assert.Contains("collider off", Of(s[6], "Player"));
    }

    [Fact]
    public void PauseFreezesEnemiesTheirAnimatorsAndSounds()
    {
        var s = Level2("20\n1 Cancel\n60\nshow\n60\nshow\n");
        foreach (var enemy in new[] { "Soldier", "Executioner", "Wolf", "Orc", "Mutant", "Archer", "Armor" })
        {
            Assert.Equal(Of(s[0], enemy), Of(s[1], enemy));
            Assert.Contains("animator speed 0", Of(s[1], enemy, "Animation"));
            Assert.DoesNotContain("playing", Of(s[1], enemy, "Audio") ?? "");
        }
        // paused mid-swoop, the bat plays no new wing beat
        var bat = Level2(PastArcher + "36 Horizontal=1\n1 Fire1\n30\n162 Horizontal=1\n18\n1 Cancel\n30\nshow\n")[0];
        Assert.Contains("[Attack]", Of(bat, "Bat", "Animation"));
        Assert.DoesNotContain("playing", Of(bat, "Bat", "Audio"));
    }
}
