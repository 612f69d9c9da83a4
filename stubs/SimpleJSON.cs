// Stand-in for the SimpleJSON library (SimpleJSON.cs): reads JSON with System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses text (throws JsonException when it is not JSON).</summary>
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text)) return new JSONNode(doc.RootElement.Clone());
        }
    }

    /// <summary>A JSON value; a missing key gives an empty node (default JsonElement, kind Undefined).</summary>
    public class JSONNode
    {
        private readonly JsonElement _e;
        internal JSONNode(JsonElement e) { _e = e; }

        public JSONNode this[string key]
        {
            get
            {
                if (_e.ValueKind == JsonValueKind.Object && key != null && _e.TryGetProperty(key, out JsonElement v)) return new JSONNode(v);
                return new JSONNode(default(JsonElement));
            }
        }

        public int AsInt
        {
            get
            {
                if (_e.ValueKind == JsonValueKind.Number) return _e.TryGetInt32(out int i) ? i : (int)_e.GetDouble();
                if (_e.ValueKind != JsonValueKind.String) return 0;
                string s = _e.GetString().Trim();
                if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) return n;
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
            }
        }

        /// <summary>A string as is, numbers and literals as their text, objects and arrays as their JSON; empty → null.</summary>
        public static implicit operator string(JSONNode n)
        {
            if (n == null) return null;
            switch (n._e.ValueKind)
            {
                case JsonValueKind.Undefined: case JsonValueKind.Null: return null;
                case JsonValueKind.String: return n._e.GetString();
                default: return n._e.GetRawText();
            }
        }

        public override string ToString() { return _e.ValueKind == JsonValueKind.Undefined ? "" : _e.GetRawText(); }
    }
}
