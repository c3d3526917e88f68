// Stand-in for JSONObject (the asset-store JSON library): parses with System.Text.Json, prints compact JSON.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    public bool b;
    public List<JSONObject> list = new List<JSONObject>();
    public float n;
    public string str;

    private Type _type;
    private readonly List<string> _keys = new List<string>();

    public List<string> keys
    {
        get { return _keys; }
    }

    public JSONObject()
    {
        _type = Type.OBJECT;
    }

    public JSONObject(Type t)
    {
        _type = t;
    }

    public JSONObject(bool b)
    {
        _type = Type.BOOL;
        this.b = b;
    }

    public JSONObject(Dictionary<string, JSONObject> dic) : this()
    {
        foreach (var pair in dic)
        {
            AddField(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// The maxDepth, storeExcessLevels and strict arguments are ignored here, and parsing always
    /// uses System.Text.Json at full depth, unlike JSONObject, which honours them in its own
    /// parser.
    /// </summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        if (string.IsNullOrWhiteSpace(str))
        {
            return;
        }
        try
        {
            using (var document = JsonDocument.Parse(str))
            {
                Read(document.RootElement);
            }
        }
        catch (JsonException)
        {
            _type = Type.NULL;
        }
    }

    private JSONObject(JsonElement element)
    {
        Read(element);
    }

    public bool IsNull
    {
        get { return _type == Type.NULL; }
    }

    public JSONObject this[string index]
    {
        get { return GetField(index); }
        set
        {
            var i = _keys.IndexOf(index);
            if (i >= 0)
            {
                list[i] = value ?? new JSONObject(Type.NULL);
            }
            else
            {
                AddField(index, value);
            }
        }
    }

    public void Add(JSONObject obj)
    {
        if (_type == Type.NULL)
        {
            _type = Type.ARRAY;
        }
        list.Add(obj ?? new JSONObject(Type.NULL));
    }

    public void AddField(string name, JSONObject obj)
    {
        if (_type == Type.NULL)
        {
            _type = Type.OBJECT;
        }
        _keys.Add(name);
        list.Add(obj ?? new JSONObject(Type.NULL));
    }

    public void AddField(string name, float val)
    {
        AddField(name, new JSONObject(Type.NUMBER) { n = val });
    }

    public void AddField(string name, int val)
    {
        AddField(name, (float)val);
    }

    public void AddField(string name, string val)
    {
        AddField(name, val == null ? null : new JSONObject(Type.STRING) { str = val });
    }

    public JSONObject GetField(string name)
    {
        var i = _type == Type.OBJECT ? _keys.IndexOf(name) : -1;
        return i >= 0 ? list[i] : null;
    }

    public bool HasField(string name)
    {
        return GetField(name) != null;
    }

    public override string ToString()
    {
        var stream = new MemoryStream();
        using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            Write(writer);
        }
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    private void Read(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                _type = Type.OBJECT;
                foreach (var property in element.EnumerateObject())
                {
                    AddField(property.Name, new JSONObject(property.Value));
                }
                break;
            case JsonValueKind.Array:
                _type = Type.ARRAY;
                foreach (var item in element.EnumerateArray())
                {
                    Add(new JSONObject(item));
                }
                break;
            case JsonValueKind.String:
                _type = Type.STRING;
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                _type = Type.NUMBER;
                n = (float)element.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                _type = Type.BOOL;
                b = element.GetBoolean();
                break;
            default:
                _type = Type.NULL;
                break;
        }
    }

    private void Write(Utf8JsonWriter writer)
    {
        switch (_type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (var i = 0; i < _keys.Count; i++)
                {
                    writer.WritePropertyName(_keys[i]);
                    list[i].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                foreach (var item in list)
                {
                    item.Write(writer);
                }
                writer.WriteEndArray();
                break;
            case Type.STRING:
                writer.WriteStringValue(str);
                break;
            case Type.NUMBER:
                writer.WriteNumberValue(n);
                break;
            case Type.BOOL:
                writer.WriteBooleanValue(b);
                break;
            default:
                writer.WriteNullValue();
                break;
        }
    }
}
