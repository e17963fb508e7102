/*
 * Converts JSON text into nested dictionaries, lists and primitive values using System.Text.Json.
 * Deserialize parses the text and hands the root to ToObject, which walks the tree recursively;
 * null text or unparsable text gives null.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace LitJson
{
    /// <summary>
    /// Reads JSON into plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;, string,
    /// long or double, bool and null.
    /// </summary>
    public static class MiniJSONS
    {
        /// <summary>
        /// The value of the JSON text, or null when the text is not JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                // The document is disposed once ToObject has copied every value into plain
                // objects, so nothing returned depends on it.
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                // A JsonException, which Parse throws for invalid JSON, is turned into a null
                // result.
                return null;
            }
        }

        private static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        // When a property name repeats, the later value overwrites the earlier
                        // one.
                        dict[property.Name] = ToObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long l;
                    // A number that fits in a long comes back as a long, so 42 gives 42L. Numbers
                    // such as 1.5, 1e3 or one beyond the long range come back as a double.
                    if (element.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // JSON null, and any other kind not listed above, maps to null.
                default:
                    return null;
            }
        }
    }
}
