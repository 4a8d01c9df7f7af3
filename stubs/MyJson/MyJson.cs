// A stand-in for the MyJson library, written for this project. It holds only what src/ uses:
// the node types (object, array, string, number, null), a parse of JSON text into nodes
// (JsonParser.Parse) and ToString() on every node, which writes JSON text that parses back.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MyJson
{
    public interface IJsonNode
    {
        bool IsNull();
    }

    /// <summary>
    /// JSON null. VoBase.jsonNull() hands out Instance; JsonParser.Parse gives it for a null in
    /// the text, and containers store it in place of a C# null.
    /// </summary>
    public sealed class JsonNode_Null : IJsonNode
    {
        public static readonly JsonNode_Null Instance = new JsonNode_Null();

        public bool IsNull()
        {
            return true;
        }

        public override string ToString()
        {
            return "null";
        }
    }

    /// <summary>
    /// A JSON object. Keys keep the order they were added in, and ToString writes them in it.
    /// </summary>
    public class JsonNode_Object : IJsonNode, IEnumerable<KeyValuePair<string, IJsonNode>>
    {
        private readonly OrderedDictionary<string, IJsonNode> items = new OrderedDictionary<string, IJsonNode>();

        public bool IsNull()
        {
            return false;
        }

        /// <summary>
        /// Throws if the key is already there, like Dictionary.Add.
        /// </summary>
        public void Add(string key, IJsonNode value)
        {
            items.Add(key, value ?? JsonNode_Null.Instance);
        }

        /// <summary>
        /// Get throws KeyNotFoundException for a missing key, so check ContainsKey first. Set adds
        /// or replaces; a C# null is stored as the null node.
        /// </summary>
        public IJsonNode this[string key]
        {
            get
            {
                return items[key];
            }
            set
            {
                items[key] = value ?? JsonNode_Null.Instance;
            }
        }

        public bool ContainsKey(string key)
        {
            return items.ContainsKey(key);
        }

        public IEnumerator<KeyValuePair<string, IJsonNode>> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, IJsonNode> pair in items)
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                JsonText.AppendString(sb, pair.Key);
                sb.Append(':');
                sb.Append(pair.Value.ToString());
            }
            sb.Append('}');
            return sb.ToString();
        }
    }

    /// <summary>
    /// A JSON array; enumerates its items as IJsonNode. A C# null added is stored as the null node.
    /// </summary>
    public class JsonNode_Array : IJsonNode, IEnumerable<IJsonNode>
    {
        private readonly List<IJsonNode> items = new List<IJsonNode>();

        public bool IsNull()
        {
            return false;
        }

        public void Add(IJsonNode value)
        {
            items.Add(value ?? JsonNode_Null.Instance);
        }

        public IEnumerator<IJsonNode> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append(items[i].ToString());
            }
            sb.Append(']');
            return sb.ToString();
        }
    }

    /// <summary>
    /// A JSON string. A node holding a C# null counts as null (IsNull true) and writes null.
    /// Converts to string implicitly or by cast; ToString gives the quoted JSON text instead.
    /// </summary>
    public class JsonNode_ValueString : IJsonNode
    {
        public readonly string Value;

        public JsonNode_ValueString(string value)
        {
            Value = value;
        }

        public bool IsNull()
        {
            return Value == null;
        }

        public static implicit operator string(JsonNode_ValueString node)
        {
            return node == null ? null : node.Value;
        }

        public override string ToString()
        {
            if (Value == null)
            {
                return "null";
            }
            StringBuilder sb = new StringBuilder(Value.Length + 2);
            JsonText.AppendString(sb, Value);
            return sb.ToString();
        }
    }

    /// <summary>
    /// A JSON number, held as a double. Converts implicitly to int (truncating), float and double.
    /// ToString writes the shortest invariant text that reads back to the same value, keeping a
    /// float's own digits (0.3f writes 0.3).
    /// </summary>
    public class JsonNode_ValueNumber : IJsonNode
    {
        public readonly double Value;

        // 0: from an int, 1: from a float, 2: from a double or parsed text.
        private readonly int kind;

        public JsonNode_ValueNumber(int value)
        {
            Value = value;
            kind = 0;
        }

        public JsonNode_ValueNumber(float value)
        {
            Value = value;
            kind = 1;
        }

        public JsonNode_ValueNumber(double value)
        {
            Value = value;
            kind = 2;
        }

        public bool IsNull()
        {
            return false;
        }

        public static implicit operator int(JsonNode_ValueNumber node)
        {
            return (int)node.Value;
        }

        public static implicit operator float(JsonNode_ValueNumber node)
        {
            return (float)node.Value;
        }

        public static implicit operator double(JsonNode_ValueNumber node)
        {
            return node.Value;
        }

        public override string ToString()
        {
            if (kind == 0)
            {
                return ((int)Value).ToString(CultureInfo.InvariantCulture);
            }
            if (kind == 1)
            {
                return ((float)Value).ToString("R", CultureInfo.InvariantCulture);
            }
            return Value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Reads JSON text into nodes, using System.Text.Json's JsonDocument.
    /// </summary>
    public static class JsonParser
    {
        public static IJsonNode Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return Convert(doc.RootElement);
            }
        }

        private static IJsonNode Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonNode_Object obj = new JsonNode_Object();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = Convert(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JsonNode_Array arr = new JsonNode_Array();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        arr.Add(Convert(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JsonNode_ValueString(element.GetString());
                case JsonValueKind.Number:
                    return new JsonNode_ValueNumber(element.GetDouble());
                default:
                    return JsonNode_Null.Instance;
            }
        }
    }

    internal static class JsonText
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Appends s as a quoted JSON string; Chinese text stays as it is.
        /// </summary>
        public static void AppendString(StringBuilder sb, string s)
        {
            sb.Append(JsonSerializer.Serialize(s, Options));
        }
    }
}
