// Stand-in for the SimpleJSON library: JSON.Parse / JSONNode.Parse read a text with System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text) => JSONNode.Parse(text);
    }

    public class JSONNode
    {
        readonly JsonElement e; // Undefined for a key that is not there

        JSONNode(JsonElement e) { this.e = e; }

        public static JSONNode Parse(string text)
        {
            using var doc = JsonDocument.Parse(text);
            return new JSONNode(doc.RootElement.Clone());
        }

        public JSONNode this[string key] =>
            new JSONNode(e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out var v) ? v : default);

        public string Value => e.ValueKind switch
        {
            JsonValueKind.Undefined => "",
            JsonValueKind.String => e.GetString(),
            _ => e.GetRawText()
        };

        /// <summary>
        /// A string other than true or false gives false here, while SimpleJSON gives true for any
        /// non-empty value.
        /// </summary>
        public bool AsBool => e.ValueKind == JsonValueKind.True || bool.TryParse(Value, out var b) && b
            || e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0;

        public static implicit operator string(JSONNode node) => node?.Value;
    }
}
