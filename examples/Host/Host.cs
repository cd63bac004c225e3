// Does the host's part of Unity for the game's scripts: creates the objects that live through every
// scene, loads the scenes from the table in Scenes.cs, runs the frames and feeds the player's input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One step is a sixtieth of a second; Wait turns seconds into steps at this rate.
    /// </summary>
    public const float Frame = 1f / 60f;
    /// <summary>
    /// Set by the Application.Quitting hook; it ends Run's reading and Wait's stepping.
    /// </summary>
    static bool quit;
    /// <summary>
    /// The trigger pressed on, or null. dragging turns true once BeginDrag is raised, so EndDrag
    /// only follows a started drag.
    /// </summary>
    static EventTrigger dragged;
    static bool dragging;
    static Vector2 pressedAt;

    /// <summary>A new start of the program: the kept objects, their Start, then OpeningScene.</summary>
    public static void Boot()
    {
        // Clearing quit lets a second Boot run commands again.
        quit = false;
        Engine.Reset();
        Engine.SceneBuilder = Scenes.Build;
        // Each scene loaded by name prints a line, which makes loads visible in the output.
        Engine.SceneLoaded = name => Console.WriteLine("[scene] " + name);
        Application.Quitting = () => { Console.WriteLine("[quit]"); quit = true; };
        Scenes.Behaviour<MainController>("MainController");
        var sound = Scenes.Behaviour<SoundManager>("SoundManager", typeof(AudioSource));
        sound.tag = "Sound";
        var ads = Scenes.Behaviour<AdMobManager>("AdMobManager");
        ads.tag = "AdMob";
        // Of the three kept objects, only the AdMobManager is passed to DontDestroyOnLoad here.
        UnityEngine.Object.DontDestroyOnLoad(ads);
        Load("OpeningScene");
    }

    /// <summary>Loads the scene at the end of this frame, then runs the next, where its objects start.</summary>
    static void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // The load happens at the end of this step; the second step is where the new objects
        // start, so the next command meets them started.
        Engine.Step(Frame);
        Engine.Step(Frame);
    }

    public static void Run(TextReader input)
    {
        // Lines are read until input ends or the game quits; lines after a quit stay unread.
        string line;
        while (!quit && (line = input.ReadLine()) != null) Execute(line);
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames: wait 1.5 gives 90 steps, 0.005 gives 0, and a negative value
        // gives none.
        for (int i = (int)Math.Round(seconds * 60); i > 0 && !quit; i--) Engine.Step(Frame);
    }

    /// <summary>Runs one command; prints an error line for one it can't do.</summary>
    public static void Execute(string line)
    {
        // A null separator splits on any whitespace, and empty entries are dropped, so extra
        // spaces make no empty words.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // Invariant culture parses "1.5" the same on any locale. A missing word throws
        // IndexOutOfRangeException and a bad number throws FormatException; both are caught below.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "wait": Wait(F(1)); break;
                // Words after the method name rejoin into one argument, so "click SetName big
                // bread" passes "big bread".
                case "click": Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
                case "tap": Press(F(1), F(2)); Release(); break;
                case "press": Press(F(1), F(2)); break;
                case "move": Move(F(1), F(2)); break;
                case "release": Release(); break;
                case "key":
                    // A name that isn't a KeyCode throws ArgumentException; the key is held for
                    // one frame and then released for one.
                    var key = Enum.Parse<KeyCode>(w[1], true);
                    Input.SetKey(key, true); Engine.Step(Frame);
                    Input.SetKey(key, false); Engine.Step(Frame);
                    break;
                case "lang": Application.systemLanguage = Enum.Parse<SystemLanguage>(w[1], true); break;
                case "load": Load(w[1]); break;
                case "show": Show(w[1]); break;
                default: Console.WriteLine("[error] unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            // Only these three exception types become error lines; any other escapes Execute and
            // Run.
            Console.WriteLine("[error] " + line + ": " + e.Message);
        }
    }

    /// <summary>A UI button press: the public method on the active behaviour of the scene that has it.</summary>
    static void Click(string method, string arg)
    {
        // The first active behaviour, in the order FindObjectsOfType returns them, that has a
        // matching method answers.
        foreach (var b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled))
        {
            MethodInfo m = b.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            // Methods declared in Unity's own assembly are skipped, so a click reaches only the
            // game scripts' methods.
            if (m == null || m.DeclaringType.Assembly == typeof(MonoBehaviour).Assembly) continue;
            // The text is converted to the one parameter's type, e.g. "3" to an int; text that
            // doesn't parse throws FormatException, which Execute reports.
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            // An exception thrown inside the method is logged unwrapped, and the run goes on.
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            // The search stops at the first match, even if its call threw.
            return;
        }
        Console.WriteLine("[error] no active button answers " + method);
    }

    static PointerEventData Pointer() => new PointerEventData { position = Input.mousePosition, pressPosition = pressedAt };

    public static void Press(float x, float y)
    {
        pressedAt = new Vector2(x, y);
        Input.SetPointer(true, new Vector3(x, y, 0));
        // With no trigger under the press, later moves and the release raise no drag events.
        dragged = Scenes.TriggerAt(pressedAt);
        dragging = false;
        Engine.Step(Frame);
    }

    public static void Move(float x, float y)
    {
        // The button stays down while moving after a press; a move with nothing pressed is a
        // hover.
        Input.SetPointer(Input.GetMouseButton(0) || dragged != null, new Vector3(x, y, 0));
        if (dragged)
        {
            // The first move raises BeginDrag once, then every move raises Drag: a press and two
            // moves give BeginDrag, Drag, Drag.
            if (!dragging) { dragging = true; dragged.Raise(EventTriggerType.BeginDrag, Pointer()); }
            dragged.Raise(EventTriggerType.Drag, Pointer());
        }
        Engine.Step(Frame);
    }

    public static void Release()
    {
        Input.SetPointer(false, Input.mousePosition);
        // A tap, with no move, raises no drag events at all.
        if (dragged && dragging) dragged.Raise(EventTriggerType.EndDrag, Pointer());
        dragged = null;
        dragging = false;
        Engine.Step(Frame);
    }

    /// <summary>Prints each object of that name, active or not, with its sprite, colour, text and position.</summary>
    static void Show(string name)
    {
        // Matches the exact name among all objects, inactive ones included.
        var found = Scenes.All().Where(g => g.name == name).ToList();
        if (found.Count == 0) Console.WriteLine("[show] " + name + ": none");
        foreach (var g in found)
        {
            var image = g.GetComponent<Image>();
            var sr = g.GetComponent<SpriteRenderer>();
            var text = g.GetComponent<Text>();
            // The Image's sprite wins; the SpriteRenderer's sprite is used only when the Image has
            // none.
            Sprite sprite = image?.sprite ?? sr?.sprite;
            // The colour comes from whichever component gives the sprite. With no sprite, the
            // Image's colour is used when there is an Image; white is used when neither component
            // exists.
            Color color = image != null && (image.sprite != null || sr?.sprite == null) ? image.color : sr?.color ?? Color.white;
            Console.WriteLine("[show] " + name + ": " + (g.activeInHierarchy ? "active" : "inactive")
                + " sprite=" + (sprite == null ? "none" : sprite.name) + " color=" + color
                + (string.IsNullOrEmpty(text?.text) ? "" : " text=\"" + text.text + "\"")
                + " position=" + g.transform.position);
        }
    }
}
