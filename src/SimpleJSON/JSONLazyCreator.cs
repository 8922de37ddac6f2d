/*
 * Stands for a key that an object does not have. It reads as an empty node and compares == to
 * null; a key or an index read from it gives another one.
 */
namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(); }
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(); }
        }

        public override JSONArray AsArray
        {
            get { return new JSONArray(); }
        }
    }
}
