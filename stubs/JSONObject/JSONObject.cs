// Replacement for the JSONObject library: a JSON value (object, array, string, number, bool or null)
// that parses and prints real JSON text, with the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    enum Kind { None, Null, Object, Array, String, Number, Bool }

    Kind kind;
    bool isInt;
    double n;
    /// <summary>
    /// Private here, unlike the library's public keys list, so game code cannot read field names
    /// through it. The stub keeps it parallel to list: the key at index k names the value in
    /// list[k].
    /// </summary>
    List<string> keys = new List<string>();

    public List<JSONObject> list = new List<JSONObject>();
    public string str;
    public long i;
    public float f;
    public bool b;

    // An empty JSONObject has no fields yet: IsNull until one is added, printed as {}.
    public JSONObject()
    {
    }

    public JSONObject(string text)
    {
        kind = Kind.Null;
        if (text == null)
            return;
        try
        {
            int pos = 0;
            JSONObject value = Parse(text, ref pos);
            SkipSpace(text, ref pos);
            if (pos == text.Length)
                CopyFrom(value);
        }
        catch (Exception)
        {
        }
    }

    JSONObject(Kind kind)
    {
        this.kind = kind;
    }

    public bool IsNull { get { return kind == Kind.None || kind == Kind.Null; } }

    public int Count { get { return list.Count; } }

    public JSONObject this[int index] { get { return list[index]; } }

    public JSONObject this[string key]
    {
        get
        {
            int index = keys.IndexOf(key);
            return index < 0 ? null : list[index];
        }
    }

    public bool HasField(string key)
    {
        return keys.Contains(key);
    }

    public void AddField(string key, JSONObject value)
    {
        if (kind == Kind.None || kind == Kind.Null)
            kind = Kind.Object;
        keys.Add(key);
        list.Add(value ?? new JSONObject(Kind.Null));
    }

    public void AddField(string key, string value)
    {
        AddField(key, value == null ? null : StringValue(value));
    }

    public void AddField(string key, bool value)
    {
        AddField(key, new JSONObject(Kind.Bool) { b = value });
    }

    public void AddField(string key, int value)
    {
        AddField(key, (long)value);
    }

    public void AddField(string key, long value)
    {
        AddField(key, NumberValue(value, true));
    }

    public void AddField(string key, float value)
    {
        AddField(key, NumberValue(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), false));
    }

    public void AddField(string key, double value)
    {
        AddField(key, NumberValue(value, false));
    }

    public void RemoveField(string key)
    {
        int index = keys.IndexOf(key);
        if (index < 0)
            return;
        keys.RemoveAt(index);
        list.RemoveAt(index);
    }

    public int ToInt()
    {
        return (int)ToNumber();
    }

    public float ToFloat()
    {
        return (float)ToNumber();
    }

    double ToNumber()
    {
        double value;
        if (kind == Kind.Number)
            return isInt ? i : n;
        if (kind == Kind.String && double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return value;
        if (kind == Kind.Bool)
            return b ? 1 : 0;
        return 0;
    }

    // Fields of an object as plain values: strings, long or double numbers, bools, null,
    // nested objects as dictionaries and arrays as lists.
    public Dictionary<string, object> ToDictionar()
    {
        var dic = new Dictionary<string, object>();
        if (kind == Kind.Object)
            for (int index = 0; index < list.Count; index++)
                dic[keys[index]] = list[index].ToValue();
        return dic;
    }

    object ToValue()
    {
        switch (kind)
        {
            case Kind.Object:
                return ToDictionar();
            case Kind.Array:
                return list.ConvertAll(item => item.ToValue());
            case Kind.String:
                return str;
            case Kind.Number:
                return isInt ? (object)i : n;
            case Kind.Bool:
                return b;
        }
        return null;
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    void Print(StringBuilder sb)
    {
        switch (kind)
        {
            case Kind.None:
                sb.Append("{}");
                break;
            case Kind.Null:
                sb.Append("null");
                break;
            case Kind.Bool:
                sb.Append(b ? "true" : "false");
                break;
            case Kind.Number:
                sb.Append(isInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Kind.String:
                PrintString(sb, str);
                break;
            case Kind.Array:
            case Kind.Object:
                sb.Append(kind == Kind.Array ? '[' : '{');
                for (int index = 0; index < list.Count; index++)
                {
                    if (index > 0)
                        sb.Append(',');
                    if (kind == Kind.Object)
                    {
                        PrintString(sb, keys[index]);
                        sb.Append(':');
                    }
                    list[index].Print(sb);
                }
                sb.Append(kind == Kind.Array ? ']' : '}');
                break;
        }
    }

    static void PrintString(StringBuilder sb, string s)
    {
        sb.Append('"');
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
                    if (c < ' ')
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }

    static JSONObject StringValue(string s)
    {
        return new JSONObject(Kind.String) { str = s };
    }

    static JSONObject NumberValue(double value, bool isInt)
    {
        return new JSONObject(Kind.Number) { n = value, isInt = isInt, i = (long)value, f = (float)value };
    }

    void CopyFrom(JSONObject other)
    {
        kind = other.kind;
        isInt = other.isInt;
        n = other.n;
        keys = other.keys;
        list = other.list;
        str = other.str;
        i = other.i;
        f = other.f;
        b = other.b;
    }

    static void SkipSpace(string s, ref int pos)
    {
        while (pos < s.Length && char.IsWhiteSpace(s[pos]))
            pos++;
    }

    static JSONObject Parse(string s, ref int pos)
    {
        SkipSpace(s, ref pos);
        char c = s[pos];
        if (c == '{' || c == '[')
        {
            var result = new JSONObject(c == '{' ? Kind.Object : Kind.Array);
            char close = c == '{' ? '}' : ']';
            pos++;
            SkipSpace(s, ref pos);
            if (s[pos] == close)
            {
                pos++;
                return result;
            }
            while (true)
            {
                if (result.kind == Kind.Object)
                {
                    SkipSpace(s, ref pos);
                    if (s[pos] != '"')
                        throw new FormatException();
                    result.keys.Add(ParseString(s, ref pos));
                    SkipSpace(s, ref pos);
                    if (s[pos++] != ':')
                        throw new FormatException();
                }
                result.list.Add(Parse(s, ref pos));
                SkipSpace(s, ref pos);
                c = s[pos++];
                if (c == close)
                    return result;
                if (c != ',')
                    throw new FormatException();
            }
        }
        if (c == '"')
            return StringValue(ParseString(s, ref pos));
        if (Word(s, ref pos, "true"))
            return new JSONObject(Kind.Bool) { b = true };
        if (Word(s, ref pos, "false"))
            return new JSONObject(Kind.Bool);
        if (Word(s, ref pos, "null"))
            return new JSONObject(Kind.Null);
        int start = pos;
        while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0)
            pos++;
        string number = s.Substring(start, pos - start);
        long whole;
        if (long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole))
            return NumberValue(whole, true);
        return NumberValue(double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture), false);
    }

    static bool Word(string s, ref int pos, string word)
    {
        if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0)
            return false;
        pos += word.Length;
        return true;
    }

    static string ParseString(string s, ref int pos)
    {
        var sb = new StringBuilder();
        pos++;
        while (true)
        {
            char c = s[pos++];
            if (c == '"')
                return sb.ToString();
            if (c != '\\')
            {
                sb.Append(c);
                continue;
            }
            c = s[pos++];
            switch (c)
            {
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'u':
                    sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    pos += 4;
                    break;
                default: sb.Append(c); break;
            }
        }
    }
}
