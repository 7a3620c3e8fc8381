// One test a job of ../shared/JOBS.md, each through the console host's level and frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's world is static: one level at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests for each test, so every test starts from a freshly built level
    /// and a GameManager looked up after that Build.
    /// </summary>
    readonly GameManager gameManager;

    public JobTests()
    {
        // Silences the host's skipped-token messages and Debug.Log.
        Console.SetError(TextWriter.Null);
        Host.Build();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Frames run one after another on the same level, so state carries over between calls within a
    /// test; only the last frame's description is returned, null when no line is given.
    /// </summary>
    static string Play(params string[] lines)
    {
        string line = null;
        foreach (var input in lines)
        {
            line = Host.Frame(input);
        }
        return line;
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void RunBrakeAndCamera()
    {
        // Each check continues the same run: RightArrow held for four frames, three released,
        // LeftArrow once, then released again.
        Assert.Contains("v 2.00,0.00 jump False dummy -3.00,0.00 v 0.00,0.00 camera 7.00", Play("RightArrow"));
        Assert.Contains("v 6.00,0.00", Play("RightArrow", "RightArrow"));
        Assert.Contains("v 6.00,0.00", Play("RightArrow"));
        Assert.Contains("v 4.00,0.00 jump False dummy -3.00,0.00 v 0.00,0.00 camera 0.00", Play(""));
        Assert.Contains("v 0.00,0.00", Play("", ""));
        Assert.Contains("v 0.00,0.00", Play(""));
        Assert.Contains("v -2.00,0.00 jump False dummy -3.00,0.00 v 0.00,0.00 camera -7.00", Play("LeftArrow"));
        Assert.Contains("v 0.00,0.00", Play(""));
    }

    [Fact]
    public void JumpFromTheGroundOnly()
    {
        // No contact has been reported yet, so Space gives no jump.
        Assert.Contains("v 0.00,0.00 jump False", Play("Space"));
        Assert.Contains("v 0.00,0.00 jump False", Play("PlayerFoot+Wall", "Space"));
        // The foot lands on the ground, then Space twice; the jump shows as an upward velocity of
        // 8, equal to the jumpForce Build sets.
        Assert.Contains("v 0.00,8.00 jump True", Play("PlayerFoot+Ground", "Space", "Space"));
        Assert.Equal(Player.Actions.Jump, gameManager.currentActions[6]);
        // The exit is sent after this frame's FixedUpdate, so only the next tick runs with the
        // foot off the ground; the checks expect Jump for this frame and None for the next.
        Play("Space PlayerFoot-Ground", "Space");
        Assert.Equal(Player.Actions.Jump, gameManager.currentActions[7]);
        Assert.Equal(Player.Actions.None, gameManager.currentActions[8]);
    }

    [Fact]
    public void DummyReplaysTheRoundTickForTick()
    {
        string[] round = { "PlayerFoot+Ground DummyFoot+Ground", "RightArrow", "RightArrow Space", "", "LeftArrow Space", "LeftArrow", "Space", "" };
        // Keeps the Player's velocity, the text after the first " v ": from "... v 2.00,0.00 jump
        // ..." it takes "2.00,0.00".
        var played = round.Select(line => Host.Frame(line).Split(" v ")[1].Split(' ')[0]).ToList();

        Assert.Contains("player 0.00,1.05 v 0.00,0.00 jump True dummy 0.00,0.00 v 0.00,0.00", Play("R"));
        // The same number of frames with empty lines, taking the Dummy's velocity after the second
        // " v "; the Dummy must repeat the Player's velocities tick for tick.
        var replayed = round.Select(line => Host.Frame("").Split(" v ")[2].Split(' ')[0]).ToList();
        Assert.Equal(played, replayed);
        Assert.Equal("2.00,0.00", played[1]);

        // A frame that runs two physics ticks respawns once: the round just played stays the Dummy's.
        Play("RightArrow", "R");
        // A FixedUpdate sent straight to the Player adds a second tick to the frame without
        // reading a new line.
        GameObject.Find("Player").SendMessage("FixedUpdate");
        Assert.Contains(Player.Actions.Right, gameManager.previousActions);

        // Replayed past the end of the recording, the Dummy stands still.
        for (int tick = 1; tick <= gameManager.previousActions.Length; tick++)
        {
            // One empty frame per recorded action plays the Dummy through the whole recording
            // before the check below.
            Host.Frame("");
        }
        Assert.Contains("dummy 0.00,0.00 v 0.00,0.00", Play(""));
    }

    [Fact]
    public void RecordingGrowsPast5000Ticks()
    {
        // 5001 held frames make a recording longer than 5000 ticks.
        for (int tick = 1; tick <= 5001; tick++)
        {
            Host.Frame("RightArrow");
        }
        Assert.Equal(Player.Actions.Right, gameManager.currentActions[5001]);
        // After R, the first replayed tick moves the Dummy at 2, the velocity of a first held
        // RightArrow frame.
        Assert.Contains("dummy 0.00,0.00 v 2.00,0.00", Play("R", ""));
    }

    [Fact]
    public void SavePointMovesTheStartAndDropsTheRecording()
    {
        // The trigger reaches SavePoint1 because its collider starts enabled.
        var line = Play("RightArrow", "RightArrow", "Player>SavePoint1");
        Assert.Contains("start SavePoint1", line);
        Assert.Equal("SavePointHighlighted", Get<SpriteRenderer>("SavePoint1").sprite.name);
        Assert.False(Get<BoxCollider2D>("SavePoint1").enabled);
        // The old point is swapped back to the normal sprite with its collider on, so it can be
        // reached again.
        Assert.Equal("SavePoint", Get<SpriteRenderer>("SavePoint0").sprite.name);
        Assert.True(Get<BoxCollider2D>("SavePoint0").enabled);

        // R puts the Player back at the new start, x 10, and the Dummy with it.
        Assert.Contains("player 10.00,1.05 v 0.00,0.00 jump False dummy 10.00,0.00", Play("R"));
        // With the recording dropped, the Dummy has nothing to replay and stands still.
        Assert.Contains("dummy 10.00,0.00 v 0.00,0.00", Play("", ""));
    }

    [Fact]
    public void GoalShowsTheWinScreen()
    {
        // won is the last field Describe prints, so EndsWith checks it alone.
        Assert.EndsWith("won False", Play(""));
        Assert.EndsWith("won True", Play("Player>Goal"));
    }

    [Fact]
    public void EscapeQuits()
    {
        var output = new StringWriter();
        // Main runs Build itself and reads this input: the Escape frame still prints, so two lines
        // come out and the last RightArrow is never read.
        Console.SetIn(new StringReader("RightArrow\nEscape\nRightArrow\n"));
        Console.SetOut(output);
        Host.Main();
        Assert.Equal(2, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void ButtonRaisesTheElevatorWhilePressed()
    {
        var button = Get<Button>("Button0");
        Assert.Contains("elevator 0.00", Play("Ground+Button0", ""));
        Assert.Equal(button.notPressColor, Get<SpriteRenderer>("Button0").color);

        // Both figures stand on the button; the checks below expect it to stay pressed until the
        // last one leaves.
        Play("Player+Button0 Dummy+Button0");
        Assert.Equal(button.pressColor, Get<SpriteRenderer>("Button0").color);
        Assert.Contains("elevator 0.50", Play("", ""));
        Assert.Contains("elevator 1.00", Play("Player-Button0", ""));
        Assert.Contains("elevator 1.00", Play(""));
        Assert.Contains("elevator 0.75", Play("Dummy-Button0", ""));
        Assert.Equal(button.notPressColor, Get<SpriteRenderer>("Button0").color);
        Assert.Contains("elevator 0.00", Play("", "", ""));

        // A buttonNum none of the built buttons uses is expected to move nothing.
        button.buttonNum = 3;
        Assert.Contains("elevator 0.00", Play("Player+Button0", "", ""));
    }

    [Fact]
    public void ButtonsBounceThePlatformAndReleaseFreezesIt()
    {
        // Button1 moves the platform along y between the box limits 0.5 and -0.5, turning at each.
        Play("Player+Button1");
        Assert.Contains("plat 30.00,0.50", Play("", ""));
        Assert.Contains("plat 30.00,0.00", Play("", ""));
        Assert.Contains("plat 30.00,-0.25", Play("Player-Button1", ""));
        Assert.Contains("plat 30.00,-0.25", Play("", "Player+Button1"));
        Assert.Contains("plat 30.00,-0.50", Play(""));
        Assert.Contains("plat 30.00,-0.25", Play("Player-Button1"));

        // Button2 moves it along x instead, toward the box's right edge at 30.5 and back.
        Play("Dummy+Button2");
        Assert.Contains("plat 30.50,-0.25", Play("", ""));
        Assert.Contains("plat 30.25,-0.25", Play(""));
    }
}
