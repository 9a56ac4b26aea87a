/*
 * Drives the whole game from its start with scripted input, then checks the printed trace and the
 * live scene objects. Play points the console at one writer, calls Program.Begin and passes its
 * script to Then. Then clears the writer, turns each ';' into a line break and runs the lines with
 * Program.Run, so each call returns only the text printed during that call. Later Then calls carry
 * on the same game, so the steps inside a test depend on their order. Tests run one at a time
 * because the console writer and the engine's scene list are static and shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of the game played from the start through the example's scenes, as the start plays a
/// script; here the script's lines are separated by ';'.
/// </summary>
public class GameTests
{
    /// <summary>
    /// From the menu through the story and the tutorial into the level.
    /// </summary>
    const string ToLevel = "1 Space;61;1 Space;1;1 Space;1;1 Space;1;1 Space;1;1 Space;1;1 Space;61;";

    /// <summary>
    /// In the level: over the button onto the platform, landing at x = 15.08.
    /// </summary>
    const string OntoPlatform = "130 Horizontal=1;1 Horizontal=1, Jump;50 Horizontal=1;";

    /// <summary>
    /// Then over the spikes, landing at x = 19.33.
    /// </summary>
    const string PastSpikes = OntoPlatform + "1 Horizontal=1, Jump;50 Horizontal=1;";

    /// <summary>
    /// In the level: to the bubble shell at x = 8, wearing it.
    /// </summary>
    const string WearBubble = "96 Horizontal=1;1 Use Shell;15;";

    /// <summary>
    /// xUnit makes a new test object for each test, so each test gets its own writer, but
    /// Console.SetOut swaps a writer for the whole process.
    /// </summary>
    StringWriter m_output = new StringWriter();

    string Play(string script)
    {
        Console.SetOut(m_output);
        // Play calls this before its script and Then does not, so tests use Play to begin a game
        // and Then to continue it.
        Program.Begin();
        return Then(script);
    }

    /// <summary>
    /// Plays on from where the game is; returns what was printed.
    /// </summary>
    string Then(string script)
    {
        // Clearing limits each return value to this call's text; m_output still holds it until the
        // next Then.
        m_output.GetStringBuilder().Clear();
        // The ';' separators become line breaks, so no script line can itself contain a ';'.
        Program.Run(new StringReader(script.Replace(';', '\n')));
        return m_output.ToString();
    }

    static Transform Player => BasicMove.instance.transform;
    /// <summary>
    /// GameObject.Find gives null for a missing or inactive object, so reading transform here
    /// throws a NullReferenceException instead of returning null.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;

    [Fact]
    public void AnyKeyOnTheMenuFadesOutThenLoadsTheStory()
    {
        // After 1 + 58 = 59 frames the story scene has not loaded yet; the next two frames load
        // it.
        Assert.DoesNotContain("scene 1", Play("1 Space;58"));
        Assert.False(Cursor.visible);
        Assert.Contains("scene 1 Cinematics", Then("2"));
    }

    [Fact]
    public void MenuMusicLivesUntilTheLevelWhoseMusicStarts()
    {
        string output = Play(ToLevel + "1");
        Assert.Contains("scene 1 Cinematics kept: MenuMusic", output);
        Assert.Contains("scene 2 Tutorial kept: MenuMusic", output);
        // Find skips inactive objects, so null means no active MenuMusic is left in the scene.
        Assert.Null(GameObject.Find("MenuMusic"));
        // If the level never loaded, IndexOf gives -1 and Substring throws, which fails the test;
        // otherwise only text from the level's load onward is searched.
        Assert.Contains("play music", output.Substring(output.IndexOf("scene 3 Game")));
    }

    [Fact]
    public void KeysAdvanceTheStoryThenTheTutorialIntoTheLevel()
    {
        Play("1 Space;61;1 Space;1");
        Assert.Equal(1, GameObject.Find("Cinematics").GetComponent<Cinematics>().slideNumber);
        Assert.Contains("scene 2 Tutorial", Then("1 Space;1;1 Space;1;1 Space;1;1 Space;1"));
        Assert.Equal(3, GameObject.Find("Tutorial").GetComponent<Tutorial>().slideNumber);
        Assert.Contains("scene 3 Game", Then("1 Space;60"));
    }

    /// <summary>
    /// Splitting on "play step" gives one more piece than there are matches, so a length of 2 means
    /// exactly one step sound.
    /// </summary>
    [Fact]
    public void PlayerWalksJumpsLandsAndStopsAtWalls()
    {
        // One step clip lasts half a second: it plays once in 30 frames.
        Assert.Equal(2, Play(ToLevel + "30 Horizontal=1").Split("play step").Length);
        Assert.Equal(2.5f, Player.position.x, 2);
        // Stopping once the step has ended plays no step.
        Assert.DoesNotContain("play step", Then("1 Horizontal=1;1 Horizontal=-1, Jump;20"));
        Assert.True(Player.GetChild(0).GetComponent<SpriteRenderer>().flipX);
        Assert.True(Player.position.y > 2f);
        Assert.False(BasicMove.instance.grounded);
        Then("40");
        // 0.5 is the player's height when standing on the ground, the same y that the respawn
        // checks expect.
        Assert.Equal(0.5f, Player.position.y, 3);
        Assert.True(BasicMove.instance.grounded);
        // The lowered platform's side at x = 13 is a wall.
        Then("240 Horizontal=1");
        Assert.Equal(12.75f, Player.position.x, 2);
    }

    [Fact]
    public void CameraSettlesOnThePlayerAtItsOffsets()
    {
        Play(ToLevel + "60 Horizontal=1;300");
        Vector3 camera = Find("Camera").position;
        Assert.Equal(Player.position.x, camera.x, 2);
        Assert.Equal(Player.position.y + 1f, camera.y, 2);
    }

    [Fact]
    public void UseShellWearsTheShellAfterAMomentAndLeaveShellDropsIt()
    {
        Play(ToLevel + "48 Horizontal=1;1 Use Shell;9");
        Assert.Equal(-1, BasicMove.instance.currentShellMovement);
        Assert.Contains("play wear", Then("3"));
        Assert.Equal(0, BasicMove.instance.currentShellMovement);
        Transform shell = Find("Protecting shell");
        Then("1 Horizontal=-1");
        Assert.Equal(0.25f, shell.localPosition.x, 3);
        Assert.True(shell.GetComponent<SpriteRenderer>().flipX);
        Assert.Contains("play drop", Then("1 Leave Shell"));
        Assert.Equal(-1, BasicMove.instance.currentShellMovement);
        Assert.Null(shell.parent);
        // The bubble shell picked up after stepping off a shell dropped beside it.
        Play(ToLevel + "48 Horizontal=1;1 Use Shell;15;106 Horizontal=1;1 Leave Shell;5;10 Horizontal=-1;5;1 Use Shell;20");
        // 1 is the value read after picking up the bubble shell, 0 after the protecting shell, -1
        // with no shell.
        Assert.Equal(1, BasicMove.instance.currentShellMovement);
    }

    [Fact]
    public void LeaveShellWithNoShellWornOrWithUseShellInTheSameFrameChangesNothing()
    {
        Assert.DoesNotContain("play drop", Play(ToLevel + "48 Horizontal=1;1 Leave Shell;20"));
        Then("1 Use Shell, Leave Shell;20");
        // Pressing Use Shell and Leave Shell in one frame leaves -1, the same as wearing no shell.
        Assert.Equal(-1, BasicMove.instance.currentShellMovement);
    }

    [Fact]
    public void ProtectingShellSlowsThePlayerAndHidesIt()
    {
        Play(ToLevel + "48 Horizontal=1;1 Use Shell;15;60 Horizontal=1");
        Assert.Equal(6.5f, Player.position.x, 2);
        Assert.Contains("play enter", Then("1 Use Shell;10 Horizontal=1"));
        // x stays the same while the shell is entered, so walking input does not move the player.
        Assert.Equal(6.5f, Player.position.x, 2);
        SpriteRenderer sprite = Player.GetChild(0).GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        Assert.True(Find("Protecting shell").GetComponent<Rigidbody2D>().simulated);
        Assert.Contains("play exit", Then("60"));
        Assert.True(sprite.enabled);
    }

    [Fact]
    public void BubbleShellAimsThenFloatsAlongTheAimUntilTheBubblePops()
    {
        Play(ToLevel + WearBubble + "20 Use Shell, Horizontal=1, Vertical=1");
        LineRenderer line = GameObject.Find("Aim(Clone)").GetComponent<LineRenderer>();
        Assert.True(line.enabled);
        Assert.Equal(2, line.positionCount);
        float x = Player.position.x;
        Then("10 Use Shell, Horizontal=1, Vertical=1");
        // Exact equality: while the aim is held, the player does not move sideways at all.
        Assert.Equal(x, Player.position.x);
        Assert.Contains("play appear", Then("30"));
        Assert.True(Player.position.y > 1.5f);
        // With Horizontal=1 and Vertical=1 the float rises as far as it goes across, so the height
        // above the ground level of 0.5 equals the x distance.
        Assert.Equal(Player.position.x - x, Player.position.y - 0.5f, 3);
        Assert.Contains("play pop", Then("100"));
        Assert.True(Find("BubbleExplosion").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void BubbleShellDoesNotFloatWithoutAnUpwardAimNorAimInMidair()
    {
        Play(ToLevel + WearBubble + "20 Use Shell, Horizontal=1;30");
        // m_output still holds everything Play printed, because only a later Then clears it.
        Assert.DoesNotContain("play appear", m_output.ToString());
        Assert.Equal(0.5f, Player.position.y, 3);
        float x = Player.position.x;
        Then("12 Horizontal=1");
        // After an aim with no upward part, twelve frames of walking still move the player one
        // unit, checked to two decimals.
        Assert.Equal(x + 1f, Player.position.x, 2);
        // A new Play: jumping and then aiming in midair creates no aim object, so Find returns
        // null.
        Play(ToLevel + WearBubble + "1 Jump;5;10 Use Shell, Vertical=1");
        Assert.Null(GameObject.Find("Aim(Clone)"));
    }

    [Fact]
    public void DroppingTheBubbleShellEndsTheFloat()
    {
        Play(ToLevel + WearBubble + "20 Use Shell, Vertical=1;10");
        Assert.Contains("play pop", Then("1 Leave Shell;1"));
        Assert.Equal(-1, BasicMove.instance.currentShellMovement);
        Then("60");
        Assert.Equal(0.5f, Player.position.y, 3);
    }

    [Fact]
    public void ShellLeftOnTheButtonKeepsThePlatformUpAsACeiling()
    {
        Play(ToLevel + "48 Horizontal=1;1 Use Shell;15;192 Horizontal=1;1 Leave Shell;48 Horizontal=-1;120");
        // No precision argument, so the platform must sit at exactly 4.
        Assert.Equal(4f, Find("Platform").position.y);
        Then("1 Use Shell;15;72 Horizontal=1;20 Use Shell, Vertical=1;60");
        Assert.Equal(14f, Player.position.x, 1);
        Assert.Equal(3.25f, Player.position.y, 1);
    }

    [Fact]
    public void ButtonRaisesThePlatformUntilThePlayerLeaves()
    {
        Assert.Contains("play button", Play(ToLevel + "140 Horizontal=1;120"));
        Assert.Equal(4f, Find("Platform").position.y);
        Then("30 Horizontal=-1;150");
        // 0.25 is the platform's lowered height, which it returns to once the player steps off the
        // button.
        Assert.Equal(0.25f, Find("Platform").position.y);
    }

    [Fact]
    public void SpikesKillOnceThenRespawnThePlayerWhoCanDieAgain()
    {
        Assert.DoesNotContain("play spikes", Play(ToLevel + OntoPlatform + "26 Horizontal=1"));
        string output = Then("1 Horizontal=1;29 Horizontal=1");
        Assert.Equal(2, output.Split("play spikes").Length);
        SpriteRenderer sprite = Player.GetChild(0).GetComponent<SpriteRenderer>();
        Assert.True(sprite.enabled);
        Then("1");
        // The cast drops z through the implicit conversion, so only x and y are compared, and they
        // are compared exactly.
        Assert.Equal(new Vector2(0f, 0.5f), (Vector2)Player.position);
        Assert.False(sprite.enabled);
        Assert.Contains("play exit", Then("60"));
        Assert.True(sprite.enabled);
        Assert.Contains("play spikes", Then(OntoPlatform + "30 Horizontal=1"));
    }

    [Fact]
    public void FallingOffTheGroundKillsAndRespawnsThePlayer()
    {
        Assert.Contains("play fall", Play(ToLevel + "78 Horizontal=-1;1 Horizontal=-1, Jump;60 Horizontal=-1;30"));
        Then("60");
        Assert.Equal(new Vector2(0f, 0.5f), (Vector2)Player.position);
    }

    [Fact]
    public void LavaRestartsTheLevel()
    {
        string output = Play(ToLevel + PastSpikes + "120 Horizontal=1");
        // In the trace, a restart shows as the level scene loading again with the SoundManager
        // kept.
        Assert.Contains("scene 3 Game kept: SoundManager", output);
        Assert.True(Player.position.x < 1f);
    }

    [Fact]
    public void ShoalPushesThePlayerAfterItsCoolDownWithFishThatGo()
    {
        Play(ToLevel + PastSpikes + "40 Horizontal=1");
        float x = Player.position.x;
        Assert.Contains("play shoal", Then("150"));
        Assert.NotNull(GameObject.Find("Front fish(Clone)"));
        Then("150");
        // Precision 1 rounds to one decimal, so the shoal must have pushed the player about 3
        // units.
        Assert.Equal(x + 3f, Player.position.x, 1);
        Assert.Null(GameObject.Find("Front fish(Clone)"));
        Assert.Null(GameObject.Find("Background fish(Clone)"));
    }

    [Fact]
    public void SwitchSceneLoadsTheEndScreenKeepingTheSoundManager()
    {
        Assert.Contains("scene 4 End kept: SoundManager", Play(ToLevel + "100 Horizontal=-1"));
        Assert.Contains("quit", Then("1 Escape"));
    }

    [Fact]
    public void WalkthroughReachesTheEndScreenWhereEscapeQuits()
    {
        // File.ReadAllText reads walkthrough.txt from the working directory and throws if the file
        // is missing; that file already uses line breaks, which the ';' replacement leaves alone.
        string output = Play(File.ReadAllText("walkthrough.txt"));
        Assert.Contains("scene 4 End", output);
        Assert.Contains("quit", output);
        // Besides the printed word, the engine's quit flag must also be set.
        Assert.True(Engine.quit);
    }
}
