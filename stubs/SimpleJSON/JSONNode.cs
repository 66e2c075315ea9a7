// Stand-in for the SimpleJSON library's JSONNode (only its JSON.cs wrapper is in the project): a small node over System.Text.Json.
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JsonNode node;

        private JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonNode.Parse(aJSON));
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonObject obj = node as JsonObject;
                // A missing key gives null here; SimpleJSON gives a placeholder node whose Value
                // is empty, so reading Value after a missing key throws here.
                return obj != null && obj.ContainsKey(aKey) ? new JSONNode(obj[aKey]) : null;
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                JsonArray arr = node as JsonArray;
                return arr != null && aIndex >= 0 && aIndex < arr.Count ? new JSONNode(arr[aIndex]) : null;
            }
        }

        public int Count
        {
            get
            {
                if (node is JsonArray)
                {
                    return ((JsonArray)node).Count;
                }
                return node is JsonObject ? ((JsonObject)node).Count : 0;
            }
        }

        public string Value
        {
            get
            {
                if (node == null)
                {
                    return string.Empty;
                }
                JsonValue v = node as JsonValue;
                string s;
                if (v != null && v.TryGetValue(out s))
                {
                    return s;
                }
                // Arrays and objects give their JSON text here, where SimpleJSON gives an empty
                // string.
                return node.ToJsonString();
            }
        }

        public int AsInt
        {
            get { return (int)AsDouble; }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
        }

        public double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value) && Value != "0";
            }
        }

        public override string ToString()
        {
            return node == null ? "null" : node.ToJsonString();
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }
    }
}
