// Stand-in for what Unity's Object.Instantiate does, written for this project. A GameObject (or a
// component's) is copied with its hierarchy; components get their serialized fields (public or
// [SerializeField], not [NonSerialized]) copied, with references into the copy remapped. Other
// objects (materials, ScriptableObjects) get a memberwise copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Nesting limit for plain serializable classes, as Unity has one.
        private const int MaxDepth = 10;

        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new ReferenceComparer());
            GameObject rootCopy = CopyHierarchy(sourceRoot, map);
            rootCopy.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source && !(pair.Key is Transform))
                {
                    if (source is Behaviour behaviour)
                    {
                        ((Behaviour)pair.Value).m_Enabled = behaviour.enabled;
                    }
                    for (Type type = source.GetType(); !Engine.IsUnityBaseType(type); type = type.BaseType)
                    {
                        CopyDeclaredFields(type, source, pair.Value, map, 0);
                    }
                }
            }

            // Placed while still inactive; it wakes (Awake, OnEnable) only with all fields in place.
            Transform from = sourceRoot.transform;
            Transform to = rootCopy.transform;
            to.SetParentRaw(parent);
            to.localScale = from.localScale;
            if (position.HasValue)
            {
                to.position = position.Value;
                to.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent != null)
            {
                to.localPosition = from.localPosition;
                to.localRotation = from.localRotation;
            }
            else
            {
                to.position = from.position;
                to.rotation = from.rotation;
            }
            if (sourceRoot.activeSelf)
            {
                rootCopy.SetActive(true);
            }
            return map[original];
        }

        // Inactive copies of the GameObjects with blank components, recorded original -> copy.
        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.m_Components)
            {
                if (!(component is Transform) && !component.m_Destroyed)
                {
                    map[component] = copy.AddComponentRaw(component.GetType());
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                if (!child.m_Destroyed)
                {
                    GameObject childCopy = CopyHierarchy(child.gameObject, map);
                    childCopy.m_ActiveSelf = child.gameObject.activeSelf;
                    childCopy.transform.SetParentRaw(copy.transform);
                    childCopy.transform.localPosition = child.localPosition;
                    childCopy.transform.localRotation = child.localRotation;
                    childCopy.transform.localScale = child.localScale;
                }
            }
            return copy;
        }

        private static void CopyDeclaredFields(Type type, object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Readonly instance fields pass this test and are copied, while Unity leaves them
                // out of serialization, so a clone here gets copies of the original's readonly
                // lists and values where Unity's keeps its own defaults.
                bool serialized = !field.IsLiteral && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
                if (serialized && TryCopyValue(field.GetValue(source), field.FieldType, map, depth, out object copied))
                {
                    field.SetValue(target, copied);
                }
            }
        }

        // False for what Unity doesn't serialize (delegates, dictionaries, interfaces, classes
        // without [Serializable], nested containers); those keep the new instance's default.
        private static bool TryCopyValue(object value, Type declaredType, Dictionary<Object, Object> map, int depth, out object copied)
        {
            copied = value;
            if (typeof(Object).IsAssignableFrom(declaredType))
            {
                if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                {
                    copied = mapped;
                }
                return true;
            }
            if (declaredType.IsPrimitive || declaredType.IsEnum || declaredType == typeof(string) || declaredType == typeof(decimal))
            {
                return true;
            }
            bool isList = declaredType.IsGenericType && declaredType.GetGenericTypeDefinition() == typeof(List<>);
            if (declaredType.IsArray || isList)
            {
                Type elementType = isList ? declaredType.GetGenericArguments()[0] : declaredType.GetElementType();
                if ((declaredType.IsArray && declaredType.GetArrayRank() != 1) || !IsSerializableType(elementType))
                {
                    return false;
                }
                IList source = (IList)value ?? new object[0];
                IList result = isList ? (IList)Activator.CreateInstance(declaredType) : Array.CreateInstance(elementType, source.Count);
                for (int i = 0; i < source.Count; i++)
                {
                    TryCopyValue(source[i], elementType, map, depth, out object element);
                    if (isList)
                    {
                        result.Add(element);
                    }
                    else
                    {
                        result[i] = element;
                    }
                }
                copied = result;
                return true;
            }
            if (declaredType.IsValueType)
            {
                // The boxed struct is copied whole, then its fields again so references get remapped.
                if (value != null && depth < MaxDepth)
                {
                    CopyFieldsOfPlainType(value.GetType(), value, value, map, depth + 1);
                }
                return value != null;
            }
            if (!IsSerializablePlainClass(declaredType))
            {
                return false;
            }
            copied = null;
            if (depth < MaxDepth)
            {
                // Unity fills empty serializable class fields with a new instance.
                copied = CreatePlainInstance(value?.GetType() ?? declaredType);
                if (value != null)
                {
                    CopyFieldsOfPlainType(value.GetType(), value, copied, map, depth + 1);
                }
            }
            return true;
        }

        private static void CopyFieldsOfPlainType(Type type, object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type current = type; current != null && current != typeof(object) && current != typeof(ValueType); current = current.BaseType)
            {
                CopyDeclaredFields(current, source, target, map, depth);
            }
        }

        private static bool IsSerializableType(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) || type.IsValueType)
            {
                return true;
            }
            bool container = type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
            return !container && (type == typeof(string) || IsSerializablePlainClass(type));
        }

        private static bool IsSerializablePlainClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && (type.Attributes & TypeAttributes.Serializable) != 0
                && !typeof(IDictionary).IsAssignableFrom(type) && !typeof(Type).IsAssignableFrom(type);
        }

        private static object CreatePlainInstance(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : FormatterServices.GetUninitializedObject(type);
        }

        // Keys compared by reference, so destroyed objects don't collide.
        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
