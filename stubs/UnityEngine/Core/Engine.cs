// Stand-in for Unity's player loop and scene: boots the game, steps frames, sends messages, destroys objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        private static readonly List<GameObject> SceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> PendingDestroy = new List<Object>();
        private static readonly object QueueGate = new object();
        private static List<Action> updateQueue = new List<Action>();
        private static List<Action> lateQueue = new List<Action>();
        private static readonly FrameSynchronizationContext Context = new FrameSynchronizationContext();
        private static readonly List<Assembly> KnownAssemblies = new List<Assembly>();
        private static readonly HashSet<Assembly> InitializedAssemblies = new HashSet<Assembly>();

        // Stage 2 of a frame, after physics (FishNet delivers last frame's messages here).
        internal static event Action EarlyUpdate;

        // Stage 4 of a frame, with deltaTime (DOTween advances its tweens here).
        internal static event Action<float> OnUpdate;

        // Raised by Reset so that other stand-ins clear their state.
        internal static event Action OnReset;

        public static bool QuitRequested { get; internal set; }

        public static int ExitCode { get; internal set; }

        // Live scene objects (not prefab assets), in creation order.
        internal static IEnumerable<GameObject> AllGameObjects
        {
            get { return SceneObjects.Where(go => go.IsAlive).ToArray(); }
        }

        // Assemblies given to Boot (and this one): searched first when JSON names a type.
        internal static IReadOnlyList<Assembly> Assemblies
        {
            get { return KnownAssemblies; }
        }

        // Installs the frame SynchronizationContext on this thread and runs the [RuntimeInitializeOnLoadMethod] methods.
        public static void Boot(params Assembly[] assemblies)
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            List<Assembly> toScan = new List<Assembly> { typeof(Engine).Assembly };
            if (assemblies != null)
            {
                toScan.AddRange(assemblies.Where(a => a != null));
            }
            foreach (Assembly assembly in toScan.Distinct())
            {
                if (!KnownAssemblies.Contains(assembly))
                {
                    KnownAssemblies.Add(assembly);
                }
                if (InitializedAssemblies.Add(assembly))
                {
                    RunInitializers(assembly);
                }
            }
        }

        private static void RunInitializers(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                types = exception.Types.Where(t => t != null).ToArray();
            }
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Every such method runs at Boot, sorted by type name and then method name, whatever
            // its RuntimeInitializeLoadType; Unity instead runs each one at the stage its load
            // type names and gives no order among them.
            IEnumerable<MethodInfo> methods = types
                .OrderBy(t => t.FullName, StringComparer.Ordinal)
                .SelectMany(t => t.GetMethods(flags).OrderBy(m => m.Name, StringComparer.Ordinal))
                .Where(m => m.GetParameters().Length == 0 && !m.ContainsGenericParameters
                    && m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false));
            foreach (MethodInfo method in methods)
            {
                try
                {
                    method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                }
            }
        }

        // One frame: physics, early update, Start/Update, OnUpdate, Update continuations and posts,
        // LateUpdate, LastPostLateUpdate continuations and posts, then the objects destroyed this frame.
        public static void Step(float deltaTime)
        {
            SynchronizationContext.SetSynchronizationContext(Context);
            Time.BeginFrame(deltaTime);
            List<Action> updates;
            List<Action> lates;
            lock (QueueGate)
            {
                updates = updateQueue;
                lates = lateQueue;
                updateQueue = new List<Action>();
                lateQueue = new List<Action>();
            }

            // As in Unity's player loop, the physics step (FixedUpdate) comes before the network's messages (Update).
            try
            {
                UnityEngine.Physics.Step();
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
            }

            Raise(EarlyUpdate);

            MonoBehaviour[] snapshot = Behaviours.ToArray();
            foreach (MonoBehaviour behaviour in snapshot)
            {
                if (!behaviour.HasStarted && IsRunnable(behaviour))
                {
                    behaviour.HasStarted = true;
                    MessageDispatcher.Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in snapshot)
            {
                if (behaviour.HasStarted && IsRunnable(behaviour))
                {
                    MessageDispatcher.Send(behaviour, "Update");
                }
            }

            Raise(OnUpdate, deltaTime);
            Run(updates);
            Context.Drain();

            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.HasStarted && IsRunnable(behaviour))
                {
                    MessageDispatcher.Send(behaviour, "LateUpdate");
                }
            }

            Run(lates);
            Context.Drain();
            ProcessDestroys();
        }

        // Runs the continuation in that stage of the next Step.
        internal static void Enqueue(FrameTiming timing, Action continuation)
        {
            lock (QueueGate)
            {
                (timing == FrameTiming.Update ? updateQueue : lateQueue).Add(continuation);
            }
        }

        // Calls message `method` with one argument on every enabled MonoBehaviour of the object.
        internal static void SendMessage(GameObject target, string method, object argument)
        {
            if (target == null)
            {
                return;
            }
            foreach (Component component in target.ComponentList.ToArray())
            {
                if (component is MonoBehaviour behaviour && behaviour.IsAlive && behaviour.enabled)
                {
                    MessageDispatcher.Send(behaviour, method, argument);
                }
            }
        }

        // A fresh world: the scene unloaded (OnDestroy on every object, as Unity does), queues emptied, time at 0,
        // no quit request.
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Object.Destroy(go);
                }
            }
            ProcessDestroys();
            foreach (GameObject go in SceneObjects)
            {
                MarkDestroyed(go);
            }
            SceneObjects.Clear();
            Behaviours.Clear();
            PendingDestroy.Clear();
            lock (QueueGate)
            {
                updateQueue.Clear();
                lateQueue.Clear();
            }
            Context.Clear();
            AssetLoader.Clear();
            Time.Reset();
            QuitRequested = false;
            ExitCode = 0;
            Raise(OnReset);
        }

        internal static void AddToScene(GameObject go)
        {
            go.IsInScene = true;
            SceneObjects.Add(go);
        }

        // Puts a built hierarchy (an Instantiate copy) into the scene, then sends Awake where it is active.
        internal static void AddTreeToScene(GameObject root)
        {
            Register(root);
            AwakeTree(root);
        }

        private static void Register(GameObject go)
        {
            AddToScene(go);
            foreach (Component component in go.ComponentList)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Behaviours.Add(behaviour);
                }
            }
            foreach (Transform child in go.transform.ChildList)
            {
                Register(child.gameObject);
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                Behaviours.Add(behaviour);
                if (component.gameObject.activeInHierarchy)
                {
                    behaviour.HasAwoken = true;
                    MessageDispatcher.Send(behaviour, "Awake");
                }
            }
        }

        // Awake for the components of an active scene hierarchy that have not had it yet.
        internal static void AwakeTree(GameObject go)
        {
            if (!go.IsInScene || !go.IsAlive || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.ComponentList.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.HasAwoken && behaviour.IsAlive
                    && go.activeInHierarchy)
                {
                    behaviour.HasAwoken = true;
                    MessageDispatcher.Send(behaviour, "Awake");
                }
            }
            foreach (Transform child in go.transform.ChildList.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static void MarkForDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.IsDestroyed || obj.IsMarkedForDestroy)
            {
                return;
            }
            GameObject owner = obj is Component component ? component.gameObject : obj as GameObject;
            if (owner != null && !owner.IsInScene)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ")");
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                return;
            }
            obj.IsMarkedForDestroy = true;
            PendingDestroy.Add(obj);
        }

        private static void ProcessDestroys()
        {
            for (int round = 0; PendingDestroy.Count > 0 && round < 100; round++)
            {
                Object[] batch = PendingDestroy.ToArray();
                PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            SceneObjects.RemoveAll(go => go.IsDestroyed);
            Behaviours.RemoveAll(b => b.IsDestroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject member in tree)
                {
                    foreach (Component component in member.ComponentList.ToArray())
                    {
                        if (component is MonoBehaviour behaviour && behaviour.HasAwoken && !behaviour.IsDestroyed)
                        {
                            MessageDispatcher.Send(behaviour, "OnDestroy");
                        }
                    }
                }
                go.transform.SetParentRaw(null);
                foreach (GameObject member in tree)
                {
                    MarkDestroyed(member);
                }
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.HasAwoken)
                {
                    MessageDispatcher.Send(behaviour, "OnDestroy");
                }
                if (component.gameObject != null)
                {
                    component.gameObject.ComponentList.Remove(component);
                }
                component.IsDestroyed = true;
            }
            else
            {
                obj.IsDestroyed = true;
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.ChildList)
            {
                Collect(child.gameObject, tree);
            }
        }

        // Marks a GameObject, its components and its children destroyed, without messages.
        internal static void MarkDestroyed(GameObject go)
        {
            go.IsDestroyed = true;
            foreach (Component component in go.ComponentList)
            {
                component.IsDestroyed = true;
            }
            foreach (Transform child in go.transform.ChildList)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static bool IsRunnable(MonoBehaviour behaviour)
        {
            GameObject go = behaviour.gameObject;
            return !behaviour.IsDestroyed && behaviour.enabled && behaviour.HasAwoken && go != null && go.IsInScene
                && !go.IsDestroyed && go.activeInHierarchy;
        }

        private static void Run(List<Action> actions)
        {
            foreach (Action action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                }
            }
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                }
            }
        }

        private static void Raise(Action<float> handlers, float value)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action<float> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(value);
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                }
            }
        }
    }
}
