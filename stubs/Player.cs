// Stand-in for the Unity player loop: life-cycle messages, coroutines, frames, taps and destruction, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: it runs frames (Frame, Run), taps objects (Click) and resets the world between tests.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly List<Action> later = new List<Action>();
        static bool inFrame;
        static int frame;
        static GameObject mouseDownTarget, mouseUpTarget;
        internal static string pendingScene;

        /// <summary>Exceptions thrown by the scripts; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToList()) Collect(root, all);
            return all;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, into);
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            return AllObjects().Where(g => g.Live).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.isEnabled && mb.gameObject.Live; }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale for game time).</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            inFrame = true;
            frame++;
            Time.Advance(dt);
            Input.BeginFrame();
            List<Action> queued = later.ToList();
            later.Clear();
            foreach (Action action in queued)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); errors.Add(e); }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per frame, and only while timeScale is above zero.
                // Unity instead runs it as many times as whole fixed time steps fit into the
                // frame, which can be zero or several.
                foreach (MonoBehaviour mb in LiveBehaviours()) if (Runs(mb)) { StartOnce(mb); Invoke(mb, "FixedUpdate"); }
                Resume(c => c.wait is WaitForFixedUpdate);
            }
            SendMouseEvents();
            foreach (MonoBehaviour mb in LiveBehaviours()) if (Runs(mb)) { StartOnce(mb); Invoke(mb, "Update"); }
            Resume(c => c.frame < frame && (c.wait == null || (c.wait is WaitForSeconds && Time.time >= c.resumeAt)) || c.wait is Coroutine other && other.done);
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (KeyValuePair<Object, float> due in pendingDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                pendingDestroys.Remove(due);
                DestroyNow(due.Key);
            }
            Input.EndFrame();
            inFrame = false;
            if (pendingScene != null) SceneManagement.SceneManager.LoadNow();
        }

        internal static bool InFrame { get { return inFrame; } }

        /// <summary>Runs the action at the start of the next frame, as a service answers later.</summary>
        internal static void Later(Action action) { later.Add(action); }

        /// <summary>Runs frames of dt seconds until the given seconds of real time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += dt) Frame(dt);
        }

        /// <summary>A tap on the object: Press, then Release.</summary>
        public static void Click(GameObject target)
        {
            Press(target);
            Release(target);
        }

        /// <summary>Fire1 goes down over the object for a frame (OnMouseDown); the host may move the pointer before Release.</summary>
        public static void Press(GameObject target)
        {
            Input.mousePosition = Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : Vector3.zero;
            Input.PressButton("Fire1");
            mouseDownTarget = target;
            Frame();
        }

        /// <summary>Fire1 goes up at the pointer for a frame (OnMouseUp, OnMouseUpAsButton).</summary>
        public static void Release(GameObject target)
        {
            Input.ReleaseButton("Fire1");
            mouseUpTarget = target;
            Frame();
        }

        /// <summary>
        /// A tap reaches the named object directly, with no raycast from the pointer. Only an
        /// enabled Collider2D counts, and a collider in front does not block it, whereas Unity
        /// picks what lies under the pointer and also accepts 3D colliders. OnMouseUp and
        /// OnMouseUpAsButton both go to the Release target even if another object was pressed.
        /// Unity sends OnMouseUp to the pressed object, and sends OnMouseUpAsButton only when the
        /// release is over that same collider.
        /// </summary>
        static void SendMouseEvents()
        {
            GameObject down = mouseDownTarget, up = mouseUpTarget;
            mouseDownTarget = mouseUpTarget = null;
            if (Clickable(down)) Send(down, "OnMouseDown", null);
            if (Clickable(up))
            {
                Send(up, "OnMouseUp", null);
                Send(up, "OnMouseUpAsButton", null);
            }
        }

        static bool Clickable(GameObject go)
        {
            if (go == null || !go.Live) return false;
            Collider2D collider = go.GetComponent<Collider2D>();
            return collider != null && collider.enabled;
        }

        /// <summary>Empties the world and the engine's state, for a fresh start in a test.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear();
            running.Clear();
            pendingDestroys.Clear();
            later.Clear();
            errors.Clear();
            pendingScene = null;
            mouseDownTarget = mouseUpTarget = null;
            frame = 0;
            Time.Reset();
            Input.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Resources.Reset();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.Reset();
            Application.Reset();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
            Analytics.Analytics.events.Clear();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.Reset();
            Everyplay.Reset();
            AndroidJavaObject.calls.Clear();
        }

        /// <summary>Turns a host-built object into an active prefab: kept out of the scene, never woken, only cloned.</summary>
        public static GameObject Prefab(GameObject go)
        {
            if (go.Live) Transition(go, () => MarkAsset(go));
            else MarkAsset(go);
            go.active = true;
            return go;
        }

        static void MarkAsset(GameObject go)
        {
            roots.Remove(go);
            foreach (GameObject g in Subtree(go)) g.isAsset = true;
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            return all;
        }

        /// <summary>Applies a change to an object's activity and sends the enable and disable messages that it causes.</summary>
        internal static void Transition(GameObject go, Action change)
        {
            List<GameObject> before = Subtree(go).Where(g => g.Live).ToList();
            change();
            List<GameObject> after = Subtree(go).Where(g => g.Live).ToList();
            foreach (GameObject g in before.Except(after)) Disable(g);
            foreach (GameObject g in after.Except(before)) Enable(g);
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go).Where(g => g.Live)) Enable(g);
        }

        static void Enable(GameObject go)
        {
            go.awakened = true;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!go.Live) return;
                Wake(mb);
            }
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake");
            }
            if (mb.isEnabled && mb.gameObject.Live && !mb.destroyed) Invoke(mb, "OnEnable");
        }

        static void Disable(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.awoken && mb.isEnabled && !mb.destroyed) Invoke(mb, "OnDisable");
                foreach (Coroutine c in mb.coroutines.ToList()) c.Stop();
            }
        }

        static void StartOnce(MonoBehaviour mb)
        {
            if (mb.started) return;
            mb.started = true;
            Invoke(mb, "Start");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (t > 0 || inFrame) pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.Live) Transition(go, () => go.active = false);
                List<GameObject> tree = Subtree(go);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) mb.coroutines.ToList().ForEach(r => r.Stop()); }
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.isEnabled && mb.gameObject.Live) Invoke(mb, "OnDisable");
                    mb.coroutines.ToList().ForEach(r => r.Stop());
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>Sends a message to every script on a live object, reaching private methods as Unity does.</summary>
        internal static void Send(GameObject go, string name, object[] args)
        {
            if (go == null || !go.Live) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Invoke(mb, name, args);
        }

        /// <summary>Sends a message to every live script in the world (application events).</summary>
        public static void SendToAll(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) if (!mb.destroyed) Invoke(mb, name, args);
        }

        /// <summary>The app goes to the background for the given seconds of real time, with no frames in between.</summary>
        public static void Pause(float seconds)
        {
            SendToAll("OnApplicationPause", true);
            Time.realtimeSinceStartup += seconds;
            SendToAll("OnApplicationPause", false);
        }

        internal static object Invoke(MonoBehaviour mb, string name, object[] args = null)
        {
            int count = args == null ? 0 : args.Length;
            MethodInfo m = FindMethod(mb.GetType(), name, count) ?? (count > 0 ? FindMethod(mb.GetType(), name, 0) : null);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(mb, routine, name);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                errors.Add(e.InnerException);
                return null;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            // On an inactive object this returns a coroutine already marked done and logs nothing;
            // Unity refuses to start it and logs an error.
            if (!owner.gameObject.Live) { c.done = true; return c; }
            owner.coroutines.Add(c);
            running.Add(c);
            Step(c);
            return c;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in running.ToList())
                if (!c.done && ready(c)) Step(c);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    errors.Add(e);
                    c.Stop();
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = current as YieldInstruction;
                c.frame = frame;
                if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        internal static void Forget(Coroutine c)
        {
            running.Remove(c);
            c.owner.coroutines.Remove(c);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal YieldInstruction wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;

        internal void Stop()
        {
            done = true;
            Player.Forget(this);
        }
    }
}
