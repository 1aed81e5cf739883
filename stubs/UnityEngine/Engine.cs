// Stand-in for the Unity engine's player loop (not the engine): the scene, the frame, coroutines,
// box collisions, scene loading and the input that the host sets for one frame.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: what the engine's own player loop would do.</summary>
    public static class Engine
    {
        /// <summary>Builders that make each scene's objects, by scene name.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Component> toAwake = new List<Component>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static string sceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frameCount;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        internal static bool mouseDown;
        internal static Vector3 mousePosition;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public string name;
            public float wakeAt;
            public int frame;
            public bool done;
        }

        /// <summary>Empties the scene and the loop, as a fresh start of the player.</summary>
        public static void Reset()
        {
            scene.Clear(); toAwake.Clear(); toDestroy.Clear(); routines.Clear(); touching.Clear();
            keysDown.Clear(); keysUp.Clear();
            mouseDown = false; sceneToLoad = null; frameCount = 0; Time.time = 0;
        }

        /// <summary>Takes an object out of the scene, to be instantiated later.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            scene.Remove(gameObject);
            return gameObject;
        }

        /// <summary>A key down for one frame, then up the next.</summary>
        public static void Key(KeyCode key)
        {
            keysDown.Add(key);
            Frame();
            keysUp.Add(key);
            Frame();
        }

        /// <summary>The left mouse button down for one frame at that screen point.</summary>
        public static void Mouse(Vector3 screenPoint)
        {
            mouseDown = true;
            mousePosition = screenPoint;
            Frame();
        }

        /// <summary>
        /// One frame: Awake for new objects, Start before a behaviour's first Update, the host's
        /// interface events, Update, coroutines, collisions, OnGUI, then destruction and scene loading.
        /// </summary>
        public static void Frame(Action interfaceEvents = null)
        {
            frameCount++;
            AwakeNew();
            List<MonoBehaviour> behaviours = scene.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (interfaceEvents != null) Call(interfaceEvents);
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled)) Send(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.done && routine.frame < frameCount && Time.time >= routine.wakeAt) Step(routine);
            }
            routines.RemoveAll(r => r.done);
            Collide();
            foreach (MonoBehaviour behaviour in behaviours) Send(behaviour, "OnGUI");
            EndFrame();
            keysDown.Clear(); keysUp.Clear(); mouseDown = false;
            Time.time += Time.deltaTime;
        }

        static void EndFrame()
        {
            foreach (GameObject gameObject in toDestroy.ToList()) Remove(gameObject);
            toDestroy.Clear();
            if (sceneToLoad == null) return;
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject gameObject in scene.Where(g => !g.kept && g.transform.parent == null).ToList()) Remove(gameObject);
            if (scenes.TryGetValue(name, out Action build)) Call(build);
            else Debug.Log("Scene '" + name + "' is not registered");
            AwakeNew();
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            scene.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children.ToList()) Remove(child.gameObject);
            routines.ForEach(r => r.done |= r.owner.gameObject == gameObject);
        }

        static void AwakeNew()
        {
            List<Component> components = toAwake.ToList();
            toAwake.Clear();
            foreach (Component component in components.Where(c => scene.Contains(c.gameObject))) Awake(component);
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.awake)
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
        }

        /// <summary>Calls a script's message method if it has one; an exception is logged and the frame goes on.</summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Call(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args));
        }

        internal static void Call(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log((e is TargetInvocationException ? e.InnerException : e).ToString()); }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps, string name)
        {
            if (owner.gameObject.destroyed) return;
            Routine routine = new Routine { owner = owner, steps = steps, name = name };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopRoutines(MonoBehaviour owner, string name) =>
            routines.ForEach(r => r.done |= r.owner == owner && r.name == name);

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds until Time.time reaches it.</summary>
        static void Step(Routine routine)
        {
            bool more = false;
            Call(() => more = routine.steps.MoveNext());
            routine.done |= !more;
            routine.frame = frameCount;
            routine.wakeAt = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>Sends OnCollisionEnter to both objects when two enabled boxes start to overlap.</summary>
        static void Collide()
        {
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    (Collider, Collider) pair = (colliders[i], colliders[j]);
                    if (pair.Item1.gameObject == pair.Item2.gameObject || !Overlap(pair.Item1, pair.Item2)) continue;
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    Enter(pair.Item1.gameObject, pair.Item2.gameObject);
                    Enter(pair.Item2.gameObject, pair.Item1.gameObject);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>The enabled boxes of the active objects.</summary>
        internal static List<Collider> Colliders() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        static void Enter(GameObject self, GameObject other)
        {
            foreach (MonoBehaviour behaviour in self.GetComponents<MonoBehaviour>())
                Send(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 s = (a.transform.localScale + b.transform.localScale) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>A fixed frame of 1/60 s.</summary>
        public static float deltaTime => 1f / 60f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum KeyCode { Backspace, Return, Space, A, C, D, E, Q, S, W, Z }

    /// <summary>Keys and the left mouse button as the host set them for this frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
        public static bool GetKeyUp(string name) => GetKeyUp(Enum.Parse<KeyCode>(name, true));
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouseDown;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: every object not kept goes, and the scene's builder runs.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
