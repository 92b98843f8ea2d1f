// Stand-in for the Unity engine's Instantiate: copies a hierarchy's serialized state and remaps internal references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is null || original._destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            switch (original)
            {
                case GameObject go:
                    return CloneHierarchy(go, parent, map);
                case Component component:
                    CloneHierarchy(component.gameObject, parent, map);
                    return (Object)map[component];
                case ScriptableObject asset:
                    var assetCopy = ScriptableObject.CreateInstance(asset.GetType());
                    CopyFields(asset, assetCopy, map, 0);
                    assetCopy.name = asset.name + "(Clone)";
                    return assetCopy;
                default:
                    var copy = original.ShallowCopy();
                    copy.name = original.name + "(Clone)";
                    return copy;
            }
        }

        private static GameObject CloneHierarchy(GameObject root, Transform parent, Dictionary<object, object> map)
        {
            var pairs = new List<(Component original, Component copy)>();
            var clone = CopyObject(root, parent, root.name + "(Clone)", map, pairs);
            if (parent is null)
            {
                clone.transform.localPosition = root.transform.position;
            }
            var created = new List<Component>();
            foreach (var (original, copy) in pairs)
            {
                CopyFields(original, copy, map, 0);
                created.Add(copy);
            }
            EngineHost.ComponentsCreated(created);
            return clone;
        }

        private static GameObject CopyObject(GameObject original, Transform parent, string name, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(name) { _activeSelf = original._activeSelf };
            if (parent is not null)
            {
                go.transform.SetParentRaw(parent);
            }
            go.transform.CopyFrom(original.transform);
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var component in original._components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var copy = go.AddComponentRaw(component.GetType(), false);
                map[component] = copy;
                pairs.Add((component, copy));
            }
            foreach (var child in original.transform._children.ToArray())
            {
                CopyObject(child.gameObject, go.transform, child.gameObject.name, map, pairs);
            }
            return go;
        }

        private static void CopyFields(object original, object copy, Dictionary<object, object> map, int depth)
        {
            foreach (var field in UnitySerialization.SerializedFields(original.GetType()))
            {
                field.SetValue(copy, CopyValue(field.GetValue(original), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case string _:
                // Structs are copied whole, so Object references inside them keep pointing at the
                // originals; Unity remaps those too.
                case ValueType _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    }
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(CopyValue(item, map, depth));
                    }
                    return listCopy;
            }
            if (depth >= 10)
            {
                return null;
            }
            var type = value.GetType();
            var instance = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
