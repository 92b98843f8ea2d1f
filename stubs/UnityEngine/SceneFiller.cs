// Stand-in for what a Unity scene file supplies: a fresh object for every serialized reference the host left unassigned.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneFiller
    {
        /// <summary>
        /// Filling stops four levels deep here, while Unity's serializer goes down to ten levels of
        /// nested plain classes.
        /// </summary>
        private const int MaxDepth = 4;
        private static readonly Assembly StubAssembly = typeof(Object).Assembly;

        internal static void Fill(List<Component> components, List<ScriptableObject> assets)
        {
            var queue = new Queue<(object target, GameObject host, int depth)>();
            foreach (var component in components)
            {
                if (!(component is Transform))
                {
                    queue.Enqueue((component, component.gameObject, 0));
                }
            }
            foreach (var asset in assets)
            {
                queue.Enqueue((asset, null, 0));
            }
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            while (queue.Count > 0)
            {
                var (target, host, depth) = queue.Dequeue();
                if (!seen.Add(target))
                {
                    continue;
                }
                foreach (var field in UnitySerialization.SerializedFields(target.GetType()))
                {
                    if (field.DeclaringType.Assembly != StubAssembly && field.GetValue(target) == null)
                    {
                        var fresh = Create(field, host, depth, queue);
                        if (fresh != null)
                        {
                            field.SetValue(target, fresh);
                        }
                    }
                }
            }
        }

        private static object Create(FieldInfo field, GameObject host, int depth, Queue<(object, GameObject, int)> queue)
        {
            var type = field.FieldType;
            var label = field.Name.TrimStart('_');
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (depth >= MaxDepth || type.IsAbstract || type.IsInterface || type.IsValueType)
            {
                return null;
            }
            // Unity leaves an unassigned GameObject or Component reference null. Here a child
            // object named after the field is made under the host instead, with the component
            // added to it.
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (host is null)
                {
                    return null;
                }
                var go = new GameObject(label);
                go.transform.SetParent(host.transform, false);
                if (type == typeof(GameObject))
                {
                    return go;
                }
                var component = go.AddComponent(type);
                queue.Enqueue((component, go, depth + 1));
                return component;
            }
            // Unity also leaves unassigned ScriptableObject and Texture2D references null, where
            // this stub creates fresh ones.
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var asset = ScriptableObject.CreateInstance(type);
                asset.name = label;
                queue.Enqueue((asset, null, depth + 1));
                return asset;
            }
            if (type == typeof(Texture2D))
            {
                return new Texture2D(1, 1) { name = label };
            }
            if (type == typeof(AnimationCurve))
            {
                return new AnimationCurve();
            }
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (constructor == null)
            {
                return null;
            }
            var instance = constructor.Invoke(null);
            if (instance is Object obj)
            {
                obj.name = label;
            }
            else
            {
                queue.Enqueue((instance, host, depth + 1));
            }
            return instance;
        }
    }
}
