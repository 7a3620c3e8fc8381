// The console host: does the part of a scene and of the Unity engine for the scripts in src/.
// It builds the level, sends Awake and Start, then reads one line a frame from standard input
// (held keys and contacts, see README.md) and prints the state of the level after each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main builds the level once, then hands each input line to Frame until input ends or the
/// Application.quitting handler has set the quitting flag. Build resets the engine's world and this
/// class's shared state (object list, touching pairs, frame counter, flag), creates every object
/// with its components and fields, then sends Awake and Start. Frame turns a line into held keys
/// and contact events and drives one frame in a fixed order: keys, FixedUpdate, collision and
/// trigger messages, OnCollisionStay2D, Update, then Describe. Describe looks objects up by name,
/// so Frame can only follow Build.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every object Make created, in creation order; Send walks this list, so messages reach
    /// GameManager first and each figure just before its foot.
    /// </summary>
    static readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// Pairs reported touching, as written in the '+' token; a pair added twice is held twice and
    /// gets two OnCollisionStay2D calls a frame, while '-' drops every copy in either order.
    /// </summary>
    static readonly List<(GameObject, GameObject)> touching = new List<(GameObject, GameObject)>();
    /// <summary>
    /// Frames run since the last Build, printed by Describe.
    /// </summary>
    static int frame;
    /// <summary>
    /// Set by the Application.quitting handler; Main tests it before reading each line.
    /// </summary>
    static bool quitting;

    /// <summary>
    /// The handler is added once per process, when Host is first used; Build only clears the flag,
    /// so later Builds keep the same handler.
    /// </summary>
    static Host() => Application.quitting += () => quitting = true;

    /// <summary>
    /// The flag is tested before each read, so a frame that calls Application.Quit still prints its
    /// line and no later line is read; EscapeQuits expects RightArrow, Escape, RightArrow to print
    /// two lines.
    /// </summary>
    public static void Main()
    {
        Build();
        string line;
        while (!quitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Frame(line));
        }
    }

    /// <summary>
    /// The GameObject constructor registers the object in the engine's world, which GameObject.Find
    /// searches; adding it here as well lets Send reach it. z is always 0.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0f);
        objects.Add(o);
        return o;
    }

    /// <summary>
    /// The figure is tagged with its own name and gets a body and a Player set up with the same
    /// keys and numbers for both figures, plus a child foot half a unit below carrying Foot. Fields
    /// are set before Build sends Awake, so the scripts see them from Awake on.
    /// </summary>
    static void Figure(string name, string foot, bool isDummy, float x, Canvas canvas)
    {
        var figure = Make(name, name, x, 0f);
        figure.AddComponent<Rigidbody2D>();
        var player = figure.AddComponent<Player>();
        player.isDummy = isDummy;
        player.runLeftKey = KeyCode.LeftArrow;
        player.runRightKey = KeyCode.RightArrow;
        player.jumpKey = KeyCode.Space;
        player.maxRunSpeed = 5f;
        player.runAccel = 2f;
        player.jumpForce = 8f;
        player.canvas = canvas;
        Make(foot, "Untagged", x, -0.5f).AddComponent<Foot>().transform.parent = figure.transform;
    }

    /// <summary>
    /// Resources.Load gives null when no asset of that name exists, leaving the sprite empty.
    /// SavePoint0 is built with the highlighted sprite and its collider off, the state the save
    /// point tests expect of a reached point.
    /// </summary>
    static void SavePoint(string name, float x, string sprite, bool enabled)
    {
        var savePoint = Make(name, "SavePoint", x, 0f);
        savePoint.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(sprite);
        savePoint.AddComponent<BoxCollider2D>().enabled = enabled;
    }

    /// <summary>
    /// The SpriteRenderer is added before Button, so it already exists when the scripts get Awake;
    /// each button drives either the elevator or the platform, the other argument being null.
    /// </summary>
    static void Button(string name, int buttonNum, float x, Elevator elevator, Plat plat)
    {
        var o = Make(name, "Untagged", x, 0f);
        o.AddComponent<SpriteRenderer>();
        var button = o.AddComponent<Button>();
        button.buttonNum = buttonNum;
        button.notPressColor = new Color(1f, 0f, 0f, 1f);
        button.pressColor = new Color(0f, 1f, 0f, 1f);
        button.elevator = elevator;
        button.plat = plat;
    }

    /// <summary>Loads an empty scene and builds the level in it, as the scene would hold it.</summary>
    public static void Build()
    {
        // Loading clears the engine's world, so it must come before any Make; the clears that
        // follow let Build run again, once per test, without stale objects, contacts or a set
        // quitting flag.
        SceneManager.LoadScene("Level");
        objects.Clear();
        touching.Clear();
        frame = 0;
        quitting = false;

        // Objects are made in this order, which is also the order in which Send delivers every
        // message.
        Make("GameManager", "Untagged", 0f, 0f).AddComponent<GameManager>();
        Make("Main Camera", "MainCamera", 0f, 0f);
        var canvas = Make("Canvas", "Untagged", 0f, 0f).AddComponent<Canvas>();
        Figure("Player", "PlayerFoot", false, 0f, canvas);
        Figure("Dummy", "DummyFoot", true, -3f, canvas);
        SavePoint("SavePoint0", 0f, "SavePointHighlighted", false);
        SavePoint("SavePoint1", 10f, "SavePoint", true);
        // Only the Goal and the save points carry a BoxCollider2D, so only they can be the target
        // of a '>' trigger; Ground and Wall take part only in '+' and '-' contacts, which check no
        // collider.
        Make("Goal", "Goal", 40f, 0f).AddComponent<BoxCollider2D>();
        Make("Ground", "Untagged", 0f, -1f);
        // The CantJump tag is what sets the wall apart from the ground: JumpFromTheGroundOnly
        // expects a foot on it to give no jump.
        Make("Wall", "CantJump", -10f, 0f);

        var elevator = Make("Elevator", "Untagged", 20f, 0f).AddComponent<Elevator>();
        elevator.downPosi = new Vector3(20f, 0f, 0f);
        elevator.upPosi = new Vector3(20f, 1f, 0f);
        elevator.speed = 0.25f;
        var plat = Make("Plat", "Untagged", 30f, 0f).AddComponent<Plat>();
        // The platform's box spans x 29.5 to 30.5 and y -0.5 to 0.5 around its start at 30,0.
        plat.upperLeftConer = new Vector3(29.5f, 0.5f, 0f);
        plat.lowerRightConer = new Vector3(30.5f, -0.5f, 0f);
        plat.speed = 0.25f;
        // Button0 drives the elevator; Button1 and Button2 share the platform and differ only in
        // buttonNum.
        Button("Button0", 0, 18f, elevator, null);
        Button("Button1", 1, 27f, null, plat);
        Button("Button2", 2, 28f, null, plat);

        // Every object gets Awake before any gets Start, so Start can rely on all Awake work being
        // done.
        Send("Awake");
        Send("Start");
    }

    /// <summary>
    /// Each object passes the message on to its MonoBehaviours, so the call reaches every script in
    /// the level in creation order.
    /// </summary>
    static void Send(string message)
    {
        foreach (var o in objects)
        {
            o.SendMessage(message);
        }
    }

    /// <summary>
    /// Each side gets a Collision2D naming the other, a before b.
    /// </summary>
    static void Touch(GameObject a, GameObject b, string message)
    {
        a.SendMessage(message, new Collision2D(b));
        b.SendMessage(message, new Collision2D(a));
    }

    /// <summary>Runs one frame from one line of input and returns the line that describes it.</summary>
    public static string Frame(string line)
    {
        var keys = new List<KeyCode>();
        var contacts = new List<(GameObject, char, GameObject)>();
        foreach (var token in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // The first operator character splits the token: "Player>SavePoint1" gives at 6, a
            // Player and b SavePoint1. Enum name matching is case-sensitive, so "space" is
            // skipped.
            int at = token.IndexOfAny(new[] { '+', '-', '>' });
            if (at < 0 && Enum.IsDefined(typeof(KeyCode), token))
            {
                keys.Add(Enum.Parse<KeyCode>(token));
            }
            else if (at > 0 && GameObject.Find(token.Substring(0, at)) is GameObject a
                && GameObject.Find(token.Substring(at + 1)) is GameObject b)
            {
                contacts.Add((a, token[at], b));
            }
            else
            {
                Console.Error.WriteLine("skipped: " + token);
            }
        }

        // Keys are set first so FixedUpdate and Update see the same keys, and the previous frame's
        // keys become the ones GetKeyDown compares against.
        Input.SetKeys(keys);
        // FixedUpdate runs before this line's contacts, so a contact or exit given on a line is
        // first in effect for the next frame's tick.
        Send("FixedUpdate");
        // A snapshot from before this frame's contacts: a pair added now gets Enter but no Stay
        // until the next frame, and a pair removed now gets Exit and no Stay.
        var touchedBefore = touching.ToList();
        foreach (var (a, op, b) in contacts)
        {
            if (op == '+')
            {
                touching.Add((a, b));
                Touch(a, b, "OnCollisionEnter2D");
            }
            else if (op == '-')
            {
                touching.RemoveAll(pair => pair == (a, b) || pair == (b, a));
                Touch(a, b, "OnCollisionExit2D");
            }
            else if (b.GetComponent<BoxCollider2D>()?.enabled == true)
            {
                a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
            }
        }
        // Stay goes to pairs touching both before and after this frame's changes, in the order
        // they were added.
        foreach (var (a, b) in touchedBefore.Where(touching.Contains))
        {
            Touch(a, b, "OnCollisionStay2D");
        }
        // Update runs after all collision messages, so it sees this frame's contacts.
        Send("Update");

        // Raised before Describe, so the first frame prints frame 1.
        frame++;
        return Describe();
    }

    static string XY(Vector3 v) => XY(v.x, v.y);

    /// <summary>
    /// Invariant culture with two decimals keeps the text the tests match: 2 and 0 give
    /// "2.00,0.00".
    /// </summary>
    static string XY(float x, float y) => string.Format(CultureInfo.InvariantCulture, "{0:F2},{1:F2}", x, y);

    /// <summary>
    /// Each field is read by object name at call time: position and velocity for both figures,
    /// Player.canJump as jump, the camera's x, the GameManager's current save point as start, the
    /// elevator's y, the platform's position, and whether the Canvas is enabled as won.
    /// </summary>
    static string Describe()
    {
        var player = GameObject.Find("Player");
        var dummy = GameObject.Find("Dummy");
        var playerV = player.GetComponent<Rigidbody2D>().velocity;
        var dummyV = dummy.GetComponent<Rigidbody2D>().velocity;
        return string.Format(CultureInfo.InvariantCulture,
            "frame {0} player {1} v {2} jump {3} dummy {4} v {5} camera {6:F2} start {7} elevator {8:F2} plat {9} won {10}",
            frame, XY(player.transform.position), XY(playerV.x, playerV.y), player.GetComponent<Player>().canJump,
            XY(dummy.transform.position), XY(dummyV.x, dummyV.y), GameObject.Find("Main Camera").transform.position.x,
            GameObject.Find("GameManager").GetComponent<GameManager>().currentSavePoint.name,
            GameObject.Find("Elevator").transform.position.y, XY(GameObject.Find("Plat").transform.position),
            GameObject.Find("Canvas").GetComponent<Canvas>().enabled);
    }
}
