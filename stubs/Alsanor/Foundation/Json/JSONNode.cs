// Stand-in for Alsanor.Foundation.Json.JSONNode (the maker's JSON library): a parsed JSON value with typed getters that fall back to defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Alsanor.Foundation.Json
{
    /// <summary>
    /// Any JSON value. Objects are JSONObject, arrays JSONArray; strings, numbers, true, false
    /// and null are plain nodes. The Get* methods read a key of an object and return the given
    /// default when the key is missing or null. The As* methods convert leniently: "12" reads as
    /// 12, a number as its text, and anything that does not fit as 0, false or null.
    /// </summary>
    public abstract class JSONNode
    {
        /// <summary>
        /// The child under key, or null when this is not an object or has no such key.
        /// </summary>
        public virtual JSONNode this[string key]
        {
            get { return null; }
        }

        public bool HasKey(string key)
        {
            return this[key] != null;
        }

        public virtual void Add(string key, object value)
        {
            throw new InvalidOperationException("JSON : Add(key, value) needs an object node, not " + ToString());
        }

        public int GetInt(string key, int defaultValue = 0)
        {
            JSONNode node = GetNode(key);
            return node == null ? defaultValue : node.AsInt();
        }

        public float GetFloat(string key, float defaultValue = 0f)
        {
            JSONNode node = GetNode(key);
            return node == null ? defaultValue : node.AsFloat();
        }

        public string GetString(string key, string defaultValue = null)
        {
            JSONNode node = GetNode(key);
            return node == null ? defaultValue : node.AsString();
        }

        public bool GetBoolean(string key, bool defaultValue = false)
        {
            JSONNode node = GetNode(key);
            return node == null ? defaultValue : node.AsBoolean();
        }

        /// <summary>
        /// The child under key; defaultValue when it is missing or JSON null.
        /// </summary>
        public JSONNode GetNode(string key, JSONNode defaultValue = null)
        {
            JSONNode node = this[key];
            return node == null || node.isNull ? defaultValue : node;
        }

        public JSONArray GetCollection(string key, JSONArray defaultValue = null)
        {
            JSONNode node = GetNode(key);
            return node == null ? defaultValue : node.AsCollection(defaultValue);
        }

        public JSONObject GetDictionary(string key)
        {
            JSONNode node = GetNode(key);
            return node == null ? null : node.AsDictionary();
        }

        public virtual int AsInt()
        {
            return 0;
        }

        public virtual float AsFloat()
        {
            return 0f;
        }

        public virtual bool AsBoolean()
        {
            return false;
        }

        public virtual string AsString()
        {
            return ToString();
        }

        /// <summary>
        /// This node as an array, or defaultValue when it is not one.
        /// </summary>
        public JSONArray AsCollection(JSONArray defaultValue = null)
        {
            JSONArray array = this as JSONArray;
            return array ?? defaultValue;
        }

        /// <summary>
        /// This node as an object, or null when it is not one.
        /// </summary>
        public JSONObject AsDictionary()
        {
            return this as JSONObject;
        }

        /// <summary>
        /// Converts each element of an array. For an object, reads the keys built from
        /// keyFormat with 0, 1, 2... in turn and stops at the first missing one ("{0}" reads
        /// "0", "1", ...). Any other node gives an empty list.
        /// </summary>
        public List<T> ToList<T>(Func<JSONNode, T> converter, string keyFormat = "{0}")
        {
            List<T> list = new List<T>();
            JSONArray array = this as JSONArray;
            if (array != null)
            {
                foreach (JSONNode node in array)
                {
                    list.Add(converter(node));
                }
                return list;
            }
            JSONObject obj = this as JSONObject;
            if (obj != null)
            {
                for (int i = 0; ; i++)
                {
                    JSONNode node = obj[string.Format(keyFormat, i)];
                    if (node == null)
                    {
                        break;
                    }
                    list.Add(converter(node));
                }
            }
            return list;
        }

        internal virtual bool isNull
        {
            get { return false; }
        }

        internal abstract void Write(StringBuilder builder, string indent, int depth);

        /// <summary>
        /// The node as compact JSON text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            Write(builder, null, 0);
            return builder.ToString();
        }

        internal static void WriteNewLine(StringBuilder builder, string indent, int depth)
        {
            if (indent == null)
            {
                return;
            }
            builder.Append('\n');
            for (int i = 0; i < depth; i++)
            {
                builder.Append(indent);
            }
        }

        internal static void WriteString(StringBuilder builder, string value)
        {
            builder.Append('"');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }
    }

    /// <summary>
    /// A string, number, true, false or null. Numbers keep their JSON text.
    /// </summary>
    internal class JSONValue : JSONNode
    {
        internal enum Kind { String, Number, Boolean, Null }

        readonly Kind _kind;
        readonly string _text;

        JSONValue(Kind kind, string text)
        {
            _kind = kind;
            _text = text;
        }

        internal static readonly JSONValue Null = new JSONValue(Kind.Null, null);

        internal static JSONValue FromString(string value)
        {
            return value == null ? Null : new JSONValue(Kind.String, value);
        }

        internal static JSONValue FromBoolean(bool value)
        {
            return new JSONValue(Kind.Boolean, value ? "true" : "false");
        }

        internal static JSONValue FromNumberText(string text)
        {
            return new JSONValue(Kind.Number, text);
        }

        internal override bool isNull
        {
            get { return _kind == Kind.Null; }
        }

        double AsDouble()
        {
            if (_kind == Kind.Boolean)
            {
                return _text == "true" ? 1 : 0;
            }
            double value;
            if (_text != null && double.TryParse(_text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0;
        }

        public override int AsInt()
        {
            int value;
            if (_kind != Kind.Boolean && _text != null && int.TryParse(_text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return (int)AsDouble();
        }

        public override float AsFloat()
        {
            return (float)AsDouble();
        }

        public override bool AsBoolean()
        {
            if (_kind == Kind.String)
            {
                bool value;
                if (bool.TryParse(_text, out value))
                {
                    return value;
                }
            }
            return AsDouble() != 0;
        }

        public override string AsString()
        {
            return _text;
        }

        internal override void Write(StringBuilder builder, string indent, int depth)
        {
            switch (_kind)
            {
                case Kind.String:
                    WriteString(builder, _text);
                    break;
                case Kind.Null:
                    builder.Append("null");
                    break;
                default:
                    builder.Append(_text);
                    break;
            }
        }
    }
}
