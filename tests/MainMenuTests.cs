/*
 * Runs the main menu scene: the logo intro, press start, the menu buttons, and Continue, which
 * depends on a readable save. It also checks options that carry over between runs. The ToMenu
 * script brings a test to the menu with New Game selected.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Run;

public class MainMenuTests
{
    /// <summary>Skips the logos with Submit, waits for "press start", opens the main menu.</summary>
    const string ToMenu = "150\n1 Submit\n70\n1 Submit\n40\n";


    [Fact]
    public void IntroFadesLogosAndTitleThenPressStartOpensMenuWithNewGameSelected()
    {
        var shows = Shows(new Run().Scene("MainMenu", "30\nshow\n120\nshow\n420\nshow\n1 Submit\n40\nshow\n1 Vertical=-1\n1\n1 Vertical=-1\nshow\n"));
        // At 30 frames the master volume is still -80; by frame 150 it is 0.
        Assert.Contains("MasterVol=-80", shows[0]);
        Assert.Contains("Logo1 (0, 0) image alpha 0.5", shows[1]);
        Assert.Contains("playing intro music", shows[1]);
        Assert.Contains("MasterVol=0", shows[1]);
        Assert.Contains("PressStart (0, -100) text \"PRESS START\" selected", shows[2]);
        Assert.Contains("playing menu music", shows[2]);
        Assert.DoesNotContain("BlackPanel", shows[2]);
        Assert.DoesNotContain("Logos", shows[2]);
        Assert.DoesNotContain("PressStart", shows[3]);
        Assert.Contains("New Game (0, -100) text \"NEW GAME\" selected", shows[3]);
        Assert.Contains("Exit (0, -280) text \"EXIT\" selected", shows[4]);
    }

    [Fact]
    public void SubmitSkipsTheLogosAndTheTitleFadesInOneSecond()
    {
        // The title takes one second to fade in: press start is absent after 50 frames and present
        // after 62, which brackets 60.
        var shows = Shows(new Run().Scene("MainMenu", "150\n1 Submit\nshow\n50\nshow\n12\nshow\n"));
        Assert.DoesNotContain("Logos", shows[0]);
        Assert.Contains("BlackPanel", shows[1]);
        Assert.DoesNotContain("PressStart", shows[1]);
        Assert.Contains("PressStart", shows[2]);
    }

    [Fact]
    public void NewGameFadesOutSavesAFreshGameAndLoadsLevelSelection()
    {
        var run = new Run();
        var output = run.Scene("MainMenu", ToMenu + "1 Submit\n30\nshow\n100\n");
        Assert.Contains("BlackPanel (0, 0) image alpha 0.5", Shows(output)[0]);
        Assert.EndsWith("scene loaded: levelselection\n", output);
        // New Game writes the defaults: index 0, zeroed arrays, no items and 3 lives.
        Assert.Equal("{\"index\":0,\"CoinsLevel\":[0,0,0],\"TimeLevel\":[\"0000\",\"0000\",\"0000\"],\"DragonKeys\":[false,false,false],\"itemsLifes\":0,\"lifes\":3}",
            File.ReadAllText(run.SaveFile));
    }

    [Fact]
    public void ContinueIsSkippedWithoutASaveAndLoadsLevelSelectionWithOne()
    {
        var run = new Run();
        var shows = Shows(run.Scene("MainMenu", ToMenu + "show\n1 Vertical=-1\n1\nshow\n"));
        // Without a save Continue cannot be picked, so one Vertical=-1 moves from New Game
        // straight to Options.
        Assert.Contains("CONTINUE\" not interactable", shows[0]);
        Assert.Contains("OPTIONS\" selected", shows[1]);

        run.WriteSave(new Game { index = 2, lifes = 1 });
        var output = run.Scene("MainMenu", ToMenu + "1 Vertical=-1\n1\nshow\n1 Submit\n130\n");
        Assert.Contains("CONTINUE\" selected", Shows(output)[0]);
        Assert.EndsWith("scene loaded: levelselection\n", output);
        // Continue leaves the save's index at 2.
        Assert.Equal(2, run.ReadSave().index);
    }

    [Fact]
    public void ASaveThatIsNotJsonCountsAsNoSave()
    {
        var run = new Run();
        // WriteSave runs first so the file exists and only its content is invalid.
        run.WriteSave(new Game());
        File.WriteAllText(run.SaveFile, "not json");
        Assert.Contains("CONTINUE\" not interactable", run.Scene("MainMenu", ToMenu + "show\n"));
    }

    [Fact]
    public void OptionsSetResolutionFullscreenAndVolumesKeptForTheNextStartAndExitQuits()
    {
        var run = new Run();
        string options = "1 Vertical=-1\n1\n1 Submit\n1\n";
        string nextRes = "1 Submit\n1\nshow\n";
        string down = "1 Vertical=-1\n1\n";
        string left = "1 Horizontal=-1\n1\n";
        // Resolution cycles 1920x1080, 1280x720, 720x480 and back, so four Submits end on
        // 1280x720. The next Submit turns fullscreen off. Five lefts on SFX and two on Music give
        // -40 and -16, 8 per step.
        var output = run.Scene("MainMenu", ToMenu + options + string.Concat(Enumerable.Repeat(nextRes, 4)) + down + "1 Submit\n1\nshow\n"
            + down + string.Concat(Enumerable.Repeat(left, 5)) + down + left + left + down + "1 Submit\n1\nshow\n" + down + "1 Submit\n1\n");
        var shows = Shows(output);
        Assert.Contains("text \"1280x720\"", shows[0]);
        Assert.Contains("screen 720x480", shows[1]);
        Assert.Contains("text \"1920x1080\"", shows[2]);
        Assert.Contains("Off (200, -160) image alpha 1", shows[4]);
        Assert.DoesNotContain("On (200", shows[4]);
        Assert.Contains("screen 1280x720 fullscreen off", shows[4]);
        Assert.Contains("OPTIONS\" selected", shows[5]);
        Assert.Contains("SFXVol=-40, MusicVol=-16", shows[5]);
        Assert.EndsWith("quit\n", output);

        // A fresh Scene on the same Run applies the stored screen and volumes after 60 frames with
        // no input.
        var next = Shows(run.Scene("MainMenu", "60\nshow\n"))[0];
        Assert.Contains("screen 1280x720 fullscreen off", next);
        Assert.Contains("SFXVol=-40, MusicVol=-16", next);
    }
}
