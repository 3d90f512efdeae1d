// Plain stand-in for the Unity engine: the player loop, driven by the host (the stand-in's own API).
// Runs Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke, deferred Destroy,
// scene loads and a main-thread SynchronizationContext.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's player loop on a simulated clock that the host drives by calling
    /// RunFrame, RunFrames, RunUntil or RunSeconds. Each frame advances Time and then runs, in this
    /// order: queued scene loads, posted continuations, Start, due Invokes, Update, coroutines,
    /// LateUpdate, end-of-frame coroutines and due deferred destroys. Behaviour messages are found
    /// by reflection and cached per type. Their exceptions go through Report, which logs each one,
    /// keeps it in Exceptions and rethrows it only when ThrowExceptions is set. Objects call the
    /// internal hooks to register, wake, enable, disable and destroy themselves; these hooks share
    /// the static lists that Reset clears.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>Seconds each RunFrame advances the simulated clock (before timeScale). Default 1/30.</summary>
        public static float DeltaTime = DefaultDeltaTime;
        public const float DefaultDeltaTime = 1f / 30f;

        /// <summary>Set by Application.Quit(); the host then calls SendApplicationQuit() and stops.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>When true, an exception thrown by a behaviour message or coroutine is rethrown out of RunFrame
        /// (and out of AddComponent/SetActive...). When false (default, as Unity) it is logged and kept in Exceptions.</summary>
        public static bool ThrowExceptions;

        /// <summary>Exceptions thrown by behaviour messages, coroutines and posted continuations since the last Reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Called when a scene loads (by name), after the old scene's objects are destroyed and before
        /// SceneManager.sceneLoaded is raised: the host creates the scene's root objects here.</summary>
        public static readonly Dictionary<string, Action<Scene>> SceneBuilders = new Dictionary<string, Action<Scene>>();

        /// <summary>Scene names by build index (for SceneManager.LoadScene(int) and Scene.buildIndex).</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
        private static readonly List<Action> pendingSceneOps = new List<Action>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static MainThreadContext context;
        private static int mainThreadId = -1;

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        // ================= host API =================

        /// <summary>Installs the main-thread SynchronizationContext on the calling thread (the main thread).</summary>
        public static void Install()
        {
            if (context == null) context = new MainThreadContext();
            mainThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>The main-thread context (installed on first use).</summary>
        public static SynchronizationContext Context { get { EnsureInstalled(); return context; } }

        public static bool IsMainThread { get { return Thread.CurrentThread.ManagedThreadId == mainThreadId; } }

        private static void EnsureInstalled()
        {
            if (context == null || SynchronizationContext.Current != context) Install();
        }

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            EnsureInstalled();
            // The clock moves by the fixed DeltaTime each frame, not by real elapsed time as in
            // Unity.
            Time.Advance(DeltaTime);
            Input.BeginFrame();

            if (pendingSceneOps.Count > 0)
            {
                Action[] ops = pendingSceneOps.ToArray();
                pendingSceneOps.Clear();
                foreach (Action op in ops) Guard(op);
            }

            context.RunPending();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    object r = CallMessage(mb, "Start");
                    if (r is IEnumerator e && mb.isActiveAndEnabled) mb.StartCoroutine(e);
                }
            }

            RunInvokes();

            // No FixedUpdate message is sent anywhere in this loop, unlike Unity's.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "Update");

            StepCoroutines(false);

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) CallMessage(mb, "LateUpdate");

            StepCoroutines(true);
            ProcessDestroys();
            Input.EndFrame();
        }

        /// <summary>Runs count frames.</summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        /// <summary>Runs frames until the condition holds (checked before each frame); false if maxFrames ran out.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                RunFrame();
            }
            return condition();
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-6f) RunFrame();
        }

        /// <summary>Makes Input.GetKeyDown(key) true for the next frame only (GetKey that frame, GetKeyUp the frame after).</summary>
        public static void PressKey(KeyCode key) { Input.QueuePress(key); }

        /// <summary>Mouse button press (0 left) for the next frame, at the current Input.mousePosition.</summary>
        public static void PressMouseButton(int button) { Input.QueueMouse(button); }

        /// <summary>Sets Input.mousePosition.</summary>
        public static void SetMousePosition(Vector3 position) { Input.mousePositionValue = position; }

        /// <summary>Calls OnApplicationQuit on every live behaviour (host does this when QuitRequested or on exit).</summary>
        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!Object.IsNull(mb)) CallMessage(mb, "OnApplicationQuit");
        }

        /// <summary>Calls OnApplicationPause(paused) on every live behaviour.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!Object.IsNull(mb)) InvokeMessage(mb, "OnApplicationPause", paused);
        }

        /// <summary>Calls OnApplicationFocus(focused) on every live behaviour; sets Application.isFocused.</summary>
        public static void SendApplicationFocus(bool focused)
        {
            Application.isFocusedValue = focused;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!Object.IsNull(mb)) InvokeMessage(mb, "OnApplicationFocus", focused);
        }

        /// <summary>Destroys every object, clears all state (clock, input, scenes, events, queues, exceptions),
        /// re-reads GAME_DATA_DIR (PlayerPrefs, persistentDataPath) and re-installs the context.</summary>
        public static void Reset()
        {
            foreach (GameObject g in gameObjects.ToArray())
                if (!Object.IsNull(g) && g.transform.parentTransform == null) SafeDestroy(g);
            foreach (ScriptableObject so in scriptableObjects.ToArray()) SafeDestroy(so);
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            scriptableObjects.Clear();
            pendingSceneOps.Clear();
            SceneBuilders.Clear();
            BuildScenes.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            ThrowExceptions = false;
            DeltaTime = DefaultDeltaTime;
            Time.ResetClock();
            Input.ResetState();
            SceneManager.ResetState();
            Resources.ResetState();
            Application.ResetState();
            PlayerPrefs.Reload();
            Camera.ResetState();
            Collider2D.all.Clear();
            UnityEngine.EventSystems.EventSystem.ResetState();
            UnityEngine.Analytics.Analytics.Events.Clear();
            global::IronSource.ResetStandIn();
            if (context != null) context.Clear();
            Install();
        }

        private static void SafeDestroy(Object o)
        {
            bool old = ThrowExceptions;
            ThrowExceptions = false;
            try { DestroyNow(o); }
            catch (Exception e) { Console.Error.WriteLine("[EngineLoop.Reset] " + e.Message); }
            finally { ThrowExceptions = old; }
        }

        /// <summary>All live scene GameObjects (not prefab placeholders), in creation order.</summary>
        public static List<GameObject> AllGameObjects()
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject g in gameObjects) if (!Object.IsNull(g)) res.Add(g);
            return res;
        }

        /// <summary>Live root GameObjects, in creation order.</summary>
        public static List<GameObject> RootGameObjects()
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject g in gameObjects) if (!Object.IsNull(g) && g.transform.parentTransform == null) res.Add(g);
            return res;
        }

        // ================= messages =================

        private static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> map;
            lock (messageCache)
            {
                if (!messageCache.TryGetValue(type, out map)) messageCache[type] = map = new Dictionary<string, MethodInfo>();
            }
            string key = name + "/" + argCount;
            MethodInfo mi;
            lock (map)
            {
                if (map.TryGetValue(key, out mi)) return mi;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int pc = m.GetParameters().Length;
                        if (pc == argCount || (argCount == 1 && pc == 0)) { mi = m; break; }
                    }
                    if (mi != null) break;
                }
                map[key] = mi;
            }
            return mi;
        }

        internal static object CallMessage(MonoBehaviour mb, string name)
        {
            return InvokeMessageCore(mb, name, null, 0);
        }

        internal static object InvokeMessage(MonoBehaviour mb, string name, object arg)
        {
            return InvokeMessageCore(mb, name, arg, 1);
        }

        private static object InvokeMessageCore(object target, string name, object arg, int argCount)
        {
            MethodInfo mi = FindMessage(target.GetType(), name, argCount);
            if (mi == null) return null;
            object[] args = mi.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                return mi.Invoke(target, args);
            }
            catch (TargetInvocationException tie)
            {
                Report(tie.InnerException ?? tie);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
            if (ThrowExceptions) ExceptionDispatchInfo.Capture(e).Throw();
        }

        private static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Report(e); }
        }

        // ================= lifecycle =================

        internal static void RegisterGameObject(GameObject g)
        {
            gameObjects.Add(g);
            g.registered = true;
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (!Object.IsNull(mb) && mb.enabledFlag && !mb.enableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || Object.IsNull(mb) || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
            if (value) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal struct ActivitySnapshot
        {
            internal List<KeyValuePair<GameObject, bool>> items;
        }

        internal static ActivitySnapshot SnapshotActivity(GameObject root)
        {
            ActivitySnapshot s = new ActivitySnapshot { items = new List<KeyValuePair<GameObject, bool>>() };
            Collect(root, s.items);
            return s;
        }

        private static void Collect(GameObject g, List<KeyValuePair<GameObject, bool>> items)
        {
            items.Add(new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy));
            foreach (Transform c in g.transform.children) Collect(c.gameObject, items);
        }

        internal static void ApplyActivityChange(ActivitySnapshot s)
        {
            foreach (var kv in s.items)
            {
                GameObject g = kv.Key;
                if (Object.IsNull(g)) continue;
                bool now = g.activeInHierarchy;
                if (now == kv.Value) continue;
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || Object.IsNull(mb)) continue;
                    if (now)
                    {
                        if (g.activeInHierarchy) AwakeAndEnable(mb);
                    }
                    else
                    {
                        Disable(mb);
                        foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
                    }
                }
            }
        }

        /// <summary>Runs Awake/OnEnable on a freshly built hierarchy (Instantiate): each object's children wake before
        /// it, so an Awake that reaches into its children finds them awake.</summary>
        internal static void ActivateNew(GameObject root, List<MonoBehaviour> newBehaviours)
        {
            behaviours.AddRange(newBehaviours);
            ActivitySnapshot s = new ActivitySnapshot { items = new List<KeyValuePair<GameObject, bool>>() };
            Collect(root, s.items);
            s.items.Reverse();
            for (int i = 0; i < s.items.Count; i++) s.items[i] = new KeyValuePair<GameObject, bool>(s.items[i].Key, false);
            ApplyActivityChange(s);
        }

        internal static void ScriptableObjectCreated(ScriptableObject so)
        {
            scriptableObjects.Add(so);
            InvokeMessageCore(so, "Awake", null, 0);
            InvokeMessageCore(so, "OnEnable", null, 0);
        }

        internal static void ParentChanged(Transform t) { }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject g in gameObjects)
            {
                if (Object.IsNull(g) || g.transform.parentTransform != null) continue;
                if (ReferenceEquals(g.transform, t)) return i;
                i++;
            }
            return 0;
        }

        internal static void MarkDontDestroy(Object target)
        {
            GameObject g = target as GameObject;
            if (g == null && target is Component c) g = c.gameObject;
            if (Object.IsNull(g)) return;
            // Unity warns and ignores DontDestroyOnLoad on a non-root object, whereas here the
            // object's root is marked instead.
            g.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // ================= destroy =================

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        private static void ProcessDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
            for (int i = pendingDestroy.Count - 1; i >= 0; i--)
            {
                if (pendingDestroy[i].Value <= Time.time + 1e-6f)
                {
                    due.Insert(0, pendingDestroy[i]);
                    pendingDestroy.RemoveAt(i);
                }
            }
            foreach (var kv in due) DestroyNow(kv.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g) { DestroyGameObject(g); return; }
            // Unity refuses to destroy a Transform component and logs an error, whereas here the
            // whole GameObject is destroyed.
            if (obj is Transform t) { DestroyGameObject(t.gameObject); return; }
            if (obj is Component c)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    if (mb.awoken) CallMessage(mb, "OnDestroy");
                    ForgetBehaviour(mb);
                }
                c.isDestroyed = true;
                if (c.gameObject != null) c.gameObject.components.Remove(c);
                return;
            }
            if (obj is ScriptableObject so)
            {
                InvokeMessageCore(so, "OnDisable", null, 0);
                InvokeMessageCore(so, "OnDestroy", null, 0);
                scriptableObjects.Remove(so);
            }
            obj.isDestroyed = true;
        }

        private static void ForgetBehaviour(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
            foreach (InvokeEntry e in invokes) if (ReferenceEquals(e.owner, mb)) e.cancelled = true;
            behaviours.Remove(mb);
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<KeyValuePair<GameObject, bool>> items = new List<KeyValuePair<GameObject, bool>>();
            Collect(root, items);
            foreach (var kv in items)
                foreach (Component c in kv.Key.components.ToArray())
                    if (c is MonoBehaviour mb && !Object.IsNull(mb)) Disable(mb);
            foreach (var kv in items)
                foreach (Component c in kv.Key.components.ToArray())
                    if (c is MonoBehaviour mb && !Object.IsNull(mb) && mb.awoken) CallMessage(mb, "OnDestroy");
            foreach (var kv in items)
            {
                GameObject g = kv.Key;
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb) ForgetBehaviour(mb);
                    c.isDestroyed = true;
                }
                g.isDestroyed = true;
                gameObjects.Remove(g);
            }
            Transform p = root.transform.parentTransform;
            if (p != null) p.children.Remove(root.transform);
            root.transform.parentTransform = null;
        }

        // ================= find =================

        internal static Object FindFirst(Type type, bool includeInactive)
        {
            List<Object> all = FindAll(type, includeInactive, true);
            return all.Count > 0 ? all[0] : null;
        }

        internal static List<Object> FindAll(Type type, bool includeInactive) { return FindAll(type, includeInactive, false); }

        private static List<Object> FindAll(Type type, bool includeInactive, bool firstOnly)
        {
            List<Object> res = new List<Object>();
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                foreach (ScriptableObject so in scriptableObjects)
                    if (!Object.IsNull(so) && type.IsInstanceOfType(so)) { res.Add(so); if (firstOnly) return res; }
                return res;
            }
            foreach (GameObject g in gameObjects.ToArray())
            {
                if (Object.IsNull(g) || (!includeInactive && !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) { res.Add(g); if (firstOnly) return res; continue; }
                foreach (Component c in g.components)
                {
                    if (Object.IsNull(c) || !type.IsInstanceOfType(c)) continue;
                    if (!includeInactive && c is Behaviour b && !b.enabledFlag && false) continue;
                    res.Add(c);
                    if (firstOnly) return res;
                }
            }
            return res;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') >= 0)
            {
                bool rooted = name.StartsWith("/");
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (GameObject g in gameObjects.ToArray())
                {
                    if (Object.IsNull(g) || !g.activeInHierarchy) continue;
                    if (rooted && g.transform.parentTransform != null) continue;
                    if (g.name != parts[0]) continue;
                    if (parts.Length == 1) return g;
                    Transform t = g.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject g in gameObjects.ToArray())
                if (!Object.IsNull(g) && g.activeInHierarchy && g.name == name) return g;
            return null;
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            if (Object.IsNull(owner) || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.stepFrame = Time.frameCount;
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                IEnumerator e = c.stack.Peek();
                bool moved;
                try
                {
                    moved = e.MoveNext();
                }
                catch (Exception ex)
                {
                    Finish(c);
                    Report(ex);
                    return;
                }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                if (y is WaitForSeconds w) c.waitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            c.stack.Clear();
            if (c.owner != null) c.owner.coroutines.Remove(c);
            coroutines.Remove(c);
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) { coroutines.Remove(c); continue; }
                MonoBehaviour o = c.owner;
                if (Object.IsNull(o) || o.gameObject == null || !o.gameObject.activeInHierarchy) { c.Stop(); coroutines.Remove(c); continue; }
                object w = c.waitingOn;
                bool ready;
                // WaitForEndOfFrame resumes after LateUpdate because nothing is rendered. A
                // yielded Task waits here until it completes, whereas Unity coroutines treat a
                // Task like any unknown object and resume on the next frame.
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || c.stepFrame == Time.frameCount) ready = false;
                else if (w == null) ready = true;
                else if (w is WaitForSeconds) ready = Time.time >= c.waitUntil - 1e-6f;
                else if (w is Coroutine other) ready = other.done;
                else if (w is AsyncOperation op) ready = op.isDone;
                else if (w is System.Threading.Tasks.Task task) ready = task.IsCompleted;
                else ready = true;
                if (!ready) continue;
                c.waitingOn = null;
                Step(c);
            }
        }

        // ================= Invoke =================

        internal static void ScheduleInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (!e.cancelled && ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) return true;
            return false;
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || Object.IsNull(e.owner)) { invokes.Remove(e); continue; }
                if (Time.time + 1e-6f < e.due) continue;
                if (e.repeat > 0f) e.due += e.repeat;
                else invokes.Remove(e);
                if (e.owner.isActiveAndEnabled || e.repeat <= 0f) CallMessage(e.owner, e.method);
            }
        }

        // ================= scenes =================

        internal static void QueueSceneOp(Action op) { pendingSceneOps.Add(op); }

        internal static void DestroySceneObjects()
        {
            foreach (GameObject g in gameObjects.ToArray())
                if (!Object.IsNull(g) && g.transform.parentTransform == null && !g.dontDestroyOnLoad) DestroyNow(g);
        }

        // ================= synchronization context =================

        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (ManualResetEventSlim done = new ManualResetEventSlim(false))
                {
                    Exception error = null;
                    Post(s => { try { d(s); } catch (Exception e) { error = e; } finally { done.Set(); } }, state);
                    done.Wait();
                    if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
                }
            }

            public override SynchronizationContext CreateCopy() { return this; }

            internal void RunPending()
            {
                int n = queue.Count;
                for (int i = 0; i < n; i++)
                {
                    KeyValuePair<SendOrPostCallback, object> item;
                    if (!queue.TryDequeue(out item)) break;
                    try { item.Key(item.Value); }
                    catch (Exception e) { Report(e); }
                }
            }

            internal void Clear()
            {
                KeyValuePair<SendOrPostCallback, object> item;
                while (queue.TryDequeue(out item)) { }
            }

            internal int Count { get { return queue.Count; } }
        }

        /// <summary>Number of continuations posted to the main-thread context and not yet run.</summary>
        public static int PendingContinuations { get { return context == null ? 0 : context.Count; } }

        /// <summary>Runs the continuations posted so far without running a frame.</summary>
        public static void RunPendingContinuations()
        {
            EnsureInstalled();
            context.RunPending();
        }
    }
}
