using System.Xml;
using UnityEngine;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// An electric barrier between two pods, as &lt;electric&gt; holding &lt;head1/&gt;, &lt;path1&gt;,
    /// &lt;head2/&gt; and &lt;path2&gt;; a path is a list of &lt;point x y/&gt;, and a pod on a path of
    /// one point stays still.
    /// </summary>
    public class ElectricObstacleXmlData
    {
        public ElectricHeadXmlData Head1 = new ElectricHeadXmlData();
        public ElectricHeadXmlData Head2 = new ElectricHeadXmlData();
        public Vector2[] PathsHead1 = new Vector2[0];
        public Vector2[] PathsHead2 = new Vector2[0];

        /// <summary>
        /// Called on the &lt;electric&gt; start tag; stops on &lt;/electric&gt;.
        /// </summary>
        public void ReadToElectricObsXml(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "head1":
                            Head1.ReadHeadXml(reader);
                            break;
                        case "head2":
                            Head2.ReadHeadXml(reader);
                            break;
                        case "path1":
                            PathsHead1 = LevelXmlText.ReadPath(reader);
                            break;
                        case "path2":
                            PathsHead2 = LevelXmlText.ReadPath(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "electric")
                {
                    break;
                }
            }
        }

        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("electric");
            Head1.WriteToXml(writer, "head1");
            LevelXmlText.WritePath(writer, "path1", PathsHead1);
            Head2.WriteToXml(writer, "head2");
            LevelXmlText.WritePath(writer, "path2", PathsHead2);
            writer.WriteEndElement();
        }
    }
}
