// Stand-in for Unity's player loop, written for this project: Engine (not a Unity type) steps the
// world, resets it between tests, keeps prefabs out of it and registers every live Object.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly LinkedList<Object> s_AllObjects = new LinkedList<Object>();

        internal static void Register(Object obj)
        {
            lock (s_AllObjects)
            {
                obj.m_RegistryNode = s_AllObjects.AddLast(obj);
            }
        }

        // Every live object, scene objects and assets alike, in creation order.
        internal static List<Object> AllLiveObjects()
        {
            lock (s_AllObjects)
            {
                List<Object> result = new List<Object>(s_AllObjects.Count);
                foreach (Object obj in s_AllObjects)
                {
                    if (!obj.m_Destroyed)
                    {
                        result.Add(obj);
                    }
                }
                return result;
            }
        }

        // Active GameObjects and components on them (not prefabs), and any other live object.
        internal static bool IsInRunningWorld(Object obj)
        {
            if (obj is Component component)
            {
                return component.m_GameObject != null && component.m_GameObject.activeInHierarchy;
            }
            return obj is GameObject go ? go.activeInHierarchy : !obj.m_Destroyed;
        }

        // ---- Prefabs ----

        internal static GameObject s_PrefabRoot;

        // Hidden, never active holder of prefabs, so they never wake or update; survives Reset.
        public static Transform PrefabRoot
        {
            get
            {
                if (!s_PrefabRoot)
                {
                    s_PrefabRoot = new GameObject("PrefabRoot");
                    s_PrefabRoot.SetActive(false);
                    s_PrefabRoot.hideFlags = HideFlags.HideAndDontSave;
                    s_PrefabRoot.transform.hideFlags = HideFlags.HideAndDontSave;
                }
                return s_PrefabRoot.transform;
            }
        }

        // Puts go under the prefab root; call it before adding components so they never Awake.
        public static GameObject MakePrefab(GameObject go)
        {
            if (go == null)
            {
                throw new ArgumentNullException(nameof(go));
            }
            go.transform.SetParent(PrefabRoot, false);
            return go;
        }

        // ---- Lifecycle messages ----

        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_MethodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        // The parameterless instance method of that name, any access, declared below the Unity base classes.
        internal static MethodInfo FindMessage(Type type, string methodName)
        {
            lock (s_MethodCache)
            {
                KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, methodName);
                if (!s_MethodCache.TryGetValue(key, out MethodInfo found))
                {
                    for (Type current = type; found == null && current != null && !IsUnityBaseType(current); current = current.BaseType)
                    {
                        found = current.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    }
                    s_MethodCache[key] = found;
                }
                return found;
            }
        }

        internal static bool IsUnityBaseType(Type type)
        {
            return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(ScriptableObject);
        }

        // Calls the message if the type has it; exceptions are logged, as Unity does.
        internal static void CallMessage(Object target, string methodName)
        {
            MethodInfo method = FindMessage(target.GetType(), methodName);
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
        }

        // Behaviours that have had OnEnable and not OnDisable, in the order they were enabled.
        private static readonly List<MonoBehaviour> s_Live = new List<MonoBehaviour>();

        // Awake once, then OnEnable if it is an enabled Behaviour on an active object.
        internal static void ActivateComponent(Component component)
        {
            if (component.m_Destroyed || component.m_GameObject == null)
            {
                return;
            }
            if (!component.m_Awoken)
            {
                component.m_Awoken = true;
                if (component is MonoBehaviour)
                {
                    CallMessage(component, "Awake");
                }
            }
            if (component is Behaviour behaviour && behaviour.enabled && !component.m_Destroyed && component.m_GameObject.activeInHierarchy)
            {
                EnableBehaviour(behaviour);
            }
        }

        internal static void EnableBehaviour(Behaviour behaviour)
        {
            if (!behaviour.m_EnabledCalled)
            {
                behaviour.m_EnabledCalled = true;
                if (behaviour is MonoBehaviour mono)
                {
                    s_Live.Add(mono);
                    CallMessage(mono, "OnEnable");
                }
            }
        }

        internal static void DisableBehaviour(Behaviour behaviour)
        {
            if (behaviour.m_EnabledCalled)
            {
                behaviour.m_EnabledCalled = false;
                if (behaviour is MonoBehaviour mono)
                {
                    s_Live.Remove(mono);
                    CallMessage(mono, "OnDisable");
                }
            }
        }

        // Runs Awake/OnEnable or OnDisable down the hierarchy when activeInHierarchy changed.
        internal static void ActiveStateChanged(GameObject go, bool before, bool after)
        {
            if (before != after)
            {
                if (after)
                {
                    BecameActive(go);
                }
                else
                {
                    BecameInactive(go);
                }
            }
        }

        // Parents before children, components in order.
        private static void BecameActive(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                ActivateComponent(component);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeSelf && child.m_GameObject.activeInHierarchy)
                {
                    BecameActive(child.m_GameObject);
                }
            }
        }

        private static void BecameInactive(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (component is Behaviour behaviour)
                {
                    DisableBehaviour(behaviour);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeSelf)
                {
                    BecameInactive(child.m_GameObject);
                }
            }
        }

        // ---- Destroy ----

        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<double, Object>> s_TimedDestroy = new List<KeyValuePair<double, Object>>();

        internal static void RequestDestroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            if (delay > 0f)
            {
                s_TimedDestroy.Add(new KeyValuePair<double, Object>(s_Clock + delay, obj));
            }
            else if (!s_InStep)
            {
                // Outside a step the object is destroyed at once, whereas Unity always delays a
                // Destroy without a delay until after the current Update loop; inside a step this
                // stub holds it until the end of the step.
                DestroyNow(obj);
            }
            else if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        // A GameObject goes with its components and children; a component alone leaves its GameObject.
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    BecameInactive(go);
                }
                go.transform.SetParentRaw(null);
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                StopComponent(component);
                component.m_GameObject?.m_Components.Remove(component);
                MarkDestroyed(component);
            }
            else
            {
                obj.m_Destroying = true;
                if (obj is ScriptableObject)
                {
                    CallMessage(obj, "OnDisable");
                    CallMessage(obj, "OnDestroy");
                }
                MarkDestroyed(obj);
            }
        }

        private static void StopComponent(Component component)
        {
            component.m_Destroying = true;
            if (component is Behaviour behaviour)
            {
                DisableBehaviour(behaviour);
            }
            if (component.m_Awoken && component is MonoBehaviour)
            {
                CallMessage(component, "OnDestroy");
            }
        }

        private static void DestroyTree(GameObject go)
        {
            go.m_Destroying = true;
            foreach (Component component in go.m_Components.ToArray())
            {
                StopComponent(component);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            foreach (Component component in go.m_Components)
            {
                MarkDestroyed(component);
            }
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(Object obj)
        {
            obj.m_Destroying = true;
            obj.m_Destroyed = true;
            lock (s_AllObjects)
            {
                if (obj.m_RegistryNode != null && obj.m_RegistryNode.List == s_AllObjects)
                {
                    s_AllObjects.Remove(obj.m_RegistryNode);
                }
                obj.m_RegistryNode = null;
            }
            if (obj is MonoBehaviour mono)
            {
                CancelInvokes(mono, null);
            }
        }

        private static void RunPendingDestroys()
        {
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
            {
                if (s_TimedDestroy[i].Key <= s_Clock + TimeTolerance)
                {
                    Object obj = s_TimedDestroy[i].Value;
                    s_TimedDestroy.RemoveAt(i);
                    if (!s_PendingDestroy.Contains(obj))
                    {
                        s_PendingDestroy.Add(obj);
                    }
                }
            }
            // Destroys asked for by OnDestroy are carried out in the same pass.
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        // ---- Invoke ----

        private sealed class PendingInvoke
        {
            public MonoBehaviour target;
            public string methodName;
            public double dueTime;
            public long order;
        }

        private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        private static long s_InvokeOrder;

        internal static void ScheduleInvoke(MonoBehaviour target, string methodName, float time)
        {
            if (target != null && methodName != null)
            {
                s_Invokes.Add(new PendingInvoke { target = target, methodName = methodName, dueTime = s_Clock + Math.Max(0f, time), order = s_InvokeOrder++ });
            }
        }

        internal static void CancelInvokes(MonoBehaviour target, string methodName)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (methodName == null || i.methodName == methodName));
        }

        // Runs the due invokes, earliest first; invokes they schedule wait for a later step.
        private static void RunDueInvokes()
        {
            List<PendingInvoke> due = s_Invokes.FindAll(i => i.dueTime <= s_Clock + TimeTolerance);
            due.Sort((a, b) => a.dueTime != b.dueTime ? a.dueTime.CompareTo(b.dueTime) : a.order.CompareTo(b.order));
            foreach (PendingInvoke invoke in due)
            {
                // Skipped when cancelled by an earlier call in this batch.
                if (!s_Invokes.Remove(invoke) || invoke.target == null)
                {
                    continue;
                }
                if (FindMessage(invoke.target.GetType(), invoke.methodName) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.target.GetType().Name + "." + invoke.methodName + " couldn't be called.");
                    continue;
                }
                CallMessage(invoke.target, invoke.methodName);
            }
        }

        // ---- Main thread ----

        // As Unity's main thread does, the thread that resets or steps the world holds a
        // synchronization context; work posted to it from any thread runs in a later step.
        private sealed class MainThreadContext : SynchronizationContext
        {
            public readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> posted = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            /// <summary>
            /// Send is not overridden, so it runs the callback at once on the calling thread;
            /// Unity's context, called from another thread, queues the work and waits for the main
            /// thread to run it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                posted.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }
        }

        private static readonly MainThreadContext s_MainThreadContext = new MainThreadContext();

        private static void RunPostedWork()
        {
            int count = s_MainThreadContext.posted.Count;
            for (int i = 0; i < count && s_MainThreadContext.posted.TryDequeue(out KeyValuePair<SendOrPostCallback, object> work); i++)
            {
                try
                {
                    work.Key(work.Value);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, null);
                }
            }
        }

        // ---- Stepping ----

        // Slack for comparing engine times, so float step sums don't miss a due time.
        private const double TimeTolerance = 1e-5;

        private static double s_Clock;
        private static bool s_InStep;

        // Runs round(seconds / Time.fixedDeltaTime) fixed steps (at least one). Each step: time
        // advances; Start (once), FixedUpdate, due Invokes, Update, work posted to the main thread,
        // LateUpdate on every live MonoBehaviour; then deferred Destroys. Behaviours enabled in a
        // step join the next one.
        public static void Step(float seconds)
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("Engine.Step can't be called from inside a step.");
            }
            SynchronizationContext.SetSynchronizationContext(s_MainThreadContext);
            if (!(seconds > 0f))
            {
                return;
            }
            float dt = Time.fixedDeltaTime;
            int steps = Math.Max(1, (int)Math.Round(seconds / dt, MidpointRounding.AwayFromZero));
            for (int i = 0; i < steps; i++)
            {
                // Each fixed step also runs exactly one Update and one LateUpdate, so Update here
                // follows the fixed rate, unlike Unity, where Update runs once per frame and
                // FixedUpdate zero or more times per frame.
                RunOneStep(dt);
            }
        }

        private static void RunOneStep(float dt)
        {
            s_InStep = true;
            try
            {
                s_Clock += dt;
                Time.Advance((float)s_Clock, dt);
                Input.BeginStep();
                MonoBehaviour[] live = s_Live.ToArray();
                foreach (MonoBehaviour behaviour in live)
                {
                    if (IsLive(behaviour) && !behaviour.m_Started)
                    {
                        behaviour.m_Started = true;
                        CallMessage(behaviour, "Start");
                    }
                }
                CallOnLive(live, "FixedUpdate");
                RunDueInvokes();
                CallOnLive(live, "Update");
                RunPostedWork();
                CallOnLive(live, "LateUpdate");
                RunPendingDestroys();
            }
            finally
            {
                Input.EndStep();
                s_InStep = false;
            }
        }

        private static bool IsLive(MonoBehaviour behaviour)
        {
            return behaviour.m_EnabledCalled && !behaviour.m_Destroyed;
        }

        // Those that never got Start (disabled before it) are skipped, as in Unity.
        private static void CallOnLive(MonoBehaviour[] live, string methodName)
        {
            foreach (MonoBehaviour behaviour in live)
            {
                if (IsLive(behaviour) && behaviour.m_Started)
                {
                    CallMessage(behaviour, methodName);
                }
            }
        }

        // Destroys every scene object (not prefabs or assets), drops pending invokes, destroys and
        // posted work, and sets time, input and spawned objects back to the start.
        public static void Reset()
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("Engine.Reset can't be called from inside a step.");
            }
            SynchronizationContext.SetSynchronizationContext(s_MainThreadContext);
            while (s_MainThreadContext.posted.TryDequeue(out _))
            {
            }
            foreach (Object obj in AllLiveObjects())
            {
                if (obj is GameObject go && !go.m_Destroyed && go.transform.parent == null && !ReferenceEquals(go, s_PrefabRoot))
                {
                    DestroyNow(go);
                }
            }
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_Invokes.Clear();
            s_Live.Clear();
            s_Clock = 0d;
            Time.ResetTime();
            Input.ResetKeys();
            Networking.NetworkServer.spawned.Clear();
        }
    }
}
