using System.Collections.Generic;
using System.Xml;
using iSlash;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// The main shape's outline, as &lt;shape hurtDelay hurtInterval&gt; with &lt;point x y type/&gt;
    /// children. The type of a point is that of the edge to the next point; the hurt times are those
    /// of the Fire edges.
    /// </summary>
    public class MainShapePointXmlData
    {
        public List<ShapePoint> ShapePoints = new List<ShapePoint>();
        public float HurtDelayTime;
        public float HurtIntervalTime;

        /// <summary>
        /// Called on the &lt;shape&gt; start tag; stops on &lt;/shape&gt;, which the caller consumes.
        /// </summary>
        public void ReadToMainShapePointXmlData(XmlReader reader)
        {
            HurtDelayTime = LevelXmlText.ReadFloat(reader, "hurtDelay");
            HurtIntervalTime = LevelXmlText.ReadFloat(reader, "hurtInterval");
            ShapePoints = LevelXmlText.ReadShapePoints(reader);
        }

        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("shape");
            LevelXmlText.WriteFloat(writer, "hurtDelay", HurtDelayTime);
            LevelXmlText.WriteFloat(writer, "hurtInterval", HurtIntervalTime);
            LevelXmlText.WriteShapePoints(writer, ShapePoints);
            writer.WriteFullEndElement();
        }
    }
}
