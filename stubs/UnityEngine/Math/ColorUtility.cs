// Stand-in for UnityEngine (the Unity engine): ColorUtility.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        /// <summary>
        /// Only these names are recognised, so silver, maroon, olive, navy, teal, darkblue and
        /// lightblue, which Unity accepts, give false here.
        /// </summary>
        private static readonly Dictionary<string, string> _names = new Dictionary<string, string>
        {
            ["red"] = "#FF0000", ["green"] = "#008000", ["blue"] = "#0000FF", ["white"] = "#FFFFFF",
            ["black"] = "#000000", ["yellow"] = "#FFFF00", ["cyan"] = "#00FFFF", ["aqua"] = "#00FFFF",
            ["magenta"] = "#FF00FF", ["fuchsia"] = "#FF00FF", ["grey"] = "#808080", ["gray"] = "#808080",
            ["orange"] = "#FFA500", ["lime"] = "#00FF00", ["purple"] = "#800080", ["brown"] = "#A52A2A",
        };

        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (htmlString == null)
            {
                return false;
            }
            if (_names.TryGetValue(htmlString.ToLowerInvariant(), out string hex))
            {
                htmlString = hex;
            }
            if (!htmlString.StartsWith("#"))
            {
                return false;
            }
            string digits = htmlString.Substring(1);
            if (digits.Length == 3 || digits.Length == 4)
            {
                string wide = "";
                foreach (char c in digits)
                {
                    wide += new string(c, 2);
                }
                digits = wide;
            }
            if ((digits.Length != 6 && digits.Length != 8)
                || !uint.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            if (digits.Length == 6)
            {
                v = (v << 8) | 0xFF;
            }
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
    }
}
