// Stand-in for NGUI (Tasharen UI library): Localization, texts by key read from the "Localization" CSV asset.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static List<string> _languages;
    private static Dictionary<string, List<string>> _texts;
    private static string _language;

    static Localization()
    {
        Frames.ResetDone += () =>
        {
            _languages = null;
            _texts = null;
            _language = null;
        };
    }

    public static string language
    {
        get
        {
            Load();
            return _language ?? (_languages.Count > 0 ? _languages[0] : null);
        }
        // Setting a language only stores the name, so labels already shown keep their text, unlike
        // NGUI, which loads the language and tells each UILocalize to refresh.
        set { _language = value; }
    }

    public static string Get(string key)
    {
        Load();
        List<string> row;
        if (key == null || !_texts.TryGetValue(key, out row))
        {
            return key;
        }
        int column = System.Math.Max(0, _languages.IndexOf(_language));
        string text = column < row.Count ? row[column] : "";
        return text.Length > 0 ? text : key;
    }

    private static void Load()
    {
        if (_texts != null)
        {
            return;
        }
        _languages = new List<string>();
        _texts = new Dictionary<string, List<string>>();
        var asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            return;
        }
        var rows = ReadCsv(asset.text);
        for (int i = 0; i < rows.Count; i++)
        {
            var values = rows[i].GetRange(1, rows[i].Count - 1);
            if (i == 0)
            {
                _languages = values;
            }
            else if (rows[i][0].Length > 0)
            {
                _texts[rows[i][0]] = values;
            }
        }
    }

    private static List<List<string>> ReadCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',' || c == '\n')
            {
                row.Add(field.ToString().Replace("\\n", "\n"));
                field.Clear();
                if (c == '\n')
                {
                    if (row.Count > 1 || row[0].Length > 0)
                    {
                        rows.Add(row);
                    }
                    row = new List<string>();
                }
            }
            else if (c != '\r')
            {
                field.Append(c);
            }
        }
        return rows;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    private void OnEnable()
    {
        var label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.Get(key);
        }
    }
}
