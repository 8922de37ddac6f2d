/*
 * Stores a JSON object as a string-keyed dictionary of child nodes and implements the JSONNode
 * operations over it. Keyed reads and writes go straight to the dictionary. Positional access and
 * Childs walk the dictionary in its enumeration order, so an index only holds while the key set
 * stays unchanged. ToString and Serialize call each child's own ToString
 * or Serialize, so calling them on the root writes the whole tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SimpleJSON
{
    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public JSONClass()
        {
        }

        /// <summary>
        /// Reading a missing key returns a new JSONLazyCreator instead of null, so chained lookups
        /// such as root["a"]["b"] do not throw. Writing adds the key or replaces its value.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get
            {
                if (this.m_Dict.ContainsKey(aKey))
                    return this.m_Dict[aKey];
                else
                    return new JSONLazyCreator();
            }
            set
            {
                if (this.m_Dict.ContainsKey(aKey))
                    this.m_Dict[aKey] = value;
                else
                    this.m_Dict.Add(aKey, value);
            }
        }

        /// <summary>
        /// ElementAt walks the dictionary step by step. An index below zero, or at or past Count,
        /// reads as null.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= this.m_Dict.Count)
                    return null;
                return this.m_Dict.ElementAt(aIndex).Value;
            }
        }

        public override int Count
        {
            get { return this.m_Dict.Count; }
        }

        /// <summary>
        /// A null or empty key is replaced by a fresh Guid string, so each such item gets its own
        /// entry instead of all of them overwriting one shared key. A repeated non-empty key
        /// replaces the old value.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (!string.IsNullOrEmpty(aKey))
            {
                if (this.m_Dict.ContainsKey(aKey))
                    this.m_Dict[aKey] = aItem;
                else
                    this.m_Dict.Add(aKey, aItem);
            }
            else
                this.m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey)
        {
            if (!this.m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = this.m_Dict[aKey];
            this.m_Dict.Remove(aKey);
            return tmp;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        public override string ToString()
        {
            string tmp = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // The opening brace alone has length 1, so only entries after the first get a
                // separator: once {"a":1 has been written the string is longer than 2, and the
                // next entry is preceded by ", ".
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
            }
            tmp += "}";
            return tmp;
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Class);
            // The binary layout is the Class tag byte, the entry count as a 32-bit int, then for
            // each entry the key as a length-prefixed BinaryWriter string followed by the child's
            // own serialized bytes. A reader must consume them in exactly that order.
            aWriter.Write(m_Dict.Count);
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }
    }
}
