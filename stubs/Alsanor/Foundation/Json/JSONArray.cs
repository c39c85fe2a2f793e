// Stand-in for Alsanor.Foundation.Json.JSONArray (the maker's JSON library): a JSON array, usable as an IList of nodes.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Alsanor.Foundation.Json
{
    public class JSONArray : JSONNode, IList<JSONNode>
    {
        readonly List<JSONNode> _items = new List<JSONNode>();

        public JSONNode this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value ?? JSONValue.Null; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Appends value, converted as JSONObject.Add converts it.
        /// </summary>
        public void Add(object value)
        {
            _items.Add(JSON.ToNode(value));
        }

        public void Add(JSONNode item)
        {
            _items.Add(item ?? JSONValue.Null);
        }

        public bool Remove(JSONNode item)
        {
            return _items.Remove(item);
        }

        public int IndexOf(JSONNode item)
        {
            return _items.IndexOf(item);
        }

        public void Insert(int index, JSONNode item)
        {
            _items.Insert(index, item ?? JSONValue.Null);
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(JSONNode item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(JSONNode[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        bool ICollection<JSONNode>.IsReadOnly
        {
            get { return false; }
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override void Write(StringBuilder builder, string indent, int depth)
        {
            builder.Append('[');
            for (int i = 0; i < _items.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                WriteNewLine(builder, indent, depth + 1);
                _items[i].Write(builder, indent, depth + 1);
            }
            if (_items.Count > 0)
            {
                WriteNewLine(builder, indent, depth);
            }
            builder.Append(']');
        }
    }
}
