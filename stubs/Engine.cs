// Stand-in for the Unity engine (UnityEngine) as the host of the scripts: its objects and its loop, which calls
// the scripts' message methods by name. Nothing is drawn, and collisions are delivered, not detected.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(double at, MonoBehaviour owner, Action run)> timers = new List<(double, MonoBehaviour, Action)>();
        static double time;
        static bool loading;

        // A fresh run, then the scene; as in a scene load, fields are set before Awake.
        public static void Load(Action build)
        {
            Reset();
            loading = true;
            build();
            loading = false;
            foreach (var go in objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
                Activate(go, true);
        }

        // Clears objects, clock, PlayerPrefs, log, and the statics of the scripts and the services' stand-ins.
        public static void Reset()
        {
            var assemblies = objects.SelectMany(o => o.GetComponents<Component>()).Select(c => c.GetType().Assembly)
                .Append(typeof(Engine).Assembly).Distinct().ToList();
            foreach (var go in objects.ToList())
                Object.Destroy(go);
            foreach (var field in assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.Namespace != "UnityEngine" && !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly))
                field.SetValue(null, null);
            timers.Clear();
            time = 0;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.Android;
            PlayerPrefs.prefs.Clear();
            Debug.logged.Clear();
        }

        // Advances the clock by seconds, scaled by Time.timeScale, in fixed steps.
        public static void Wait(float seconds)
        {
            // With Time.timeScale at 0 no step runs, so Update stops too, unlike Unity, where
            // Update goes on while only physics and scaled timing pause.
            double end = time + seconds * Time.timeScale;
            while (true)
            {
                foreach (var b in Live().Where(b => !b.started))
                {
                    b.started = true;
                    Send(b, "Start");
                }
                if (time + Time.fixedDeltaTime > end + 1e-4)
                    return;
                time += Time.fixedDeltaTime;
                foreach (var body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).ToList())
                    body.Step(Time.fixedDeltaTime);
                foreach (var b in Live())
                    Send(b, "FixedUpdate");
                // Update runs once after each fixed step, unlike Unity, which runs it once per
                // rendered frame however many fixed steps fall in that frame.
                foreach (var b in Live())
                    Send(b, "Update");
                foreach (var timer in timers.Where(t => t.at <= time + 1e-4).ToList())
                {
                    timers.Remove(timer);
                    if (!timer.owner.destroyed)
                        timer.run();
                }
            }
        }

        /// <summary>
        /// Only obj's scripts hear of the collision, and no collider, body or active state is
        /// checked, unlike Unity, which tells both objects and only when enabled colliders meet.
        /// </summary>
        public static void Collide(GameObject obj, GameObject other)
        {
            foreach (var b in obj.GetComponents<MonoBehaviour>())
                Send(b, "OnCollisionEnter", new Collision { gameObject = other });
        }

        static MonoBehaviour[] Live() => objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToArray();

        internal static void Activate(GameObject go, bool on)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>())
                Wake(b, on);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, on);
        }

        internal static void Wake(MonoBehaviour b, bool on)
        {
            if (loading)
                return;
            if (on && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled)
                Send(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && !b.destroyed)
                Guard(() => method.Invoke(b, args));
        }

        // As in the engine, a script's exception is logged and the run goes on.
        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void Later(MonoBehaviour owner, float seconds, Action run) => timers.Add((time + seconds, owner, run));

        /// <summary>
        /// A coroutine goes on after its object is deactivated, and only a destroyed owner stops
        /// it, unlike Unity, which stops coroutines when the object is deactivated.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Guard(() => more = routine.MoveNext());
            if (more)
                Later(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine));
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Destruction happens at once and sends no OnDisable first, unlike Unity, which destroys
        /// after the current update and disables an enabled script before OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                    Destroy(child.gameObject);
                foreach (var c in go.GetComponents<Component>())
                    Destroy(c);
                Engine.objects.Remove(go);
            }
            if (obj is MonoBehaviour b && b.awoken)
                Engine.Send(b, "OnDestroy");
            obj.destroyed = true;
        }

        // Nothing here loads another scene.
        public static void DontDestroyOnLoad(Object target) { }

        // As in the engine, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            if (component is MonoBehaviour b && activeInHierarchy)
                Engine.Wake(b, true);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            if (activeSelf == value)
                return;
            activeSelf = value;
            if (parentActive)
                Engine.Activate(this, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        bool on = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => on;
            set
            {
                bool send = on != value && awoken && gameObject.activeInHierarchy;
                on = value;
                if (send)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public void Invoke(string methodName, float time) => Engine.Later(this, time, () => Engine.Send(this, methodName));
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    // Positions add up along the parents; only an object's own angles turn its directions (z, then x, then y).
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition, localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 TransformDirection(Vector3 v)
        {
            var r = localEulerAngles * (MathF.PI / 180);
            v = new Vector3(v.x * MathF.Cos(r.z) - v.y * MathF.Sin(r.z), v.x * MathF.Sin(r.z) + v.y * MathF.Cos(r.z), v.z);
            v = new Vector3(v.x, v.y * MathF.Cos(r.x) - v.z * MathF.Sin(r.x), v.y * MathF.Sin(r.x) + v.z * MathF.Cos(r.x));
            return new Vector3(v.x * MathF.Cos(r.y) + v.z * MathF.Sin(r.y), v.y, v.z * MathF.Cos(r.y) - v.x * MathF.Sin(r.y));
        }
    }
}
