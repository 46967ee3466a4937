// Stand-in for UnityEngine's Object.Instantiate (Unity engine): a deep copy of the GameObject tree
// whose components get their serialized fields copied (public or [SerializeField]; lists and
// arrays as new ones; references into the copied tree pointing at the copy's parts).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The copy stands at the original's world position and rotation, with no parent.</summary>
        internal static GameObject Instantiate(GameObject source)
        {
            if (Object.IsNull(source))
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            Engine.cloning++;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map, 0);
                }
                copy.name = source.name + "(Clone)";
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            finally
            {
                Engine.cloning--;
            }
            Engine.HierarchyChanged(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_Active = source.m_Active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            Transform transform = copy.transform;
            transform.localPosition = source.transform.localPosition;
            transform.localRotation = source.transform.localRotation;
            transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = transform;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(componentCopy);
                map[component] = componentCopy;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.Attach(transform);
            return copy;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!serializedFields.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                            continue;
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                            list.Add(field);
                    }
                }
                fields = list.ToArray();
                serializedFields[type] = fields;
            }
            return fields;
        }

        /// <summary>
        /// As Unity's deserialization leaves them for a component of a loaded scene: serialized
        /// strings, lists, arrays and serializable classes that are null become empty ones.
        /// </summary>
        internal static void FillEmptyFields(Component component)
        {
            foreach (FieldInfo field in SerializedFields(component.GetType()))
            {
                Type type = field.FieldType;
                if (type.IsValueType || typeof(Object).IsAssignableFrom(type) || field.GetValue(component) != null)
                    continue;
                object value;
                if (type == typeof(string))
                    field.SetValue(component, string.Empty);
                else if (TryCopy(null, type, null, 0, out value))
                    field.SetValue(component, value);
            }
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                object value;
                if (TryCopy(field.GetValue(source), field.FieldType, map, depth, out value))
                    field.SetValue(target, value);
            }
        }

        /// <summary>The copy of a serialized value; false when Unity would not serialize a field of that type.</summary>
        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
                return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object mapped;
                if (value != null && map.TryGetValue((Object)value, out mapped))
                    copy = mapped;
                return true;
            }
            // A serializable struct is copied as one whole value, so an object reference held
            // inside it still points at the original's part. Unity serializes such a struct field
            // by field and points that reference at the copy.
            if (type.IsValueType)
                return type.Namespace == "UnityEngine" || type.IsDefined(typeof(SerializableAttribute), false);
            if (depth >= MaxDepth)
                return false;
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                if (type.GetArrayRank() != 1 || !Serializable(elementType))
                    return false;
                Array array = value as Array;
                Array arrayCopy = Array.CreateInstance(elementType, array == null ? 0 : array.Length);
                for (int i = 0; i < arrayCopy.Length; i++)
                {
                    object element;
                    TryCopy(array.GetValue(i), elementType, map, depth + 1, out element);
                    arrayCopy.SetValue(element, i);
                }
                copy = arrayCopy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.GetGenericArguments()[0];
                if (!Serializable(elementType))
                    return false;
                IList list = (IList)Activator.CreateInstance(type);
                if (value != null)
                {
                    foreach (object item in (IList)value)
                    {
                        object element;
                        TryCopy(item, elementType, map, depth + 1, out element);
                        list.Add(element);
                    }
                }
                copy = list;
                return true;
            }
            if (IsSerializableClass(type))
            {
                object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                if (value != null)
                    CopyFields(value, instance, map, depth + 1);
                copy = instance;
                return true;
            }
            return false;
        }

        static bool Serializable(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && (type.Namespace == "UnityEngine" || type.IsDefined(typeof(SerializableAttribute), false)))
                || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                || (type.IsArray && type.GetArrayRank() == 1)
                || IsSerializableClass(type);
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericTypeDefinition
                && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }
    }
}
