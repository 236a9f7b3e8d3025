using Xunit;
using static Run;
using static LevelTests;

/// <summary>Level1's props and hazards, started directly; map in the README.</summary>
public class PropTests
{
    /// <summary>Jumps the fire, lands before the dragon key and takes it.</summary>
    const string PastFire = "20\n130 Horizontal=1\n12 Horizontal=1 Jump\n";
    /// <summary>With the key, at the key door (x 24.59) and Action: the door opens.</summary>
    const string DoorOpened = PastFire + "160 Horizontal=1\n1 Action\n";
    /// <summary>Then at the lever (x 28.76) and Action: its door lifts.</summary>
    const string LeverPulled = DoorOpened + "50 Horizontal=1\n1 Action\n";
    /// <summary>Back left into the fire: death and a level reset.</summary>
    const string Reset = "150 Horizontal=-1\n120\nshow\n";

    [Fact]
    public void StatueBreaksShowsItsPiecesFor5sAndComesBackOnReset()
    {
        var s = Shows(new Run().Scene("Level1", PastFire + "110 Horizontal=1\n1 Fire1\n15\nshow\n300\nshow\n" + Reset));
        Assert.Contains("Statue (22, 1) collider off", s[0]);
        Assert.Contains("StatueMesh (22, 1) renderer off", s[0]);
        Assert.Contains("StatuePieces (22, 1)", s[0]);
        Assert.Contains("one-shot broken statue", Line(s[0], "AudioManager"));
        Assert.Null(Line(s[1], "StatuePieces")); // 5 s later
        Assert.Contains("renderer off", Line(s[1], "StatueMesh"));
        Assert.Equal("Statue (22, 1)", Line(s[2], "Statue"));
        Assert.Equal("StatueMesh (22, 1)", Line(s[2], "StatueMesh"));
    }

    [Fact]
    public void KeyDoorShowsItsPromptsAndOpensWithTheKeyUntilReset()
    {
        // the key jumped over too: the first prompt, then Action swaps it for the second
        var s = Shows(new Run().Scene("Level1", PastFire + "34 Horizontal=1\n30 Horizontal=1 Jump\n80 Horizontal=1\nshow\n1 Action\n1\nshow\n"));
        Assert.Null(Line(s[0], "KeyFrag"));
        Assert.Contains("KeyPrompt(Clone) (25.5, 3) text \"Action: open the door\"", s[0]);
        Assert.DoesNotContain("KeyPrompt", s[1].Replace("NoKeyPrompt", ""));
        Assert.Contains("NoKeyPrompt(Clone) (25.5, 3) text \"The door needs the dragon key\"", s[1]);
        // with the key, Action opens it: the player walks through; a reset closes it
        s = Shows(new Run().Scene("Level1", DoorOpened + "10 Horizontal=1\nshow\n" + Reset));
        Assert.Null(Line(s[0], "KeyDoor"));
        Assert.DoesNotContain("Prompt", s[0]);
        Assert.Equal(25.42f, Pos(Line(s[0], "Player"), 0), 2);
        Assert.Equal("KeyDoor (25.5, 3)", Line(s[1], "KeyDoor"));
        Assert.Equal(0, Pos(Line(s[1], "Player"), 0));
    }

    [Fact]
    public void LeverLiftsItsDoorAndTheVanishingPlatformDropsThePlayerAndComesBack()
    {
        var s = Shows(new Run().Scene("Level1", DoorOpened + "50 Horizontal=1\nshow\n1 Action\n1\nshow\n" +
            "60 Horizontal=1\n30 Horizontal=1 Jump\n40\nshow\n50\nshow\n90\nshow\n180\nshow\n"));
        Assert.Equal("LeverDoor (31.5, 3)", Line(s[0], "LeverDoor"));
        Assert.Equal("Lever (29, 1) animator speed 1 []", Line(s[0], "Lever"));
        Assert.Equal("LeverDoor (31.5, 7)", Line(s[1], "LeverDoor"));
        Assert.Equal("Lever (29, 1) animator speed 1 [trigger Activate]", Line(s[1], "Lever"));
        // past the lifted door, on the platform: it fades, its collider goes off, the player falls
        Assert.Equal(2.51f, Pos(Line(s[2], "Player"), 1), 2);
        Assert.Equal("PlatformMesh (36.5, 2.35)", Line(s[2], "PlatformMesh"));
        Assert.Contains("material alpha 0.7", Line(s[3], "PlatformMesh"));
        Assert.Equal("VanishPlatform (36.5, 2.35)", Line(s[3], "VanishPlatform"));
        Assert.Contains("collider off", Line(s[4], "VanishPlatform"));
        Assert.Equal(0.01f, Pos(Line(s[4], "Player"), 1), 2);
        Assert.Equal("VanishPlatform (36.5, 2.35)", Line(s[5], "VanishPlatform"));
        Assert.Equal("PlatformMesh (36.5, 2.35)", Line(s[5], "PlatformMesh"));
    }

    [Fact]
    public void ASwingThatReachesTheGoalIsNoWin()
    {
        // the player stops short of the goal and its hitbox enters it: the level goes on and can be paused
        var s = Shows(new Run().Scene("Level1", LeverPulled + "220 Horizontal=1\n62\n55 Horizontal=1\n1 Fire1\n30\n1 Cancel\n5\nshow\n"))[0];
        Assert.NotNull(Line(s, "PauseMenu"));
    }

    [Fact]
    public void SpearAndMovingPlatformMoveToAndFroAndTheSpearKills()
    {
        var s = Shows(new Run().Scene("Level1", "20\nshow\n30\nshow\n60\nshow\n60\nshow\n60\nshow\n"));
        // the spear rises in 0.5 s, falls in 0.5 s and rests 1 s, again; its sound loops
        float[] spear = { 0.17f, -0.67f, -1.5f, -0.58f, -1.5f };
        for (int i = 0; i < 5; i++) Assert.Equal(spear[i], Pos(Line(s[i], "SpearTip"), 1), 2);
        Assert.Contains("playing spear", Line(s[0], "Spear"));
        // the platform waits 0.5 s, goes 3 units right in 2 s, waits and comes back
        float[] platform = { 42.5f, 43f, 44.5f, 45.5f, 44.25f };
        for (int i = 0; i < 5; i++) Assert.Equal(platform[i], Pos(Line(s[i], "MovingPlatform"), 0), 2);
        // the player walking into the risen spear dies
        var dead = Shows(new Run().Scene("Level1", LeverPulled + "255 Horizontal=1\nshow\n"))[0];
        Assert.Equal("SpearTip (50, 0.5)", Line(dead, "SpearTip"));
        Assert.Contains("collider off", Line(dead, "Player"));
        Assert.Contains("dead] playing player death", Line(dead, "Model"));
    }
}
