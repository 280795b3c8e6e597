/*
 * Drives the menu and lost scenes through Engine commands and checks the result: the current
 * scene, which named objects are active, label text and the saved score file. A click runs one
 * frame, so a scene change it requests is finished before the assertions.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    public MenuTests() : base("Menu")
    {
    }

    [Fact]
    public void StartLoadsTheGame()
    {
        Engine.Execute("click btStart");

        Assert.Equal("SampleScene", Engine.scene);
        Assert.Equal(1600, Get<UnityEngine.Tilemaps.Tilemap>("Boden").tileCount);
    }

    [Fact]
    public void BestListsTheSavedScoresNumberedAndBackRestoresTheMenu()
    {
        File.WriteAllText("Save\\SAVE.TXT", "30\n20\n10\n");

        Engine.Execute("click btBest");

        // Find skips inactive objects, so null here means the menu hid them.
        Assert.Null(Engine.Find("btStart"));
        Assert.Null(Engine.Find("btEnde"));
        Assert.Null(Engine.Find("btBest"));
        Assert.Null(Engine.Find("image"));
        // Each line is the rank, a dot and a space, then the score right-aligned in 20 characters,
        // so 30 becomes 18 spaces followed by 30.
        Assert.Equal("1. " + "30".PadLeft(20) + "\n2. " + "20".PadLeft(20) + "\n3. " + "10".PadLeft(20) + "\n",
            Get<TMP_Text>("txtBest").text);
        Engine.Execute("click btBack");
        Assert.NotNull(Engine.Find("btStart"));
        Assert.NotNull(Engine.Find("image"));
        Assert.Null(Engine.Find("txtBest"));
    }

    [Fact]
    public void BestWithoutASaveFileListsNothing()
    {
        Engine.Execute("click btBest");

        Assert.Equal("", Get<TMP_Text>("txtBest").text);
    }

    [Fact]
    public void EndeEndsTheRun()
    {
        var output = new StringWriter();
        System.Console.SetIn(new StringReader("click btEnde\nclick btStart\n"));
        System.Console.SetOut(output);

        // Main reads Console.In; once the first click sets Engine.quit, as asserted below, Run
        // stops before reading the second line and prints no further screen.
        Program.Main();

        // Restores standard output so later tests do not write into this StringWriter.
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.True(Engine.quit);
        Assert.StartsWith("== Menu ==", output.ToString());
        Assert.DoesNotContain("SampleScene", output.ToString());
    }

    [Fact]
    public void EscapeGoesBackToTheMenuFromTheGameAndTheLostScreen()
    {
        Engine.Load("SampleScene");
        Engine.Execute("Escape");
        Assert.Equal("Menu", Engine.scene);

        // Load keeps the held keys, so without this empty frame Escape would still count as held
        // and GetKeyDown would stay false in Lost.
        Engine.Execute("wait");
        Engine.Load("Lost");
        Engine.Execute("Escape");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void LostSavesTheScoreAmongTheTopTenAndShowsTheRun()
    {
        File.WriteAllText("Save\\SAVE.TXT", "x\n90\n80\n70\n60\n50\n40\n30\n20\n10\n");
        Data.Points = 55;
        Data.Level = 6;
        Data.Schiff1 = 3;
        Data.Schiff2 = 2;
        Data.Schiff3 = 1;

        Engine.Load("Lost");

        // The non-numeric first line is gone and 55 sits between 60 and 50, giving ten scores.
        Assert.Equal("90\n80\n70\n60\n55\n50\n40\n30\n20\n10\n", File.ReadAllText("Save\\SAVE.TXT"));
        Assert.Matches(@"^Punkte:\s+55\nLevel:\s+6\nBrigg:\s+3\nFleute:\s+2\nKorvette:\s+1\n$", Get<TMP_Text>("txt").text);
        // 5 is below all ten saved scores, so the file must stay the same.
        Data.Points = 5;
        Engine.Load("Lost");
        Assert.Equal("90\n80\n70\n60\n55\n50\n40\n30\n20\n10\n", File.ReadAllText("Save\\SAVE.TXT"));
    }

    [Fact]
    public void LostSwapsPanelsAndBackShowsTheSavedScoreInTheMenu()
    {
        Data.Points = 42;
        Engine.Load("Lost");

        Engine.Execute("click btSec");
        Assert.NotNull(Engine.Find("imageSec"));
        Assert.NotNull(Engine.Find("txtSec"));
        Assert.NotNull(Engine.Find("btBack2"));
        Assert.Null(Engine.Find("image"));
        Assert.Null(Engine.Find("txtRes"));
        Assert.Null(Engine.Find("btBack"));
        Engine.Execute("click btBack2");
        Assert.NotNull(Engine.Find("image"));
        Assert.NotNull(Engine.Find("txtRes"));
        Assert.Null(Engine.Find("imageSec"));
        Engine.Execute("click btBack");
        Assert.Equal("Menu", Engine.scene);
        Engine.Execute("click btBest");
        Assert.Equal("1. " + "42".PadLeft(20) + "\n", Get<TMP_Text>("txtBest").text);
    }
}
