// A stand-in for the Unity engine, not the engine itself: objects and their components, the
// loaded scene, the frame loop, scene loading, resources and saved preferences, as far as the
// game's scripts and its host use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The copy takes the tag, active state, position, scale and components with their fields.
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name){ tag = original.tag, active = original.active };
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components){
                copy.components.Add(c.copy(copy));
            }
            return copy;
        }

        public static void Destroy(Object o)
        {
            if (o is Component c){
                c.gameObject.components.Remove(c);
            }else{
                GameObject.scene.Remove((GameObject)o);
            }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform{ gameObject = this };
            scene.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T{ gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? scene.Where(g => g.transform.parent == transform).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray()){
                c.call(methodName, value);
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal Component copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour b){
                b.started = false;
            }
            return c;
        }

        // Calls the method of that name, public or not, where the component has one.
        internal void call(string method, params object[] args)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    // The host runs the game one frame of 0.02 s at a time.
    public static class PlayerLoop
    {
        public const float delta = 0.02f;

        public static void Frame()
        {
            each("FixedUpdate");
            foreach (var body in live<Rigidbody2D>()){
                body.step();
            }
            foreach (var audio in live<AudioSource>()){
                audio.step();
            }
            each("Update");
        }

        static T[] live<T>() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        // Objects made or destroyed on the way are left out; a behaviour starts before its first call.
        static void each(string method)
        {
            foreach (var b in live<MonoBehaviour>()){
                var g = b.gameObject;
                if (!b.enabled || !g.activeInHierarchy || !GameObject.scene.Contains(g) || !g.components.Contains(b)){
                    continue;
                }
                if (!b.started){
                    b.started = true;
                    b.call("Start");
                }
                b.call(method);
            }
        }
    }

    // The host stores assets under a path; an asset is not in the scene.
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Add(string path, GameObject asset)
        {
            GameObject.scene.Remove(asset);
            assets[path] = asset;
        }

        public static Object Load(string path) => assets.TryGetValue(path, out var asset) ? asset : null;
    }

    // Kept in memory while the program runs.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host lists the scenes by build index, as the build settings do.
        public static List<Action> scenes = new List<Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.scene.RemoveAll(g => !g.kept);
            scenes[sceneBuildIndex]();
        }
    }
}
