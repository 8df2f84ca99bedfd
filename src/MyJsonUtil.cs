/*
 * Turns object graphs into JSON text with a recursive writer that picks a form from the value's
 * type. It reads an answer back by parsing it into a JsonDocument and copying every element into
 * plain collections before the document is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// JSON for the server calls: ToJson writes dictionaries, lists, strings, numbers, null and the
/// comparable vectors (as [x,y] / [x,y,z]); FromJson reads an answer into Dictionary&lt;string, object&gt;,
/// List&lt;object&gt;, string, long, double, bool and null.
/// </summary>
public class MyJsonUtil
{
    public static string ToJson(object o)
    {
        StringBuilder sb = new StringBuilder();
        write(sb, o);
        return sb.ToString();
    }

    private static void write(StringBuilder sb, object o)
    {
        if (o == null)
        {
            sb.Append("null");
        }
        else if (o is string s)
        {
            // Strings are tested before IEnumerable, which a string also is. So "ab" is written as
            // an escaped JSON string rather than as an array of its characters.
            sb.Append(JsonSerializer.Serialize(s));
        }
        else if (o is bool b)
        {
            // bool is not IFormattable, so without this branch true would fall through to the last
            // case and be written as the string "True".
            sb.Append(b ? "true" : "false");
        }
        else if (o is Vector3IntComp v3)
        {
            sb.Append("[" + v3.x + "," + v3.y + "," + v3.z + "]");
        }
        else if (o is Vector2IntComp v2)
        {
            sb.Append("[" + v2.x + "," + v2.y + "]");
        }
        else if (o is IDictionary dict)
        {
            // Dictionaries are tested before IEnumerable, which they also are. Each key is written
            // as the escaped string of its ToString, so the key 3 gives "3".
            sb.Append("{");
            string delim = "";
            foreach (DictionaryEntry e in dict)
            {
                sb.Append(delim).Append(JsonSerializer.Serialize(e.Key.ToString())).Append(":");
                write(sb, e.Value);
                delim = ",";
            }
            sb.Append("}");
        }
        else if (o is IEnumerable en)
        {
            sb.Append("[");
            string delim = "";
            foreach (object el in en)
            {
                sb.Append(delim);
                write(sb, el);
                delim = ",";
            }
            sb.Append("]");
        }
        else if (o is IFormattable f)
        {
            // Uses the invariant culture, so 1.5 is written as 1.5 even where the decimal
            // separator is a comma.
            sb.Append(f.ToString(null, CultureInfo.InvariantCulture));
        }
        else
        {
            sb.Append(JsonSerializer.Serialize(o.ToString()));
        }
    }

    public static object FromJson(string json)
    {
        // Malformed text throws JsonException here, which getResponse catches.
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            return read(doc.RootElement);
        }
    }

    private static object read(JsonElement el)
    {
        switch (el.ValueKind)
        {
            case JsonValueKind.Object:
                Dictionary<string, object> d = new Dictionary<string, object>();
                foreach (JsonProperty p in el.EnumerateObject())
                {
                    // With a repeated property name, the last value wins.
                    d[p.Name] = read(p.Value);
                }
                return d;
            case JsonValueKind.Array:
                List<object> lst = new List<object>();
                foreach (JsonElement e in el.EnumerateArray())
                {
                    lst.Add(read(e));
                }
                return lst;
            case JsonValueKind.String:
                return el.GetString();
            case JsonValueKind.Number:
                long l;
                // Integers that fit in a long come back as long, e.g. 3. Values such as 3.5 or
                // 9223372036854775808 come back as double.
                if (el.TryGetInt64(out l))
                {
                    return l;
                }
                return el.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                // JSON null lands here.
                return null;
        }
    }
}
