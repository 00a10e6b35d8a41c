/*
 * Reads JSON text into a tree of nodes and writes a tree back out as text. JSON.Parse passes one
 * position index by reference through its helpers and builds a JSONClass for each object, a
 * JSONArray for each array and a JSONData for every other value, so numbers and literals stay
 * strings until AsInt or AsFloat converts them. Reading an absent key or index gives a
 * JSONLazyCreator tied to its parent, and assigning through that creator builds the missing
 * objects or arrays and stores them upward. ToString writes every leaf as a quoted string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

//JSON Classes

namespace SimpleJSON
{
    /// <summary>
    /// A node of a JSON tree: an object (JSONClass), an array (JSONArray) or a value kept as text
    /// (JSONData). A key or index that is missing reads as an empty value and, when assigned,
    /// creates itself in its parent.
    /// </summary>
    public class JSONNode
    {
        public virtual JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, key); }
            // Assigning a key on a value or an array is dropped, since neither JSONData nor
            // JSONArray overrides this setter.
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONLazyCreator(this, index); }
            set { }
        }

        public virtual int Count { get { return 0; } }

        public virtual string Value
        {
            // Objects, arrays and missing entries read as an empty string, and setting Value on
            // them does nothing; only JSONData keeps text.
            get { return ""; }
            set { }
        }

        public virtual int AsInt
        {
            get
            {
                int v;
                // Text that is not a whole integer reads as 0: "12" gives 12, while "1.5", "true"
                // and a missing key's "" give 0.
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
        }

        public virtual float AsFloat
        {
            get
            {
                float v;
                // The invariant culture takes a dot as the decimal point whatever the device
                // locale: "1.5" gives 1.5, "1e3" gives 1000, and anything unparsable gives 0.
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            // A missing key converts to "", because its lazy creator is not null and its Value is
            // empty.
            return d == null ? null : d.Value;
        }

        internal static string Quote(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }

    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                // A stored node is returned itself, so changes to it change the tree; an absent
                // key returns a creator and adds nothing until something is assigned through it.
                return m_Dict.TryGetValue(key, out node) ? node : new JSONLazyCreator(this, key);
            }
            set { m_Dict[key] = value; }
        }

        public override int Count { get { return m_Dict.Count; } }

        public override string ToString()
        {
            List<string> members = new List<string>();
            foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
                members.Add(Quote(pair.Key) + ":" + pair.Value.ToString());
            return "{" + string.Join(",", members) + "}";
        }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            // A negative or past-the-end index reads as a lazy creator instead of throwing.
            get { return index >= 0 && index < m_List.Count ? m_List[index] : new JSONLazyCreator(this, index); }
            set
            {
                // Only an index inside the list replaces; any other index appends, so with two
                // items arr[10] = x puts x at index 2.
                if (index >= 0 && index < m_List.Count) m_List[index] = value;
                else m_List.Add(value);
            }
        }

        public override int Count { get { return m_List.Count; } }

        public void Add(JSONNode item)
        {
            m_List.Add(item);
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            foreach (JSONNode node in m_List) items.Add(node.ToString());
            return "[" + string.Join(",", items) + "]";
        }
    }

    public class JSONData : JSONNode
    {
        private string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override string ToString()
        {
            // Always quoted: a number parsed from 5 is written back as "5" and true as "true".
            return Quote(m_Data);
        }
    }

    /// <summary>
    /// Stands for a key or index that is not there yet: it reads as empty, and the first
    /// assignment through it puts a new object or array in its parent.
    /// </summary>
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Parent;
        private string m_Key;
        private int m_Index = -1;

        public JSONLazyCreator(JSONNode aParent, string aKey)
        {
            m_Parent = aParent;
            m_Key = aKey;
        }

        public JSONLazyCreator(JSONNode aParent, int aIndex)
        {
            m_Parent = aParent;
            m_Index = aIndex;
        }

        private void Set(JSONNode aVal)
        {
            // When the parent is itself a creator, this runs that creator's setter in turn, so
            // root["a"]["b"]["c"] = "1" on an empty root builds {"c":"1"}, wraps it in {"b":...}
            // and stores that as root["a"].
            if (m_Key != null) m_Parent[m_Key] = aVal;
            else m_Parent[m_Index] = aVal;
        }

        public override JSONNode this[string key]
        {
            get { return new JSONLazyCreator(this, key); }
            set
            {
                // Each assignment builds a fresh object, so after n = root["a"]; n["x"] = "1";
                // n["y"] = "2", root["a"] holds only y; read the key from the parent again after
                // the first write.
                JSONClass created = new JSONClass();
                created[key] = value;
                Set(created);
            }
        }

        public override JSONNode this[int index]
        {
            get { return new JSONLazyCreator(this, index); }
            set
            {
                JSONArray created = new JSONArray();
                // The requested index is not used: the new array holds the value at 0 whatever
                // index was given.
                created.Add(value);
                Set(created);
            }
        }

        public override string ToString()
        {
            return "\"\"";
        }
    }

    public static class JSON
    {
        /// <summary>
        /// Reads JSON text into a tree. Numbers, true, false and null are kept as the text they were
        /// written with.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int pos = 0;
            JSONNode node = ParseValue(aJSON, ref pos);
            SkipSpace(aJSON, ref pos);
            // Only whitespace may follow the top value, so "{} x" throws here; an empty input
            // already throws in ParseValue.
            if (pos != aJSON.Length) throw new FormatException("JSON Parse: unexpected text at " + pos);
            return node;
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        private static void Expect(string s, ref int pos, char c)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length || s[pos] != c) throw new FormatException("JSON Parse: '" + c + "' expected at " + pos);
            pos++;
        }

        private static JSONNode ParseValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length) throw new FormatException("JSON Parse: value expected at " + pos);
            char c = s[pos];
            if (c == '{')
            {
                JSONClass obj = new JSONClass();
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == '}') { pos++; return obj; }
                while (true)
                {
                    SkipSpace(s, ref pos);
                    // Keys must be quoted, so a trailing comma as in {"a":1,} throws "string
                    // expected" here.
                    string key = ParseString(s, ref pos);
                    Expect(s, ref pos, ':');
                    // A repeated key keeps the last value it was given.
                    obj[key] = ParseValue(s, ref pos);
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',') { pos++; continue; }
                    Expect(s, ref pos, '}');
                    return obj;
                }
            }
            if (c == '[')
            {
                JSONArray arr = new JSONArray();
                pos++;
                SkipSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ']') { pos++; return arr; }
                while (true)
                {
                    // A trailing comma as in [1,] reaches ParseValue at ']' and throws there.
                    arr.Add(ParseValue(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (pos < s.Length && s[pos] == ',') { pos++; continue; }
                    Expect(s, ref pos, ']');
                    return arr;
                }
            }
            if (c == '"') return new JSONData(ParseString(s, ref pos));
            // Anything else is taken as a bare token up to a comma, closing bracket, space, tab or
            // newline, unchecked: 12, -3.5e2, true, null and a stray word like abc are all kept as
            // text.
            int start = pos;
            while (pos < s.Length && ",}] \t\r\n".IndexOf(s[pos]) < 0) pos++;
            if (pos == start) throw new FormatException("JSON Parse: value expected at " + pos);
            return new JSONData(s.Substring(start, pos - start));
        }

        private static string ParseString(string s, ref int pos)
        {
            if (pos >= s.Length || s[pos] != '"') throw new FormatException("JSON Parse: string expected at " + pos);
            pos++;
            StringBuilder sb = new StringBuilder();
            while (pos < s.Length && s[pos] != '"')
            {
                char c = s[pos++];
                if (c != '\\') { sb.Append(c); continue; }
                // A backslash as the last character stops the loop and falls through to the
                // unterminated-string error.
                if (pos >= s.Length) break;
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        // Exactly four hex digits become one UTF-16 unit; fewer than four left
                        // make Substring throw, and non-hex digits make int.Parse throw.
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
                        pos += 4;
                        break;
                    // Any other escaped character is taken literally, which covers an escaped
                    // quote, backslash and slash.
                    default: sb.Append(e); break;
                }
            }
            if (pos >= s.Length) throw new FormatException("JSON Parse: unterminated string");
            pos++;
            return sb.ToString();
        }
    }
}
