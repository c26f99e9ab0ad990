// A stand-in for the engine, not the engine: the frame loop, coroutines and destruction, driven by
// the HOST calls Engine.Frame, Engine.Prefab and Engine.Clear, with which a host plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double at;
            public int frame;
        }

        const double Epsilon = 1e-5;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static double now;
        static int frame;

        // HOST: one frame of deltaTime seconds.
        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            // AddComponent in this stub does not call Awake, so scripts wake at the first Frame
            // after they were added. Unity calls Awake during AddComponent on an active object.
            foreach (MonoBehaviour b in Scripts().Where(b => !b.awoken))
                Awake(b);
            foreach (MonoBehaviour b in Scripts().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here whenever time is not stopped. Unity
            // runs it on a fixed timestep, zero or several times per frame.
            if (Time.timeScale != 0)
                Each("FixedUpdate");
            Each("Update");
            foreach (Routine r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (r.frame != frame && now + Epsilon >= r.at && !Step(r))
                    routines.Remove(r);
            }
            Camera cam = Camera.main;
            if (cam != null)
                foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                    Call(b, "OnRenderImage", new RenderTexture(1920, 1080), null);
            foreach (var d in doomed.ToList().Where(d => d.at <= now + Epsilon))
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            Input.pressed.Clear();
        }

        // HOST: marks an object and its children as a prefab asset, outside the scene.
        public static void Prefab(GameObject go)
        {
            foreach (GameObject g in go.Tree())
                g.prefab = true;
        }

        // HOST: destroys every object and resets time, input, settings and the active scene.
        public static void Clear()
        {
            foreach (GameObject g in objects.ToList())
                Kill(g);
            routines.Clear();
            doomed.Clear();
            now = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.axes.Clear();
            Input.pressed.Clear();
            PlayerPrefs.values.Clear();
            SceneManagement.SceneManager.active = "";
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.prefab && g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Scripts() => Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Scripts().Where(b => b.started))
                if (b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, message);
        }

        static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
        }

        // Calls a message by name at any access level; a script without it is skipped.
        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Runs a coroutine at once to its first yield.
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r))
                routines.Add(r);
        }

        static bool Step(Routine r)
        {
            r.frame = frame;
            if (!r.body.MoveNext())
                return false;
            r.at = r.body.Current is WaitForSeconds w ? now + w.seconds : now;
            return true;
        }

        internal static void Destroy(Object obj, float t) => doomed.Add((obj, now + t));

        static void Kill(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform c in g.transform.children.ToList())
                    Kill(c.gameObject);
                g.transform.parentT?.children.Remove(g.transform);
                objects.Remove(g);
                foreach (Component c in g.components)
                    c.destroyed = true;
            }
            else if (obj is Component c)
                c.gameObject.components.Remove(c);
            obj.destroyed = true;
        }

        // A copy of the object and its children; a field that points into the original's hierarchy
        // points into the copy's. Its scripts wake at once and start at the next frame.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (Object o in map.Values)
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object n))
                            f.SetValue(o, n);
            copy.transform.parentT = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>())
                Awake(b);
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name. Unity names a clone with (Clone) appended.
            GameObject c = (GameObject)g.Clone();
            c.prefab = false;
            c.components = new List<Component>();
            map[g] = c;
            objects.Add(c);
            foreach (Component k in g.components)
            {
                Component n = k.Copy();
                n.gameObject = c;
                c.components.Add(n);
                map[k] = n;
            }
            c.transform = (Transform)map[g.transform];
            c.transform.children = g.transform.children.Select(t => Copy(t.gameObject, map).transform).ToList();
            return c;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
