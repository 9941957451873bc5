/*
 * Loads and saves level definitions stored as XML, where each level sits one level below the root
 * and its numeric id element must come before its optional color, shape, reward, dart, obstacle
 * and electric sections. ReadLevelXmlData scans the "Levels" asset for a single id, and LoadXml
 * calls it only when the given file exists. ReadAllGameLevelXmlData turns a whole reader into a
 * list. SaveXml reads the existing file that way, replaces or appends the given level, sorts by id
 * and passes the list to ReplaceXml, which writes a temporary file and then moves it over the
 * target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using static GameSlash.GameBattleResource;
using GameSlash.GameBattleXmlData;


public class GameBattleXmlController
{
    public GameBattleXmlController() { }

    //通过路径读取关卡数据  
    public GameLevelXmlData LoadXml(string xmlReadpath, int levelId)
    {
        // A null path, an empty path or a missing file returns null before anything is parsed.
        if (string.IsNullOrEmpty(xmlReadpath) || !File.Exists(xmlReadpath))
        {
            return null;
        }
        using XmlReader xmlReader = new XmlTextReader(xmlReadpath);
        // The level comes from the "Levels" asset inside ReadLevelXmlData, not from the reader
        // opened above. A null result means the asset is missing or holds no level with this id.
        GameLevelXmlData levelData = ReadLevelXmlData(xmlReadpath,levelId);
        xmlReader.Close();
        return levelData;
   }
    public List<GameLevelXmlData> LoadAll(string xmlPath)
    {
        // Null here means there is no file; a file without any depth-2 id element gives an empty
        // list instead.
        if (string.IsNullOrEmpty(xmlPath) || !File.Exists(xmlPath))
        {
            return null;
        }
        using XmlReader xmlReader = new XmlTextReader(xmlPath) { XmlResolver = null };
        List<GameLevelXmlData> AllList = ReadAllGameLevelXmlData(xmlReader);
        xmlReader.Close();
        return AllList;
     }

    //存储到xml文件  
    public bool SaveXml(string savePath, GameLevelXmlData levelData)
    {
        // Stays null when no file exists yet, so the first save writes a file holding only
        // levelData.
        List<GameLevelXmlData> xmlDatas = null;
        if (File.Exists(savePath)) {
            using XmlReader xmlReader = new XmlTextReader(savePath) { XmlResolver = null };
            // Existing data is fully read first; a read failure throws here, leaving the file as it
            // is. The file is only replaced once the new content is fully written.
            xmlDatas = ReadAllGameLevelXmlData(xmlReader);
            xmlReader.Close();
        }
        if (xmlDatas == null) {
            xmlDatas = new List<GameLevelXmlData>();
        }

        bool isInsert = true;
        // The loop does not stop at the first match, so every stored level with this id is
        // replaced by levelData.
        for (int i = 0, max = xmlDatas.Count; i < max; i++)
        {
            if (xmlDatas[i].LevelId == levelData.LevelId)
            {
                xmlDatas[i] = levelData;
                isInsert = false;
            }
        }
        if (isInsert)
        {
            xmlDatas.Add(levelData);
        }
        // Sorts ascending by id; for example, stored ids 3 and 1 plus a new 2 are written out as
        // 1, 2, 3.
        xmlDatas.Sort(CompareLevels);//排序
        // The return value comes from ReplaceXml, which is false if writing or moving failed.
        return ReplaceXml(savePath, xmlDatas);
    }

    /// <summary>
    /// Writes all levels under a single root element to a file beside savePath, which replaces
    /// savePath once complete; returns false on any exception instead of throwing, leaving
    /// savePath as it was.
    /// </summary>
    public bool ReplaceXml(string savePath,List<GameLevelXmlData> datas)
    {
        // For example, "levels.xml" is first written as "levels.xml.tmp".
        string writePath = savePath + ".tmp";
        try
        {
            //写入初始化设置  
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;//元素之间换行且缩进，和NewLineOnAttributes搭配使用  
            xmlWriterSettings.NewLineOnAttributes = true;//属性之间换行  
            // Creating the writer truncates an earlier file at writePath.
            using XmlWriter xmlWriter = System.Xml.XmlWriter.Create(writePath, xmlWriterSettings);
            // One root element wraps all the levels, and each level writes its own elements
            // through WriteToXml.
            xmlWriter.WriteStartElement("root");
            for (int i = 0, max = datas.Count; i < max; i++)
            {
                datas[i].WriteToXml(xmlWriter);
            }
            //写入结束根节点  
            xmlWriter.WriteEndElement();
            xmlWriter.Flush();
            // Closing here, before the move, releases the temporary file. The using disposal would
            // only run when the try block ends, which is after File.Move.
            xmlWriter.Close();
            // The overwrite flag lets the move replace a savePath that already exists.
            File.Move(writePath, savePath, true);

            return true;
        }
        catch (Exception)
        {
            // Any exception, whether from writing a level or from the move, becomes false, and the
            // .tmp file may then remain beside savePath.
            return false;
        }
    }

    /// <summary>
    /// Subtracting the ids gives the sign that List.Sort expects; for example, x = 5 and y = 2
    /// returns 3, which places 2 first.
    /// </summary>
    private int CompareLevels(GameLevelXmlData x, GameLevelXmlData y)
    {
        //==0 相等   <0 x在y前面   >0 x在y后面
        return x.LevelId - y.LevelId;
    }

    public GameLevelXmlData ReadLevelXmlData(string xmlName, int levelId)
    {
        XmlReader xmlReader = null;
            // xmlName is never read. The data always comes from the "Levels" text asset, and a
            // null asset returns null.
            TextAsset xmlAsset = (TextAsset) BattleResource.GetAsset("Levels");
            if (xmlAsset == null)
            {
                return null;
            }
            xmlReader = new XmlTextReader(new StringReader(xmlAsset.text));

        GameLevelXmlData gameLevelData = null;
        //=========遍历

        while (xmlReader.Read())
        { //节点类型：普通元素
            // Only element nodes are examined; text, whitespace and end tags are passed over.
            if (xmlReader.NodeType == XmlNodeType.Element)
            {


                #region root - level
                //===读取level - id
                if (xmlReader.Name == "id" && xmlReader.IsStartElement() && xmlReader.Depth == 2)
                {
                    // An id that appears after the wanted level has started marks the next level,
                    // so scanning stops there. Sections are gathered only between the matching id
                    // and the next one.
                    if (gameLevelData != null)
                    {
                        break;
                    }
                    // ReadElementString consumes the whole id element and moves past it;
                    // non-numeric text makes int.Parse throw.
                    int id = int.Parse(xmlReader.ReadElementString());
                    if (id == levelId)
                    {
                        gameLevelData = new GameLevelXmlData();
                        gameLevelData.LevelId = id;
                    }
                }

                // Every element is skipped until the wanted id appears.
                if (gameLevelData == null)
                {
                    continue;
                }
                #endregion
                #region root - levelcolor - background ground times

                //===读取level - background color
                if (xmlReader.Name == "levelcolor")
                {
                    var levelColor = new GameLevelColorXmlData();
                    // An empty levelcolor element leaves levelColorData unset.
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    levelColor.ReadLevelColorXml(xmlReader);
                    gameLevelData.levelColorData = levelColor;
                } //读取level - background color === over
                #endregion
                #region root - mainShape - shape - points - startPoint x,y

                //=== 主相位坐标
                if ( xmlReader.Name == "mainShape"  && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    MainShapePointXmlData mainShape = new MainShapePointXmlData();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "shape" && xmlReader.IsStartElement())
                        {
                            mainShape.ReadToMainShapePointXmlData(xmlReader);
                            // ReadEndElement throws unless ReadToMainShapePointXmlData leaves the
                            // reader on the shape end tag.
                            xmlReader.ReadEndElement();
                            gameLevelData.MainShape = mainShape;
                            break;
                        }
                    }//获取第一个shape，之后是shape的endelement，需要break
                }
                #endregion
                #region root - rewards - reward - x,y

                //===读取所有初始奖励
                else if (xmlReader.Name == "rewards" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    // Each reward start element is handed to its own reader. The next node named
                    // rewards is the closing tag, which ends the loop and stores the list, so a
                    // rewards element with no reward children yields an empty list.
                    List<RewardXMLData> rewards = new List<RewardXMLData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "reward" && xmlReader.IsStartElement())
                        {
                            RewardXMLData reward = new RewardXMLData();
                            reward.ReadToRewardXmlData(xmlReader);
                            rewards.Add(reward);
                        }
                        if (xmlReader.Name == "rewards")
                        {
                            gameLevelData.Rewards = rewards;
                            break;
                        }

                    }
                }
                #endregion
                #region root- darts - dart - speed - dir - shapepoint
                
                //===读取Darts
                else if (xmlReader.Name == "darts" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    // Follows the same pattern as rewards: darts are gathered until the closing
                    // darts tag is reached.
                    List<DartXmlData> darts = new List<DartXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "dart" && xmlReader.IsStartElement())
                        {
                            DartXmlData dart = new DartXmlData();
                            dart.ReadToDartXmlData(xmlReader);
                            darts.Add(dart);
                        }
                        if (xmlReader.Name == "darts")
                        {
                            gameLevelData.Darts = darts;
                            break;
                        }
                        
                    }
                }
                #endregion
                #region root - obstacles - obstacle - type,speed,dir,point
               
                //===读取obstacle
                else if (xmlReader.Name == "obstacles" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    // Obstacles use the same loop, which gathers children until the closing tag.
                    List<ObstacleXmlData> obstacles = new List<ObstacleXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "obstacle" && xmlReader.IsStartElement())
                        {
                            ObstacleXmlData obstacle = new ObstacleXmlData();
                            obstacle.ReadToObstacleXmlData(xmlReader);
                            obstacles.Add(obstacle);
                        }
                        if (xmlReader.Name == "obstacles")
                        {
                            gameLevelData.Obstacles = obstacles;
                            break;
                        }
                        
                    }
                }
                #endregion
                #region root - electrics - electric - 

                //===读取electric
                else if ( xmlReader.Name == "electrics" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    // The list is stored only when the closing electrics tag is reached; if that
                    // tag never appears, Electrics stays unset.
                    List<ElectricObstacleXmlData> electrics = new List<ElectricObstacleXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "electric" && xmlReader.IsStartElement())
                        {
                            ElectricObstacleXmlData electricObs = new ElectricObstacleXmlData();
                            electricObs.ReadToElectricObsXml(xmlReader);
                            electrics.Add(electricObs);
                        }
                        if (xmlReader.Name == "electrics")
                        {
                            gameLevelData.Electrics = electrics;
                            break;
                        }
                        
                    }
                }
                #endregion
            }
        }
        // Null when no depth-2 id matched levelId.
        return gameLevelData;
    }
    public List<GameLevelXmlData> ReadAllGameLevelXmlData(XmlReader xmlReader)
    {
        // Reading runs to the end of the given reader, which the caller still owns and closes.
        List<GameLevelXmlData> gameLevels = new List<GameLevelXmlData>();

        //=========遍历
        while (xmlReader.Read())
        { //节点类型：普通元素
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
               
                
                #region root - level
                //===读取level - id
                if (xmlReader.Name == "id" && xmlReader.IsStartElement() && xmlReader.Depth==2)
                {
                    // Each depth-2 id opens a new level, and every later section is attached to
                    // the last one in the list. A section before the first id would index -1 and
                    // throw. Duplicate ids are kept as separate entries.
                    gameLevels.Add(new GameLevelXmlData());
                    gameLevels[gameLevels.Count-1].LevelId= int.Parse(xmlReader.ReadElementString());
                }

                #endregion
                #region root - levelcolor - background ground times

                //===读取level - background color
                if (xmlReader.Name == "levelcolor" &&  xmlReader.IsStartElement())
                {
                    var levelColor = new GameLevelColorXmlData();
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    levelColor.ReadLevelColorXml(xmlReader);
                    gameLevels[gameLevels.Count - 1].levelColorData = levelColor;
                } //读取level - background color === over
#endregion
                #region root - mainShape - shape - points - startPoint x,y

                //=== 主相位坐标
                if (xmlReader.Name == "mainShape" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    MainShapePointXmlData mainShape = new MainShapePointXmlData();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "shape" && xmlReader.IsStartElement())
                        {
                            mainShape.ReadToMainShapePointXmlData(xmlReader);
                            // As in ReadLevelXmlData, the reader must be left on the shape end tag
                            // here.
                            xmlReader.ReadEndElement();
                            gameLevels[gameLevels.Count - 1].MainShape = mainShape;
                            break;
                        }
                    }//获取第一个shape，之后是shape的endelement，需要break
                }
                #endregion
                #region root - rewards - reward - x,y

                //===读取所有初始奖励
                else if (xmlReader.Name == "rewards" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    List<RewardXMLData> rewards = new List<RewardXMLData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "reward" && xmlReader.IsStartElement())
                        {
                            RewardXMLData reward = new RewardXMLData();
                            reward.ReadToRewardXmlData(xmlReader);
                            rewards.Add(reward);
                        }
                        if (xmlReader.Name == "rewards")
                        {
                            // Each list is attached to whichever level is last in gameLevels when
                            // the closing tag is met.
                            gameLevels[gameLevels.Count - 1].Rewards = rewards;
                            break;
                        }

                    }
                }
                #endregion
                #region root- darts - dart - speed - dir - shapepoint

                //===读取Darts
                else if (xmlReader.Name == "darts" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    List<DartXmlData> darts = new List<DartXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "dart" && xmlReader.IsStartElement())
                        {
                            DartXmlData dart = new DartXmlData();
                            dart.ReadToDartXmlData(xmlReader);
                            darts.Add(dart);
                        }
                        if (xmlReader.Name == "darts")
                        {
                            gameLevels[gameLevels.Count - 1].Darts = darts;
                            break;
                        }

                    }
                }
                #endregion
                #region root - obstacles - obstacle - speed,dir,point

                //===读取obstacle
                else if (xmlReader.Name == "obstacles" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    List<ObstacleXmlData> obstacles = new List<ObstacleXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "obstacle" && xmlReader.IsStartElement())
                        {
                            ObstacleXmlData obstacle = new ObstacleXmlData();
                            obstacle.ReadToObstacleXmlData(xmlReader);
                            obstacles.Add(obstacle);
                        }
                        if (xmlReader.Name == "obstacles")
                        {
                            gameLevels[gameLevels.Count - 1].Obstacles = obstacles;
                            break;
                        }

                    }
                }
                #endregion
                #region root - electrics - electric - 

                //===读取electric
                else if (xmlReader.Name == "electrics" && xmlReader.IsStartElement())
                {
                    //=======空判定
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }
                    List<ElectricObstacleXmlData> electrics = new List<ElectricObstacleXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "electric" && xmlReader.IsStartElement())
                        {
                            var electricObs = new ElectricObstacleXmlData();
                            electricObs.ReadToElectricObsXml(xmlReader);
                            electrics.Add(electricObs);
                        }
                        if (xmlReader.Name == "electrics")
                        {
                            gameLevels[gameLevels.Count - 1].Electrics = electrics;
                            break;
                        }
                        
                    }
                }
                #endregion
            }
        }
        // Empty when the reader held no depth-2 id element.
        return gameLevels;
    }
}
