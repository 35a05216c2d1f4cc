/*
 * Builds a whole scene in code, then drives it one typed command at a time. build empties the
 * engine's static state and creates the objects with make, giving some of them a box collider. It
 * wires the scripts together by setting their fields directly, including the HUD items, whose
 * order it reads from HudItems by reflection. build has to run before any command, because run
 * works only on what Engine holds. run turns each command into a change to the static Input state
 * or into a number of frames, and show and find read objects back out of Engine.objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does the engine's part for the scripts in src/: builds the scene in code, with blank art, and
/// runs frames at 60 a second on typed commands.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each "frames n" command advances n frames of this length, so "frames 60" is one second of
    /// game time.
    /// </summary>
    public const float frameTime = 1f / 60f;

    /// <summary>
    /// Keys given by "press", which run releases right after the first frame it advances, so each
    /// one is seen down for exactly one frame.
    /// </summary>
    private readonly List<KeyCode> pressed = new List<KeyCode>();

    public static Scene build(int width, int height, bool handheld)
    {
        // Emptied first so that objects, held input, cursor state and the quit flag from an
        // earlier scene don't carry into this one.
        Engine.Clear();
        Screen.width = width;
        Screen.height = height;
        SystemInfo.deviceType = handheld ? DeviceType.Handheld : DeviceType.Desktop;

        AudioController aucon = make("Audio").AddComponent<AudioController>();
        // Each sound gets its own object, named after the field it fills, so "show soundLaser"
        // finds it and the printed play line carries that name.
        AudioSource sound(string name, string tag = "Untagged") => make(name, tag).AddComponent<AudioSource>();

        // The ship
        GameObject ship = make("PlayerShip", "PlayerShip", null, new Vector3(0f, 3f, 0f));
        Rigidbody body = ship.AddComponent<Rigidbody>();
        // The physics step scales velocity by 1 - drag * dt each frame, so at 60 frames a second a
        // drag of 2 keeps about 0.967 of the speed per frame.
        body.drag = 2f;
        body.angularDrag = 1f;
        box(ship, 0.6f, 0.6f, 0.6f);
        ship.AddComponent<AircraftController>();
        FlightManeuverControl fmc = ship.AddComponent<FlightManeuverControl>();
        fmc.aucon = aucon;
        // windNoise1, windNoise2 and sndWinds1 share the "WindSound" tag, and the two engine
        // sounds share "EngineSound".
        fmc.windNoise1 = sound("windNoise1", "WindSound");
        fmc.windNoise2 = sound("windNoise2", "WindSound");
        SonicCollisionControl scc = ship.AddComponent<SonicCollisionControl>();
        scc.aucon = aucon;
        scc.sndCollide = sound("sndCollide");
        scc.sndCollideHard = sound("sndCollideHard");
        scc.sndGroundslide = sound("sndGroundslide", "CollideSound");
        scc.sndEngine1 = sound("sndEngine1", "EngineSound");
        scc.sndEngine2 = sound("sndEngine2", "EngineSound");
        scc.sndWinds1 = sound("sndWinds1", "WindSound");
        scc.sndWallBump = sound("sndWallBump");
        scc.sndWallSlam = sound("sndWallSlam");
        scc.sndWallCrash = sound("sndWallCrash");
        WeaponsControl wc = ship.AddComponent<WeaponsControl>();
        wc.aucon = aucon;
        wc.soundBump = sound("soundBump");
        wc.soundLaser = sound("soundLaser");
        // Exhaust and smoke sit behind the ship on its local z axis and are handed to the camera
        // controller further down.
        SpriteRenderer exhaust = make("Exhaust", "Untagged", ship.transform, new Vector3(0f, 0f, -0.4f)).AddComponent<SpriteRenderer>();
        ParticleSystem smoke = make("Smoke", "Untagged", ship.transform, new Vector3(0f, 0f, -0.5f)).AddComponent<ParticleSystem>();

        // The HUD camera, with the HUD items of HudItems in the order of their codes
        GameObject hudCamera = make("HudCamera", "Untagged", null, new Vector3(0f, 1000f, 0f));
        Camera cam = hudCamera.AddComponent<Camera>();
        // Sized by iKeysLayer, so that code has to be the highest index among the HudItems codes,
        // or the assignment below throws IndexOutOfRangeException.
        GameObject[] gobs = new GameObject[HudItems.iKeysLayer + 1];
        // Pairs each string field tX with the int field iX of the same suffix; a tX with no
        // matching iX makes GetField return null and the line below throw.
        foreach (FieldInfo f in typeof(HudItems).GetFields().Where(f => f.Name.StartsWith("t") && f.Name != "tNothing"))
        {
            int i = (int)typeof(HudItems).GetField("i" + f.Name.Substring(1)).GetValue(null);
            // The object is named by the t field's string value and placed at the slot given by
            // its i code.
            gobs[i] = make((string)f.GetValue(null), "Untagged", hudCamera.transform, Vector3.zero);
            gobs[i].AddComponent<SpriteRenderer>();
        }
        // The key map lies nearest the camera, the buttons behind it, and the sight panel behind them.
        gobs[HudItems.iKeysLayer].transform.localPosition = new Vector3(0f, 0f, 1f);
        gobs[HudItems.iButtonsLayer].transform.localPosition = new Vector3(0f, 0f, 1.5f);
        // Codes from HudRanges.iFirstKey up become children of the keys layer and the rest
        // children of the buttons layer, so that activating either layer shows or hides its whole
        // group.
        for (int i = 0; i < HudItems.iButtonsLayer; i++)
        {
            bool key = i >= HudRanges.iFirstKey;
            gobs[i].transform.parent = gobs[key ? HudItems.iKeysLayer : HudItems.iButtonsLayer].transform;
            // Only the items up to iSightPanel, and the keys, get their own name as tag.
            if (i <= HudItems.iSightPanel || key) gobs[i].tag = gobs[i].name;
            if (i <= HudRanges.iLastButton) box(gobs[i], 1.6f, 1f, 0.2f);
            // Items after iKeymapSprite form a four-column grid: k = 5 gives column 1 and row 1,
            // so x = -3 + 2 = -1 and y = 2.25 - 1.5 = 0.75.
            if (i > HudItems.iKeymapSprite)
            {
                int k = i - HudItems.iKeymap0;
                gobs[i].transform.localPosition = new Vector3(-3f + 2f * (k % 4), 2.25f - 1.5f * (k / 4), 0f);
                box(gobs[i], 1.6f, 1.2f, 0.1f);
            }
        }
        gobs[HudItems.iSightPanel].transform.localPosition = new Vector3(1f, -0.5f, 0.5f);
        box(gobs[HudItems.iSightPanel], 11f, 7f, 0.2f);
        gobs[HudItems.iKeymapSprite].transform.localPosition = new Vector3(0f, 0f, 0.1f);
        box(gobs[HudItems.iKeymapSprite], 9f, 7f, 0.1f);
        // The keys layer starts inactive, and with it all of its children, so the engine sends
        // none of them messages.
        foreach (int i in new[] { HudItems.iHelpSprite, HudItems.iSightSprite, HudItems.iKeysLayer }) gobs[i].SetActive(false);
        make("Pointer1", "Pointer1", hudCamera.transform, new Vector3(0f, 0f, 1f));
        make("Pointer2", "Pointer2", hudCamera.transform, new Vector3(0f, 0f, 1f));

        // Input and HUD
        GameObject controls = make("Controls");
        // All four scripts share one object and refer to each other through the fields set below,
        // which are all in place before the first frame, where Engine calls each script's Start.
        InputController ic = controls.AddComponent<InputController>();
        HudControls hud = controls.AddComponent<HudControls>();
        NavigatorControl navi = controls.AddComponent<NavigatorControl>();
        TouchControl toucher = controls.AddComponent<TouchControl>();
        hud.cam = cam;
        hud.gobs = gobs;
        hud.navi = navi;
        navi.hud = hud;
        navi.aucon = aucon;
        toucher.screen = hud;
        ic.hud = hud;
        ic.toucher = toucher;
        ic.navi = navi;
        ic.aucon = aucon;
        ic.soundClick = sound("soundClick");
        ic.soundBling = sound("soundBling");
        // Nine sources named song0 to song8.
        ic.songs = Enumerable.Range(0, 9).Select(i => sound("song" + i)).ToArray();

        // The main camera, with its four views and two styles
        GameObject main = make("MainCamera", "MainCamera");
        CameraController camcon = main.AddComponent<CameraController>();
        camcon.player = ship;
        camcon.playerBody = body;
        camcon.playerExhaust = exhaust;
        camcon.playerSmoke = smoke;
        camcon.hucon = hud;
        // Four view objects and two style objects, all children of the main camera at its own
        // position.
        camcon.viewGobs = Enumerable.Range(0, 4).Select(i => make("View" + i, "Untagged", main.transform, Vector3.zero)).ToArray();
        camcon.styleGobs = Enumerable.Range(0, 2).Select(i => make("Style" + i, "Untagged", main.transform, Vector3.zero)).ToArray();
        ic.camcon = camcon;

        // Shots: the prefab stays inactive, outside the scene's loop, as an asset would.
        GameObject shot = make("Shot");
        // Inactive, so the frame loop and the physics step skip the prefab and its collider; only
        // its copies take part.
        shot.SetActive(false);
        shot.AddComponent<Rigidbody>().mass = 0.01f;
        box(shot, 0.2f, 0.2f, 0.2f);
        ShotController shotcon = shot.AddComponent<ShotController>();
        shotcon.aucon = aucon;
        shotcon.soundHit1 = sound("soundHit1");
        shotcon.soundHit2 = sound("soundHit2");
        shotcon.soundHit3 = sound("soundHit3");
        make("ShotModel", "Untagged", shot.transform, Vector3.zero);
        // At y -20 it lies below the ground box, whose top is at y 0, so the two don't overlap.
        ShotsController shots = make("ShotsGob", "ShotsGob", null, new Vector3(0f, -20f, 0f)).AddComponent<ShotsController>();
        shots.shotOne = shot;
        shots.aucon = aucon;

        // Scenery
        GameObject suns = make("Suns", "Untagged", null, new Vector3(0f, 40f, 80f));
        suns.AddComponent<SunController>();
        make("Sun1", "Sun1", suns.transform, Vector3.zero);
        make("Sun2", "Sun2", suns.transform, Vector3.zero);
        make("Waypoint", "Untagged", null, new Vector3(0f, 4f, 0f)).AddComponent<WaypointController>();
        // box returns the Collider, so .gameObject leads back to the new object. The 1-high ground
        // centred at y -0.5 spans y -1 to 0.
        box(make("Ground", "Ground", null, new Vector3(0f, -0.5f, 0f)), 400f, 1f, 400f).gameObject.AddComponent<GroundController>();
        // The tower box spans y 0 to 10 and z 27 to 33.
        box(make("Tower", "Tower", null, new Vector3(0f, 5f, 30f)), 6f, 10f, 6f).gameObject.AddComponent<TowerController>();
        box(make("Pipe", "Pipe", null, new Vector3(0f, 6f, 12f)), 20f, 0.5f, 0.5f).gameObject.AddComponent<PipeController>();
        // The ball's unit box spans y 0.5 to 1.5, clear of the ground's top at y 0, so the two
        // don't touch at the start.
        GameObject ball = make("Ball", "Untagged", null, new Vector3(0f, 1f, 8f));
        ball.AddComponent<Rigidbody>();
        box(ball, 1f, 1f, 1f);
        BallController ballcon = ball.AddComponent<BallController>();
        ballcon.aucon = aucon;
        ballcon.soundBump = sound("Ball.soundBump");

        // The Scene carries only the pressed keys; all other state lives in Engine and the static
        // input, so a later build replaces this scene's objects.
        return new Scene();
    }

    private static GameObject make(string name, string tag = "Untagged", Transform parent = null, Vector3 position = default)
    {
        GameObject g = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so the given position always counts from the
        // parent, or from the world when the parent is null.
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    private static Collider box(GameObject g, float x, float y, float z)
    {
        // An axis-aligned box of this size centred on the object's world position.
        Collider c = g.AddComponent<Collider>();
        c.size = new Vector3(x, y, z);
        return c;
    }

    /// <summary>
    /// First throws InvalidOperationException when no name matches, and gives the earliest match
    /// when names repeat.
    /// </summary>
    public static GameObject find(string name) => Engine.objects.First(o => o.name == name);

    /// <summary>
    /// Runs one typed command; a malformed one prints what is wrong.
    /// </summary>
    public void run(string line)
    {
        // Splits on spaces only, so runs of spaces are fine but tabs stay inside words.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // Only "frames" sets this, so input from the other commands waits in Input until the next
        // frames command runs.
        int frames = 0;
        try
        {
            switch (w[0])
            {
                case "press": pressed.Add(key(w[1])); Input.SetKey(key(w[1]), true); break;
                case "hold": Input.SetKey(key(w[1]), true); break;
                case "release": Input.SetKey(key(w[1]), false); break;
                // Mouse moves add up until the frame ends: from (0, 0), "mouse 100 50" then "mouse
                // 110 50" give a Mouse X of 110 and a Mouse Y of 50.
                case "mouse": Input.MoveMouse(new Vector3(number(w[1]), number(w[2]), 0f)); break;
                case "button":
                    // && binds tighter than ||, so a button other than 0 or 1, or a state other
                    // than down or up, is rejected as malformed.
                    if (w[1] != "0" && w[1] != "1" || w[2] != "down" && w[2] != "up") throw new FormatException();
                    Input.SetMouseButton(int.Parse(w[1]), w[2] == "down");
                    break;
                case "touch":
                    Input.AddTouch(new Touch {
                        position = new Vector2(number(w[1]), number(w[2])),
                        phase = Enum.Parse<TouchPhase>(w[3]),
                        deltaPosition = w.Length > 4 ? new Vector2(number(w[4]), number(w[5])) : Vector2.zero });
                    break;
                case "frames": frames = int.Parse(w[1]); break;
                // With no text, Contains("") matches every name, so the whole scene is printed.
                case "show": show(w.Length > 1 ? w[1] : ""); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("malformed command: " + line.Trim());
        }

        // Quitting stops the loop even in the middle of a frames count.
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Frame(frameTime);
            foreach (KeyCode k in pressed) Input.SetKey(k, false);
            pressed.Clear();
        }
    }

    private static KeyCode key(string name)
    {
        // Enum.TryParse also accepts numbers, so "3" would give Alpha3; rejecting a leading digit
        // makes keys be named, and the match is case-sensitive.
        if (char.IsDigit(name[0]) || !Enum.TryParse(name, out KeyCode k)) throw new FormatException();
        return k;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a point whatever the machine's locale.
    /// </summary>
    private static float number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Prints each object whose name holds the text, with its parts' state: the scripts' number and
    /// bool fields, private ones too, such as the hit counts.
    /// </summary>
    private static void show(string text)
    {
        // A case-sensitive substring match, so "show sound" lists every object whose name holds
        // "sound".
        foreach (GameObject o in Engine.objects.Where(o => o.name.Contains(text)))
        {
            Console.WriteLine($"{o.name} active {o.activeSelf} position {o.transform.position} rotation {o.transform.eulerAngles}");
            if (o.GetComponent<AudioSource>() is AudioSource a) Console.WriteLine($"  sound playing {a.isPlaying} volume {a.volume:0.00} pitch {a.pitch:0.00}");
            if (o.GetComponent<SpriteRenderer>() is SpriteRenderer r) Console.WriteLine($"  sprite color {r.color}");
            if (o.GetComponent<ParticleSystem>() is ParticleSystem p) Console.WriteLine($"  particles emissionRate {p.emissionRate:0.00}");
            if (o.GetComponent<Rigidbody>() is Rigidbody b) Console.WriteLine($"  body velocity {b.velocity} speed {b.velocity.magnitude:0.00}");
            foreach (MonoBehaviour m in o.GetComponents<MonoBehaviour>())
            {
                // DeclaredOnly keeps only the script class's own fields, not inherited ones;
                // constants are skipped, floats print with two decimals, and ints and bools print
                // as they are.
                IEnumerable<string> fields = m.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsLiteral && (f.FieldType == typeof(float) || f.FieldType == typeof(int) || f.FieldType == typeof(bool)))
                    .Select(f => f.Name + " " + (f.GetValue(m) is float v ? v.ToString("0.00", CultureInfo.InvariantCulture) : f.GetValue(m)));
                Console.WriteLine($"  {m.GetType().Name} {string.Join(", ", fields)}");
            }
        }
    }
}
