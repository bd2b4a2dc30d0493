// Stand-in for the Unity engine's core: objects, components, the player loop, scenes, time,
// input, logging and saved settings. Only what the game's scripts call, plus what the host needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            // Only destroyed GameObjects are removed at the end of a frame; a destroyed component
            // stays and keeps running here, unlike Unity, which removes it.
            obj.destroyed = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            // Only a GameObject original works; children are not copied, cloned components keep
            // references to the original's components and Awake waits for the next frame, whereas
            // Unity copies the hierarchy, remaps references and wakes active clones at once.
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy as T;
        }

        public static T FindObjectOfType<T>()
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf = true;
        internal bool kept;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent, unlike Unity.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity also accepts a path with slashes.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        // Calls the method, public or private, on each component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is skipped silently; Unity by default logs an error
            // for a message with no receiver.
            foreach (Component component in components.ToArray())
            {
                Engine.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            // Includes inactive children, unlike Unity's default, which skips them.
            return Engine.objects.Where(o => o.transform.IsChildOf(transform)).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Resume(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Scale(localPosition, parentTransform.lossyScale, false); }
            set { localPosition = parentTransform == null ? value : Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale, true); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        private Vector3 lossyScale => parentTransform == null ? localScale : Scale(localScale, parentTransform.lossyScale, false);

        // Keeps the world pose.
        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform = parent;
            position = worldPosition;
            rotation = worldRotation;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        internal bool IsChildOf(Transform other)
        {
            return this == other || (parentTransform != null && parentTransform.IsChildOf(other));
        }

        private static Vector3 Scale(Vector3 v, Vector3 s, bool inverse)
        {
            return inverse ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 0.02 s, so time is frames times 0.02: frame 50 is 1 s. Unity's
        /// deltaTime varies from frame to frame.
        /// </summary>
        public static readonly float deltaTime = 0.02f;
        public static int frameCount;

        public static float time => frameCount * deltaTime;
    }

    public enum KeyCode
    {
        None,
        LeftArrow,
        RightArrow,
        Escape
    }

    // The host sets one frame's input; Engine.Frame clears it.
    public static class Input
    {
        public static bool touch;
        public static KeyCode key;

        /// <summary>
        /// The button number is ignored: every button reads as the tap.
        /// </summary>
        public static bool GetMouseButton(int button) => touch;
        public static bool GetMouseButtonDown(int button) => touch;
        public static bool GetKeyDown(KeyCode code) => key == code;
    }

    public enum RuntimePlatform
    {
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    // Kept as key<TAB>value lines in playerprefs.txt in the current folder.
    public static class PlayerPrefs
    {
        private const string File = "playerprefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => values = new Dictionary<string, string>();
        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
    }

    // The host's side of the engine: scene builders, frames and the contacts that physics reports.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
        private static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Frame()
        {
            Time.frameCount++;
            Wake();
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
            foreach (MonoBehaviour behaviour in live.Where(b => started.Add(b)))
            {
                Call(behaviour, "Start");
            }
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Move();
            }
            foreach (MonoBehaviour behaviour in live)
            {
                Call(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.Where(c => c.frame < Time.frameCount && c.resumeAt <= Time.time + 0.001f).ToArray())
            {
                Resume(coroutine);
            }
            foreach (var due in invokes.Where(i => i.time <= Time.time + 0.001f).ToArray())
            {
                invokes.Remove(due);
                Call(due.owner, due.method);
            }
            foreach (GameObject gameObject in objects.Where(o => o.destroyed).ToArray())
            {
                Remove(gameObject);
            }
            Input.touch = false;
            Input.key = KeyCode.None;
        }

        // Two bodies meet or part. A trigger on either side makes it a trigger contact.
        public static void Touch(GameObject a, GameObject b, bool touching)
        {
            bool trigger = a.GetComponent<Collider2D>().isTrigger || b.GetComponent<Collider2D>().isTrigger;
            if (touching)
            {
                contacts.Add((a, b));
            }
            else
            {
                contacts.Remove((a, b));
                contacts.Remove((b, a));
            }
            foreach ((GameObject self, GameObject other) in new[] { (a, b), (b, a) })
            {
                if (trigger)
                {
                    self.SendMessage(touching ? "OnTriggerEnter2D" : "OnTriggerExit2D", other.GetComponent<Collider2D>());
                    if (touching)
                    {
                        // Stay is sent once on entering, while Unity sends it each physics step
                        // for as long as the contact lasts.
                        self.SendMessage("OnTriggerStay2D", other.GetComponent<Collider2D>());
                    }
                }
                else
                {
                    self.SendMessage(touching ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D(other, self));
                }
            }
        }

        internal static void Load(Action build)
        {
            foreach (GameObject gameObject in objects.Where(o => !o.kept).ToArray())
            {
                gameObject.destroyed = true;
                Remove(gameObject);
            }
            build();
            Wake();
        }

        internal static void Resume(Coroutine coroutine)
        {
            coroutines.Remove(coroutine);
            if (coroutine.owner.gameObject?.destroyed != true && coroutine.routine.MoveNext())
            {
                coroutine.frame = Time.frameCount;
                coroutine.resumeAt = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0f);
                coroutines.Add(coroutine);
            }
        }

        internal static void Call(object target, string method, object value = null)
        {
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // As in Unity, a script's exception is logged and the frame goes on.
            try
            {
                info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, info.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + e.Message);
            }
        }

        private static void Wake()
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(b => awoken.Add(b)))
            {
                Call(behaviour, "Awake");
            }
        }

        // A destroyed body parts from what it touches, then its scripts get OnDestroy.
        private static void Remove(GameObject gameObject)
        {
            foreach ((GameObject a, GameObject b) in contacts.Where(c => c.Item1 == gameObject || c.Item2 == gameObject).ToArray())
            {
                Touch(a, b, false);
            }
            objects.Remove(gameObject);
            foreach (Component component in gameObject.components)
            {
                Call(component, "OnDestroy");
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // A scene with no builder is refused, as Unity refuses one its build lacks.
        public static void LoadScene(string sceneName)
        {
            if (!Engine.scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' is not in the build");
                return;
            }
            Engine.scene = sceneName;
            // The old scene is torn down and the new one built at once, whereas Unity finishes
            // LoadScene on the next frame.
            Engine.Load(build);
        }
    }
}
