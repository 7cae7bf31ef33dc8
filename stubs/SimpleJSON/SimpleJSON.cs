// Stands in for SimpleJSON (namespace SimpleJSON: JSONNode, JSON), handing the parsing on to Newtonsoft.Json.
// A missing child reads as a node equal to null, with Value "" and As* 0/false, as in SimpleJSON.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JToken t;
        internal JSONNode(JToken token) { t = token; }

        public static JSONNode Parse(string text)
        {
            using (var r = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal })
                return new JSONNode(JToken.ReadFrom(r));
        }

        bool Missing { get { return t == null || t.Type == JTokenType.Null; } }

        public JSONNode this[string key]
        {
            get { return new JSONNode(t is JObject o ? o[key] : null); }
            // On a node that is not an object this throws, where SimpleJSON ignores it on a value
            // node and makes an object on a missing one.
            set { ((JObject)t)[key] = value.t; }
        }

        public JSONNode this[int index]
        {
            get
            {
                if (t is JArray a) return new JSONNode(index >= 0 && index < a.Count ? a[index] : null);
                if (t is JObject o) return new JSONNode(o.Properties().ElementAtOrDefault(index)?.Value);
                return new JSONNode(null);
            }
            // Likewise only an array takes this here; SimpleJSON sets an object's nth value
            // instead of throwing.
            set { ((JArray)t)[index] = value.t; }
        }

        public int Count { get { return t is JContainer c && !(t is JProperty) ? c.Count : 0; } }
        public IEnumerable<JSONNode> Children { get { return t is JObject o ? o.Properties().Select(p => new JSONNode(p.Value)) : t is JArray a ? a.Select(x => new JSONNode(x)) : Enumerable.Empty<JSONNode>(); } }
        public Dictionary<string, JSONNode> ChildrenDict { get { return t is JObject o ? o.Properties().ToDictionary(p => p.Name, p => new JSONNode(p.Value)) : new Dictionary<string, JSONNode>(); } }
        /// <summary>
        /// Add throws on a value or missing node too, where SimpleJSON ignores it or makes the
        /// container.
        /// </summary>
        public void Add(string key, JSONNode item) { if (t is JArray a) a.Add(item.t); else ((JObject)t)[key] = item.t; }

        public string Value
        {
            get
            {
                if (Missing || t is JContainer) return "";
                return t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
            }
        }

        public int AsInt { get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; } }
        public float AsFloat { get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; } }
        public double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0d; } }
        public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); } }

        public override string ToString() { return t == null ? "" : t.ToString(Formatting.None); }

        public static implicit operator JSONNode(string s) { return new JSONNode(new JValue(s)); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null) return a is null || a.Missing;
            return ReferenceEquals(a, b) || (b is JSONNode n && !(a is null) && a.t != null && ReferenceEquals(a.t, n.t));
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return t == null ? 0 : t.GetHashCode(); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
    }
}
