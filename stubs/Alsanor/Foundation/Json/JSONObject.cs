// Stand-in for Alsanor.Foundation.Json.JSONObject (the maker's JSON library): a JSON object, keeping its keys in insertion order.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Alsanor.Foundation.Json
{
    public class JSONObject : JSONNode, IDictionary<string, JSONNode>
    {
        readonly List<string> _keys = new List<string>();
        readonly Dictionary<string, JSONNode> _values = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return key != null && _values.TryGetValue(key, out node) ? node : null;
            }
        }

        JSONNode IDictionary<string, JSONNode>.this[string key]
        {
            get { return _values[key]; }
            set { Set(key, value); }
        }

        /// <summary>
        /// Sets key to value, replacing an earlier value. The value is converted as
        /// JSON.Serialize would write it: nodes as they are, strings, numbers, booleans and enum
        /// names as values, dictionaries as objects, other collections as arrays, and other
        /// objects by their public fields and properties.
        /// </summary>
        public override void Add(string key, object value)
        {
            Set(key, JSON.ToNode(value));
        }

        void Set(string key, JSONNode node)
        {
            if (!_values.ContainsKey(key))
            {
                _keys.Add(key);
            }
            _values[key] = node ?? JSONValue.Null;
        }

        public int Count
        {
            get { return _keys.Count; }
        }

        public ICollection<string> Keys
        {
            get { return _keys.AsReadOnly(); }
        }

        public ICollection<JSONNode> Values
        {
            get
            {
                List<JSONNode> values = new List<JSONNode>();
                foreach (string key in _keys)
                {
                    values.Add(_values[key]);
                }
                return values;
            }
        }

        public bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            if (!_values.Remove(key))
            {
                return false;
            }
            _keys.Remove(key);
            return true;
        }

        public bool TryGetValue(string key, out JSONNode value)
        {
            return _values.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (string key in _keys)
            {
                yield return new KeyValuePair<string, JSONNode>(key, _values[key]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void IDictionary<string, JSONNode>.Add(string key, JSONNode value)
        {
            Set(key, value);
        }

        bool ICollection<KeyValuePair<string, JSONNode>>.IsReadOnly
        {
            get { return false; }
        }

        void ICollection<KeyValuePair<string, JSONNode>>.Add(KeyValuePair<string, JSONNode> item)
        {
            Set(item.Key, item.Value);
        }

        void ICollection<KeyValuePair<string, JSONNode>>.Clear()
        {
            _keys.Clear();
            _values.Clear();
        }

        bool ICollection<KeyValuePair<string, JSONNode>>.Contains(KeyValuePair<string, JSONNode> item)
        {
            JSONNode node;
            return _values.TryGetValue(item.Key, out node) && node == item.Value;
        }

        void ICollection<KeyValuePair<string, JSONNode>>.CopyTo(KeyValuePair<string, JSONNode>[] array, int arrayIndex)
        {
            foreach (KeyValuePair<string, JSONNode> pair in this)
            {
                array[arrayIndex++] = pair;
            }
        }

        bool ICollection<KeyValuePair<string, JSONNode>>.Remove(KeyValuePair<string, JSONNode> item)
        {
            return ((ICollection<KeyValuePair<string, JSONNode>>)this).Contains(item) && Remove(item.Key);
        }

        internal override void Write(StringBuilder builder, string indent, int depth)
        {
            builder.Append('{');
            bool first = true;
            foreach (string key in _keys)
            {
                if (!first)
                {
                    builder.Append(',');
                }
                first = false;
                WriteNewLine(builder, indent, depth + 1);
                WriteString(builder, key);
                builder.Append(indent == null ? ":" : ": ");
                _values[key].Write(builder, indent, depth + 1);
            }
            if (!first)
            {
                WriteNewLine(builder, indent, depth);
            }
            builder.Append('}');
        }
    }
}
