// Stand-in for the Unity engine's serialization rule (which fields a scene, a clone or JsonUtility carries).
#pragma warning disable SYSLIB0050
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class UnitySerialization
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> Cache = new ConcurrentDictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            return Cache.GetOrAdd(type, t =>
            {
                var chain = new List<Type>();
                for (var c = t; c != null && c != typeof(Object) && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                {
                    chain.Insert(0, c);
                }
                var fields = new List<FieldInfo>();
                foreach (var c in chain)
                {
                    foreach (var f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && IsSerializableType(f.FieldType, true))
                        {
                            fields.Add(f);
                        }
                    }
                }
                return fields.ToArray();
            });
        }

        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }
    }
}
