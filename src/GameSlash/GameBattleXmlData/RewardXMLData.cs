using System.Xml;
using UnityEngine;

namespace GameSlash.GameBattleXmlData
{
    /// <summary>
    /// A reward on the board, as &lt;reward x y radius itemID/&gt;; itemID -1 drops a random item.
    /// </summary>
    public class RewardXMLData
    {
        public Vector2 Position;
        public float Radius;
        public int itemID;

        /// <summary>
        /// Called on the &lt;reward/&gt; element; reads its attributes only.
        /// </summary>
        public void ReadToRewardXmlData(XmlReader reader)
        {
            Position = LevelXmlText.ReadVector2(reader);
            Radius = LevelXmlText.ReadFloat(reader, "radius");
            itemID = LevelXmlText.ReadInt(reader, "itemID");
        }

        public void WriteToXml(XmlWriter writer)
        {
            writer.WriteStartElement("reward");
            LevelXmlText.WriteVector2(writer, Position);
            LevelXmlText.WriteFloat(writer, "radius", Radius);
            LevelXmlText.WriteInt(writer, "itemID", itemID);
            writer.WriteEndElement();
        }
    }
}
