/*
 * Shared read and write helpers that the level XML data classes call, so each value has one text
 * form both ways. A value written by a Write method reads back through the matching Read method.
 * The Read methods take their values from attributes of the element the reader is on. The
 * point-list readers then advance the reader through the children and leave it on the parent's end
 * tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using iSlash;
using UnityEngine;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// The attribute forms of the level XML: numbers in the invariant culture, colours as #RRGGBBAA
    /// ("clear" or empty for Color.clear), and the point lists that end on their parent's end tag.
    /// </summary>
    internal static class LevelXmlText
    {
        public static float ReadFloat(XmlReader reader, string name)
        {
            // A missing attribute gives null, which float.Parse rejects with an exception, so
            // every attribute read here is required.
            return float.Parse(reader.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public static int ReadInt(XmlReader reader, string name)
        {
            return int.Parse(reader.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static T ReadEnum<T>(XmlReader reader, string name) where T : struct
        {
            // Enum.Parse is case-sensitive here, so the text must be a member name exactly as
            // ToString writes it.
            return (T) Enum.Parse(typeof(T), reader.GetAttribute(name));
        }

        public static Vector2 ReadVector2(XmlReader reader)
        {
            return new Vector2(ReadFloat(reader, "x"), ReadFloat(reader, "y"));
        }

        public static Color ReadColor(XmlReader reader, string name)
        {
            string text = reader.GetAttribute(name);
            // A missing attribute or "clear" both give Color.clear, which the data classes treat
            // as "no colour of its own".
            if (string.IsNullOrEmpty(text) || text == "clear")
            {
                return Color.clear;
            }
            Color color;
            // ColorUtility also accepts the shorter # forms; any text it rejects stops the load
            // with a FormatException naming the attribute.
            if (!ColorUtility.TryParseHtmlString(text, out color))
            {
                throw new FormatException(name + " is not a #RRGGBBAA colour: " + text);
            }
            return color;
        }

        public static void WriteFloat(XmlWriter writer, string name, float value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WriteInt(XmlWriter writer, string name, int value)
        {
            writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void WriteVector2(XmlWriter writer, Vector2 value)
        {
            WriteFloat(writer, "x", value.x);
            WriteFloat(writer, "y", value.y);
        }

        public static void WriteColor(XmlWriter writer, string name, Color color)
        {
            // A fully transparent black writes "clear" rather than "#00000000", and ReadColor
            // turns it back into Color.clear.
            if (color == Color.clear)
            {
                writer.WriteAttributeString(name, "clear");
                return;
            }
            // Example: Color(1, 0.5, 0, 1) gives channels 255, 128, 0, 255, written "#FF8000FF".
            writer.WriteAttributeString(name, "#" + Channel(color.r) + Channel(color.g) + Channel(color.b) + Channel(color.a));
        }

        private static string Channel(float value)
        {
            // Clamping first keeps each channel within two hex digits: an HDR value of 1.5 still
            // writes "FF".
            return Mathf.RoundToInt(Mathf.Clamp01(value) * 255f).ToString("X2", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Called on the parent's start tag; reads its &lt;point x y type/&gt; children and stops on the
        /// parent's end tag. A point's index is its place in the list.
        /// </summary>
        public static List<ShapePoint> ReadShapePoints(XmlReader reader)
        {
            List<ShapePoint> points = new List<ShapePoint>();
            // A self-closing parent has no end tag. Without this return, the loop would read past
            // it and take the siblings' points.
            if (reader.IsEmptyElement)
            {
                return points;
            }
            // The parent's name is kept before Read moves the reader, so the loop can recognise
            // the parent's own end tag.
            string parent = reader.Name;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "point")
                {
                    // GetAttribute does not move the reader. Each point's index is its 0-based
                    // place in file order.
                    points.Add(new ShapePoint(ReadFloat(reader, "x"), ReadFloat(reader, "y"),
                        ReadEnum<ShapePointType>(reader, "type"), points.Count));
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == parent)
                {
                    // The reader is left on the parent's end tag, and the caller's loop goes on
                    // from there.
                    break;
                }
            }
            return points;
        }

        public static void WriteShapePoints(XmlWriter writer, List<ShapePoint> points)
        {
            // Writes only the point children; the caller writes the parent element around them.
            for (int i = 0; i < points.Count; i++)
            {
                writer.WriteStartElement("point");
                WriteFloat(writer, "x", points[i].x);
                WriteFloat(writer, "y", points[i].y);
                // The type's member name is written, which ReadEnum parses back.
                writer.WriteAttributeString("type", points[i].type.ToString());
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Called on the parent's start tag; reads its &lt;point x y/&gt; children and stops on the
        /// parent's end tag.
        /// </summary>
        public static Vector2[] ReadPath(XmlReader reader)
        {
            List<Vector2> path = new List<Vector2>();
            if (reader.IsEmptyElement)
            {
                return path.ToArray();
            }
            string parent = reader.Name;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "point")
                {
                    path.Add(ReadVector2(reader));
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == parent)
                {
                    break;
                }
            }
            return path.ToArray();
        }

        /// <summary>
        /// Unlike WriteShapePoints, this writes its own parent element, named by the caller.
        /// </summary>
        public static void WritePath(XmlWriter writer, string name, Vector2[] path)
        {
            writer.WriteStartElement(name);
            // An empty path writes a self-closing element, which ReadPath handles through
            // IsEmptyElement.
            for (int i = 0; i < path.Length; i++)
            {
                writer.WriteStartElement("point");
                WriteVector2(writer, path[i]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
