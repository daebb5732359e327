// The host's part, played here instead of the Unity editor and player: builds the scenes in code as the
// editor's scenes would hold them, runs frames on the engine's stand-in (stubs/UnityEngine), and turns typed
// commands into keys, button clicks and collisions. Commands are listed in README.md.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Engine.Load("MainMenu");
Console.WriteLine(Host.Status());
// Reads commands until standard input ends and skips blank lines; after each command it prints the
// error text that Run returns, or the status line when Run returns null.
for (string line; (line = Console.ReadLine()) != null;)
    if (line.Trim().Length > 0) Console.WriteLine(Host.Run(line) ?? Host.Status());

public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["MainMenu"] = MainMenu;
        Engine.scenes["MainGame"] = MainGame;
    }

    public static void MainMenu()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenuController>();
        // The click command reaches PlayGame through this listener on the button's onClick.
        new GameObject("Play").AddComponent<Button>().onClick.AddListener(menu.PlayGame);
    }

    public static void MainGame()
    {
        // Tagged MainCamera so that Camera.main, which searches by that tag, finds this camera;
        // the tests expect the Background to be 10 high, twice this size.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 5;
        var background = Scaler("Background");
        background.AddComponent<MeshRenderer>();
        background.AddComponent<BGLooper>();
        Scaler("Hills").transform.position = new Vector3(0, -2, 0);
        var ground = new GameObject("Ground");
        ground.AddComponent<Collider2D>();
        ground.transform.position = new Vector3(0, -4, 0);

        var player = new GameObject("Player");
        player.transform.position = new Vector3(0, -3, 0);
        var view = new GameObject("PlayerView");
        view.AddComponent<Animator>();
        // The view and, below, the stack base are not children of the player; SeguimientoBasico
        // with padre set to the player keeps them on its position, as a test checks.
        view.AddComponent<SeguimientoBasico>().padre = player;
        var control = player.AddComponent<PlayerControl>();
        control.view = view;
        control.speed = 5;
        // The base and each piece template carry the same tag, Pila.
        var pila = new GameObject("Pila") { tag = "Pila" };
        pila.AddComponent<Collider2D>();
        pila.AddComponent<SeguimientoBasico>().padre = player;
        // Tagged so that Host.Piece and the tests can reach ControllerPila through FindWithTag.
        new GameObject("PilaController") { tag = "PilaController" }.AddComponent<ControllerPila>();

        var piece = Thrown("Piece", "Pila", out var pieceView);
        piece.AddComponent<MeshRenderer>();
        pieceView.AddComponent<Rigidbody2D>();
        // Instantiate points every reference into the template at the matching copy, so each
        // clone's UnirObjetos.child is that clone's own view, with its own Rigidbody2D.
        piece.AddComponent<UnirObjetos>().child = pieceView;
        var breaker = Thrown("Breaker", "Untagged", out var breakerView);
        breaker.AddComponent<RomperObj>().child = breakerView;
        var items = new GameObject("Spawner").AddComponent<RandomItems>();
        items.transform.position = new Vector3(8, 0, 0);
        // Four of the six prefab slots hold the piece and two hold the breaker.
        items.prefab1 = items.prefab2 = items.prefab4 = items.prefab5 = piece;
        items.prefab3 = items.prefab6 = breaker;
        var waves = new GameObject("SpawnSystem");
        waves.AddComponent<MeshRenderer>();
        var spawn = waves.AddComponent<SpawnSystem>();
        spawn.spawners = new[] { new GameObject("SpawnerHigh"), new GameObject("SpawnerLow") };
        spawn.spawners[0].transform.position = new Vector3(9, 3, 0);
        spawn.spawners[1].transform.position = new Vector3(9, 1, 0);
        // Eleven entries in which every third one (indices 2, 5 and 8) is a breaker, giving 8
        // pieces and 3 breakers.
        spawn.spawnQueue = Enumerable.Range(0, 11).Select(i => i % 3 == 2 ? breaker : piece).ToArray();

        var line = new GameObject("WinLine");
        line.AddComponent<MeshRenderer>();
        line.AddComponent<Collider2D>();
        var victoria = line.AddComponent<Victoria>();
        victoria.speed = 1;
        victoria.alturaRespectoACero = -2;
        new GameObject("PlayerDie").AddComponent<PlayerDie>().slider = new GameObject("Slider").AddComponent<Slider>();

        var panel = new GameObject("PausePanel");
        var gameplay = new GameObject("GameplayController").AddComponent<GameplayController>();
        // The controller's fields are non-public, so Set writes them by reflection, and each name
        // must match the field exactly.
        Set(gameplay, "pausePanel", panel);
        // Restart and the pause text are children of the panel, so they are inactive in the
        // hierarchy while the panel is hidden, and click then refuses the button.
        Set(gameplay, "restartGameButton", Child("Restart", panel).AddComponent<Button>());
        var text = Child("PauseText", panel).AddComponent<Text>();
        text.text = "Paused";
        Set(gameplay, "pauseText", text);
        new GameObject("Pause").AddComponent<Button>().onClick.AddListener(gameplay.PauseButton);
        new GameObject("Menu").AddComponent<Button>().onClick.AddListener(gameplay.GoToMenu);

        var music = new GameObject("MusicBox");
        var box = music.AddComponent<MusicBox>();
        box.reproductor = music.AddComponent<AudioSource>();
        box.trackDefault = new AudioClip { name = "default" };
        box.track1 = new AudioClip { name = "track1" };
        box.track2 = new AudioClip { name = "track2" };
        box.track3 = new AudioClip { name = "track3" };
        box.track4 = new AudioClip { name = "win" };
        box.track5 = new AudioClip { name = "lose" };
    }

    static GameObject Scaler(string name)
    {
        var strip = new GameObject(name);
        var scaler = strip.AddComponent<BGScaler>();
        scaler.ancho = 16;
        scaler.alto = 9;
        return strip;
    }

    // A prefab template: an asset that does not run, only its copies do.
    static GameObject Thrown(string name, string tag, out GameObject view)
    {
        // The view is made a child so that copying the root copies it too, and Engine.Prefab,
        // which walks the children, takes both out of the running objects.
        var thrown = new GameObject(name) { tag = tag };
        thrown.AddComponent<Rigidbody2D>();
        thrown.AddComponent<Collider2D>();
        thrown.AddComponent<TrowScript>();
        view = Child(name + "View", thrown);
        view.AddComponent<Animator>();
        return Engine.Prefab(thrown);
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// GetField returns null for a name that does not exist or names a public field, and SetValue
    /// on that null then throws NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}

public static class Host
{
    /// <summary>
    /// Each name is a public static bool field of MusicBox; "song N" sets entry N-1 to true, so
    /// "song 1" sets song1 and "song 5" sets song5LOSE.
    /// </summary>
    static readonly string[] songs = { "song1", "song2", "song3", "song4WIN", "song5LOSE" };

    // Runs one typed command; returns what went wrong, or null when it ran.
    public static string Run(string line)
    {
        var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word (IndexOutOfRangeException), an unreadable number (FormatException) or a
        // key name outside KeyCode (ArgumentException) falls through to the unknown-command reply;
        // any other exception still propagates.
        try
        {
            switch (word[0])
            {
                case "wait": Frames(word[1]); return null;
                case "hold":
                    // Key names are parsed ignoring case, so "hold d 1" is the same as "hold D 1".
                    var key = Enum.Parse<KeyCode>(word[1], true);
                    Input.held.Add(key);
                    // finally releases the key even when the duration fails to parse, so a bad
                    // command never leaves it held.
                    try { Frames(word[2]); } finally { Input.held.Remove(key); }
                    return null;
                // Step clears Input.down at its end, so a press lasts exactly one frame.
                case "press": Input.down.Add(Enum.Parse<KeyCode>(word[1], true)); Engine.Step(); return null;
                case "click":
                    var button = Find(word[1]);
                    if (button == null || !button.activeInHierarchy) return "no button " + word[1];
                    button.GetComponent<Button>().onClick.Invoke();
                    return null;
                // catch pairs the newest loose piece with the top of the stack, or with the base
                // while the stack is empty.
                case "catch": return Touch(line, Engine.objects.LastOrDefault(LoosePiece), Top());
                case "miss": return Touch(line, Engine.objects.LastOrDefault(LoosePiece), Find("Ground"));
                case "smash": return Touch(line, Engine.objects.LastOrDefault(LooseBreaker), Stacked(word[1]));
                // cross sends a trigger, not a collision, between the win line and a stacked piece
                // or the base.
                case "cross": return Touch(line, Find("WinLine"), Stacked(word[1]), true);
                // A song number outside 1 to 5, such as 0 or 6, throws IndexOutOfRangeException
                // and is reported as unknown.
                case "song": typeof(MusicBox).GetField(songs[int.Parse(word[1]) - 1]).SetValue(null, true); Engine.Step(); return null;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { }
        return "unknown command: " + line;
    }

    public static string Status()
    {
        var view = Find("PlayerView")?.GetComponent<Animator>();
        // Null when there is no WinLine, which prints "-"; any colour other than exact green
        // prints red.
        var line = Find("WinLine")?.GetComponent<Renderer>().material.color;
        var audio = Find("MusicBox")?.GetComponent<AudioSource>();
        return $"scene={Engine.scene} t={V(Time.time)} x={V(Find("Player")?.transform.position.x)} left={V(view?.GetBool("MovingLeft"))}"
            + $" stack={ControllerPila.contadorPila} loose={Engine.objects.Count(LoosePiece)}"
            + $" breakers={Engine.objects.Count(LooseBreaker)} bg={V(Find("Background")?.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x)}"
            + $" line={(line == null ? "-" : line == Color.green ? "green" : "red")} slider={V(Find("Slider")?.GetComponent<Slider>().value)}"
            + $" panel={V(Find("PausePanel")?.activeSelf)} text=\"{Find("PauseText")?.GetComponent<Text>().text}\" timeScale={V(Time.timeScale)}"
            + $" music={V(audio?.clip?.name)} loop={V(audio?.loop)} playing={V(audio?.isPlaying)}";
    }

    /// <summary>
    /// Floats print with at most two decimals in invariant culture, e.g. 17.777 as 17.78 and 5.0 as
    /// 5; null prints "-".
    /// </summary>
    static string V(object value) => value is float f ? f.ToString("0.##", CultureInfo.InvariantCulture) : value?.ToString() ?? "-";

    static void Frames(string seconds)
    {
        // Seconds become a whole count of fixed frames: "1" gives 1 / 0.02 = 50 steps, "0.4" gives
        // 20 and "0.02" gives 1; rounding absorbs the float error of the division.
        for (var n = Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) / Engine.frameTime); n > 0; n--) Engine.Step();
    }

    /// <summary>
    /// The newest object with that name wins; templates and destroyed objects are no longer in
    /// Engine.objects and are never found.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.LastOrDefault(g => g.name == name);

    // A loose piece or breaker has started (its Start set selfObject) and not yet touched anything.
    public static bool LoosePiece(GameObject g) => g.GetComponent<UnirObjetos>() is UnirObjetos u && u.selfObject != null && !u.joined && !u.stopped;
    public static bool LooseBreaker(GameObject g) => g.GetComponent<RomperObj>() is RomperObj r && r.selfObject != null && !r.touched;

    /// <summary>
    /// Index contadorPila - 1 is the top piece; with an empty stack the base Pila is used.
    /// </summary>
    static GameObject Top() => ControllerPila.contadorPila > 0 ? Piece(ControllerPila.contadorPila - 1) : Find("Pila");

    /// <summary>
    /// Any id other than "base" must be an integer, or int.Parse throws FormatException and the
    /// command is reported unknown.
    /// </summary>
    static GameObject Stacked(string id) => id == "base" ? Find("Pila") : Piece(int.Parse(id));

    // Stacked piece k, while it is in the stack's count and not yet gone.
    static GameObject Piece(int k)
    {
        var piece = k >= 0 && k < ControllerPila.contadorPila ? GameObject.FindWithTag("PilaController")?.GetComponent<ControllerPila>().arr[k] : null;
        // A piece that was destroyed is out of Engine.objects, so this yields null and Touch
        // reports "not there".
        return Engine.objects.Contains(piece) ? piece : null;
    }

    static string Touch(string command, GameObject a, GameObject b, bool trigger = false)
    {
        if (a == null || b == null) return "not there: " + command;
        Engine.Collide(a, b, trigger);
        // One Step follows so that anything the collision set off that is already due, such as a
        // Destroy without delay, has been handled before the status is read.
        Engine.Step();
        return null;
    }
}
