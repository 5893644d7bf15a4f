// Part of the game-server stand-in (see Program.cs), not the real server: JSON writer for the wire records.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace GameServer;

// Writes the wire records (Dto) as JSON the way the client can take them:
// - the public instance fields only, base class fields first;
// - integers without a decimal point;
// - never null: the client re-serializes every reply object with JsonUtil.toJson, which throws on a
//   null member, so a null string is written "", a null array [] and a null record {}.
public static class JsonOut
{
    public static string Write(object value)
    {
        var sb = new StringBuilder();
        WriteValue(sb, value, value?.GetType() ?? typeof(object));
        return sb.ToString();
    }

    static void WriteValue(StringBuilder sb, object value, Type declared)
    {
        Type t = value?.GetType() ?? declared;
        if (value == null)
        {
            if (t == typeof(string)) sb.Append("\"\"");
            else if (t.IsArray || typeof(IList).IsAssignableFrom(t)) sb.Append("[]");
            else sb.Append("{}");
            return;
        }
        switch (value)
        {
            case string s: WriteString(sb, s); return;
            case bool b: sb.Append(b ? "true" : "false"); return;
            case Enum e: sb.Append(Convert.ToInt64(e, CultureInfo.InvariantCulture)); return;
            case int or uint or long or ulong or short or ushort or byte or sbyte:
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return;
            case double or float or decimal:
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture)); return;
            case IDictionary dict:
                sb.Append('{');
                bool firstKey = true;
                foreach (DictionaryEntry kv in dict)
                {
                    if (!firstKey) sb.Append(',');
                    firstKey = false;
                    WriteString(sb, kv.Key.ToString());
                    sb.Append(':');
                    WriteValue(sb, kv.Value, typeof(object));
                }
                sb.Append('}');
                return;
            case IEnumerable list:
                Type element = t.IsArray ? t.GetElementType() : (t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object));
                sb.Append('[');
                bool firstItem = true;
                foreach (object item in list)
                {
                    if (!firstItem) sb.Append(',');
                    firstItem = false;
                    WriteValue(sb, item, element);
                }
                sb.Append(']');
                return;
        }
        sb.Append('{');
        bool first = true;
        foreach (FieldInfo f in Fields(t))
        {
            if (!first) sb.Append(',');
            first = false;
            WriteString(sb, f.Name);
            sb.Append(':');
            WriteValue(sb, f.GetValue(value), f.FieldType);
        }
        sb.Append('}');
    }

    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new();

    static FieldInfo[] Fields(Type t)
    {
        lock (fieldCache)
        {
            if (fieldCache.TryGetValue(t, out var cached)) return cached;
            var chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object); c = c.BaseType) chain.Insert(0, c);
            var list = new List<FieldInfo>();
            foreach (Type c in chain)
                list.AddRange(c.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
            return fieldCache[t] = list.ToArray();
        }
    }

    static void WriteString(StringBuilder sb, string s)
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
                default:
                    if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}
