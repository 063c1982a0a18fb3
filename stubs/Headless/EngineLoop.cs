// Stand-in for the Unity engine's player loop: the one frame driver that the start and the tests
// call. Step() runs one frame: pending Starts, Updates, coroutines and Invokes, LateUpdates, then
// end-of-frame coroutines, destroys and a pending scene load. Time is virtual (frameTime a frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Headless
{
    public static class EngineLoop
    {
        /// <summary>Seconds of virtual time one frame lasts.</summary>
        public static float frameTime = 1f / 30f;
        /// <summary>Exceptions thrown by messages, coroutines and Invokes (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Raised at the start of every frame, after the clock moves: plugins deliver their callbacks here.</summary>
        public static event Action frameStarted;

        internal static bool buildingPrefab;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static string pendingScene;
        static bool launched;

        class InvokeCall { public MonoBehaviour target; public string method; public float due; }

        /// <summary>Builds a prefab asset: objects created inside build stay out of the scene and get no messages.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab = true;
            try { return build(); }
            finally { buildingPrefab = false; }
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance(frameTime);
            if (frameStarted != null) frameStarted();
            if (!launched)
            {
                launched = true;
                Broadcast("OnApplicationFocus", true);
            }
            foreach (MonoBehaviour b in Live())
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                object result = Send(b, "Start");
                if (result is IEnumerator routine) StartCoroutine(b, routine, null);
            }
            foreach (MonoBehaviour b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (!c.atEndOfFrame && Ready(c)) Advance(c);
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.due > Time.time || !invokes.Contains(call)) continue;
                invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }
            foreach (MonoBehaviour b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            foreach (Coroutine c in coroutines.ToArray()) if (c.atEndOfFrame) { c.atEndOfFrame = false; Advance(c); }
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                pendingDestroys.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
            if (pendingScene != null) LoadScene();
        }

        /// <summary>Runs frames until the given virtual seconds have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - frameTime / 2f;
            do Step(); while (Time.time < end);
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Frames(int count) { for (int i = 0; i < count; i++) Step(); }

        /// <summary>Forgets every object, coroutine and the clock, as a new start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray()) if (go && go.transform.parent == null) DestroyNow(go);
            scene.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            Exceptions.Clear();
            pendingScene = null;
            launched = false;
            Time.Reset();
            Application.Reset();
            Screen.Reset();
            SceneManager.Reset();
        }

        internal static void Register(GameObject go) { scene.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToArray(); }

        static MonoBehaviour[] Live() { return behaviours.Where(b => !b.destroyed).ToArray(); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Sends a message as Unity does: the most derived method of that name, private ones too.</summary>
        public static object Send(Component target, string message, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message to every live behaviour of the scene, as the player does for focus and pause.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour b in Live()) if (b.isActiveAndEnabled) Send(b, message, arg);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (GameObject g in go.SelfAndDescendants(true).ToArray())
            {
                if (g != go && !g.activeSelf) continue;
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active) Wake(b);
                    else
                    {
                        if (b.enabled) Send(b, "OnDisable");
                        StopCoroutines(b, c => true);
                    }
                }
            }
        }

        internal static void MoveToAssets(GameObject go, bool asset)
        {
            foreach (GameObject g in go.SelfAndDescendants(true).ToArray())
            {
                g.isAsset = asset;
                if (asset) scene.Remove(g);
                else { scene.Add(g); foreach (Component c in g.components) ComponentAdded(c); }
            }
        }

        /// <summary>Adds a built tree (an Instantiate clone) to the scene and sends Awake and OnEnable.</summary>
        internal static void AddTree(GameObject root)
        {
            GameObject[] all = root.SelfAndDescendants(true).ToArray();
            foreach (GameObject g in all) { g.isAsset = false; scene.Add(g); behaviours.AddRange(g.components.OfType<MonoBehaviour>()); }
            foreach (GameObject g in all)
                if (g.activeInHierarchy) foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Wake(b);
        }

        internal static void QueueDestroy(Object obj, float delay) { pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.SetParentSilently(null);
                scene.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else { DestroyComponent(c); c.gameObject.components.Remove(c); }
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b && !c.gameObject.isAsset)
            {
                if (b.isActiveAndEnabled) Send(b, "OnDisable");
                if (b.awoken) Send(b, "OnDestroy");
                StopCoroutines(b, x => true);
                CancelInvoke(b, null);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        /// <summary>Opens the first scene at once, as the player does before the first frame.</summary>
        public static void LoadFirstScene(string name)
        {
            Application.loadedLevelName = name;
            SceneManager.Loaded(name);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in scene.ToArray())
                if (go && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevelName = name;
            SceneManager.Loaded(name);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.done || c.lastFrame == Time.frameCount) return false;
            if (c.waitFor != null) return c.waitFor.done;
            return c.resumeAt <= Time.time;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Exceptions.Add(e); Debug.LogException(e); Finish(c); return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds w) { c.resumeAt = Time.time + w.seconds; return; }
                if (y is WaitForEndOfFrame) { c.atEndOfFrame = true; return; }
                if (y is Coroutine other) { if (other.done) continue; c.waitFor = other; return; }
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.resumeAt = 0f;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (c.owner == (object)owner && which(c)) Finish(c);
        }

        // ---- Invoke

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new InvokeCall { target = target, method = method, due = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == (object)target && i.method == method);
        }
    }
}
