using System.Collections.Generic;
using System.Xml;
using iSlash;
using UnityEngine;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// An obstacle, as &lt;obstacle id x y angle type unbind hurtDelay hurtInterval&gt; with its
    /// outline as &lt;point x y type/&gt; children, relative to its position. id is the Obstacle table
    /// row, type how it moves, unbind 0 for one a cut can break; a hurtDelay above 0 makes it hurt
    /// on a timer.
    /// </summary>
    public class ObstacleXmlData
    {
        public int Id;
        public float Angle;
        public Vector2 Position;
        public List<ShapePoint> ShapePoints = new List<ShapePoint>();
        public float HurtDelayTime;
        public float HurtIntervalTime;
        public int UnBind;
        public PathType type;

        /// <summary>
        /// Called on the &lt;obstacle&gt; start tag; stops on &lt;/obstacle&gt;.
        /// </summary>
        public void ReadToObstacleXmlData(XmlReader reader)
        {
            Id = LevelXmlText.ReadInt(reader, "id");
            Position = LevelXmlText.ReadVector2(reader);
            Angle = LevelXmlText.ReadFloat(reader, "angle");
            type = LevelXmlText.ReadEnum<PathType>(reader, "type");
            UnBind = LevelXmlText.ReadInt(reader, "unbind");
            HurtDelayTime = LevelXmlText.ReadFloat(reader, "hurtDelay");
            HurtIntervalTime = LevelXmlText.ReadFloat(reader, "hurtInterval");
            ShapePoints = LevelXmlText.ReadShapePoints(reader);
        }

        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("obstacle");
            LevelXmlText.WriteInt(writer, "id", Id);
            LevelXmlText.WriteVector2(writer, Position);
            LevelXmlText.WriteFloat(writer, "angle", Angle);
            writer.WriteAttributeString("type", type.ToString());
            LevelXmlText.WriteInt(writer, "unbind", UnBind);
            LevelXmlText.WriteFloat(writer, "hurtDelay", HurtDelayTime);
            LevelXmlText.WriteFloat(writer, "hurtInterval", HurtIntervalTime);
            LevelXmlText.WriteShapePoints(writer, ShapePoints);
            writer.WriteFullEndElement();
        }
    }
}
