// The stand-in engine's frame loop, in the place of Unity's player loop: Start before a behaviour's
// first frame, FixedUpdate every 0.02 s of game time with the 2D physics step, Update, Invoke,
// coroutines, tweens, then Destroy and a pending scene load at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedLeft;
        /// <summary>Every tween, physics or other part that runs each frame after Update.</summary>
        public static event Action<float> AfterUpdate;
        /// <summary>The 2D physics step, run after FixedUpdate every 0.02 s.</summary>
        internal static Action<float> PhysicsStep;
        /// <summary>Builds a scene's objects by name: set by the host.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Called after each scene load, with the scene's name.</summary>
        public static Action<string> SceneLoaded;
        internal static string pendingScene;

        /// <summary>Clears every object, timer and setting, as a new start of the program.</summary>
        public static void Reset()
        {
            objects.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear();
            AfterUpdate = null; pendingScene = null; fixedLeft = 0;
            Time.Reset(); Input.Reset(); Physics2D.Reset(); DG.Tweening.DOTween.KillAll();
            PlayerPrefs.Load();
        }

        /// <summary>Makes the object a prefab: it never runs and is not found, but Instantiate copies it.</summary>
        public static GameObject Prefab(GameObject go) { go.asset = true; return go; }

        /// <summary>Every object of the scene and the kept ones, active or not; prefabs left out.</summary>
        public static IEnumerable<GameObject> Objects() => Live().Where(g => !g.transform.root.gameObject.asset).ToList();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();
        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
        static IEnumerable<Behaviour> Running() =>
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a behaviour's message method by name, if it has one; a coroutine that it returns is started.</summary>
        internal static void Call(Behaviour b, string name, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            object r;
            try { r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (r is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        internal static void Awaken(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled) Call(b, "OnEnable");
        }
        internal static void Activated(GameObject go)
        {
            foreach (var g in Tree(go).Where(g => g.activeInHierarchy).ToList())
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                    if (!b.awoken) Awaken(b); else if (b.enabled) Call(b, "OnEnable");
        }
        internal static void Deactivated(GameObject go)
        {
            foreach (var g in Tree(go).ToList())
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                    if (b.awoken && b.enabled) Call(b, "OnDisable");
            // As in Unity, a deactivated object's coroutines stop.
            foreach (var c in coroutines) if (c.owner.gameObject != null && !c.owner.gameObject.activeInHierarchy) c.done = true;
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Time.frameCount++;
            Input.BeginFrame();
            foreach (var b in Running().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            Time.deltaTime = Time.fixedDeltaTime;
            // No limit on catch-up here: a 1 s frame runs 50 fixed steps, while Unity first clamps
            // the frame's time to Time.maximumDeltaTime (a third of a second by default).
            for (fixedLeft += dt; fixedLeft >= Time.fixedDeltaTime - 1e-4; fixedLeft -= Time.fixedDeltaTime)
            {
                foreach (var b in Running().Where(b => b.started)) Call(b, "FixedUpdate");
                PhysicsStep?.Invoke(Time.fixedDeltaTime);
                Time.fixedClock += Time.fixedDeltaTime;
            }
            Time.deltaTime = dt;
            Time.clock += dt;
            foreach (var b in Running().Where(b => b.started)) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            AfterUpdate?.Invoke(dt);
            foreach (var b in Running().Where(b => b.started)) Call(b, "LateUpdate");
            RunCoroutines(true);
            EndFrame();
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time + 1e-4f).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.target.destroyed) continue;
                MethodInfo m = FindMethod(i.target.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Call(i.target, i.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs a coroutine until it waits or has finished.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.owner.destroyed) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.due = Time.time + w.seconds;
                c.waiting = y;
                c.waitFrom = Time.frameCount;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                bool ready = c.waiting switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    _ when endOfFrame => false,
                    WaitForSeconds w => w.due <= Time.time + 1e-4f,
                    _ when c.waitFrom == Time.frameCount => false,
                    WaitUntil u => u.predicate(),
                    Coroutine other => other.done,
                    _ => true,
                };
                if (ready) { c.waiting = null; Advance(c); }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            doomed.Add((obj, Time.time + delay));
        }

        static void EndFrame()
        {
            foreach (var d in doomed.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (var g in Live().Where(g => g.transform.parent == null && !g.kept)) DestroyNow(g);
                invokes.RemoveAll(i => i.target.destroyed);
                SceneManagement.SceneManager.active = scene;
                SceneBuilder?.Invoke(scene);
                SceneLoaded?.Invoke(scene);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed here skips both branches below and is only flagged destroyed,
            // staying on its object; Unity refuses to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                foreach (var g in Tree(go).Reverse().ToList())
                {
                    foreach (var b in g.components.OfType<Behaviour>().ToList())
                        if (b.awoken && b.enabled && g.activeInHierarchy) Call(b, "OnDisable");
                    foreach (var b in g.components.OfType<Behaviour>().ToList())
                        if (b.awoken) Call(b, "OnDestroy");
                    foreach (var c in g.components) { c.destroyed = true; c.OnRemoved(); }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
                c.destroyed = true;
                c.OnRemoved();
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Instantiate: clones the object with its children and components; references that point
        /// into the original point into the clone.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // A Sprite, Texture2D or AudioClip comes back as the same object here, while Unity's
            // Instantiate makes a new copy of it.
            if (source == null) return original is Sprite or Texture2D or AudioClip ? original : throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, map, true);
            copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                Remap((Component)pair.Value, map);
            foreach (var c in map.Values.OfType<Component>()) c.OnCloned();
            if (copy.activeInHierarchy) Activated(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, bool top)
        {
            var copy = new GameObject(top ? source.name + "(Clone)" : source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = source.tag, layer = source.layer, hideFlags = source.hideFlags };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            if (source.transform is RectTransform r) ((RectTransform)copy.transform).sizeDelta = r.sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                // Every instance field is copied as it stands, private and non-serialized ones
                // included, and a list or other reference is shared with the original; Unity's
                // Instantiate copies only serialized fields and gives the copy its own lists.
                foreach (var f in Fields(c.GetType())) f.SetValue(cc, f.GetValue(c));
                cc.gameObject = copy;
                cc.destroyed = false;
                if (cc is Behaviour b) { b.awoken = false; b.started = false; }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, map, false).transform.SetParent(copy.transform, false);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            foreach (var f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v != null && map.TryGetValue(v, out var to)) f.SetValue(c, to);
                else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                {
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is object e && map.TryGetValue(e, out var t)) na.SetValue(t, i);
                    f.SetValue(c, na);
                }
            }
        }
    }
}
