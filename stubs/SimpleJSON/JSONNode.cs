/*
 * Stand-in for the SimpleJSON library's JSONNode (outside code): Parse, the string indexer and
 * AsInt, which are what JSON.Parse and LoadMusicInfo call, parsing with System.Text.Json. A key
 * that the text leaves out reads as 0.
 */
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        JSONNode(JsonElement element) { this.element = element; }

        public static JSONNode Parse(string aJSON) => new JSONNode(JsonDocument.Parse(aJSON).RootElement.Clone());

        public JSONNode this[string aKey] =>
            new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out JsonElement value) ? value : default);

        public int AsInt
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.Number: return (int)element.GetDouble();
                    case JsonValueKind.String: return int.TryParse(element.GetString(), out int i) ? i : 0;
                    case JsonValueKind.True: return 1;
                    default: return 0;
                }
            }
        }
    }
}
