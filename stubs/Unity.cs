// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI): only the members
// that the game's scripts call, and Engine, through which the start loads scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// A destroyed object turns false here, but == and != compare references only, unlike
        /// Unity, whose == also treats a destroyed object as null.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Destroying a component marks it but, unlike Unity, leaves it on its object, where it
        /// still gets Start and Update.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
            // The copy's components are shallow copies, and unlike Unity, their fields that point
            // into the original are not redirected to the copy.
            foreach (Component component in original.components.Skip(1))
                copy.Attach((Component)component.MemberwiseClone());
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.objects.Where(g => g.active).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool active = true;
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A name that no script answers is skipped silently, where Unity's default logs a
        /// missing-receiver error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Call(methodName, value);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.active && g.name == name);

        /// <summary>
        /// An undefined tag gives null here; Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.active && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public void Translate(Vector3 translation) => position = position + rotation * translation;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// Pending calls are dropped only on a scene load, so unlike Unity, an Invoke on a
        /// destroyed script still runs.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.timeAsDouble + time, this, methodName));

        // Messages are found by name, private or not; an exception is logged and play goes on.
        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(GetType().Name + "." + methodName + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioListener : Component
    {
        public static float volume = 1;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        /// <summary>
        /// A zero vector gives NaN parts here; Unity returns zero.
        /// </summary>
        public Vector3 normalized => this * (1 / (float)Math.Sqrt(x * x + y * y + z * z));

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// This is an exact comparison, unlike Unity's, which counts vectors within about 1e-5 of
        /// each other as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Turns the z axis to forward, keeping the x axis level.
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(Vector3.up, f).normalized, u = Vector3.Cross(f, r);
            System.Numerics.Quaternion q = System.Numerics.Quaternion.CreateFromRotationMatrix(
                new System.Numerics.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1));
            return new Quaternion(q.X, q.Y, q.Z, q.W);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            System.Numerics.Vector3 t = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), new System.Numerics.Quaternion(q.x, q.y, q.z, q.w));
            return new Vector3(t.X, t.Y, t.Z);
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static double timeAsDouble { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static int loadedLevel => Engine.scene;
        public static string loadedLevelName => Engine.scenes[Engine.scene].name;

        public static void LoadLevel(int index) => Engine.pending = index;

        public static void LoadLevel(string name)
        {
            int index = Engine.scenes.FindIndex(s => s.name == name);
            if (index < 0)
                Debug.LogError("Scene '" + name + "' is not in the build list");
            else
                LoadLevel(index);
        }

        public static void OpenURL(string url) => Console.WriteLine("Open URL " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }
    }

    // Values are kept in a file in the working folder, read on first use and written by Save.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[1], p => Parse(p[0], p[2]))
            : new Dictionary<string, object>();

        static object Parse(string type, string value) =>
            type == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
            : type == "float" ? float.Parse(value, CultureInfo.InvariantCulture)
            : (object)value;

        public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => prefs = new Dictionary<string, object>();

        public static void Save() => File.WriteAllLines(file, Prefs.Select(p =>
            (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }

    // The engine's part that the start drives: the build list, the current scene's objects and the frame.
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        public static List<GameObject> objects = new List<GameObject>();
        public static int scene = -1;
        public static bool quit;
        internal static int pending = -1;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(double time, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();

        public static void Load(int index)
        {
            // The old objects are dropped without being destroyed, so unlike Unity, a kept
            // reference to one still tests true.
            objects = new List<GameObject>();
            invokes.Clear();
            scene = index;
            scenes[index].build();
        }

        // Runs one frame; says whether it ended by loading a scene.
        public static bool Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeAsDouble += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
                behaviour.Call("Update");
            foreach (var invoke in invokes.Where(i => i.time <= Time.timeAsDouble).ToArray())
            {
                invokes.Remove(invoke);
                invoke.target.Call(invoke.method);
            }
            foreach (Object obj in destroyQueue)
            {
                obj.destroyed = true;
                objects.Remove(obj as GameObject);
            }
            destroyQueue.Clear();
            if (pending < 0)
                return false;
            Load(pending);
            pending = -1;
            return true;
        }

        static MonoBehaviour[] Behaviours() => objects.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);

        /// <summary>
        /// This loads as a plain LoadLevel and returns nothing, unlike Unity, which returns an
        /// AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
