using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part for the game's scripts. It builds each scene in code when it
/// is loaded and plays an input script frame by frame.
/// </summary>
public static class Program
{
    /// <summary>
    /// Assigned only in BuildLevel, as are both of these fields. Status reads them only when its
    /// player check passes.
    /// </summary>
    static Transform s_camera;
    static Transform s_platform;

    public static void Main(string[] args)
    {
        Begin();
        // The first argument is a script file path. Without one, the script comes from standard
        // input.
        Run(args.Length > 0 ? new StreamReader(args[0]) : Console.In);
    }

    /// <summary>
    /// Loads scene 0.
    /// </summary>
    public static void Begin()
    {
        // The array order is the build index: "Game" is 3, which Build sends to BuildLevel, and
        // SceneManager.LoadScene("End") finds index 4 by Array.IndexOf.
        Engine.Begin(new[] { "Menu", "Cinematics", "Tutorial", "Game", "End" }, Build);
    }

    /// <summary>
    /// Plays each line "FRAMES held, held, ..." (an axis as "Horizontal=-1"; # starts a comment)
    /// at 60 frames a second, printing the status after it, until the script ends or the game quits.
    /// </summary>
    public static void Run(TextReader script)
    {
        string line;
        while (!Engine.quit && (line = script.ReadLine()) != null)
        {
            // Everything after the first # is dropped, so "30 Jump # hop" becomes "30 Jump".
            line = line.Split('#')[0].Trim();
            if (line == "")
            {
                continue;
            }
            // The added space makes sure a space is found. For a bare "30", space is 2 and
            // Substring(2) is empty, so nothing is held. For "30 Horizontal=-1, Jump", the items
            // are "Horizontal=-1" and "Jump".
            int space = (line + " ").IndexOf(' ');
            // Each line gets a new dictionary, so keys it does not list are released. A button
            // listed on two lines in a row stays held, so GetButtonDown is true only on the first
            // frame of the first line.
            Dictionary<string, float> held = new Dictionary<string, float>();
            foreach (string item in line.Substring(space).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                string[] pair = item.Split('=');
                // An item without "=" counts as 1. The invariant culture parses "-0.5" the same in
                // any locale, and a malformed number throws.
                held[pair[0].Trim()] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1f;
            }
            Input.held = held;
            // The count is the text before the first space. A count of zero or less runs no frame,
            // but the status is still printed. Frames stop early once Application.Quit sets
            // Engine.quit.
            for (int frame = int.Parse(line.Substring(0, space)); frame > 0 && !Engine.quit; frame--)
            {
                Engine.Frame();
            }
            Console.WriteLine(Status());
        }
    }

    static string Status()
    {
        // At 60 frames a second, a line of 30 frames moves t forward by 0.50, for example "t=0.50
        // scene=Game".
        string status = FormattableString.Invariant($"t={Time.time:F2} scene={SceneManager.GetActiveScene().name}");
        BasicMove player = BasicMove.instance;
        if (player)
        {
            status += FormattableString.Invariant($" player={Point(player.transform.position)} grounded={player.grounded} shell={player.currentShellMovement} camera={Point(s_camera.position)} platform={Point(s_platform.position)}");
        }
        return status;
    }

    /// <summary>
    /// The z value is dropped. Position (0, 0.5) prints as "(0.00, 0.50)".
    /// </summary>
    static string Point(Vector3 v) => FormattableString.Invariant($"({v.x:F2}, {v.y:F2})");

    /// <summary>
    /// Engine.Load calls this with the build index after destroying the previous scene's objects
    /// that are not kept. An index above 3 builds the end screen.
    /// </summary>
    static void Build(int index)
    {
        if (index == 0)
        {
            GameObject menu = new GameObject("Menu");
            // The Animator sits on the same object, so Menu and FadeAnimation, which looks it up
            // with GetComponent, use the same parameters.
            menu.AddComponent<Menu>().animator = menu.AddComponent<Animator>();
            menu.AddComponent<FadeAnimation>();
            new GameObject("MenuMusic").AddComponent<AudioSource>().gameObject.AddComponent<MenuMusic>();
        }
        else if (index == 1)
        {
            GameObject cinematics = new GameObject("Cinematics");
            cinematics.AddComponent<Cinematics>().animator = cinematics.AddComponent<Animator>();
        }
        else if (index == 2)
        {
            GameObject tutorial = new GameObject("Tutorial");
            Tutorial slides = tutorial.AddComponent<Tutorial>();
            // The fade's animator first: FadeAnimation plays it.
            slides.animatorFadeOut = tutorial.AddComponent<Animator>();
            slides.animator = tutorial.AddComponent<Animator>();
            tutorial.AddComponent<FadeAnimation>();
        }
        else if (index == 3)
        {
            BuildLevel();
        }
        else
        {
            new GameObject("EndScreen").AddComponent<EndScreen>();
        }
    }

