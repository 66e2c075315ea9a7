// Stand-in for Unity's player loop (engine not available here): object registry, activation and messages by
// reflection, coroutines, Invoke, deferred Destroy, scene loading with serialized-field filling, and EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host-facing side of the engine stand-in (see notes/engine-contract.md).
    public static class EngineHost
    {
        public static event Action<float> TweenTick;
        public static Action<string> SceneBuilder;
        // Called after the scene's serialized fields are filled and before its objects wake: the host may set up
        // what a scene file would hold (e.g. objects that start inactive).
        public static Action<string> SceneFilled;
        public static Dictionary<string, int> ArraySizes = new Dictionary<string, int>();
        public static string PrefsFolder;
        public static bool QuitRequested;

        // One frame on the calling thread.
        public static void Tick(float deltaTime) => Engine.Tick(deltaTime, TweenTick);

        // Sends OnApplicationPause(paused) to every active component (the app going to / coming back from background).
        public static void Pause(bool paused) => Engine.Broadcast(m => m.OnApplicationPause, new object[] { paused });

        public static void Reset() => Engine.ResetAll();
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;          // null, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, Coroutine, AsyncOperation
        internal int readyFrame;
        internal double readyTime;
        internal int readyFixedStep;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Yielded as a nested routine: the coroutine waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Operations are complete from the moment they are made, so a coroutine that yields one
        /// resumes on the next frame; in Unity an asynchronous load stays not done until it
        /// finishes over later frames.
        /// </summary>
        internal bool done = true;
        public bool isDone => done;
        /// <summary>
        /// Only 0 or 1 here; Unity reports fractional progress, and a load held back by
        /// allowSceneActivation set to false stops at 0.9.
        /// </summary>
        public float progress => done ? 1f : 0f;
        /// <summary>
        /// Stored but never read in this stub; in Unity setting it false keeps a scene load from
        /// completing, with isDone staying false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Stored and not read here; Unity uses it to order queued asynchronous operations.
        /// </summary>
        public int priority { get; set; }
    }

    internal static class Engine
    {
        internal sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;
            public bool Ticks => Update != null || FixedUpdate != null || LateUpdate != null;
        }

        sealed class PendingInvoke { public MonoBehaviour owner; public string method; public double due; public float repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Component> tickers = new List<Component>();
        static readonly List<Component> startQueue = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static double time, fixedTime;
        internal static float deltaTime;
        internal static int frame, fixedStep;
        static double fixedAccumulator;
        static bool inEndOfFrame, quitSent;
        static bool deferActivation, fillOnAdd = true;
        static List<Component> sceneComponents;
        internal static string activeScene = "";
        static int fillDepth;
        // Set while a pool builds a prefab: its references point inside the prefab, never at scene objects.
        internal static bool prefabFill;

        // ---------- registry ----------

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            g.live = !deferActivation;
            g.transform.msgs = MessagesOf(g.transform.GetType());
            components.Add(g.transform);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (g.destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type.FullName + " is not a concrete Component");
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (needed != null && g.GetComponent(needed) == null) AddComponent(g, needed);
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = g;
            c.msgs = MessagesOf(type);
            g.components.Add(c);
            components.Add(c);
            if (c.msgs.Ticks) tickers.Add(c);
            c.OnAttached();
            if (deferActivation && sceneComponents != null) sceneComponents.Add(c);
            if (fillOnAdd) Fill(c);
            if (g.live && !c.destroyed) Activate(c);
            return c;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive = false)
        {
            if (type == typeof(GameObject)) return objects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy)).ToList();
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.owner.activeInHierarchy)).ToList();
        }

        internal static void Walk(GameObject g, Func<GameObject, bool> enter, Action<GameObject> visit)
        {
            if (!enter(g)) return;
            visit(g);
            foreach (Transform t in g.transform.children.ToList()) Walk(t.owner, enter, visit);
        }

        // ---------- messages ----------

        static Messages MessagesOf(Type type)
        {
            if (messageCache.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake", 0), OnEnable = Find(type, "OnEnable", 0), Start = Find(type, "Start", 0),
                Update = Find(type, "Update", 0), FixedUpdate = Find(type, "FixedUpdate", 0), LateUpdate = Find(type, "LateUpdate", 0),
                OnDisable = Find(type, "OnDisable", 0), OnDestroy = Find(type, "OnDestroy", 0),
                OnApplicationPause = Find(type, "OnApplicationPause", 1), OnApplicationQuit = Find(type, "OnApplicationQuit", 0),
            };
            if (m.OnApplicationPause != null && m.OnApplicationPause.GetParameters()[0].ParameterType != typeof(bool)) m.OnApplicationPause = null;
            messageCache[type] = m;
            return m;
        }

        // The most-derived declaration with that name and parameter count (public or not); virtual dispatch does the rest.
        // argCount -1 means any.
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(mi => mi.Name == name && !mi.IsGenericMethodDefinition
                    && (argCount < 0 || mi.GetParameters().Length == argCount));
            methodCache[key] = found;
            return found;
        }

        internal static object Call(MethodInfo method, object target, object[] args)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(method.DeclaringType?.Name + "." + method.Name + ": " + (e.InnerException ?? e));
            }
            catch (Exception e)
            {
                Debug.LogError(method.DeclaringType?.Name + "." + method.Name + ": " + e);
            }
            return null;
        }

        internal static void Broadcast(Func<Messages, MethodInfo> pick, object[] args)
        {
            foreach (Component c in components.ToList())
                if (!c.destroyed && c.onEnabled) Call(pick(c.msgs), c, args);
        }

        internal static void SendMessage(GameObject g, string method, object value, bool hasArg)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in g.components.ToList())
            {
                MethodInfo mi = hasArg ? Find(c.GetType(), method, 1) ?? Find(c.GetType(), method, 0) : Find(c.GetType(), method, 0) ?? Find(c.GetType(), method, 1);
                if (mi == null) continue;
                received = true;
                int n = mi.GetParameters().Length;
                Call(mi, c, n == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // ---------- activation ----------

        // Brings the subtree's messages in line with activeInHierarchy (OnEnable/OnDisable cascade).
        internal static void Refresh(GameObject g)
        {
            if (g == null || deferActivation) return;
            bool now = g.activeInHierarchy;
            if (now)
            {
                g.live = true;
                foreach (Component c in g.components.ToList())
                {
                    if (!g.live || g.destroyed) break;
                    if (!c.destroyed) Activate(c);
                }
            }
            else if (g.live)
            {
                g.live = false;
                foreach (Component c in g.components.ToList())
                {
                    if (c.destroyed) continue;
                    Disable(c);
                    if (c is MonoBehaviour mb) StopAllCoroutines(mb);
                }
            }
            foreach (Transform t in g.transform.children.ToList())
                if (!t.destroyed && (now || t.owner.live)) Refresh(t.owner);
        }

        // Awake once, then OnEnable if enabled; queues Start. Idempotent.
        internal static void Activate(Component c)
        {
            if (deferActivation || c.destroyed || c.owner == null || !c.owner.live) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c.msgs.Awake, c, null);
                if (c.destroyed || !c.owner.live) return;
            }
            if (c is Behaviour b && !b.enabled) return;
            if (c.onEnabled) return;
            c.onEnabled = true;
            Call(c.msgs.OnEnable, c, null);
            if (!c.started && !c.startQueued && c.msgs.Start != null) { c.startQueued = true; startQueue.Add(c); }
            if (c.msgs.Start == null) c.started = true;
        }

        internal static void Disable(Component c)
        {
            if (!c.onEnabled) return;
            c.onEnabled = false;
            Call(c.msgs.OnDisable, c, null);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                List<Component> batch = startQueue.ToList();
                startQueue.Clear();
                foreach (Component c in batch)
                {
                    c.startQueued = false;
                    if (c.destroyed || c.started || !c.onEnabled) continue;
                    c.started = true;
                    object result = Call(c.msgs.Start, c, null);
                    if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
                }
            }
        }

        // ---------- destroy / scenes ----------

        internal static void DestroyLater(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g)
            {
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                DestroyTree(g);
            }
            else if (obj is Transform t)
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.owner.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.owner);
            foreach (Component c in g.components.ToList()) DestroyComponent(c);
            g.live = false;
            g.destroyed = true;
            objects.Remove(g);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Disable(c);
            if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb, null); }
            if (c.awoken) Call(c.msgs.OnDestroy, c, null);
            c.destroyed = true;
            components.Remove(c);
            tickers.Remove(c);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever object is given; Unity applies DontDestroyOnLoad only to
            // root objects or components on them and logs a warning for anything else.
            if (g != null) g.transform.root.owner.keptOnLoad = true;
        }

        internal static GameObject[] Roots(bool kept) => objects.Where(g => !g.destroyed && g.transform.parentT == null && g.keptOnLoad == kept).ToArray();

        internal static void LoadScene(string sceneName)
        {
            // The old scene is destroyed and the new one built, filled and woken within this one
            // call; Unity's SceneManager.LoadScene completes the load on the next frame.
            foreach (GameObject root in Roots(false)) DestroyNow(root);
            activeScene = sceneName;
            var built = new List<Component>();
            deferActivation = true;
            fillOnAdd = false;
            sceneComponents = built;
            try
            {
                EngineHost.SceneBuilder?.Invoke(sceneName);
            }
            catch (Exception e)
            {
                Debug.LogError("Scene builder failed for " + sceneName + ": " + e);
            }
            finally
            {
                sceneComponents = null;
                fillOnAdd = true;
            }
            try
            {
                foreach (Component c in built.ToList()) if (!c.destroyed) Fill(c);
                EngineHost.SceneFilled?.Invoke(sceneName);
            }
            finally
            {
                deferActivation = false;
            }
            foreach (GameObject root in objects.Where(g => g.transform.parentT == null).ToList()) if (!root.destroyed) Refresh(root);
        }

        // ---------- serialized-field filling ----------

        // Fills target's null serialized fields; host is the component whose object gets the new children (null for assets).
        static void Fill(object target, Component host)
        {
            if (fillDepth > 12) return;
            fillDepth++;
            try
            {
                for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (f.IsDefined(typeof(HideInInspector), true) || f.GetValue(target) != null) continue;
                        // Empty reference fields get new child objects, components, existing
                        // components or blank assets here; Unity leaves an unassigned object
                        // reference null.
                        object value = FieldValue(target, host, f);
                        if (value != null) f.SetValue(target, value);
                    }
            }
            finally
            {
                fillDepth--;
            }
        }

        static void Fill(Component c) => Fill(c, c);
        internal static void FillAsset(Object asset) => Fill(asset, null);

        static object FieldValue(object target, Component host, FieldInfo f)
        {
            Type ft = f.FieldType;
            if (ft.IsArray && ft.GetArrayRank() == 1)
            {
                Type et = ft.GetElementType();
                int n = Fillable(et) ? SizeOf(target, f) : 0;
                Array arr = Array.CreateInstance(et, n);
                for (int i = 0; i < n; i++) arr.SetValue(MakeFor(host, et, f.Name + i, true), i);
                return arr;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = ft.GetGenericArguments()[0];
                int n = Fillable(et) ? SizeOf(target, f) : 0;
                var list = (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < n; i++) list.Add(MakeFor(host, et, f.Name + i, true));
                return list;
            }
            if (Fillable(ft)) return MakeFor(host, ft, f.Name, SharedType(target, ft));
            if (ft == typeof(string)) return "";
            if (ft.IsClass && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false)
                && ft.Assembly == target.GetType().Assembly && ft.GetConstructor(Type.EmptyTypes) != null)
            {
                object plain = Activator.CreateInstance(ft);
                Fill(plain, host);
                return plain;
            }
            return null;
        }

        // Several fields of one type on one component stand for several objects, so none of them reuses an existing one.
        static bool SharedType(object target, Type ft)
        {
            int n = 0;
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
                n += t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Count(f => f.FieldType == ft);
            return n > 1;
        }

        static bool Fillable(Type t) => typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;

        static int SizeOf(object target, FieldInfo f)
        {
            Dictionary<string, int> sizes = EngineHost.ArraySizes;
            if (sizes == null) return 0;
            if (sizes.TryGetValue(target.GetType().Name + "." + f.Name, out int n) || sizes.TryGetValue(f.DeclaringType.Name + "." + f.Name, out n)) return n;
            return 0;
        }

        static object MakeFor(Component host, Type t, string childName, bool fresh)
        {
            bool needsObject = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            if (needsObject && host == null) return null;
            if (t == typeof(GameObject)) return Child(host, childName);
            if (typeof(Transform).IsAssignableFrom(t)) return Child(host, childName).transform;
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (!fresh && t.Assembly != typeof(Object).Assembly)
                {
                    // One on the component's own object first (a page's view naming its page, an item its own parts).
                    Component existing = host.owner.components.FirstOrDefault(x => x != host && !x.destroyed && t.IsInstanceOfType(x));
                    if (existing == null && !prefabFill) existing = components.FirstOrDefault(x => !x.destroyed && t.IsInstanceOfType(x));
                    if (existing != null) return existing;
                }
                return Child(host, childName).AddComponent(t);
            }
            var blank = (Object)Activator.CreateInstance(t, true);
            blank.name = childName;
            if (blank is ScriptableObject) Fill(blank, null);
            return blank;
        }

        static GameObject Child(Component c, string childName)
        {
            var g = new GameObject(childName);
            g.transform.SetParent(c.transform, false);
            return g;
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string method, object value)
        {
            MethodInfo mi = Find(owner.GetType(), method, value == null ? 0 : 1) ?? Find(owner.GetType(), method, -1);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError("Coroutine '" + method + "' couldn't be started!");
                return null;
            }
            var routine = Call(mi, owner, mi.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            return StartCoroutine(owner, routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.owner == owner) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToList()) if (co.owner == owner && co.routine == routine) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string method)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.owner == owner && co.routine.GetType().Name.StartsWith("<" + method + ">", StringComparison.Ordinal)) Finish(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToList()) if (ReferenceEquals(co.owner, owner)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.wait = null;
            coroutines.Remove(co);
        }

        // Runs the coroutine until its next wait.
        static void Step(Coroutine co)
        {
            co.wait = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError("Coroutine " + top.GetType().Name + " of " + co.owner.GetType().Name + ": " + e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.readyFrame = frame + 1;
                if (y is WaitForSeconds w) co.readyTime = time + w.seconds;
                else if (y is WaitForEndOfFrame) co.readyFrame = inEndOfFrame ? frame + 1 : frame;
                else if (y is WaitForFixedUpdate) co.readyFixedStep = fixedStep + 1;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return frame >= co.readyFrame && time + 1e-6 >= co.readyTime;
                case WaitForEndOfFrame _: case WaitForFixedUpdate _: return false;
                case Coroutine other: return other.done && frame >= co.readyFrame;
                case AsyncOperation op: return op.isDone && frame >= co.readyFrame;
                default: return frame >= co.readyFrame;
            }
        }

        static void ResumeWhere(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && ready(co)) Step(co);
        }

        // ---------- invoke ----------

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Any(i => i.owner == owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || time + 1e-6 < inv.due) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
                MethodInfo mi = Find(inv.owner.GetType(), inv.method, 0);
                if (mi == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(mi, inv.owner, null);
            }
        }

        // ---------- the loop ----------

        internal static void Tick(float dt, Action<float> tweenTick)
        {
            frame++;
            time += dt;
            RunStarts();

            float step = Time.fixedDeltaTime > 0f ? Time.fixedDeltaTime : 0.02f;
            fixedAccumulator += dt;
            // Nothing caps the steps per tick, so a large dt runs as many FixedUpdate passes as
            // fit; Unity limits the time simulated in one frame with Time.maximumDeltaTime.
            while (fixedAccumulator >= step - 1e-7)
            {
                fixedAccumulator -= step;
                fixedTime += step;
                fixedStep++;
                deltaTime = step;
                foreach (Component c in tickers.ToList())
                    if (c.msgs.FixedUpdate != null && c.onEnabled && c.started && !c.destroyed) Call(c.msgs.FixedUpdate, c, null);
                ResumeWhere(co => co.wait is WaitForFixedUpdate && fixedStep >= co.readyFixedStep);
                RunStarts();
            }
            deltaTime = dt;

            RunStarts();
            foreach (Component c in tickers.ToList())
                if (c.msgs.Update != null && c.onEnabled && c.started && !c.destroyed) Call(c.msgs.Update, c, null);

            ResumeWhere(Ready);

            try
            {
                tweenTick?.Invoke(dt);
            }
            catch (Exception e)
            {
                Debug.LogError("Tween tick: " + e);
            }

            foreach (Component c in tickers.ToList())
                if (c.msgs.LateUpdate != null && c.onEnabled && c.started && !c.destroyed) Call(c.msgs.LateUpdate, c, null);

            inEndOfFrame = true;
            ResumeWhere(co => co.wait is WaitForEndOfFrame && frame >= co.readyFrame);
            inEndOfFrame = false;

            foreach (KeyValuePair<Object, double> d in destroyQueue.ToList())
                if (time + 1e-6 >= d.Value) { destroyQueue.Remove(d); DestroyNow(d.Key); }

            RunInvokes();
        }

        internal static void SendQuit()
        {
            if (quitSent) return;
            quitSent = true;
            Broadcast(m => m.OnApplicationQuit, null);
        }

        internal static void ResetAll()
        {
            // Objects made while others are torn down (e.g. a singleton asked for in OnDisable) go too.
            for (int pass = 0; pass < 5 && objects.Count > 0; pass++)
                foreach (GameObject root in objects.Where(g => g.transform.parentT == null).ToList()) DestroyNow(root);
            objects.Clear();
            components.Clear();
            tickers.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            time = fixedTime = fixedAccumulator = 0;
            deltaTime = 0f;
            frame = fixedStep = 0;
            activeScene = "";
            deferActivation = false;
            fillOnAdd = true;
            sceneComponents = null;
            quitSent = false;
            EngineHost.QuitRequested = false;
            Time.fixedDeltaTime = 0.02f;
            PlayerPrefs.ResetCache();
        }
    }
}
