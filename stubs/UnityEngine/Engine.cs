// Stand-in for the Unity engine's player loop (Unity engine): the registry of live objects, the
// calls of the lifecycle methods by name (non-public included, the most derived one winning), the
// frame order and the deferred destruction.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>Every GameObject not destroyed yet, scene objects and prefabs, in creation order.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        static readonly List<Object> destroyQueue = new List<Object>();
        static bool sweepNeeded;

        internal static bool building;
        internal static int cloning;
        internal static bool stepping;
        internal static int frame;

        /// <summary>No lifecycle calls while the start builds its scene or a clone is being put together.</summary>
        internal static bool Deferred
        {
            get { return building || cloning > 0; }
        }

        // ---- lifecycle methods, looked up by name once per type ----

        internal sealed class Methods
        {
            internal MethodInfo awake, start, update, lateUpdate, onEnable, onDisable, onDestroy;
            internal MethodInfo onApplicationQuit, onTriggerEnter, onTriggerExit;
        }

        const BindingFlags Declared = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Methods> methodsByType = new Dictionary<Type, Methods>();
        static readonly Dictionary<(Type, string), MethodInfo[]> messageMethods = new Dictionary<(Type, string), MethodInfo[]>();

        internal static Methods MethodsOf(Type type)
        {
            Methods methods;
            if (!methodsByType.TryGetValue(type, out methods))
            {
                methods = new Methods
                {
                    awake = FindMethod(type, "Awake", 0),
                    start = FindMethod(type, "Start", 0),
                    update = FindMethod(type, "Update", 0),
                    lateUpdate = FindMethod(type, "LateUpdate", 0),
                    onEnable = FindMethod(type, "OnEnable", 0),
                    onDisable = FindMethod(type, "OnDisable", 0),
                    onDestroy = FindMethod(type, "OnDestroy", 0),
                    onApplicationQuit = FindMethod(type, "OnApplicationQuit", 0),
                    onTriggerEnter = FindMethod(type, "OnTriggerEnter", 1),
                    onTriggerExit = FindMethod(type, "OnTriggerExit", 1),
                };
                methodsByType[type] = methods;
            }
            return methods;
        }

        static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            foreach (MethodInfo method in MessageMethods(type, name))
            {
                if (method.GetParameters().Length == parameterCount)
                    return method;
            }
            return null;
        }

        /// <summary>Methods of that name with at most one parameter, the most derived class first.</summary>
        internal static MethodInfo[] MessageMethods(Type type, string name)
        {
            MethodInfo[] found;
            if (!messageMethods.TryGetValue((type, name), out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(Declared))
                    {
                        if (method.Name == name && method.GetParameters().Length <= 1 && !method.IsGenericMethodDefinition)
                            list.Add(method);
                    }
                }
                found = list.ToArray();
                messageMethods[(type, name)] = found;
            }
            return found;
        }

        internal static object Call(object target, MethodInfo method, params object[] arguments)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Report(exception);
                return null;
            }
        }

        internal static void Report(Exception exception)
        {
            string text = exception.ToString();
            Host.Errors.Add(text);
            Console.Error.WriteLine(text);
        }

        // ---- registration and state changes ----

        internal static void Register(Component component)
        {
            if (!component.gameObject.isScene)
                return;
            if (component is MonoBehaviour)
                behaviours.Add((MonoBehaviour)component);
            else if (component is Collider)
                colliders.Add((Collider)component);
            else if (component is Rigidbody)
                bodies.Add((Rigidbody)component);
        }

        /// <summary>
        /// Brings a behaviour in line with its object's state: Awake once the object is active in
        /// the hierarchy, OnEnable/OnDisable as it becomes active-and-enabled or stops being so.
        /// </summary>
        internal static void Refresh(MonoBehaviour behaviour)
        {
            GameObject gameObject = behaviour.gameObject;
            if (Deferred || behaviour.m_Destroyed || !gameObject.isScene)
                return;
            Methods methods = MethodsOf(behaviour.GetType());
            if (!gameObject.activeInHierarchy)
            {
                if (behaviour.live)
                {
                    behaviour.live = false;
                    Call(behaviour, methods.onDisable);
                }
                return;
            }
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, methods.awake);
                if (behaviour.m_Destroyed || !gameObject.activeInHierarchy)
                    return;
            }
            if (behaviour.m_Enabled && !behaviour.live)
            {
                behaviour.live = true;
                Call(behaviour, methods.onEnable);
            }
            else if (!behaviour.m_Enabled && behaviour.live)
            {
                behaviour.live = false;
                Call(behaviour, methods.onDisable);
            }
        }

        /// <summary>After an object's activeSelf or parent changed: every behaviour below follows, and inactive ones lose their coroutines.</summary>
        internal static void HierarchyChanged(GameObject root)
        {
            if (Deferred || !root.isScene)
                return;
            foreach (GameObject gameObject in Subtree(root))
            {
                bool active = gameObject.activeInHierarchy;
                foreach (Component component in gameObject.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null)
                        continue;
                    if (!active)
                        behaviour.StopAllCoroutines();
                    Refresh(behaviour);
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root.transform, list);
            return list;
        }

        static void AddSubtree(Transform transform, List<GameObject> list)
        {
            list.Add(transform.gameObject);
            foreach (Transform child in transform.children.ToArray())
                AddSubtree(child, list);
        }

        internal static void WakeAll()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (!gameObject.isScene || gameObject.m_Destroyed)
                    continue;
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour)
                        Refresh((MonoBehaviour)component);
                }
            }
        }

        // ---- the frame ----

        internal static void Step()
        {
            stepping = true;
            frame++;
            try
            {
                Time.Advance(Host.FrameStep);
                Input.RollOver();
                if (Time.deltaTime > 0f)
                    Physics.Simulate(Time.deltaTime);

                MonoBehaviour[] snapshot = behaviours.ToArray();
                foreach (MonoBehaviour behaviour in snapshot)
                {
                    if (behaviour.live && !behaviour.started && !behaviour.m_Destroyed)
                    {
                        behaviour.started = true;
                        // A Start that returns IEnumerator is only called here, so the iterator's
                        // body never runs. Unity runs such a Start as a coroutine.
                        Call(behaviour, MethodsOf(behaviour.GetType()).start);
                    }
                }
                foreach (MonoBehaviour behaviour in snapshot)
                {
                    if (behaviour.live && behaviour.started && !behaviour.m_Destroyed)
                        Run(behaviour.UpdateAction);
                }
                RunCoroutines();
                foreach (MonoBehaviour behaviour in snapshot)
                {
                    if (behaviour.live && behaviour.started && !behaviour.m_Destroyed)
                        Run(behaviour.LateUpdateAction);
                }

                while (destroyQueue.Count > 0)
                {
                    Object target = destroyQueue[0];
                    destroyQueue.RemoveAt(0);
                    DestroyNow(target);
                }
                Sweep();
                SceneManagement.SceneManager.LoadPending();
            }
            finally
            {
                stepping = false;
            }
        }

        static void Run(Action action)
        {
            if (action == null)
                return;
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Report(exception);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                    continue;
                MonoBehaviour owner = coroutine.owner;
                if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
                {
                    coroutine.Finish();
                    continue;
                }
                if (coroutine.lastFrame != frame && coroutine.Ready)
                    coroutine.Resume();
            }
            // A coroutine waiting for one that ended in this pass goes on in the same frame.
            bool resumed = true;
            while (resumed)
            {
                resumed = false;
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (!coroutine.done && coroutine.waitFor != null && coroutine.waitFor.done && coroutine.lastFrame != frame
                        && !coroutine.owner.m_Destroyed && coroutine.owner.gameObject.activeInHierarchy && coroutine.Ready)
                    {
                        coroutine.Resume();
                        resumed = true;
                    }
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        // ---- destruction ----

        internal static void Destroy(Object target)
        {
            if (ReferenceEquals(target, null) || target.m_Destroyed || target.m_PendingDestroy)
                return;
            target.m_PendingDestroy = true;
            // Outside a frame the target is torn down and swept at once. Unity's Destroy always
            // waits until after the current Update loop. Inside Step, the queue is emptied after
            // LateUpdate, as in Unity.
            if (stepping)
                destroyQueue.Add(target);
            else
            {
                DestroyNow(target);
                Sweep();
            }
        }

        static void DestroyNow(Object target)
        {
            if (target.m_Destroyed)
                return;
            sweepNeeded = true;
            if (target is GameObject)
                DestroyGameObject((GameObject)target);
            else if (target is Transform)
            {
                target.m_PendingDestroy = false;
                Debug.LogError("Destroying the Transform component is not allowed; destroy its GameObject.");
            }
            else if (target is Component)
            {
                Component component = (Component)target;
                Retire(component);
                component.gameObject.components.Remove(component);
            }
            else
                target.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> all = Subtree(root);
            foreach (GameObject gameObject in all)
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.live)
                    {
                        behaviour.live = false;
                        Call(behaviour, MethodsOf(behaviour.GetType()).onDisable);
                    }
                }
            }
            foreach (GameObject gameObject in all)
            {
                foreach (Component component in gameObject.components.ToArray())
                    Retire(component);
                gameObject.m_Destroyed = true;
            }
            root.transform.Detach();
        }

        /// <summary>OnDisable (if still enabled), OnDestroy (if it ever woke), coroutines stopped, marked destroyed.</summary>
        static void Retire(Component component)
        {
            if (component.m_Destroyed)
                return;
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Methods methods = MethodsOf(behaviour.GetType());
                if (behaviour.live)
                {
                    behaviour.live = false;
                    Call(behaviour, methods.onDisable);
                }
                behaviour.StopAllCoroutines();
                if (behaviour.awoken)
                    Call(behaviour, methods.onDestroy);
            }
            component.m_Destroyed = true;
        }

        static void Sweep()
        {
            if (!sweepNeeded)
                return;
            sweepNeeded = false;
            objects.RemoveAll(item => item.m_Destroyed);
            behaviours.RemoveAll(item => item.m_Destroyed);
            colliders.RemoveAll(item => item.m_Destroyed);
            bodies.RemoveAll(item => item.m_Destroyed);
        }

        /// <summary>Host.Reset: everything is destroyed (OnDisable/OnDestroy run), prefabs too.</summary>
        internal static void Clear()
        {
            building = false;
            cloning = 0;
            destroyQueue.Clear();
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (!gameObject.m_Destroyed && gameObject.transform.parent == null)
                    DestroyNow(gameObject);
            }
            foreach (GameObject gameObject in objects)
                gameObject.m_Destroyed = true;
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            bodies.Clear();
            coroutines.Clear();
            frame = 0;
            sweepNeeded = false;
        }

        /// <summary>Application.Quit: OnApplicationQuit on every behaviour of the active objects.</summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.m_Destroyed && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, MethodsOf(behaviour.GetType()).onApplicationQuit);
            }
        }
    }
}
