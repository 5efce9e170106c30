// Replacement of SimpleJSON's JSONNode as the game's DataManager uses it, backed by System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        JSONNode(JsonElement element) => this.element = element.Clone();

        public static JSONNode Parse(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return new JSONNode(doc.RootElement);
        }

        /// <summary>The field of an object; C# null where the key is absent.</summary>
        public JSONNode this[string key] =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) && value.ValueKind != JsonValueKind.Null
                ? new JSONNode(value)
                : null;

        /// <summary>The item at a position, in arrays and in objects.</summary>
        public JSONNode this[int index] =>
            element.ValueKind == JsonValueKind.Array ? new JSONNode(element[index])
            : element.ValueKind == JsonValueKind.Object ? new JSONNode(element.EnumerateObject().ElementAt(index).Value)
            : null;

        public int Count =>
            element.ValueKind == JsonValueKind.Array ? element.GetArrayLength()
            : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count()
            : 0;

        /// <summary>A scalar's text: a string's value, a number or literal as written.</summary>
        public string Value => element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();

        public static implicit operator string(JSONNode node) => node?.Value;

        public override string ToString() => element.GetRawText();
    }
}
