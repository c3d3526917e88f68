/*
 * Reads typed values out of JSONObject trees and writes lists and vectors into them. Every getter
 * goes through GetField, which turns a null object, a missing key and a JSON null into the same
 * null, so each getter returns its default instead of failing. The writers always add their key,
 * even for an empty or null list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Tools.WorkWithFiles
{
    /// <summary>
    /// Field readers for JSONObject; a missing field or a null object answers the default.
    /// </summary>
    public static class MyJsonHelper
    {
        public static Dictionary<string, JSONObject> ConvertToDictStringObject(JSONObject json)
        {
            var result = new Dictionary<string, JSONObject>();
            if (json != null)
            {
                // An object keeps its names and values in two parallel lists, so keys[i] names
                // list[i]. A repeated name keeps the later value.
                for (int i = 0; i < json.keys.Count; i++)
                {
                    result[json.keys[i]] = json.list[i];
                }
            }
            return result;
        }

        public static Dictionary<string, int> ConvertToDictStringInt(JSONObject json)
        {
            var result = new Dictionary<string, int>();
            foreach (var pair in ConvertToDictStringObject(json))
            {
                // The cast truncates toward zero: 3.9 becomes 3 and -3.9 becomes -3.
                result[pair.Key] = (int) pair.Value.n;
            }
            return result;
        }

        public static Dictionary<string, JSONObject> GetDictStringObject(JSONObject json, string key)
        {
            return ConvertToDictStringObject(GetField(json, key));
        }

        public static Dictionary<string, int> GetDictStringInt(JSONObject json, string key)
        {
            return ConvertToDictStringInt(GetField(json, key));
        }

        public static float GetFloatField(JSONObject json, string key, float defaultValue = 0)
        {
            var field = GetField(json, key);
            return field != null ? field.n : defaultValue;
        }

        public static int GetIntField(JSONObject json, string key, int defaultValue = 0)
        {
            var field = GetField(json, key);
            // Same truncation as the dictionary reader: a stored 7.8 reads as 7.
            return field != null ? (int) field.n : defaultValue;
        }

        public static string GetStringField(JSONObject json, string key, string defaultValue = "")
        {
            var field = GetField(json, key);
            return field != null ? field.str : defaultValue;
        }

        public static bool GetBoolField(JSONObject json, string key, bool defaultValue = false)
        {
            var field = GetField(json, key);
            return field != null ? field.b : defaultValue;
        }

        /// <summary>
        /// Reads an enum member by its name.
        /// </summary>
        public static T GetEnumField<T>(JSONObject json, string key, T defaultValue = default(T)) where T : struct
        {
            var field = GetField(json, key);
            // The stored text must be a member name, because Enum.Parse throws on any other text.
            // The default is used only when the field is missing.
            return field != null ? (T) System.Enum.Parse(typeof(T), field.str) : defaultValue;
        }

        public static List<string> GetListStringField(JSONObject json, string key)
        {
            var result = new List<string>();
            var field = GetField(json, key);
            if (field != null)
            {
                // Each element's str is taken as is, in array order.
                foreach (var item in field.list)
                {
                    result.Add(item.str);
                }
            }
            return result;
        }

        public static Vector3 GetVector3Field(JSONObject json, string key)
        {
            var field = GetField(json, key);
            // Missing components read as 0, so {"x":1,"z":2} gives (1, 0, 2). A missing field
            // gives Vector3.zero.
            return field != null
                ? new Vector3(GetFloatField(field, "x"), GetFloatField(field, "y"), GetFloatField(field, "z"))
                : Vector3.zero;
        }

        public static void AddListString(JSONObject json, List<string> list, string key)
        {
            var array = new JSONObject(JSONObject.Type.ARRAY);
            // A null list writes an empty array, which GetListStringField reads back as an empty
            // list.
            if (list != null)
            {
                foreach (var item in list)
                {
                    array.Add(new JSONObject(JSONObject.Type.STRING) { str = item });
                }
            }
            json.AddField(key, array);
        }

        public static void AddVector3(JSONObject json, Vector3 vector, string key)
        {
            // Stored as an object with x, y and z, the shape that GetVector3Field reads.
            var field = new JSONObject();
            field.AddField("x", vector.x);
            field.AddField("y", vector.y);
            field.AddField("z", vector.z);
            json.AddField(key, field);
        }

        private static JSONObject GetField(JSONObject json, string key)
        {
            var field = json != null ? json[key] : null;
            // A JSON null is treated as absent, so a field saved as null reads as the caller's
            // default.
            return field != null && !field.IsNull ? field : null;
        }
    }
}
