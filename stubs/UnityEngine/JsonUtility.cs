// Stand-in for the Unity engine's JsonUtility, handed on to Newtonsoft.Json with Unity's field rule.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static readonly UnityContractResolver Resolver = new UnityContractResolver();

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = Resolver };

        internal static readonly JsonSerializerSettings AssetSettings = new JsonSerializerSettings
        {
            ContractResolver = Resolver,
            TypeNameHandling = TypeNameHandling.Auto
        };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }
    }

    internal sealed class UnityContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return UnitySerialization.SerializedFields(objectType)
                .Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) || typeof(ScriptableObject).IsAssignableFrom(f.FieldType))
                .Cast<MemberInfo>()
                .ToList();
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            property.PropertyName = member.Name;
            property.Ignored = false;
            property.Readable = true;
            property.Writable = true;
            return property;
        }
    }
}
