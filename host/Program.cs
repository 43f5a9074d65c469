// The start: does the engine's part for the game's scripts. Build stands in for the game's scene
// (engine scenes are not written); Run takes the typed commands that README.md lists.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Loads the scene once, then runs each input line as a command until input ends (ReadLine
    /// gives null). PlayerPrefs.Save writes the prefs file only when input ends normally.
    /// </summary>
    static void Main()
    {
        Load();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Registers the blank placeholders that Resources.Load asks for, then loads the scene.
    /// </summary>
    public static void Load()
    {
        // Each clip is registered under its own name, so Resources.Load finds it. Any other name
        // gives null.
        foreach (var clip in new[] { "BoostSFx", "Blue Groove Deluxe - BlueFoxMusic", "Dub1", "Dub2", "Dub3", "Dub4", "ShotSfx", "Swoosh" })
        {
            Resources.assets[clip] = new AudioClip { name = clip };
        }
        // Made before the scene loads, so that they stay out of it, as prefabs do.
        Resources.assets["Shot"] = Make("Shot", null, true, new Rigidbody());
        Resources.assets["EyeClone"] = Make("EyeClone");
        // Build runs inside Engine.Load after GameObject.all is cleared. It runs again on every
        // reload that Application.LoadLevel asks for, so the scene is rebuilt from scratch each
        // time while the assets above survive.
        Engine.BuildScene = Build;
        Engine.Load();
    }

    /// <summary>
    /// Objects enter GameObject.all in the order they are made here. Awake, Start and Update reach
    /// scripts in that order, so reordering these calls changes which script runs first in a frame.
    /// </summary>
    static void Build()
    {
        Make("1");
        Make("2");
        Make("Line", null, true, new LineRenderer(), new LineDots());
        // These references are filled in directly rather than looked up. Hidden objects, which
        // GameObject.Find cannot reach, are therefore still reachable through the manager.
        var manager = new gamemanager
        {
            CubesFx = Make("CubesFx"),
            Cubes2DFx = Make("Cubes2DFx", null, false),
            MobileControls = Make("MobileControls", null, false),
            Ufo = Make("Ufo", null, false),
            BeamPower = Make("BeamPower", null, false, new AudioSource(), new LightningBolt(), new ParticleRenderer(), new BoxCollider()),
        };
        Make("Target", manager.BeamPower, false);
        Make("GameManager", null, true, manager, new Animator { enabled = false });
        Make("BeamFx", null, true, new ParticleSystem());
        // Main Menu is made inline as Tutorial's parent. Tutorial starts hidden, so Engine sends
        // its script no messages while it stays hidden.
        var tutorial = Make("Tutorial", Make("Main Menu", null, true, new Button(), new Animator { enabled = false }), false, new Tutorial());
        var player = Make("Player", null, true, new Animator { enabled = false }, new PlayerMovement { enabled = false });
        player.transform.position = new Vector3(-1.1f, 0, 0);
        Make("Shield", player, false, new SpriteRenderer { color = new Color(1, 1, 1, 0) });
        Make("BoostFx", Make("Boost"), false);
        // The name holds the literal "(Clone)", so lookups by that exact name find it.
        Make("MusicCube(Clone)", null, true, new Forwardpush { enabled = false });
        foreach (var name in new[] { "Bg_1", "ColorBG", "BgObj" })
        {
            Make(name, null, true, new BgCubes());
        }
        Make("Spectrum", null, true, new Spectrum { enabled = false });
        Make("Main Camera", null, true, new Animator(), new AudioSource());
        var gui = Make("GUI Settings");
        var powerBar = Make("Power Bar", gui, false, new Image { fillAmount = 1 });
        foreach (var name in new[] { "GetReady", "Score", "ProgressBar", "Pause" })
        {
            Make(name, gui, false);
        }
        Make("Boost Particles", Make("Stuff"), false);
        var levels = Make("LvlsHolder");
        // Levels 1 to 16, the tutorial's three pages and the Power Bar's two lives, all hidden.
        for (int i = 1; i <= 16; i++)
        {
            Make(i.ToString(), levels, false);
            if (i <= 3) Make(i.ToString(), tutorial, false);
            if (i <= 2) Make(i.ToString(), powerBar, false);
        }
    }

    /// <summary>
    /// A null parent gives a top object. Components are attached in argument order, so GetComponent
    /// returns the first one of a type. Each component must be a new instance, because AddComponent
    /// rebinds its gameObject.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, params Component[] components)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        foreach (var component in components)
        {
            made.AddComponent(component);
        }
        return made;
    }

    /// <summary>
    /// Carries out one typed command and prints what it shows, or a short error.
    /// </summary>
    public static void Run(string line)
    {
        // An empty or all-space line leaves no words, so words[0] throws and the catch below
        // prints an error.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "call":
                    // A trailing integer becomes the method's one argument. "call GameManager
                    // StartGame 4" gives object GameManager, method StartGame and number 4. "call
                    // Main Menu/Tutorial Next" has no number, so Next is the method and Main
                    // Menu/Tutorial is the object path.
                    bool hasNumber = int.TryParse(words[^1], out int number);
                    var methodName = words[^(hasNumber ? 2 : 1)];
                    // Only public methods count. The first component, in attach order, that has a
                    // method of that name is used.
                    var script = Find(words[1..^(hasNumber ? 2 : 1)]).components.FirstOrDefault(component => component.GetType().GetMethod(methodName) != null)
                        ?? throw new ArgumentException("no method " + methodName);
                    // Anything the method throws arrives wrapped by Invoke; the catch below
                    // unwraps it.
                    script.GetType().GetMethod(methodName).Invoke(script, hasNumber ? new object[] { number } : null);
                    break;
                case "frames":
                    // Each frame is 1/60 s before Time.timeScale scales it. A count of 0 or less
                    // runs no frames.
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        Engine.Frame(1 / 60f);
                    }
                    break;
                case "press":
                    CFInput.Press(words[1]);
                    break;
                case "release":
                    CFInput.Release(words[1]);
                    break;
                case "power":
                    var powers = typeof(PlayerPower).GetFields();
                    // An unknown name throws before any field changes. "none" matches no field, so
                    // every power ends up false.
                    if (words[1] != "none" && !powers.Any(power => power.Name == words[1])) throw new ArgumentException("no power " + words[1]);
                    foreach (var power in powers)
                    {
                        power.SetValue(null, power.Name == words[1]);
                    }
                    break;
                case "pref":
                    PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                    break;
                case "move":
                    // The last three words are x, y and z and the rest name the object, so "move
                    // Main Menu 1 2 3" moves Main Menu.
                    Find(words[1..^3]).transform.position = new Vector3(float.Parse(words[^3]), float.Parse(words[^2]), float.Parse(words[^1]));
                    break;
                case "show" when words.Length == 1:
                    Console.WriteLine("Time.timeScale " + Time.timeScale + ", AudioListener.volume " + AudioListener.volume);
                    foreach (var made in GameObject.all.Where(made => made.activeInHierarchy))
                    {
                        Console.WriteLine(Path(made.transform));
                    }
                    break;
                case "show":
                    var shown = Find(words[1..]);
                    Console.WriteLine(Path(shown.transform) + (shown.activeInHierarchy ? " (active)" : " (inactive)"));
                    foreach (var component in shown.components)
                    {
                        // Every public field is shown. Properties declared on Component itself are
                        // left out, while those declared on the component's own type are shown.
                        var members = component.GetType().GetMembers().Where(member => member is FieldInfo || member is PropertyInfo && member.DeclaringType != typeof(Component));
                        Console.WriteLine(component.GetType().Name + " " + string.Join(" ", members.Select(member => member.Name + "=" + Text(member is FieldInfo field ? field.GetValue(component) : ((PropertyInfo)member).GetValue(component)))));
                    }
                    break;
                case "prefs":
                    // Listed in sorted key order, since the store is a SortedDictionary.
                    Console.WriteLine(string.Join(Environment.NewLine, PlayerPrefs.values.Select(pair => pair.Key + "=" + pair.Value)));
                    break;
                default:
                    throw new ArgumentException("unknown command: " + line);
            }
        }
        catch (Exception e)
        {
            // Reflection and parse errors print only the innermost useful message, never a stack
            // trace.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    // A top object's name, or a path below it joined by '/', inactive objects included.
    static GameObject Find(string[] words)
    {
        // The path splits at the first '/' only. "Main Menu/Tutorial/1" gives top "Main Menu" and
        // rest "Tutorial/1", which Transform.Find walks further. Words are rejoined with single
        // spaces, so a name with repeated spaces cannot be matched.
        var path = string.Join(" ", words).Split('/', 2);
        // Only top objects are searched, and among equal names the first one made wins. Inactive
        // objects are included, unlike with GameObject.Find.
        var top = GameObject.all.FirstOrDefault(made => made.transform.parent == null && made.name == path[0])?.transform;
        return (path.Length > 1 ? top?.Find(path[1]) : top)?.gameObject ?? throw new ArgumentException("no object " + string.Join(" ", words));
    }

    /// <summary>
    /// Builds the path by recursing up the parents; Shield under Player gives Player/Shield.
    /// </summary>
    static string Path(Transform shown) => shown.parent == null ? shown.name : Path(shown.parent) + "/" + shown.name;

    /// <summary>
    /// Null is matched first, so ToString is never called on it. String comes before IEnumerable,
    /// so text is not listed character by character. Arrays such as LineRenderer.points print each
    /// element's ToString.
    /// </summary>
    static string Text(object value) => value switch
    {
        null => "null",
        string text => text,
        UnityEngine.Object engineObject => engineObject.name,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>()) + "]",
        _ => value.ToString(),
    };
}
