/*
 * Converts objects to and from JSON with Newtonsoft.Json. The byte-array overloads wrap the text
 * in a MsgHeader, so output of Serialize must be read back with the byte-array Deserialize, while
 * the string overloads use plain JSON.
 */
using Newtonsoft.Json;

namespace CalviVel.Utility
{
    internal static class JsonSerializer
    {
        public static byte[] Serialize(object obj)
        {
            return new MsgHeader(JsonConvert.SerializeObject(obj)).ByteArray;
        }

        public static T Deserialize<T>(byte[] jsonBytes)
        {
            return JsonConvert.DeserializeObject<T>(new MsgHeader(jsonBytes).Json);
        }
        public static T Deserialize<T>(string Msg)
        {
            return JsonConvert.DeserializeObject<T>(Msg);
        }

        public static string Serializes(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
