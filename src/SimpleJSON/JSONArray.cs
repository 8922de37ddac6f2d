/*
 * A JSON array: a list of child nodes in order. Keys given to Add are ignored, so every Add
 * appends. Enumerating it yields the child nodes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        /// <summary>
        /// An index below zero, or at or past Count, reads as null.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= this.m_List.Count)
                    return null;
                return this.m_List[aIndex];
            }
        }

        public override int Count
        {
            get { return this.m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            this.m_List.Add(aItem);
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            string tmp = "[";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 1)
                    tmp += ", ";
                tmp += N.ToString();
            }
            tmp += "]";
            return tmp;
        }

        /// <summary>
        /// The Array tag byte, the item count as a 32-bit int, then each item's own bytes.
        /// </summary>
        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            foreach (JSONNode N in m_List)
                N.Serialize(aWriter);
        }
    }
}
