using System.Xml;
using UnityEngine;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// The level's own background colours, as &lt;levelcolor top bottom main&gt;&lt;/levelcolor&gt;.
    /// Color.clear ("clear" in the XML) means the phase colours of the PhaseUnlock table apply.
    /// </summary>
    public class GameLevelColorXmlData
    {
        public Color BackgroundTopColor = Color.clear;
        public Color BackgroundBottomColor = Color.clear;
        public Color BackgroundMainShapeColor = Color.clear;

        public GameLevelColorXmlData()
        {
        }

        public GameLevelColorXmlData(Color top, Color bottom, Color mainShape)
        {
            BackgroundTopColor = top;
            BackgroundBottomColor = bottom;
            BackgroundMainShapeColor = mainShape;
        }

        /// <summary>
        /// Called on a non-empty &lt;levelcolor&gt; start tag; stops on its end tag.
        /// </summary>
        public void ReadLevelColorXml(XmlReader reader)
        {
            BackgroundTopColor = LevelXmlText.ReadColor(reader, "top");
            BackgroundBottomColor = LevelXmlText.ReadColor(reader, "bottom");
            BackgroundMainShapeColor = LevelXmlText.ReadColor(reader, "main");
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "levelcolor")
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Written with a full end tag: the reader skips an empty &lt;levelcolor/&gt;.
        /// </summary>
        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("levelcolor");
            LevelXmlText.WriteColor(writer, "top", BackgroundTopColor);
            LevelXmlText.WriteColor(writer, "bottom", BackgroundBottomColor);
            LevelXmlText.WriteColor(writer, "main", BackgroundMainShapeColor);
            writer.WriteFullEndElement();
        }
    }
}
