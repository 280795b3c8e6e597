// Stand-in for the Unity engine, written for this project from the calls in src/; not Unity's code.
// The engine's own part: scenes, prefabs, Instantiate, the frame, physics, input, typed commands and the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> destroyed = new List<GameObject>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> heldBefore = new HashSet<string>();
        internal static string pending;
        public static bool quit;

        public static string scene { get; private set; }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Every object is dropped on a load; there is no way to keep one across scenes as Unity
        /// allows with DontDestroyOnLoad.
        /// </summary>
        public static void Load(string name)
        {
            objects.Clear();
            destroyed.Clear();
            touching.Clear();
            scene = name;
            scenes[name]();
            StartAll();
        }

        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                Prefab(child.gameObject);
        }

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static bool Contains(GameObject gameObject)
        {
            return objects.Contains(gameObject);
        }

        internal static void Add(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static void Destroy(GameObject gameObject)
        {
            destroyed.Add(gameObject);
        }

        internal static List<Component> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
        }

        internal static GameObject Clone(GameObject original)
        {
            var own = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, original.name + "(Clone)", own);
            foreach (Component component in own.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && own.TryGetValue(value, out Object copy))
                            field.SetValue(component, copy);
                    }
                }
            }
            return clone;
        }

        private static GameObject CloneTree(GameObject original, string name, Dictionary<Object, Object> own)
        {
            var clone = new GameObject(name) { active = original.active };
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localAngle = original.transform.localAngle;
            own[original] = clone;
            own[original.transform] = clone.transform;
            foreach (Component component in original.components.Skip(1))
            {
                Component copy = component.Copy();
                copy.gameObject = clone;
                copy.started = false;
                clone.components.Add(copy);
                own[component] = copy;
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, child.gameObject.name, own).transform.parent = clone.transform;
            return clone;
        }

        /// <summary>
        /// Each frame runs exactly one fixed step, since both Time steps are 0.02 here, whereas
        /// Unity may run several or none per frame; destroyed objects and a requested scene change
        /// are applied only after Update.
        /// </summary>
        public static void Frame(params string[] keys)
        {
            heldBefore = held;
            held = new HashSet<string>(keys);
            StartAll();
            Send("FixedUpdate");
            Physics();
            Send("Update");
            foreach (GameObject gameObject in destroyed)
                Remove(gameObject);
            destroyed.Clear();
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Load(name);
            }
        }

        private static void StartAll()
        {
            foreach (Component component in Live().Where(c => !c.started))
            {
                component.started = true;
                Call(component, "Start");
            }
        }

        private static void Send(string message)
        {
            foreach (Component component in Live().Where(c => c.started))
                Call(component, message);
        }

        /// <summary>
        /// Every collider counts as a circle of its radius and every pair is tested, even without a
        /// Rigidbody2D, unlike Unity, which uses the real shape and needs a body for contact
        /// messages. Only Enter messages are sent, once per new overlap, and no hit changes
        /// velocity.
        /// </summary>
        private static void Physics()
        {
            foreach (Rigidbody2D body in Live().OfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            List<Collider2D> colliders = Live().OfType<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a.gameObject, "OnTriggerEnter2D", b);
                        Message(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Message(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        Message(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
            touching = now;
        }

        private static void Message(GameObject gameObject, string message, object argument)
        {
            if (gameObject.activeInHierarchy)
            {
                foreach (Component component in gameObject.components.ToList())
                    Call(component, message, argument);
            }
        }

        private static void Call(Component component, string message, params object[] arguments)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && component.gameObject.activeInHierarchy)
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        private static void Remove(GameObject gameObject)
        {
            gameObject.transform.parent = null;
            foreach (Transform child in gameObject.transform.children.ToList())
                Remove(child.gameObject);
            objects.Remove(gameObject);
        }

        public static void Run(string first, TextReader input, TextWriter output)
        {
            quit = false;
            Load(first);
            output.Write(Screen());
            string line;
            while (!quit && (line = input.ReadLine()) != null)
            {
                Execute(line);
                if (!quit)
                    output.Write(Screen());
            }
        }

        public static void Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A click on a name that is missing or inactive does nothing but still runs one frame.
            if (words.Length == 2 && words[0] == "click")
            {
                Find(words[1])?.GetComponent<Button>()?.onClick.Invoke();
                Frame();
                return;
            }
            // A trailing number repeats the frame: "Up Left 5" holds Up and Left for five frames,
            // and "wait 3" runs three frames with no keys.
            bool counted = words.Length > 0 && int.TryParse(words[^1], out _);
            int frames = counted ? int.Parse(words[^1]) : 1;
            string[] keys = counted ? words[..^1] : words;
            if (keys.Length > 0 && keys[0] == "wait")
                keys = Array.Empty<string>();
            for (int i = 0; i < frames && !quit; i++)
                Frame(keys);
        }

        public static string Screen()
        {
            var screen = new StringBuilder("== " + scene + " ==\n");
            List<GameObject> active = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (GameObject o in active)
            {
                if (o.GetComponent<Button>() != null)
                    screen.AppendLine("[" + o.name + "]");
                if (o.GetComponent<TMP_Text>() is TMP_Text text)
                    screen.AppendLine(o.name + ": " + text.text);
                if (o.GetComponent<Slider>() is Slider slider)
                    screen.AppendLine(FormattableString.Invariant($"{o.name}: {slider.value}"));
                if (o.GetComponent<Image>() != null)
                    screen.AppendLine("(" + o.name + ")");
            }
            Camera camera = active.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            if (camera == null)
                return screen.ToString();
            foreach (Tilemap tilemap in active.Select(o => o.GetComponent<Tilemap>()).Where(t => t != null))
                screen.AppendLine(tilemap.name + ": " + tilemap.tileCount + " tiles");
            foreach (GameObject o in active.Where(o => o.GetComponent<Collider2D>() != null))
            {
                Vector3 p = o.transform.position;
                float angle = (o.transform.rotation.eulerAngles.z % 360 + 360) % 360;
                if (Vector3.Distance((Vector2)p, (Vector2)camera.transform.position) <= 10)
                    screen.AppendLine(FormattableString.Invariant($"{o.name} {p.x:0.00} {p.y:0.00} {angle:0}"));
            }
            return screen.ToString();
        }
    }
}
