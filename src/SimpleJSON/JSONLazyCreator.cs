/*
 * Stands for a key that an object does not have. It reads as an empty node and compares == to
 * null. Writing into it (a key, an index, Add or Value) creates the object, array or value and
 * stores it in the parent under the key; a lazy creator from a lazy creator passes this on up.
 */
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        // A null key (from an index read) means the created node is appended to the parent.
        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            this.m_Node = aNode;
            this.m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (this.m_Key == null)
                this.m_Node.Add(aVal);
            else
                this.m_Node[this.m_Key] = aVal;
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                JSONClass tmp = new JSONClass();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this, null); }
            set
            {
                JSONArray tmp = new JSONArray();
                tmp.Add(value);
                Set(tmp);
            }
        }

        public override string Value
        {
            get { return ""; }
            set { Set(new JSONData(value)); }
        }

        /// <summary>
        /// Add with a key creates an object, Add without one an array.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            JSONNode tmp;
            if (string.IsNullOrEmpty(aKey))
                tmp = new JSONArray();
            else
                tmp = new JSONClass();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }

        public override JSONArray AsArray
        {
            get { return new JSONArray(); }
        }
    }
}
