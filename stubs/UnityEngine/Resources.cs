// Stand-in for the Unity engine's Resources folder: a small working replacement that returns the
// prefabs the host registered, and otherwise reads Resources/<path>.json beside the program into a
// new asset's serialized fields (a string where an asset belongs is that asset's resource path).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by resource path, once per path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new AssetConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        /// <summary>
        /// The asset at path as T, or null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// The registered prefab at path; else the asset read from Resources/&lt;path&gt;.json (an
        /// abstract type is made as its subclass named like the file); else a blank
        /// Texture or Material named after the path; else null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Loaded.TryGetValue(path, out var asset))
            {
                return asset;
            }
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            var name = Path.GetFileName(path);
            if (!File.Exists(file))
            {
                if (!typeof(Texture).IsAssignableFrom(systemTypeInstance) && !typeof(Material).IsAssignableFrom(systemTypeInstance))
                {
                    return null;
                }
                asset = (Object)Engine.NewInstance(systemTypeInstance);
                asset.name = name;
                return Loaded[path] = asset;
            }
            var type = systemTypeInstance;
            if (type.IsAbstract)
            {
                type = Engine.EngineAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == name && type.IsAssignableFrom(t));
            }
            asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Engine.NewInstance(type);
            asset.name = name;
            Loaded[path] = asset;
            using (var reader = new JsonTextReader(File.OpenText(file)))
            {
                Serializer.Populate(reader, asset);
            }
            return asset;
        }

        internal static void Register(string path, Object prefab)
        {
            Loaded[path] = prefab;
        }

        internal static void Clear()
        {
            foreach (var asset in Loaded.Values)
            {
                asset._destroyed = true;
            }
            Loaded.Clear();
        }

        /// <summary>
        /// Reads and writes the fields the engine serializes, making objects without constructors.
        /// </summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Engine.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => Engine.NewInstance(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }

        /// <summary>
        /// Reads an asset reference (its resource path) into the asset.
        /// </summary>
        private sealed class AssetConverter : JsonConverter
        {
            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String)
                {
                    return Load((string)reader.Value, objectType);
                }
                reader.Skip();
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