    /// <summary>
    /// The level: ground top at y = 0, the player a 0.5 x 1 box standing at (0, 0.5).
    /// </summary>
    static void BuildLevel()
    {
        GameObject sound = new GameObject("SoundManager");
        SoundManager manager = sound.AddComponent<SoundManager>();
        manager.fishesSounds = Clips("shoal");
        manager.bubblesSounds = Clips("appear1", "appear2", "pop1", "pop2");
        manager.damagesSounds = Clips("spikes1", "spikes2", "spikes3", "spikes4", "fall");
        manager.shellsSounds = Clips("drop1", "drop2");
        manager.gearSounds = Clips("wear1", "wear2");
        manager.footstepSounds = Clips("step1", "step2");
        manager.mushroomsSounds = new SoundManager.MushRoomSounds { button = Clip("button"), longMove = Clip("long"), shortMove = Clip("short") };
        manager.shellInNOutSounds = new SoundManager.ShellInNOutSounds { enter = Clip("enter"), exit = Clip("exit") };
        manager.musicSource = sound.AddComponent<AudioSource>();
        manager.musicSource.clip = Clip("music");
        manager.footStepsSource = sound.AddComponent<AudioSource>();
        sound.AddComponent<music>();
        sound.AddComponent<DontDestroyOnLoad>();

        // Prefab takes Aim out of the scene list, so the template itself never gets Start or
        // Update and never collides.
        GameObject aim = Engine.Prefab(new GameObject("Aim"));
        aim.AddComponent<LineRenderer>();
        aim.AddComponent<DrawingAimDirection>();

        // A centre y of 0.5 with height 1 puts the player's bottom at y 0, the top of the ground
        // boxes (centre -0.5, height 1).
        GameObject player = Box("Player", 0f, 0.5f, 0.5f, 1f, false);
        player.tag = "Player";
        Child(player, "Sprite", 0f, 0f).AddComponent<SpriteRenderer>();
        BasicMove move = player.AddComponent<BasicMove>();
        move.walkingSpeed = 5f;
        move.jumpSpeed = 10f;
        move.gravity = 25f;
        player.AddComponent<Animator>();
        ProtectingShell protecting = player.AddComponent<ProtectingShell>();
        protecting.speedModifier = 0.5f;
        // The array order must match m_shellType: 0 is the protecting shell built at x 4, and 1 is
        // the bubble shell at x 8.
        move.shellMovements = new MovementShellBase[] { protecting, player.AddComponent<FloattingMovement>() };
        FloattingShellController floatting = player.AddComponent<FloattingShellController>();
        floatting.m_drawingAimPrefab = aim;
        // Engine.Frame skips disabled scripts, so this controller does nothing until it is
        // enabled.
        floatting.enabled = false;
        player.AddComponent<DetectHazards>();
        player.AddComponent<CrabAnimation>();

        CameraFollow follow = new GameObject("Camera").AddComponent<CameraFollow>();
        follow.target = player.transform;
        follow.yOffset = 1f;
        // The player's y of 0.5 plus yOffset 1 gives a starting camera height of 1.5.
        follow.transform.position = new Vector3(0f, 1.5f, -10f);
        s_camera = follow.transform;

        // Ground spans x -10 to 33 and 36 to 60, leaving a pit from 33 to 36. The pit floor covers
        // x 33 to 36 at y -51 to -50, and the wall covers x 60 to 61 up to y 10.
        Box("Ground", 11.5f, -0.5f, 43f, 1f, false);
        Box("Ground", 48f, -0.5f, 24f, 1f, false);
        Box("Pit floor", 34.5f, -50.5f, 3f, 1f, false);
        Box("Wall", 60.5f, 5f, 1f, 10f, false);

        Shell("Protecting shell", 4f, 0);
        GameObject bubbleShell = Shell("Bubble shell", 8f, 1);
        bubbleShell.GetComponent<ShellManager>().m_isBubbleShell = true;
        BubbleManager bubble = Child(bubbleShell, "Bulle", 0f, 0f).AddComponent<BubbleManager>();
        bubble.m_targetTransform = Child(bubbleShell, "Bulle target", 0f, 0.5f).transform;
        bubble.m_targetTransform.localScale = new Vector3(2f, 2f, 1f);
        bubble.enabled = false;
        GameObject explosion = Child(bubbleShell, "BubbleExplosion", 0f, 0.5f);
        explosion.AddComponent<ParticleSystem>();
        explosion.SetActive(false);

        // The platform is a solid box over x 13 to 15 and y 0 to 0.5, travelling up to y 4 at
        // speed 2.
        GameObject platform = Box("Platform", 14f, 0.25f, 2f, 0.5f, false);
        MovingPlatform moving = platform.AddComponent<MovingPlatform>();
        moving.initialPosition = new GameObject("Platform start").transform;
        moving.initialPosition.position = new Vector3(14f, 0.25f);
        moving.destinationPosition = new GameObject("Platform destination").transform;
        moving.destinationPosition.position = new Vector3(14f, 4f);
        moving.speed = 2f;
        moving.animator = platform.AddComponent<Animator>();
        s_platform = platform.transform;
        // Trigger boxes are skipped by Physics2D.Raycast, so they never block movement. They only
        // get the trigger messages from Engine.Touch.
        GameObject button = Box("Button", 12f, 0.1f, 1f, 0.2f, true);
        PlatformTrigger trigger = button.AddComponent<PlatformTrigger>();
        trigger.parentPlatform = moving;
        trigger.animator = button.AddComponent<Animator>();
        moving.platformTrigger = button.transform;

        Transform respawn = new GameObject("Respawn").transform;
        respawn.position = new Vector3(0f, 0.5f);
        KillAndRespawn spikes = Box("Spikes", 18f, 0.25f, 1f, 0.5f, true).AddComponent<KillAndRespawn>();
        spikes.m_respawnPoint = respawn;
        spikes.m_playerToKill = move;
        // A trigger over x -1 to 1 and y -6 to -5, below the start point.
        KillAndRespawn fall = Box("Fall follower", 0f, -5.5f, 2f, 1f, true).AddComponent<KillAndRespawn>();
        fall.m_respawnPoint = respawn;
        fall.m_playerToKill = move;
        fall.m_isDeathByFallFollower = true;

        // The shoal's trigger region covers x 22 to 26 and y 0 to 4.
        Shoal shoal = Box("Shoal", 24f, 2f, 4f, 4f, true).AddComponent<Shoal>();
        shoal.force = 3f;
        shoal.direction = 1;
        shoal.duration = 1f;
        shoal.coolDown = 3f;
        shoal.minimumFishes = 5;
        shoal.minimumSpeed = 2f;
        shoal.shoalAnimTimer = 2f;
        shoal.frontFish = Engine.Prefab(new GameObject("Front fish"));
        shoal.frontFish.AddComponent<SpriteRenderer>();
        shoal.backgroundFish = Engine.Prefab(new GameObject("Background fish"));
        shoal.backgroundFish.AddComponent<SpriteRenderer>();

        GameObject lava = Box("Lava", 30f, 0.25f, 2f, 0.5f, true);
        lava.tag = "Hazard";
        lava.AddComponent<DetectHazards>();

        Box("End", 50f, 0.5f, 1f, 1f, true).AddComponent<end>();
        // Placed on the left ground at x -8.5 to -7.5; "End" resolves to build index 4.
        Box("Switch", -8f, 0.5f, 1f, 1f, true).AddComponent<SwitchScene>().m_nextScene = "End";
    }

