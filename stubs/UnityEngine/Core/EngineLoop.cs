// Stand-in for Unity's player loop and scene registry (Unity engine, not rebuilt here).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The engine loop the host drives frame by frame: scene registry, lifecycle calls, coroutines,
    /// deferred destroys, the loop's SynchronizationContext and the engine log.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<GameObject> s_AssetRoots = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        private static LoopSynchronizationContext s_Context = new LoopSynchronizationContext();
        private static bool s_Building;

        /// <summary>Seconds per frame (fixed); Time.deltaTime takes this value.</summary>
        public static float DeltaTime { get; set; } = 1f / 60f;

        /// <summary>Frames stepped since the last Reset.</summary>
        public static int FrameCount { get; private set; }

        /// <summary>Every Debug.Log*/print line and every caught script exception.</summary>
        public static List<string> Log { get; } = new List<string>();

        /// <summary>Raised once per frame after Update (R3's frame provider hangs on it).</summary>
        public static event Action FrameUpdate;

        /// <summary>
        /// Raised at the end of Reset: a new run starts as the player does, so plugins that start
        /// with the player start afresh (SteamVR's input registers its actions again).
        /// </summary>
        public static event Action Started;

        static EngineLoop()
        {
            InstallContext();
        }

        /// <summary>Destroys every object at once and clears scene, time, input, log and pending work.</summary>
        public static void Reset()
        {
            InstallContext();
            var all = new List<GameObject>(s_Roots);
            all.AddRange(s_AssetRoots);
            var doomed = new List<GameObject>();
            foreach (var root in all)
            {
                CollectHierarchy(root, doomed);
            }
            DestroyObjects(doomed);
            s_Roots.Clear();
            s_AssetRoots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            // Work that a previous run's awaits post later goes to the old context and never runs.
            s_Context = new LoopSynchronizationContext();
            InstallContext();
            s_Building = false;
            DeltaTime = 1f / 60f;
            FrameCount = 0;
            Time.s_Time = 0f;
            Time.s_DeltaTime = DeltaTime;
            Input.ResetState();
            // Screen size is reset to fixed numbers here, whereas in Unity it follows the actual
            // window or display.
            Screen.width = 1920;
            Screen.height = 1080;
            Application.targetFrameRate = -1;
            Log.Clear();
            Started?.Invoke();
        }

        /// <summary>Starts building a scene: Awake/OnEnable are held back until EndScene.</summary>
        public static void BeginScene()
        {
            InstallContext();
            s_Building = true;
        }

        /// <summary>Ends scene building: Awake then OnEnable for every active behaviour, by execution order.</summary>
        public static void EndScene()
        {
            InstallContext();
            s_Building = false;
            var pending = new List<MonoBehaviour>();
            foreach (var go in SceneObjects(false))
            {
                foreach (var c in go.m_Components)
                {
                    if (c is MonoBehaviour mb && !mb.m_Awoken)
                    {
                        pending.Add(mb);
                    }
                }
            }
            StableSortByOrder(pending);
            foreach (var mb in pending)
            {
                if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy)
                {
                    RefreshComponent(mb);
                }
            }
            foreach (var root in s_Roots.ToArray())
            {
                Refresh(root);
            }
        }

        /// <summary>
        /// Keeps a hierarchy out of the scene as a prefab: no lifecycle calls, not found by Find;
        /// Instantiate makes live copies. Make prefabs before EndScene (or before adding scripts).
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.transform.Detach();
            root.m_IsAsset = true;
            s_AssetRoots.Add(root);
            return root;
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            InstallContext();
            FrameCount++;
            Time.s_DeltaTime = DeltaTime;
            Time.s_Time += DeltaTime;
            Input.BeginFrame();

            // Start for every behaviour that is live and not started (also ones made by a Start).
            for (int guard = 0; guard < 100; guard++)
            {
                bool any = false;
                foreach (var mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled)
                    {
                        mb.m_Started = true;
                        any = true;
                        Call(mb, "Start");
                    }
                }
                if (!any)
                {
                    break;
                }
            }

            // No FixedUpdate phase is run in this loop. Unity's player loop calls FixedUpdate on
            // its own fixed timestep ahead of Update.
            RunPhase("Update");

            try
            {
                FrameUpdate?.Invoke();
            }
            catch (Exception e)
            {
                LogException(e);
            }

            s_Context.RunPending();
            RunCoroutines();
            RunPhase("LateUpdate");
            ProcessDestroys();
            Input.EndFrame();
        }

        /// <summary>Appends one line to the engine log.</summary>
        public static void WriteLog(string line)
        {
            Log.Add(line);
        }

        /// <summary>Logs an exception as "[Exception] Type: message".</summary>
        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            // Only the type name and message are kept, whereas a Unity console entry for an
            // exception also carries its stack trace.
            Log.Add("[Exception] " + e.GetType().Name + ": " + e.Message);
        }

        private static void InstallContext()
        {
            if (SynchronizationContext.Current != s_Context)
            {
                SynchronizationContext.SetSynchronizationContext(s_Context);
            }
        }

        // ---- scene registry ----

        internal static void AddRoot(GameObject go)
        {
            if (go.m_IsAsset)
            {
                return;
            }
            s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static GameObject[] Roots() => s_Roots.ToArray();

        private static bool IsInScene(GameObject go) => !go.m_Destroyed && !go.transform.root.m_GameObject.m_IsAsset;

        /// <summary>Scene objects in hierarchy order (only active ones unless includeInactive).</summary>
        internal static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (var root in s_Roots)
            {
                Collect(root, list, includeInactive);
            }
            return list;
        }

        private static void Collect(GameObject go, List<GameObject> list, bool includeInactive)
        {
            if (go.m_Destroyed || (!includeInactive && !go.m_ActiveSelf))
            {
                return;
            }
            list.Add(go);
            foreach (var child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, list, includeInactive);
            }
        }

        internal static IEnumerable<T> FindObjects<T>(bool includeInactive) where T : Object
        {
            foreach (var go in SceneObjects(includeInactive))
            {
                if (go is T asT)
                {
                    yield return asT;
                }
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c is T found)
                    {
                        yield return found;
                    }
                }
            }
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.m_Transform.m_Children)
            {
                CollectHierarchy(child.m_GameObject, list);
            }
        }

        // ---- lifecycle ----

        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, int> s_Orders = new Dictionary<Type, int>();

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            s_Methods[(type, name)] = found;
            return found;
        }

        private static int OrderOf(Type type)
        {
            if (!s_Orders.TryGetValue(type, out int order))
            {
                var attr = (DefaultExecutionOrder)Attribute.GetCustomAttribute(type, typeof(DefaultExecutionOrder), true);
                order = attr != null ? attr.order : 0;
                s_Orders[type] = order;
            }
            return order;
        }

        private static void StableSortByOrder(List<MonoBehaviour> list)
        {
            var keyed = new List<(int order, int index, MonoBehaviour mb)>();
            for (int i = 0; i < list.Count; i++)
            {
                keyed.Add((OrderOf(list[i].GetType()), i, list[i]));
            }
            keyed.Sort((a, b) => a.order != b.order ? a.order.CompareTo(b.order) : a.index.CompareTo(b.index));
            for (int i = 0; i < list.Count; i++)
            {
                list[i] = keyed[i].mb;
            }
        }

        /// <summary>Calls a lifecycle method if the behaviour's class has one; exceptions are logged.</summary>
        private static void Call(MonoBehaviour mb, string method)
        {
            var mi = FindMethod(mb.GetType(), method);
            if (mi == null)
            {
                return;
            }
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator only builds
                // its iterator and none of its body runs. Unity runs an IEnumerator Start as a
                // coroutine.
                mi.Invoke(mb, null);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private static void RunPhase(string method)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                {
                    Call(mb, method);
                }
            }
        }

        /// <summary>Brings every component of a hierarchy to its active state (Awake/OnEnable/OnDisable).</summary>
        internal static void Refresh(GameObject go)
        {
            if (s_Building || !IsInScene(go))
            {
                return;
            }
            foreach (var c in go.m_Components.ToArray())
            {
                RefreshComponent(c);
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                Refresh(child.m_GameObject);
            }
        }

        internal static void RefreshComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || s_Building || mb.m_Destroyed || mb.m_GameObject == null || !IsInScene(mb.m_GameObject))
            {
                return;
            }
            bool active = mb.m_GameObject.activeInHierarchy;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                AddBehaviour(mb);
                Call(mb, "Awake");
            }
            if (!active)
            {
                StopAllCoroutines(mb);
            }
            bool enable = mb.m_Enabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy;
            if (enable && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!enable && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        /// <summary>Inserts into the update list, sorted by execution order then creation.</summary>
        private static void AddBehaviour(MonoBehaviour mb)
        {
            int order = OrderOf(mb.GetType());
            int id = mb.GetInstanceID();
            int lo = 0, hi = s_Behaviours.Count;
            while (lo < hi)
            {
                int mid = (lo + hi) / 2;
                var other = s_Behaviours[mid];
                int otherOrder = OrderOf(other.GetType());
                if (otherOrder < order || (otherOrder == order && other.GetInstanceID() < id))
                {
                    lo = mid + 1;
                }
                else
                {
                    hi = mid;
                }
            }
            s_Behaviours.Insert(lo, mb);
            mb.m_InLoop = true;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null))
            {
                s_PendingDestroy.Add((obj, Time.s_Time + t));
            }
        }

        private static void ProcessDestroys()
        {
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                if (s_PendingDestroy[i].time <= Time.s_Time + 1e-6f)
                {
                    due.Add(s_PendingDestroy[i].obj);
                    s_PendingDestroy.RemoveAt(i--);
                }
            }
            foreach (var obj in due)
            {
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    var list = new List<GameObject>();
                    CollectHierarchy(go, list);
                    go.m_Transform.Detach();
                    if (go.m_IsAsset)
                    {
                        s_AssetRoots.Remove(go);
                    }
                    DestroyObjects(list);
                    break;
                case Transform _:
                    WriteLog("[Error] Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = false;
                            Call(mb, "OnDisable");
                        }
                        FinishBehaviour(mb);
                    }
                    c.m_GameObject?.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                // Any other object is only marked destroyed, with no callback, whereas Unity calls
                // OnDisable and OnDestroy on a ScriptableObject it destroys.
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        /// <summary>OnDisable for every enabled behaviour, then OnDestroy for every awoken one, then marks all destroyed.</summary>
        private static void DestroyObjects(List<GameObject> objects)
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var go in objects)
            {
                foreach (var c in go.m_Components)
                {
                    if (c is MonoBehaviour mb && !mb.m_Destroyed)
                    {
                        behaviours.Add(mb);
                    }
                }
            }
            foreach (var mb in behaviours)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (var mb in behaviours)
            {
                FinishBehaviour(mb);
            }
            foreach (var go in objects)
            {
                foreach (var c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
            }
        }

        private static void FinishBehaviour(MonoBehaviour mb)
        {
            StopAllCoroutines(mb);
            if (mb.m_Awoken)
            {
                Call(mb, "OnDestroy");
            }
            mb.m_Destroyed = true;
            mb.CancelDestroyToken();
            if (mb.m_InLoop)
            {
                s_Behaviours.Remove(mb);
                mb.m_InLoop = false;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                WriteLog("[Error] Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                co.m_Done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines)
            {
                if (co.m_Owner == owner)
                {
                    co.m_Done = true;
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_YieldFrame >= FrameCount)
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    continue;
                }
                if (co.m_WaitFor != null && !co.m_WaitFor.m_Done)
                {
                    continue;
                }
                if (Time.s_Time + 1e-6f < co.m_ResumeTime)
                {
                    continue;
                }
                Advance(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// <summary>Runs the coroutine until it yields something to wait on, or ends.</summary>
        private static void Advance(Coroutine co)
        {
            co.m_WaitFor = null;
            co.m_ResumeTime = 0f;
            while (!co.m_Done)
            {
                var top = co.m_Stack[co.m_Stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                    }
                    continue;
                }
                co.m_YieldFrame = FrameCount;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.m_Stack.Add(nested);
                        continue;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        co.m_WaitFor = other;
                        return;
                    case WaitForSeconds wait:
                        co.m_ResumeTime = Time.s_Time + wait.m_Seconds;
                        return;
                    // Every other yielded value, null included, resumes on the next frame's
                    // coroutine pass. Unity resumes WaitForEndOfFrame later in the same frame and
                    // WaitForFixedUpdate after the next FixedUpdate.
                    default:
                        return;
                }
            }
        }

        /// <summary>Queues continuations (e.g. after await Task.Delay) to run on the loop thread during a frame.</summary>
        private sealed class LoopSynchronizationContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> m_Queue =
                new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));

            /// <summary>
            /// Runs the callback at once on whatever thread calls it. Unity's context, when called
            /// from another thread, queues the callback for the main thread and blocks until it has
            /// run.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            /// <summary>Runs the work queued before this call; work queued meanwhile waits a frame.</summary>
            public void RunPending()
            {
                int count = m_Queue.Count;
                for (int i = 0; i < count && m_Queue.TryDequeue(out var item); i++)
                {
                    try
                    {
                        item.callback(item.state);
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }
        }
    }
}
