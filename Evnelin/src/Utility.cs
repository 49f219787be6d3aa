using System;
using System.Globalization;
using System.Text;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// Small helpers shared by the engine.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Writes the attributes as "key=value" pairs joined by ';'. A backslash escapes '\', '='
        /// and ';' inside keys and values. A null set gives "".
        /// </summary>
        public static string AttributesToString(AttributeSet set)
        {
            if (set == null)
                return "";

            StringBuilder text = new StringBuilder();
            foreach (var entry in set)
            {
                if (text.Length > 0)
                    text.Append(';');
                Escape(text, entry.Key);
                text.Append('=');
                Escape(text, entry.Value);
            }
            return text.ToString();
        }

        static void Escape(StringBuilder text, string value)
        {
            foreach (char c in value ?? "")
            {
                if (c == '\\' || c == '=' || c == ';')
                    text.Append('\\');
                text.Append(c);
            }
        }

        /// <summary>
        /// Reads what AttributesToString wrote; null or "" gives null.
        /// </summary>
        public static AttributeSet StringToAttributes(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;

            AttributeSet set = new AttributeSet();
            StringBuilder key = new StringBuilder();
            StringBuilder value = new StringBuilder();
            StringBuilder current = key;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || text[i] == ';')
                {
                    set[key.ToString()] = value.ToString();
                    key.Length = 0;
                    value.Length = 0;
                    current = key;
                }
                else if (text[i] == '=' && current == key)
                    current = value;
                else
                {
                    if (text[i] == '\\' && i + 1 < text.Length)
                        i++;
                    current.Append(text[i]);
                }
            }
            return set;
        }

        /// <summary>
        /// The point of a handle on a box of the given size: TopLeft is (0,0), Center is half the
        /// size and BottomRight the full size.
        /// </summary>
        public static Vector2 GetHandleLocation(HandlePosition handle, Size size)
        {
            int column = (int)handle % 3;
            int row = (int)handle / 3;
            return new Vector2(size.Width * column / 2f, size.Height * row / 2f);
        }

        /// <summary>
        /// Scales red, green and blue by alpha; alpha is kept.
        /// </summary>
        public static Color PreMultiply(Color color)
        {
            return new Color(color.R * color.A / 255, color.G * color.A / 255, color.B * color.A / 255, color.A);
        }

        /// <summary>
        /// Moves a qualified name "@Module\Name" to another module: "@NewModule\Name". Names that
        /// are not qualified are returned as they are.
        /// </summary>
        public static string RemapModule(string newModuleName, string qualifiedName)
        {
            int separator = qualifiedName.IndexOf('\\');
            if (!qualifiedName.StartsWith("@") || separator < 0)
                return qualifiedName;

            return "@" + newModuleName + qualifiedName.Substring(separator);
        }

        /// <summary>
        /// The text before the first delimiter, or null when there is none.
        /// </summary>
        public static string StringUpto(string text, string delimiter)
        {
            int index = text.IndexOf(delimiter, StringComparison.Ordinal);
            return index < 0 ? null : text.Substring(0, index);
        }

        /// <summary>
        /// Converts the text with the invariant culture; the default value when it cannot.
        /// </summary>
        public static T TryParseInvariant<T>(string text, T defaultValue)
        {
            try
            {
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            catch (OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
