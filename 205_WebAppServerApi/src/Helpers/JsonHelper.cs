/*
 * Converts between JSON text and .NET values: JSON arrays into string or int arrays, objects into
 * JSON strings, and System.Text.Json elements into plain values. Newtonsoft.Json does the parsing
 * and serializing, while System.Text.Json is used only to inspect incoming JsonElement values.
 */
using System;
using System.Text.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebAppServerApi.Helpers
{
    public class JsonHelper
    {
        public static string[] ConvertToStringArray(string stringArray)
        {
            string[] convertedStrArray = new string[] { };
            if (string.IsNullOrEmpty(stringArray))
                return convertedStrArray;
            
            // Text that parses to something other than an array, such as an object or a number,
            // yields an empty array; malformed JSON throws from DeserializeObject.
            var jsonArray = JsonConvert.DeserializeObject(stringArray) as JArray;
            if (jsonArray == null)
                return convertedStrArray;
            
            convertedStrArray = new string[jsonArray.Count];
            var index = 0;
            foreach (var item in jsonArray)
            {
                convertedStrArray[index] = item.ToString();
                index++;
            }
            return convertedStrArray;
        }

        public static int[] ConvertToIntArray(string stringArray)
        {
            int[] convertedIntArray = new int[] { };
            if (string.IsNullOrEmpty(stringArray))
                return convertedIntArray;
            
            var jsonArray = JsonConvert.DeserializeObject(stringArray) as JArray;
            if (jsonArray == null)
                return convertedIntArray;
            
            convertedIntArray = new int[jsonArray.Count];
            var index = 0;
            foreach (var item in jsonArray)
            {
                // Elements that aren't integers, e.g. "abc" or 1.5, become 0 because a failed
                // TryParse leaves intValue at 0.
                int.TryParse(item.ToString(), out var intValue);
                convertedIntArray[index] = intValue;
                index++;
            }
            return convertedIntArray;
        }

        public static string ConvertToJsonString(Object obj)
        {
            // Null gives an empty string rather than the JSON literal "null".
            if (obj == null)
                return "";
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Strings and booleans are unwrapped directly, other element kinds are re-parsed by
        /// Newtonsoft from the element's text, and values that aren't a JsonElement are returned
        /// unchanged.
        /// </summary>
        public static Object GetValue(Object value)
        {
            if (value is JsonElement)
            {
                JsonElement jsonElement = (JsonElement)value;
                if (jsonElement.ValueKind == JsonValueKind.String)
                {
                    value = jsonElement.GetString();
                }
                else if ((jsonElement.ValueKind == JsonValueKind.True) || (jsonElement.ValueKind == JsonValueKind.False))
                {
                    value = jsonElement.GetBoolean();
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
