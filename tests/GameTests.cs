using System;
using System.Diagnostics;
using System.IO;
using Cyvidor.Deadhand;
using Cyvidor.Elvalin.Core;
using Xunit;

// The game and the scenes share the stand-in's input and the engine's InputState, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game run as a player runs it: a script on standard input, the screen on standard output.
public class GameTests
{
    // Clicks a button of the main menu (800x600: the menu's corner stands at 477,120).
    const string NewGame = "mouse 642 199\npress\nwait 2\nrelease\nwait 2\n";
    const string Options = "mouse 642 399\npress\nwait 2\nrelease\nwait 40\n";
    const string Quit = "mouse 642 499\npress\nwait 2\nrelease\nwait 2\n";

    static string Play(string script)
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var screen = new StringWriter();
        Console.SetIn(new StringReader(script));
        Console.SetOut(screen);
        try
        {
            using (var game = new DeadhandGame())
                game.Run();
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        return screen.ToString();
    }

    [Fact]
    public void StartShowsTheMainMenuInTheWindowThatTheSettingsGive()
    {
        File.Delete("settings.xml");
        string screen = Play("wait 40\nscreen\n");
        Assert.Contains("sprite MainMenu 477 120", screen);
        foreach (string label in new[] { "Новая игра", "Загрузка игры", "Настройка", "Выход" })
            Assert.Contains(label, screen);
        Assert.Contains("sprite Button 627 480", screen);
        Assert.Contains("FPS: ", screen);

        new Settings { Width = 1024, Height = 768 }.Save("settings.xml");
        Assert.Contains("sprite MainMenu 701 288", Play("wait 40\nscreen\n"));
        File.Delete("settings.xml");
    }

    [Fact]
    public void OptionsStepTheResolutionAndToggleFullScreenIntoTheSettings()
    {
        File.Delete("settings.xml");
        // The right arrow steps 800x600 to 1024x768; the check box turns full screen on; back.
        Play("wait 40\n" + Options + "mouse 712 190\npress\nwait 2\nrelease\nwait 2\nmouse 593 266\npress\nwait 2\nrelease\nwait 2\n" +
             "mouse 642 539\npress\nwait 2\nrelease\nwait 40\n");
        Settings settings = Settings.Load("settings.xml");
        Assert.Equal(1024, settings.Width);
        Assert.Equal(768, settings.Height);
        Assert.True(settings.IsFullScreen);
        File.Delete("settings.xml");
    }

    [Fact]
    public void ExitEndsTheGameAndWritesTheSettings()
    {
        File.Delete("settings.xml");
        var clock = Stopwatch.StartNew();
        Play("wait 40\n" + Quit + "wait 6000\n");
        Assert.True(clock.Elapsed < TimeSpan.FromSeconds(30));
        Assert.True(File.Exists("settings.xml"));
        File.Delete("settings.xml");
    }

    [Fact]
    public void NewGameLoadsTheDockWhereWMovesThePlayer()
    {
        string screen = Play("wait 40\n" + NewGame + "screen\nwait 600\nscreen\nkeydown W\nwait 30\nkeyup W\nwait 2\nscreen\n");
        string[] frames = screen.Split("screen\n", StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, frames.Length);
        Assert.Contains("% Загрузка", frames[0]);
        Assert.Contains("text 3 20 {X:24 Y:28.925001 Z:55}", frames[1]);
        Assert.Contains("text 3 40 {X:0 Y:0 Z:-1}", frames[1]);
        Assert.Contains("text 3 20 {X:24 Y:28.925001 Z:52.", frames[2]);
    }
}
