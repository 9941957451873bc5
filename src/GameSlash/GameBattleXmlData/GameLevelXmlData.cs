using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// One level of the level XML: &lt;level&gt; with its &lt;id&gt;, colours, main shape and the lists
    /// of rewards, darts, obstacles and electric barriers. A section the XML leaves out or leaves
    /// empty keeps its default here: clear colours and empty lists.
    /// </summary>
    public class GameLevelXmlData
    {
        public int LevelId;
        public GameLevelColorXmlData levelColorData = new GameLevelColorXmlData();
        public MainShapePointXmlData MainShape;
        public List<RewardXMLData> Rewards = new List<RewardXMLData>();
        public List<DartXmlData> Darts = new List<DartXmlData>();
        public List<ObstacleXmlData> Obstacles = new List<ObstacleXmlData>();
        public List<ElectricObstacleXmlData> Electrics = new List<ElectricObstacleXmlData>();

        /// <summary>
        /// Writes the level under the current element (the controller's &lt;root&gt;), with &lt;id&gt; at
        /// depth 2 as the reader expects.
        /// </summary>
        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("level");
            writer.WriteElementString("id", LevelId.ToString(CultureInfo.InvariantCulture));
            levelColorData.WriteToXml(writer);

            writer.WriteStartElement("mainShape");
            MainShape.WriteToXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("rewards");
            for (int i = 0; i < Rewards.Count; i++)
            {
                Rewards[i].WriteToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("darts");
            for (int i = 0; i < Darts.Count; i++)
            {
                Darts[i].WriteToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("obstacles");
            for (int i = 0; i < Obstacles.Count; i++)
            {
                Obstacles[i].WriteToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("electrics");
            for (int i = 0; i < Electrics.Count; i++)
            {
                Electrics[i].WriteToXml(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
