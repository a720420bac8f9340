/*
 * Parses JSON text with System.Text.Json and rebuilds it as a tree of JSONClass, JSONArray and
 * JSONData nodes; ToString writes nodes back out as JSON text. Parse first escapes raw tabs and
 * line breaks inside strings so the strict parser accepts them. Lookups never throw on absent
 * entries, and the As conversions fall back to 0 or false.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace syvelin
{
    // A JSON tree (objects, arrays, values) read by key or index; a missing key or index gives a node
    // that equals null, with an empty Value (0/false as a number or bool), as SimpleJSON reads it.
    public class JSONNode
    {
        /// <summary>
        /// One shared node stands for every absent entry. A JSON null value is built as a plain
        /// null reference instead, which == also matches.
        /// </summary>
        static readonly JSONNode Missing = new JSONNode();

        public virtual JSONNode this[string key] { get { return Missing; } }
        public virtual JSONNode this[int index] { get { return Missing; } }
        public virtual int Count { get { return 0; } }
        public virtual string Value { get { return string.Empty; } }

        public JSONArray AsArray { get { return this as JSONArray; } }
        /// <summary>
        /// The cast truncates toward zero: "2.9" gives 2 and "-2.9" gives -2. Text that is not a
        /// number gives 0.
        /// </summary>
        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }
        public bool AsBool
        {
            get
            {
                bool value;
                // Bool text is tried first, so "true" gives true. Otherwise any non-zero number
                // counts as true: "2" gives true and "abc" gives false.
                return bool.TryParse(Value, out value) ? value : AsDouble != 0;
            }
        }

        double AsDouble
        {
            get
            {
                double value;
                // The invariant culture makes "1.5" read the same under every locale.
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return (node == null) ? null : node.Value;
        }

        public static bool operator ==(JSONNode a, JSONNode b)
        {
            // Same reference, or both operands null or Missing. Two separate nodes with equal
            // content are not equal.
            return ReferenceEquals(a, b) || (IsMissing(a) && IsMissing(b));
        }

        public static bool operator !=(JSONNode a, JSONNode b)
        {
            return !(a == b);
        }

        static bool IsMissing(JSONNode node)
        {
            return ReferenceEquals(node, null) || ReferenceEquals(node, Missing);
        }
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> m_list = new List<JSONNode>();

        /// <summary>
        /// An index below 0 or at Count or above gives the Missing node. A JSONArray indexed by
        /// string always gives Missing too.
        /// </summary>
        public override JSONNode this[int index] { get { return (index >= 0 && index < m_list.Count) ? m_list[index] : base[index]; } }
        public override int Count { get { return m_list.Count; } }

        public override string ToString()
        {
            return "[" + string.Join(",", m_list.ConvertAll(JSON.Serialize)) + "]";
        }
    }

    public class JSONClass : JSONNode
    {
        internal Dictionary<string, JSONNode> m_dict = new Dictionary<string, JSONNode>();

        /// <summary>
        /// An absent key gives Missing. A key whose value is JSON null gives a plain null
        /// reference.
        /// </summary>
        public override JSONNode this[string key] { get { JSONNode node; return m_dict.TryGetValue(key, out node) ? node : base[key]; } }
        public override int Count { get { return m_dict.Count; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            // A comma goes before every pair but the first, because right after "{" the builder's
            // length is 1.
            foreach (KeyValuePair<string, JSONNode> pair in m_dict)
                sb.Append(sb.Length > 1 ? "," : "").Append(JsonSerializer.Serialize(pair.Key)).Append(':').Append(JSON.Serialize(pair.Value));
            return sb.Append('}').ToString();
        }
    }

    // A string (tag Value), or a number or bool kept as its text.
    public class JSONData : JSONNode
    {
        string m_data;
        JSONBinaryTag m_tag;

        public JSONData(string data, JSONBinaryTag tag)
        {
            m_data = data;
            m_tag = tag;
        }

        public override string Value { get { return m_data; } }

        public override string ToString()
        {
            // Strings are quoted and escaped by JsonSerializer. Numbers and bools are written as
            // their raw text, so 1.50 stays 1.50.
            return (m_tag == JSONBinaryTag.Value) ? JsonSerializer.Serialize(m_data) : m_data;
        }
    }

    public static class JSON
    {
        // Throws on malformed text. Raw tabs and line breaks inside strings are taken, as SimpleJSON takes them.
        public static JSONNode Parse(string text)
        {
            // Build completes before the document is disposed, and the nodes keep only strings
            // taken from it.
            using (JsonDocument document = JsonDocument.Parse(EscapeControlsInStrings(text)))
                return Build(document.RootElement);
        }

        static string EscapeControlsInStrings(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            bool inString = false;
            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];
                // An escape inside a string is copied together with its next character, so \" does
                // not end the string.
                if (inString && c == '\\' && i + 1 < text.Length)
                {
                    sb.Append(c).Append(text[++i]);
                    continue;
                }
                if (c == '"')
                    inString = !inString;
                // Tab, LF and CR are rewritten only inside strings. The same characters between
                // tokens stay as whitespace.
                if (inString && c == '\t') sb.Append("\\t");
                else if (inString && c == '\n') sb.Append("\\n");
                else if (inString && c == '\r') sb.Append("\\r");
                else sb.Append(c);
            }
            return sb.ToString();
        }

        internal static string Serialize(JSONNode node)
        {
            return (node == null) ? "null" : node.ToString();
        }

        static JSONNode Build(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                        obj.m_dict[property.Name] = Build(property.Value);
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                        array.m_list.Add(Build(item));
                    return array;
                case JsonValueKind.String:
                    return new JSONData(element.GetString(), JSONBinaryTag.Value);
                case JsonValueKind.Number:
                    // Numbers keep their raw text, so no precision is lost until an As conversion.
                    return new JSONData(element.GetRawText(), JSONBinaryTag.DoubleValue);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONData(element.GetRawText(), JSONBinaryTag.BoolValue);
                default:
                    // JSON null, and any other kind, becomes a null reference.
                    return null;
            }
        }
    }
}
