// The host's part: starts the game as the engine would (the StateManager object, then frames)
// and turns typed commands into input, one a line.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public const string Help = "commands: click NAME | key KEY | mouse X Z | wait N | set Type.field VALUE | slide NAME VALUE | show NAME";

    public static void Main()
    {
        Console.WriteLine(Help);
        Start();
        string line;
        // Reading stops when ReadLine returns null at the end of input.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>A fresh engine with the scenes registered and the StateManager object, after its first frame.</summary>
    public static void Start()
    {
        // Reset runs first so that a restart keeps no objects, routines, keys or time from an
        // earlier run.
        Engine.Reset();
        Scenes.Register();
        new GameObject("StateManager").AddComponent<StateManager>();
        // This frame runs StateManager's Start, which creates the first state, before any command
        // is read.
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Runs of spaces give no empty words, and a blank line gives no words at all, so
        // FirstOrDefault returns null and nothing happens.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "click":
                    // The button is found before the frame, so an unknown name fails without
                    // spending one; the click then runs as that frame's interface event, after
                    // Start and before Update.
                    Button button = Active<Button>(words[1]);
                    Engine.Frame(() => button.onClick.Invoke());
                    break;
                // Case is ignored, so "key return" gives KeyCode.Return.
                case "key": Engine.Key(Enum.Parse<KeyCode>(words[1], true)); break;
                // The two numbers become the screen point's x and y: "mouse 120 80" gives (120,
                // 80, 0).
                case "mouse": Engine.Mouse(new Vector3(Number(words[1]), Number(words[2]), 0)); break;
                // A count of 0 or less runs no frame.
                case "wait": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(); break;
                case "set": Set(words[1], words[2]); break;
                case "slide":
                    Slider slider = Active<Slider>(words[1]);
                    // The value is stored first, and the same value is passed to the listeners
                    // during the frame.
                    slider.value = Number(words[2]);
                    Engine.Frame(() => slider.onValueChanged.Invoke(slider.value));
                    break;
                case "show": Show(words[1]); break;
                default: Console.WriteLine(Help); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            // A missing word, as in a bare "click", gives IndexOutOfRangeException and is reported
            // here; exceptions of other kinds are not caught.
            Console.WriteLine(line + ": " + e.Message);
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse as one half whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Objects with that name but without a T are passed over.
    /// </summary>
    static T Active<T>(string name) where T : Component =>
        Engine.scene.Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null)
        ?? throw new InvalidOperationException("no active " + typeof(T).Name + " named " + name);

    /// <summary>A public field, static or on the first active component of that type, as the inspector would set it.</summary>
    static void Set(string typeAndField, string value)
    {
        // The text is split at every dot and only the first two parts are used, so the type must
        // be named without a namespace, as in "set FlagManager.algorithm 2".
        string[] parts = typeAndField.Split('.');
        Type type = typeof(StateManager).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no script " + parts[0]);
        FieldInfo field = type.GetField(parts[1]) ?? throw new ArgumentException("no public field " + typeAndField);
        // A static field such as FlagManager.players needs no object; an instance field goes to
        // the first matching active component in scene order.
        object target = field.IsStatic ? null : Engine.scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType)
            ?? throw new InvalidOperationException("no active " + parts[0]);
        // ChangeType turns the text into the field's type, so "true" suits a bool field and "0.5"
        // a float field.
        field.SetValue(target, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
    }

    static void Show(string name)
    {
        foreach (GameObject gameObject in Engine.scene.Where(g => g.activeInHierarchy && g.name == name))
        {
            Console.WriteLine(name + " at " + gameObject.transform.position);
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                // Only value-type and string fields are printed, so reference fields such as
                // GameObjects are left out.
                IEnumerable<string> fields = component.GetType().GetFields()
                    .Where(f => f.FieldType.IsValueType || f.FieldType == typeof(string))
                    .Select(f => f.Name + "=" + Convert.ToString(f.GetValue(component), CultureInfo.InvariantCulture));
                // Newlines are escaped so that each component stays on one output line; "READY
                // PLAYER \n1" prints a backslash and an n.
                Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", fields).Replace("\n", "\\n"));
            }
        }
    }
}
