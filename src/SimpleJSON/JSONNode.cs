/*
 * Base of every JSON node. It parses JSON text into a tree of JSONClass, JSONArray and JSONData
 * nodes, and gives the members the concrete nodes override. The defaults here answer as an empty
 * node: no children, an empty Value, and reads by key or index that return null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
        }

        public virtual string Value
        {
            get { return ""; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        /// <summary>
        /// Adds without a key: an array appends, an object stores it under a fresh Guid key.
        /// </summary>
        public void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public override string ToString()
        {
            return "";
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        /// <summary>
        /// Value read as a number with a decimal point in any culture; text that is not a number
        /// (a missing key included) reads as 0.
        /// </summary>
        public double AsDouble
        {
            get
            {
                double v;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0.0;
            }
        }

        public float AsFloat
        {
            get
            {
                float v;
                if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    return v;
                return 0.0f;
            }
        }

        /// <summary>
        /// true only for the text "true" (any case); anything else reads as false.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool v;
                if (bool.TryParse(Value, out v))
                    return v;
                return false;
            }
        }

        /// <summary>
        /// This node as an array. A missing key gives an empty array that is not added to its
        /// parent; any other node that is not an array gives null.
        /// </summary>
        public virtual JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        /// <summary>
        /// A missing key or a JSON null converts to a null string.
        /// </summary>
        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        // A missing key (JSONLazyCreator) and a JSON null compare equal to null; other nodes
        // compare by reference.
        public static bool operator ==(JSONNode a, object b)
        {
            if (b is null)
                return IsNone(a);
            if (a is null)
                return IsNone(b as JSONNode);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool IsNone(JSONNode aNode)
        {
            if (aNode is null || aNode is JSONLazyCreator)
                return true;
            JSONData d = aNode as JSONData;
            return d is object && d.Tag == JSONBinaryTag.NullValue;
        }

        public static string Escape(string aText)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Parses one JSON value (object, array, string, number, true, false or null) surrounded
        /// by optional whitespace. Malformed text throws a FormatException naming the position.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            JSONNode node = ParseValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            if (i < aJSON.Length)
                throw Error(i);
            return node;
        }

        private static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length)
                throw Error(i);
            char c = s[i];
            if (c == '{')
                return ParseObject(s, ref i);
            if (c == '[')
                return ParseArray(s, ref i);
            if (c == '"')
                return new JSONData(ParseString(s, ref i));
            if (Word(s, ref i, "true"))
                return new JSONData("true", JSONBinaryTag.BoolValue);
            if (Word(s, ref i, "false"))
                return new JSONData("false", JSONBinaryTag.BoolValue);
            if (Word(s, ref i, "null"))
                return new JSONData("", JSONBinaryTag.NullValue);
            return ParseNumber(s, ref i);
        }

        private static JSONClass ParseObject(string s, ref int i)
        {
            JSONClass obj = new JSONClass();
            i++;
            SkipSpace(s, ref i);
            if (i < s.Length && s[i] == '}')
            {
                i++;
                return obj;
            }
            while (true)
            {
                SkipSpace(s, ref i);
                if (i >= s.Length || s[i] != '"')
                    throw Error(i);
                string key = ParseString(s, ref i);
                SkipSpace(s, ref i);
                if (i >= s.Length || s[i] != ':')
                    throw Error(i);
                i++;
                // The indexer, not Add, so an empty key stays "" and a repeated key keeps the last.
                obj[key] = ParseValue(s, ref i);
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ',')
                {
                    i++;
                    continue;
                }
                if (i < s.Length && s[i] == '}')
                {
                    i++;
                    return obj;
                }
                throw Error(i);
            }
        }

        private static JSONArray ParseArray(string s, ref int i)
        {
            JSONArray arr = new JSONArray();
            i++;
            SkipSpace(s, ref i);
            if (i < s.Length && s[i] == ']')
            {
                i++;
                return arr;
            }
            while (true)
            {
                arr.Add(ParseValue(s, ref i));
                SkipSpace(s, ref i);
                if (i < s.Length && s[i] == ',')
                {
                    i++;
                    continue;
                }
                if (i < s.Length && s[i] == ']')
                {
                    i++;
                    return arr;
                }
                throw Error(i);
            }
        }

        private static string ParseString(string s, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            i++;
            while (i < s.Length)
            {
                char c = s[i++];
                if (c == '"')
                    return sb.ToString();
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (i >= s.Length)
                    break;
                char e = s[i++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (i + 4 > s.Length || !int.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            throw Error(i);
                        sb.Append((char)code);
                        i += 4;
                        break;
                    default:
                        throw Error(i - 1);
                }
            }
            throw Error(i);
        }

        // Keeps the number's own text, so it is written back exactly as it was read.
        private static JSONData ParseNumber(string s, ref int i)
        {
            int start = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
                i++;
            string text = s.Substring(start, i - start);
            double v;
            if (text.Length == 0 || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                throw Error(start);
            return new JSONData(text, JSONBinaryTag.DoubleValue);
        }

        private static bool Word(string s, ref int i, string aWord)
        {
            if (string.CompareOrdinal(s, i, aWord, 0, aWord.Length) != 0)
                return false;
            i += aWord.Length;
            return true;
        }

        private static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
        }

        private static FormatException Error(int i)
        {
            return new FormatException("JSON parse error at position " + i);
        }
    }
}
