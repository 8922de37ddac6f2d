/*
 * A value node: a string, a number, true/false or a JSON null. The value is kept as text; the
 * tag says which kind it is, so ToString writes strings quoted and the others bare.
 */
using System.IO;

namespace SimpleJSON
{
    public class JSONData : JSONNode
    {
        private string m_Data;
        private JSONBinaryTag m_Tag;

        public JSONData(string aData)
        {
            this.m_Data = aData;
            this.m_Tag = JSONBinaryTag.Value;
        }

        // Used by Parse for numbers (their text), true/false and null ("").
        internal JSONData(string aData, JSONBinaryTag aTag)
        {
            this.m_Data = aData;
            this.m_Tag = aTag;
        }

        internal JSONBinaryTag Tag
        {
            get { return this.m_Tag; }
        }

        public override string Value
        {
            get { return this.m_Data; }
        }

        public override string ToString()
        {
            switch (this.m_Tag)
            {
                case JSONBinaryTag.DoubleValue:
                case JSONBinaryTag.BoolValue:
                    return this.m_Data;
                case JSONBinaryTag.NullValue:
                    return "null";
                default:
                    return "\"" + JSONNode.Escape(this.m_Data) + "\"";
            }
        }

        /// <summary>
        /// The tag byte, then a length-prefixed string, a double or a bool; a null has the tag only.
        /// </summary>
        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)this.m_Tag);
            switch (this.m_Tag)
            {
                case JSONBinaryTag.DoubleValue:
                    aWriter.Write(AsDouble);
                    break;
                case JSONBinaryTag.BoolValue:
                    aWriter.Write(AsBool);
                    break;
                case JSONBinaryTag.Value:
                    aWriter.Write(this.m_Data);
                    break;
            }
        }
    }
}
