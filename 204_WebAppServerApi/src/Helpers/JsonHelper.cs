/*
 * Converts between JSON text and .NET values: it parses JSON array strings into string or int
 * arrays with Newtonsoft.Json, serializes objects, and unwraps System.Text.Json JsonElement values
 * into plain values. The methods share no state.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.Json;

namespace WebAppServerApi.Helpers
{
    public class JsonHelper
    {
        public static string[] ConvertToStringArray(string stringArray)
        {
            // Null or empty input, or JSON that is not an array, yields an empty array; nested
            // arrays or objects come back as their JSON text.
            var stringArrayResult = new string[0];
            if (!string.IsNullOrEmpty(stringArray))
            {
                var jObject = JsonConvert.DeserializeObject(stringArray) as JArray;
                if (jObject != null)
                {
                    stringArrayResult = new string[jObject.Count];
                    var index = 0;
                    foreach (var item in jObject)
                    {
                        stringArrayResult[index] = item.ToString();
                        index++;
                    }
                }
            }
            return stringArrayResult;
        }

        public static int[] ConvertToIntArray(string stringArray)
        {
            var intArrayResult = new int[0];
            if (!string.IsNullOrEmpty(stringArray))
            {
                var jObject = JsonConvert.DeserializeObject(stringArray) as JArray;
                if(jObject != null)
                {
                    intArrayResult = new int[jObject.Count];
                    var index = 0;
                    foreach (var item in jObject)
                    {
                        int itemInt = 0;
                        // Elements that do not parse as int become 0, so [1,"2","x",3.5] gives
                        // [1,2,0,0].
                        int.TryParse(item.ToString(), out itemInt);
                        intArrayResult[index] = itemInt;
                        index++;
                    }
                }
            }
            return intArrayResult;
        }

        public static string ConvertToJsonString(object obj)
        {
            // Null gives an empty string rather than the JSON literal null.
            if (obj != null)
            {
                return JsonConvert.SerializeObject(obj);
            }
            return "";
        }

        public static object GetValue(object value)
        {
            // Booleans and strings are unwrapped directly; other kinds are reparsed from their raw
            // text by Newtonsoft, so numbers become long or double and objects become JObject.
            // Values that are not a JsonElement are returned unchanged.
            if (value is JsonElement)
            {
                JsonElement json = (JsonElement)value;
                if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False)
                {
                    value = json.GetBoolean();
                }
                else if (json.ValueKind == JsonValueKind.String)
                {
                    value = json.GetString();
                }
                else
                {
                    value = JsonConvert.DeserializeObject(value.ToString());
                }
            }
            return value;
        }
    }
}
