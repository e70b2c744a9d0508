// Stand-in for Unity's player loop, written for this project's tests. Engine is the stand-in's
// own class (Unity has no such type): a test host uses it to drive the world in fixed steps,
// to reset it between tests, and to keep prefabs out of the running world. It also keeps the
// registry of every live Object, which Resources.FindObjectsOfTypeAll reads.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- Registry of live objects ----

        private static readonly object s_RegistryLock = new object();
        private static readonly LinkedList<Object> s_AllObjects = new LinkedList<Object>();

        internal static void Register(Object obj)
        {
            lock (s_RegistryLock)
            {
                obj.m_RegistryNode = s_AllObjects.AddLast(obj);
            }
        }

        private static void Unregister(Object obj)
        {
            lock (s_RegistryLock)
            {
                if (obj.m_RegistryNode != null && obj.m_RegistryNode.List == s_AllObjects)
                {
                    s_AllObjects.Remove(obj.m_RegistryNode);
                }
                obj.m_RegistryNode = null;
            }
        }

        // Snapshot of every live object, scene objects and assets alike, in creation order.
        internal static List<Object> AllLiveObjects()
        {
            lock (s_RegistryLock)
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

        // True for components and GameObjects that are active in the world (not prefabs), and
        // for any other live object.
        internal static bool IsInRunningWorld(Object obj)
        {
            if (obj is GameObject go)
            {
                return go.activeInHierarchy;
            }
            if (obj is Component component)
            {
                return component.m_GameObject != null && component.m_GameObject.activeInHierarchy;
            }
            return !obj.m_Destroyed;
        }

        // ---- Prefabs ----

        private static GameObject s_PrefabRoot;

        // Hidden, never active GameObject that holds prefabs and other templates, so that they
        // never wake or update. It survives Reset together with everything under it.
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

        // Puts go under the prefab root (keeping its own activeSelf and local values) and
        // returns it. Call it before adding components so that they never get Awake.
        public static GameObject MakePrefab(GameObject go)
        {
            if (go == null)
            {
                throw new ArgumentNullException(nameof(go));
            }
            go.transform.SetParent(PrefabRoot, false);
            return go;
        }

        // True when go is the prefab root or lies under it.
        public static bool IsPrefab(GameObject go)
        {
            if (go == null || !s_PrefabRoot)
            {
                return false;
            }
            return go.transform.IsChildOf(s_PrefabRoot.transform);
        }

        internal static bool IsPrefabRootObject(GameObject go)
        {
            return !ReferenceEquals(s_PrefabRoot, null) && ReferenceEquals(go, s_PrefabRoot);
        }

        // ---- Lifecycle messages ----

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_MethodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The parameterless instance method with this name, of any access level, declared on the
        // type or any base class below the Unity base classes. Cached per type.
        internal static MethodInfo FindMessage(Type type, string methodName)
        {
            lock (s_MethodCache)
            {
                if (!s_MethodCache.TryGetValue(type, out Dictionary<string, MethodInfo> methods))
                {
                    methods = new Dictionary<string, MethodInfo>();
                    s_MethodCache[type] = methods;
                }
                if (methods.TryGetValue(methodName, out MethodInfo cached))
                {
                    return cached;
                }
                MethodInfo found = null;
                for (Type current = type; current != null && !IsUnityBaseType(current); current = current.BaseType)
                {
                    found = current.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (found != null)
                    {
                        break;
                    }
                }
                methods[methodName] = found;
                return found;
            }
        }

        internal static bool IsUnityBaseType(Type type)
        {
            return type == typeof(object) || type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(ScriptableObject);
        }

        // Calls the message if the object's type has it. Exceptions are logged, as Unity does.
        internal static void CallMessage(Object target, string methodName)
        {
            MethodInfo method = FindMessage(target.GetType(), methodName);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, null);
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

        // Brings a component on an object that is active in hierarchy to life: Awake once, then
        // OnEnable if it is an enabled Behaviour.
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
            if (behaviour.m_EnabledCalled)
            {
                return;
            }
            behaviour.m_EnabledCalled = true;
            if (behaviour is MonoBehaviour mono)
            {
                s_Live.Add(mono);
                CallMessage(mono, "OnEnable");
            }
        }

        internal static void DisableBehaviour(Behaviour behaviour)
        {
            if (!behaviour.m_EnabledCalled)
            {
                return;
            }
            behaviour.m_EnabledCalled = false;
            if (behaviour is MonoBehaviour mono)
            {
                s_Live.Remove(mono);
                CallMessage(mono, "OnDisable");
            }
        }

        // Called whenever a GameObject's activeInHierarchy may have changed (SetActive,
        // SetParent): runs Awake/OnEnable or OnDisable down the hierarchy.
        internal static void ActiveStateChanged(GameObject go, bool before, bool after)
        {
            if (before == after)
            {
                return;
            }
            if (after)
            {
                BecameActive(go);
            }
            else
            {
                BecameInactive(go);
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
                GameObject childObject = child.m_GameObject;
                if (childObject.activeSelf && childObject.activeInHierarchy)
                {
                    BecameActive(childObject);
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
                return;
            }
            if (s_InStep)
            {
                if (!s_PendingDestroy.Contains(obj))
                {
                    s_PendingDestroy.Add(obj);
                }
                return;
            }
            DestroyNow(obj);
        }

        // Destroys at once. A GameObject goes with its components and children; a component
        // alone is taken off its GameObject. Transforms can't be destroyed on their own.
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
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

        private static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                BecameInactive(go);
            }
            go.transform.SetParentRaw(null);
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            go.m_Destroying = true;
            foreach (Component component in go.m_Components.ToArray())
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

        private static void DestroyComponent(Component component)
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
            if (component.m_GameObject != null)
            {
                component.m_GameObject.m_Components.Remove(component);
            }
            MarkDestroyed(component);
        }

        private static void MarkDestroyed(Object obj)
        {
            obj.m_Destroying = true;
            obj.m_Destroyed = true;
            Unregister(obj);
            CancelInvokesOf(obj);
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
            // OnDestroy may ask for more destroys; they are carried out in the same pass.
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
            if (target == null || methodName == null)
            {
                return;
            }
            s_Invokes.Add(new PendingInvoke
            {
                target = target,
                methodName = methodName,
                dueTime = s_Clock + Math.Max(0f, time),
                order = s_InvokeOrder++
            });
        }

        internal static void CancelInvokes(MonoBehaviour target, string methodName)
        {
            s_Invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (methodName == null || i.methodName == methodName));
        }

        internal static bool HasInvoke(MonoBehaviour target, string methodName)
        {
            return s_Invokes.Exists(i => ReferenceEquals(i.target, target) && (methodName == null || i.methodName == methodName));
        }

        private static void CancelInvokesOf(Object obj)
        {
            if (obj is MonoBehaviour mono)
            {
                CancelInvokes(mono, null);
            }
        }

        // Runs the invokes that are due now, earliest first. Invokes scheduled by these calls
        // wait for a later step.
        private static void RunDueInvokes()
        {
            List<PendingInvoke> due = s_Invokes.FindAll(i => i.dueTime <= s_Clock + TimeTolerance);
            if (due.Count == 0)
            {
                return;
            }
            due.Sort((a, b) => a.dueTime != b.dueTime ? a.dueTime.CompareTo(b.dueTime) : a.order.CompareTo(b.order));
            foreach (PendingInvoke invoke in due)
            {
                if (!s_Invokes.Remove(invoke))
                {
                    // Cancelled by an earlier call in this batch.
                    continue;
                }
                if (invoke.target == null)
                {
                    continue;
                }
                MethodInfo method = FindMessage(invoke.target.GetType(), invoke.methodName);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + invoke.target.GetType().Name + "." + invoke.methodName + " couldn't be called.");
                    continue;
                }
                CallMessage(invoke.target, invoke.methodName);
            }
        }

        // ---- Stepping ----

        // Engine times are compared with this much slack so float step sums don't miss a due time.
        private const double TimeTolerance = 1e-5;

        private static double s_Clock;
        private static bool s_InStep;

        // True while Engine.Step is running a step.
        public static bool InStep
        {
            get { return s_InStep; }
        }

        internal static double Clock
        {
            get { return s_Clock; }
        }

        // Runs whole fixed steps of Time.fixedDeltaTime covering the given seconds (rounded to
        // the nearest count, at least one when seconds > 0). Each step: time advances; Start
        // (first time only), FixedUpdate, due Invokes, Update, LateUpdate for every active and
        // enabled MonoBehaviour; then the deferred Destroys. Behaviours enabled during a step
        // join from the next one.
        public static void Step(float seconds)
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("Engine.Step can't be called from inside a step.");
            }
            if (!(seconds > 0f))
            {
                return;
            }
            float dt = Time.fixedDeltaTime;
            int steps = (int)Math.Round(seconds / dt, MidpointRounding.AwayFromZero);
            if (steps < 1)
            {
                steps = 1;
            }
            for (int i = 0; i < steps; i++)
            {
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

        private static void CallOnLive(MonoBehaviour[] live, string methodName)
        {
            foreach (MonoBehaviour behaviour in live)
            {
                // Those that never got Start (disabled before it) are skipped, as in Unity.
                if (IsLive(behaviour) && behaviour.m_Started)
                {
                    CallMessage(behaviour, methodName);
                }
            }
        }

        // Destroys every scene object (everything not under the prefab root), drops pending
        // invokes and destroys, and sets time and input back to the start. Assets such as
        // ScriptableObjects, materials and prefabs are kept.
        public static void Reset()
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("Engine.Reset can't be called from inside a step.");
            }
            foreach (Object obj in AllLiveObjects())
            {
                if (obj is GameObject go && !go.m_Destroyed && go.transform.parent == null && !IsPrefabRootObject(go))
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
            Networking.NetworkServer.ResetSpawned();
        }
    }
}
