/*
 * Turns values into text child elements and back, and saves or loads an IXmlTransform object as a
 * whole XML file. Writers create a child with the parent's owning document and append it. Readers
 * parse the element's trimmed text and fall back to a default or empty value instead of throwing.
 * LoadObject is the exception: file and parse errors from XmlDocument.Load pass to the caller.
 * Compound values go through Join and Split, so their comma order is the contract both sides
 * share.
 */
using System;
using System.Globalization;
using System.Xml;
using Microsoft.Xna.Framework;

namespace Evnelin
{
    /// <summary>
    /// Writes values as child elements and reads them back. Numbers use the invariant culture;
    /// a Vector2 is "x,y", a Color "r,g,b,a", a Rectangle "x,y,width,height", a Size
    /// "width,height", a Crop "left,top,right,bottom" and an enum its name. A value that cannot be
    /// read gives the default.
    /// </summary>
    public static class XmlTransformer
    {
        #region Writing

        public static XmlElement AddElement(XmlElement parent, string name)
        {
            // Elements must be created by the document that owns the parent; an element made by
            // another document could not be appended.
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// A null value gives an empty element.
        /// </summary>
        public static XmlElement AddElement(XmlElement parent, string name, string value)
        {
            XmlElement element = AddElement(parent, name);
            if (value != null)
                element.InnerText = value;
            return element;
        }

        public static XmlElement AddElement(XmlElement parent, string name, bool value)
        {
            return AddElement(parent, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static XmlElement AddElement(XmlElement parent, string name, int value)
        {
            return AddElement(parent, name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static XmlElement AddElement(XmlElement parent, string name, float value)
        {
            // The "R" round-trip format keeps every digit needed, so 0.1f reads back as exactly
            // 0.1f rather than a rounded neighbour.
            return AddElement(parent, name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static XmlElement AddElement(XmlElement parent, string name, Vector2 value)
        {
            return AddElement(parent, name, Join(value.X, value.Y));
        }

        public static XmlElement AddElement(XmlElement parent, string name, Color value)
        {
            // Colour channels are written as bytes from 0 to 255, so opaque red is "255,0,0,255".
            return AddElement(parent, name, Join(value.R, value.G, value.B, value.A));
        }

        public static XmlElement AddElement(XmlElement parent, string name, Rectangle value)
        {
            return AddElement(parent, name, Join(value.X, value.Y, value.Width, value.Height));
        }

        public static XmlElement AddElement(XmlElement parent, string name, Size value)
        {
            return AddElement(parent, name, Join(value.Width, value.Height));
        }

        public static XmlElement AddElement(XmlElement parent, string name, Crop value)
        {
            return AddElement(parent, name, Join(value.Left, value.Top, value.Right, value.Bottom));
        }

        public static XmlElement AddElement(XmlElement parent, string name, Enum value)
        {
            // Writes the enum's name, e.g. a DrawingTool of FloodFill becomes "FloodFill", which
            // ReadElementEnum parses back.
            return AddElement(parent, name, value.ToString());
        }

        /// <summary>
        /// The object writes itself into the new element; a null object gives an empty element.
        /// </summary>
        public static XmlElement AddElement(XmlElement parent, string name, IXmlTransform value)
        {
            XmlElement element = AddElement(parent, name);
            if (value != null)
                value.WriteXml(element);
            return element;
        }

        static string Join(params object[] values)
        {
            // Floats get the round-trip format and everything else, such as ints and bytes, the
            // invariant culture, so a Vector2 of (1.5, 2) is written "1.5,2" whatever the
            // machine's locale.
            return string.Join(",", Array.ConvertAll(values, value => value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture)));
        }

        #endregion

        #region Reading

        public static string ReadElementString(this XmlElement element)
        {
            return element.InnerText;
        }

        public static bool ReadElementBoolean(this XmlElement element, bool defaultValue)
        {
            bool result;
            // bool.TryParse ignores case, so "True" as written by AddElement and "true" both read;
            // Trim drops whitespace from indented files.
            return bool.TryParse(element.InnerText.Trim(), out result) ? result : defaultValue;
        }

        public static int ReadElementInt32(this XmlElement element, int defaultValue)
        {
            int result;
            return int.TryParse(element.InnerText.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static float ReadElementFloat(this XmlElement element, float defaultValue)
        {
            float result;
            return float.TryParse(element.InnerText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        /// <summary>
        /// Exactly two parts are required: "3,4" gives (3, 4), while "3" or "3,4,5" gives
        /// Vector2.Zero.
        /// </summary>
        public static Vector2 ReadElementVector2(this XmlElement element)
        {
            float[] v = Split(element, 2);
            return v == null ? Vector2.Zero : new Vector2(v[0], v[1]);
        }

        public static Color ReadElementColor(this XmlElement element)
        {
            float[] v = Split(element, 4);
            // Parts are read as floats and truncated to int, so "255,128.9,0,255" gives a green of
            // 128.
            return v == null ? new Color() : new Color((int)v[0], (int)v[1], (int)v[2], (int)v[3]);
        }

        public static Rectangle ReadElementRectangle(this XmlElement element)
        {
            float[] v = Split(element, 4);
            // A wrong part count gives Rectangle.Empty, with all four values zero.
            return v == null ? Rectangle.Empty : new Rectangle((int)v[0], (int)v[1], (int)v[2], (int)v[3]);
        }

        public static Size ReadElementSize(this XmlElement element)
        {
            float[] v = Split(element, 2);
            return v == null ? new Size() : new Size((int)v[0], (int)v[1]);
        }

        public static Crop ReadElementCrop(this XmlElement element)
        {
            float[] v = Split(element, 4);
            return v == null ? new Crop() : new Crop((int)v[0], (int)v[1], (int)v[2], (int)v[3]);
        }

        public static T ReadElementEnum<T>(this XmlElement element)
        {
            try
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException for empty text or
                // an unknown name. That exception is caught, so the result is default(T), the
                // enum's zero value.
                return (T)Enum.Parse(typeof(T), element.InnerText.Trim());
            }
            catch (ArgumentException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// The comma separated numbers of the element's text (an unreadable one is 0), or null
        /// unless there are exactly count parts.
        /// </summary>
        static float[] Split(XmlElement element, int count)
        {
            // The whole text is not trimmed before splitting; each part is trimmed instead, so " 1
            // , 2 " still gives two numbers.
            string[] parts = element.InnerText.Split(',');
            if (parts.Length != count)
                return null;

            float[] values = new float[count];
            for (int i = 0; i < count; i++)
                values[i] = Utility.TryParseInvariant(parts[i].Trim(), 0f);
            return values;
        }

        #endregion

        #region Documents

        /// <summary>
        /// Reads the file's root element into the target.
        /// </summary>
        public static void LoadObject(string path, IXmlTransform target)
        {
            XmlDocument document = new XmlDocument();
            // Loading is not wrapped in a try: a missing file or malformed XML throws from here.
            document.Load(path);
            // The root's name is not checked, so any root element is handed to the target.
            target.ReadXml(document.DocumentElement);
        }

        /// <summary>
        /// Writes the source under a root element named after its type, after the comment.
        /// </summary>
        public static void SaveObject(string path, IXmlTransform source, string comment)
        {
            XmlDocument document = new XmlDocument();
            // The declaration must be the document's first node, so it is appended before the
            // comment and the root.
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            document.AppendChild(document.CreateComment(comment));
            // The root takes the short type name, e.g. a class named Settings gives <Settings>,
            // the same form TypeCollection.FindType looks types up by.
            XmlElement root = document.CreateElement(source.GetType().Name);
            document.AppendChild(root);
            source.WriteXml(root);
            document.Save(path);
        }

        #endregion
    }
}