    /// <summary>
    /// A shell lying on the ground, worn on the player's back.
    /// </summary>
    static GameObject Shell(string name, float x, int type)
    {
        // A 0.5 square centred at y 0.25 rests with its bottom on the ground top at y 0.
        GameObject shell = Box(name, x, 0.25f, 0.5f, 0.5f, true);
        shell.tag = "Coquille";
        shell.AddComponent<Rigidbody2D>();
        shell.AddComponent<SpriteRenderer>();
        ShellManager manager = shell.AddComponent<ShellManager>();
        manager.m_shellType = type;
        manager.m_shellOffset = new Vector2(-0.25f, -0.25f);
        return shell;
    }

    /// <summary>
    /// The box has no offset, so (x, y) is its centre and the box spans x ± width/2 and y ±
    /// height/2.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger)
    {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(x, y);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        GameObject child = new GameObject(name);
        // The parent is set first so that localPosition is measured from the parent.
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y);
        return child;
    }

    /// <summary>
    /// A blank clip of half a second.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 22050, 1, 44100, false);

    /// <summary>
    /// Makes one blank clip per name, in the same order.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => Array.ConvertAll(names, Clip);
}

/// <summary>
/// Plays the fade animation's part: once the animator's "FadeOut" trigger is set, the fade ends a
/// second later with the animation event OnFadeComplete.
/// </summary>
public class FadeAnimation : MonoBehaviour
{
    /// <summary>
    /// Set once, so the one-second delay is scheduled a single time even though "FadeOut" stays
    /// true every later frame.
    /// </summary>
    bool m_fading = false;

    void Update()
    {
        if (!m_fading && GetComponent<Animator>().GetBool("FadeOut"))
        {
            m_fading = true;
            Invoke("FadeComplete", 1f);
        }
    }

    void FadeComplete()
    {
        // OnFadeComplete is called on whichever components of this object define it.
        gameObject.SendMessage("OnFadeComplete");
    }
}

/// <summary>
/// Plays the player's animator controller: "entre" while its bool "entre" is true, "sort" for half
/// a second after, then "idle".
/// </summary>
public class CrabAnimation : MonoBehaviour
{
    /// <summary>
    /// Seconds of "sort" left. It is reset to 0.5 every frame "entre" is true, so the countdown
    /// starts on the first frame it is false.
    /// </summary>
    float m_sortTime = 0f;

    void Update()
    {
        Animator animator = GetComponent<Animator>();
        if (animator.GetBool("entre"))
        {
            animator.Play("entre");
            m_sortTime = 0.5f;
        }
        else if (m_sortTime > 0f)
        {
            animator.Play("sort");
            // Decremented after Play: at 1/60 s a frame, "sort" plays for 30 frames before "idle".
            m_sortTime -= Time.deltaTime;
        }
        else
        {
            animator.Play("idle");
        }
    }
}
