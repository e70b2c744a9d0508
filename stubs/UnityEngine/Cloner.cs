// Stand-in for what Unity's Object.Instantiate does, written for this project's tests. It is not
// Unity's code. A GameObject (or a Component's GameObject) is copied with its whole hierarchy;
// components are new instances of the same types whose serialized fields (public or
// [SerializeField], not [NonSerialized]) are copied, with references into the copied hierarchy
// pointed at the copies. Other objects (materials, ScriptableObjects) get a memberwise copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Nesting limit for plain serializable classes, as Unity has one.
        private const int MaxDepth = 10;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            GameObject sourceRoot;
            if (original is GameObject go)
            {
                sourceRoot = go;
            }
            else if (original is Component component && component.gameObject != null)
            {
                sourceRoot = component.gameObject;
            }
            else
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
                if (pair.Key is Component sourceComponent && !(pair.Key is Transform))
                {
                    CopyComponent(sourceComponent, (Component)pair.Value, map);
                }
            }

            // Place the root while everything is still inactive.
            Transform sourceTransform = sourceRoot.transform;
            Transform copyTransform = rootCopy.transform;
            copyTransform.SetParentRaw(parent);
            copyTransform.localScale = sourceTransform.localScale;
            if (position.HasValue)
            {
                copyTransform.position = position.Value;
                copyTransform.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent != null && !worldSpace)
            {
                copyTransform.localPosition = sourceTransform.localPosition;
                copyTransform.localRotation = sourceTransform.localRotation;
            }
            else
            {
                copyTransform.position = sourceTransform.position;
                copyTransform.rotation = sourceTransform.rotation;
            }

            // Waking the copy (Awake, OnEnable) happens only now, with all fields in place.
            if (sourceRoot.activeSelf)
            {
                rootCopy.SetActive(true);
            }

            return map[original];
        }

        // Builds the copy's GameObjects, transforms and (blank) components, all inactive at the
        // root, and records original -> copy for each of them.
        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;

            foreach (Component component in source.m_Components)
            {
                if (component is Transform || component.m_Destroyed)
                {
                    continue;
                }
                map[component] = copy.AddComponentRaw(component.GetType());
            }

            foreach (Transform child in source.transform.m_Children)
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.SetActiveSelfRaw(child.gameObject.activeSelf);
                childCopy.transform.SetParentRaw(copy.transform);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
                childCopy.transform.localScale = child.localScale;
            }
            return copy;
        }

        private static void CopyComponent(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour sourceBehaviour)
            {
                ((Behaviour)copy).SetEnabledRaw(sourceBehaviour.enabled);
            }
            for (Type type = source.GetType(); type != null && !Engine.IsUnityBaseType(type); type = type.BaseType)
            {
                CopyDeclaredFields(type, source, copy, map, 0);
            }
        }

        // Serialized fields: public or [SerializeField], not static, not const, not [NonSerialized].
        private static bool IsSerializedField(FieldInfo field)
        {
            if (field.IsStatic || field.IsLiteral || field.IsNotSerialized)
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        private static void CopyDeclaredFields(Type type, object source, object target, Dictionary<Object, Object> map, int depth)
        {
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            foreach (FieldInfo field in fields)
            {
                if (!IsSerializedField(field))
                {
                    continue;
                }
                object value = field.GetValue(source);
                if (TryCopyValue(value, field.FieldType, map, depth, out object copied))
                {
                    field.SetValue(target, copied);
                }
            }
        }

        // Copies one serialized value. Returns false for types Unity doesn't serialize
        // (delegates, dictionaries, interfaces, plain classes without [Serializable], ...), which
        // are then left at the new instance's default.
        private static bool TryCopyValue(object value, Type declaredType, Dictionary<Object, Object> map, int depth, out object copied)
        {
            copied = null;

            if (typeof(Object).IsAssignableFrom(declaredType))
            {
                Object reference = value as Object;
                if (!ReferenceEquals(reference, null) && map.TryGetValue(reference, out Object mapped))
                {
                    copied = mapped;
                }
                else
                {
                    copied = value;
                }
                return true;
            }

            if (declaredType.IsPrimitive || declaredType.IsEnum || declaredType == typeof(string) || declaredType == typeof(decimal))
            {
                copied = value;
                return true;
            }

            if (declaredType.IsArray)
            {
                if (declaredType.GetArrayRank() != 1)
                {
                    return false;
                }
                Type elementType = declaredType.GetElementType();
                if (!IsSerializableType(elementType))
                {
                    return false;
                }
                if (value == null)
                {
                    copied = Array.CreateInstance(elementType, 0);
                    return true;
                }
                Array sourceArray = (Array)value;
                Array newArray = Array.CreateInstance(elementType, sourceArray.Length);
                for (int i = 0; i < sourceArray.Length; i++)
                {
                    if (TryCopyValue(sourceArray.GetValue(i), elementType, map, depth, out object element))
                    {
                        newArray.SetValue(element, i);
                    }
                }
                copied = newArray;
                return true;
            }

            if (declaredType.IsGenericType && declaredType.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = declaredType.GetGenericArguments()[0];
                if (!IsSerializableType(elementType))
                {
                    return false;
                }
                IList newList = (IList)Activator.CreateInstance(declaredType);
                if (value != null)
                {
                    foreach (object item in (IList)value)
                    {
                        TryCopyValue(item, elementType, map, depth, out object element);
                        newList.Add(element);
                    }
                }
                copied = newList;
                return true;
            }

            if (declaredType.IsValueType)
            {
                if (value == null)
                {
                    return false;
                }
                // The struct is copied whole first, then its serialized fields are copied again
                // so that references inside it are pointed at the copies.
                object boxed = value;
                if (depth < MaxDepth)
                {
                    CopyFieldsOfPlainType(value.GetType(), value, boxed, map, depth + 1);
                }
                copied = boxed;
                return true;
            }

            if (IsSerializablePlainClass(declaredType))
            {
                if (value == null)
                {
                    // Unity fills empty serializable class fields with a new instance.
                    copied = depth < MaxDepth ? CreatePlainInstance(declaredType) : null;
                    return true;
                }
                if (depth >= MaxDepth)
                {
                    copied = null;
                    return true;
                }
                Type runtimeType = value.GetType();
                object instance = CreatePlainInstance(runtimeType);
                CopyFieldsOfPlainType(runtimeType, value, instance, map, depth + 1);
                copied = instance;
                return true;
            }

            return false;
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
            if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type.IsValueType)
            {
                return true;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                // Unity doesn't serialize nested containers.
                return false;
            }
            return IsSerializablePlainClass(type);
        }

        private static bool IsSerializablePlainClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && (type.Attributes & TypeAttributes.Serializable) != 0
                && !typeof(IDictionary).IsAssignableFrom(type) && type != typeof(Type) && !typeof(Type).IsAssignableFrom(type);
        }

        private static object CreatePlainInstance(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (constructor != null)
            {
                return constructor.Invoke(null);
            }
            return FormatterServices.GetUninitializedObject(type);
        }

        // Dictionary keys compared by reference, so destroyed objects don't collide.
        private sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object x, Object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(Object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
