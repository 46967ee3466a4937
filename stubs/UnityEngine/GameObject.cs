// Stand-in for UnityEngine's GameObject (Unity engine): components, active state, tag and layer,
// Find among the active scene objects, and SendMessage to its MonoBehaviours by method name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        /// <summary>False for prefab assets made while Host.MakingPrefabs was true.</summary>
        internal readonly bool isScene;
        readonly Transform m_Transform;
        string m_Tag = "Untagged";

        /// <summary>
        /// Any int is stored here, whereas Unity's layer setter accepts only 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer;

        public GameObject(string name)
        {
            m_Name = name;
            isScene = !Host.MakingPrefabs;
            Engine.objects.Add(this);
            m_Transform = new Transform();
            Attach(m_Transform);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, and null turns into Untagged; Unity throws for a tag that
            // is not defined in the project's tag list.
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
                return;
            bool wasActive = activeInHierarchy;
            m_Active = value;
            if (activeInHierarchy != wasActive)
                Engine.HierarchyChanged(this);
        }

        /// <summary>An active scene object by name (the first made).</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                if (gameObject.isScene && !gameObject.m_Destroyed && gameObject.m_Name == name && gameObject.activeInHierarchy)
                    return gameObject;
            }
            return null;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            components.Add(component);
            Engine.Register(component);
        }

        /// <summary>Adds the component (and first the ones its [RequireComponent] names); Awake/OnEnable at once when active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
                throw new ArgumentException("A GameObject always has exactly one Transform.");
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                    AddComponent(require.m_Type0);
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Cloner.FillEmptyFields(component);
            Attach(component);
            if (component is MonoBehaviour)
                Engine.Refresh((MonoBehaviour)component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                    return component;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T)
                    return (T)(object)component;
            }
            return default(T);
        }

        /// <summary>
        /// The options argument is ignored, so a missing receiver never logs anything; in Unity the
        /// default RequireReceiver option logs an error when no method answers.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Send(methodName, null, false);
        }

        /// <summary>
        /// Options are ignored here as well, unlike Unity, which logs an error for a missing
        /// receiver under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Send(methodName, value, true);
        }

        /// <summary>
        /// Calls the method of that name on every MonoBehaviour of this (active) object, enabled or
        /// not: the most derived one taking the value (or nothing). A missing receiver is no error
        /// (the game only sends with DontRequireReceiver).
        /// </summary>
        void Send(string methodName, object value, bool hasValue)
        {
            if (m_Destroyed || !activeInHierarchy)
                return;
            foreach (Component component in components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.m_Destroyed)
                    continue;
                MethodInfo method = Pick(Engine.MessageMethods(behaviour.GetType(), methodName), value, hasValue);
                if (method == null)
                    continue;
                if (method.GetParameters().Length == 1)
                    Engine.Call(behaviour, method, value);
                else
                    Engine.Call(behaviour, method);
            }
        }

        static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue)
        {
            if (hasValue)
            {
                foreach (MethodInfo method in methods)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length != 1)
                        continue;
                    Type type = parameters[0].ParameterType;
                    if (value == null ? (!type.IsValueType || Nullable.GetUnderlyingType(type) != null) : type.IsInstanceOfType(value))
                        return method;
                }
            }
            foreach (MethodInfo method in methods)
            {
                if (method.GetParameters().Length == 0)
                    return method;
            }
            return null;
        }
    }
}
