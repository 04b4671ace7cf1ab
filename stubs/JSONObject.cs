// Stand-in for the JSONObject parser (global class JSONObject), parsing with System.Text.Json: a value is
// a list (array items, or object values in order with their keys), a number (n) or a string (str).
// Only the members the scripts call.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public List<JSONObject> list;
    public List<string> keys;
    public float n;
    public string str;

    /// <summary>Parses str. The depth and strictness options of the original parser have no use here.</summary>
    public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict)
    {
        using (JsonDocument doc = JsonDocument.Parse(str))
            Read(doc.RootElement);
    }

    JSONObject(JsonElement e) { Read(e); }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Array:
                list = new List<JSONObject>();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
                break;
            case JsonValueKind.Object:
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(new JSONObject(p.Value));
                }
                break;
            case JsonValueKind.Number:
                n = (float)e.GetDouble();
                break;
            case JsonValueKind.String:
                str = e.GetString();
                break;
        }
    }

    /// <summary>Number of items (array) or fields (object); 0 for any other value.</summary>
    public int Count { get { return list == null ? 0 : list.Count; } }

    /// <summary>The field with this name, or null.</summary>
    public JSONObject this[string index]
    {
        get
        {
            int i = keys == null ? -1 : keys.IndexOf(index);
            return i < 0 ? null : list[i];
        }
    }
}
