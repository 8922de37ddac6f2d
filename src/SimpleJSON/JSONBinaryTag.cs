/*
 * Tag bytes that Serialize writes before each node, so a reader can tell which kind of node
 * follows. JSONData also keeps one of the value tags as the kind of value it holds.
 */
namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3,
        DoubleValue = 4,
        BoolValue = 5,
        NullValue = 6
    }
}
