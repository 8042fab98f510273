/*
 * Converts objects to JSON text and back with Json.NET; untyped reading gives JObject or JArray
 * trees.
 */
using Newtonsoft.Json;

namespace WelbeLio
{
    public class Serializer
    {
        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public object Deserialize(string strJson)
        {
            return JsonConvert.DeserializeObject(strJson);
        }
    }
}
