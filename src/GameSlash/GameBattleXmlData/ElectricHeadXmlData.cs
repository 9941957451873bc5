using System.Xml;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// One pod of an electric barrier, as &lt;head1 asset pathIndex radius ignoreObstruct speed
    /// status/&gt;: the pod prefab, where on its path it starts, and how it moves along it
    /// (ignoreObstruct 1 lets it cross the main shape's edges).
    /// </summary>
    public class ElectricHeadXmlData
    {
        public string AssetName;
        public int PathIndex;
        public float Radius;
        public int IgnoreObstruct;
        public float Speed;
        public MoveFromToStatus Status;

        public void ReadHeadXml(XmlReader reader)
        {
            AssetName = reader.GetAttribute("asset");
            PathIndex = LevelXmlText.ReadInt(reader, "pathIndex");
            Radius = LevelXmlText.ReadFloat(reader, "radius");
            IgnoreObstruct = LevelXmlText.ReadInt(reader, "ignoreObstruct");
            Speed = LevelXmlText.ReadFloat(reader, "speed");
            Status = LevelXmlText.ReadEnum<MoveFromToStatus>(reader, "status");
        }

        public void WriteToXml(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            writer.WriteAttributeString("asset", AssetName);
            LevelXmlText.WriteInt(writer, "pathIndex", PathIndex);
            LevelXmlText.WriteFloat(writer, "radius", Radius);
            LevelXmlText.WriteInt(writer, "ignoreObstruct", IgnoreObstruct);
            LevelXmlText.WriteFloat(writer, "speed", Speed);
            writer.WriteAttributeString("status", Status.ToString());
            writer.WriteEndElement();
        }
    }
}
