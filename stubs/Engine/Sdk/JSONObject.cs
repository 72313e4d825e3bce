// Stand-in of the JSONObject library: a parsed JSON value with its fields (keys, list) and text, over System.Text.Json.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public class JSONObject
{
    private static readonly JsonSerializerOptions TextOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    private readonly JsonNode node;
    /// <summary>Names of an object's fields, in order; empty for anything else.</summary>
    public readonly List<string> keys = new List<string>();
    /// <summary>An object's field values (in the order of keys) or an array's items.</summary>
    public readonly List<JSONObject> list = new List<JSONObject>();
    /// <summary>A string's value; for a number or a bool its JSON text; null otherwise.</summary>
    public readonly string str;

    /// <summary>Text that is not JSON gives a null value, as the library does.</summary>
    public JSONObject(string text) : this(Parse(text))
    {
    }

    private JSONObject(JsonNode node)
    {
        this.node = node;
        if (node is JsonObject)
        {
            foreach (var field in node.AsObject())
            {
                keys.Add(field.Key);
                list.Add(new JSONObject(field.Value));
            }
        }
        else if (node is JsonArray)
        {
            foreach (JsonNode item in node.AsArray())
            {
                list.Add(new JSONObject(item));
            }
        }
        else if (node is JsonValue)
        {
            str = node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }
    }

    private static JsonNode Parse(string text)
    {
        try
        {
            return JsonNode.Parse(text);
        }
        catch (JsonException e)
        {
            Debug.LogWarning("JSONObject: improper JSON: " + e.Message);
            return null;
        }
    }

    public bool HasField(string name)
    {
        return keys.Contains(name);
    }

    /// <summary>The field's value, or null when there is no such field.</summary>
    public JSONObject GetField(string name)
    {
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public JSONObject this[string name]
    {
        get { return GetField(name); }
    }

    public override string ToString()
    {
        return node == null ? "null" : node.ToJsonString(TextOptions);
    }
}
