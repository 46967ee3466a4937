// Stand-in for UnityEngine's Object (Unity engine): name, a destroyed object comparing equal to
// null, Destroy (at the end of the frame), Instantiate (see Cloner) and FindObjectOfType(s) over
// the active scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = string.Empty;
        internal bool m_Destroyed;
        internal bool m_PendingDestroy;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsNull(Object item)
        {
            return ReferenceEquals(item, null) || item.m_Destroyed;
        }

        public static implicit operator bool(Object item)
        {
            return !IsNull(item);
        }

        public static bool operator ==(Object left, Object right)
        {
            bool leftNull = IsNull(left);
            bool rightNull = IsNull(right);
            if (leftNull || rightNull)
                return leftNull && rightNull;
            return ReferenceEquals(left, right);
        }

        public static bool operator !=(Object left, Object right)
        {
            return !(left == right);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && m_Destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>A copy of the object tree (see Cloner), a scene object with Awake/OnEnable at once when active.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            return Cloner.Instantiate(original);
        }

        /// <summary>The first component (or GameObject) of that type on an active scene object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = FindAll(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>All of them, in an array of that element type (so it casts to Component[] and the like).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = FindAll(type, false);
            Array array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                array.SetValue(found[i], i);
            return (Object[])array;
        }

        static List<Object> FindAll(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject gameObject in Engine.objects)
            {
                if (!gameObject.isScene || gameObject.m_Destroyed || !gameObject.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(gameObject))
                    found.Add(gameObject);
                foreach (Component component in gameObject.components)
                {
                    if (type.IsInstanceOfType(component))
                        found.Add(component);
                }
                if (firstOnly && found.Count > 0)
                    break;
            }
            return found;
        }
    }
}
