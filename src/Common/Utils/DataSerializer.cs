using Newtonsoft.Json;

namespace VelraVel.Common.Runtime.Utils
{
    /// <summary>
    /// Saved data to and from JSON text.
    /// </summary>
    public static class DataSerializer
    {
        /// <summary>
        /// The data as JSON text.
        /// </summary>
        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// The data read back from JSON text.
        /// </summary>
        public static T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
    }
}
