// Stand-in for the backend SDK's JSON types (PlayFab.Json): JsonObject and a small writer for ToJson.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace PlayFab.Json
{
    /// <summary>A JSON object as the SDK hands it over: names to values (bool, number, string, JsonObject, lists).</summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return JsonText.Write(this);
        }
    }

    internal static class JsonText
    {
        public static string Write(object value)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, value, 0);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value, int depth)
        {
            if (depth > 32)
            {
                throw new InvalidOperationException("JSON nesting too deep");
            }
            switch (value)
            {
                case null:
                    sb.Append("null");
                    break;
                case string s:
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
                                if (c < ' ')
                                {
                                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                                }
                                else
                                {
                                    sb.Append(c);
                                }
                                break;
                        }
                    }
                    sb.Append('"');
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case char ch:
                    Write(sb, ch.ToString(), depth);
                    break;
                case Enum e:
                    Write(sb, e.ToString(), depth);
                    break;
                case DateTime t:
                    Write(sb, t.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.FFF'Z'", CultureInfo.InvariantCulture), depth);
                    break;
                case IConvertible n when value.GetType().IsPrimitive || value is decimal:
                    sb.Append(n.ToString(CultureInfo.InvariantCulture));
                    break;
                case IDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry entry in dict)
                    {
                        if (!first)
                        {
                            sb.Append(',');
                        }
                        first = false;
                        Write(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture), depth + 1);
                        sb.Append(':');
                        Write(sb, entry.Value, depth + 1);
                    }
                    sb.Append('}');
                    break;
                case IEnumerable list:
                    sb.Append('[');
                    bool firstItem = true;
                    foreach (object item in list)
                    {
                        if (!firstItem)
                        {
                            sb.Append(',');
                        }
                        firstItem = false;
                        Write(sb, item, depth + 1);
                    }
                    sb.Append(']');
                    break;
                default:
                    // Other objects: their public fields and properties that are set.
                    Dictionary<string, object> members = new Dictionary<string, object>();
                    foreach (MemberInfo m in value.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
                    {
                        object v = m is FieldInfo f ? f.GetValue(value)
                            : m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0 ? p.GetValue(value)
                            : null;
                        if (v != null)
                        {
                            members[m.Name] = v;
                        }
                    }
                    Write(sb, members, depth);
                    break;
            }
        }
    }
}
