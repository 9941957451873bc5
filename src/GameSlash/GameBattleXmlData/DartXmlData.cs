using System.Xml;
using UnityEngine;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// A dart at the start of the level, as &lt;dart id x y angle param/&gt;: id is the Darts table
    /// row, angle the direction in degrees (0 or less for a random one), param the path
    /// "x,y;x,y;..." of a Path dart (empty for the others).
    /// </summary>
    public class DartXmlData
    {
        public int Id;
        public Vector2 Position;
        public float Angle;
        public string Param;

        /// <summary>
        /// Called on the &lt;dart/&gt; element; reads its attributes only.
        /// </summary>
        public void ReadToDartXmlData(XmlReader reader)
        {
            Id = LevelXmlText.ReadInt(reader, "id");
            Position = LevelXmlText.ReadVector2(reader);
            Angle = LevelXmlText.ReadFloat(reader, "angle");
            Param = reader.GetAttribute("param");
        }

        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("dart");
            LevelXmlText.WriteInt(writer, "id", Id);
            LevelXmlText.WriteVector2(writer, Position);
            LevelXmlText.WriteFloat(writer, "angle", Angle);
            writer.WriteAttributeString("param", Param);
            writer.WriteEndElement();
        }
    }
}
