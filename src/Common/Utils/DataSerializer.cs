using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace VelraVel.Common.Runtime.Utils
{
    /// <summary>
    /// Saved data to and from JSON text; a Vector2 is written as its x and y only.
    /// </summary>
    public static class DataSerializer
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new Vector2Converter() }
        };

        /// <summary>
        /// The data as JSON text.
        /// </summary>
        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, Settings);
        }

        /// <summary>
        /// The data read back from JSON text.
        /// </summary>
        public static T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text, Settings);
        }

        private class Vector2Converter : JsonConverter<Vector2>
        {
            public override void WriteJson(JsonWriter writer, Vector2 value, JsonSerializer serializer)
            {
                new JObject { { "x", value.x }, { "y", value.y } }.WriteTo(writer);
            }

            public override Vector2 ReadJson(JsonReader reader, Type objectType, Vector2 existingValue,
                bool hasExistingValue, JsonSerializer serializer)
            {
                var json = JObject.Load(reader);
                return new Vector2((float)json["x"], (float)json["y"]);
            }
        }
    }
}
