/*
 * Checks that the level XML asset survives a round trip through GameBattleXmlController. The test
 * reads the Levels asset, writes the whole list to a file in a fresh persistent data folder with
 * ReplaceXml, and reads it back with LoadAll. Describe flattens each level into text with
 * round-trip float formatting, so a lost digit or a dropped part shows up as a string difference.
 * A later SaveXml of a level with no main shape must return false and leave the stored file
 * reading as before.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GameSlash.GameBattleXmlData;
using iSlash;
using UnityEngine;
using Xunit;

/// <summary>
/// The level XML of Assets, read as the game reads it and written back by the controller.
/// </summary>
public class LevelXmlTests
{
    [Fact]
    public void LevelsXmlWrittenBackReadsAsTheSameLevels()
    {
        Engine.Reset();
        // Each run gets its own folder named with a new Guid, so a Levels.xml written here never
        // meets one left by another run.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
        Directory.CreateDirectory(Application.persistentDataPath);
        var asset = (TextAsset) AssetLoader.Load(GameSlash.Utility.Asset.GetBattleLevelDataAsset("Levels"));
        var controller = new GameBattleXmlController();
        // XmlResolver is set to null, so the reader resolves no external entities.
        List<GameLevelXmlData> levels = controller.ReadAllGameLevelXmlData(new XmlTextReader(new StringReader(asset.text)) { XmlResolver = null });

        // Range(1, 55) is compared element by element, so the ids must be 1 through 55, in that
        // order, with no gaps or repeats.
        Assert.Equal(Enumerable.Range(1, 55), levels.Select(l => l.LevelId));
        // These checks make sure the round trip below covers colors, obstacles, electrics, rewards
        // and several darts, not only bare shapes.
        Assert.All(levels, l => Assert.InRange(l.MainShape.ShapePoints.Count, 4, 8));
        Assert.Contains(levels, l => l.levelColorData.BackgroundTopColor != Color.clear);
        Assert.Contains(levels, l => l.Obstacles.Count > 0 && l.Electrics.Count > 0 && l.Rewards.Count > 0 && l.Darts.Count > 1);

        string copy = Path.Combine(Application.persistentDataPath, "Levels.xml");
        Assert.True(controller.ReplaceXml(copy, levels));
        List<GameLevelXmlData> again = controller.LoadAll(copy);

        Assert.Equal(levels.Select(Describe), again.Select(Describe));

        // A level that fails partway through its writing (it has no main shape) fails the save and
        // leaves the stored levels as they were.
        Assert.False(controller.SaveXml(copy, new GameLevelXmlData { LevelId = 56 }));
        // The file is read again after the failed save, so this compares what was actually stored.
        Assert.Equal(levels.Select(Describe), controller.LoadAll(copy).Select(Describe));
    }

    /// <summary>
    /// Every field of a level as one line per part, numbers round-trip exact.
    /// </summary>
    private static string Describe(GameLevelXmlData level)
    {
        var lines = new List<string>();
        GameLevelColorXmlData c = level.levelColorData;
        lines.Add("level " + level.LevelId + " " + C(c.BackgroundTopColor) + " " + C(c.BackgroundBottomColor) + " " + C(c.BackgroundMainShapeColor));
        lines.Add("shape " + N(level.MainShape.HurtDelayTime) + " " + N(level.MainShape.HurtIntervalTime) + " " + P(level.MainShape.ShapePoints));
        lines.AddRange(level.Rewards.Select(r => "reward " + V(r.Position) + " " + N(r.Radius) + " " + r.itemID));
        lines.AddRange(level.Darts.Select(d => "dart " + d.Id + " " + V(d.Position) + " " + N(d.Angle) + " " + d.Param));
        lines.AddRange(level.Obstacles.Select(o => "obstacle " + o.Id + " " + V(o.Position) + " " + N(o.Angle) + " " + o.type + " " + o.UnBind
            + " " + N(o.HurtDelayTime) + " " + N(o.HurtIntervalTime) + " " + P(o.ShapePoints)));
        lines.AddRange(level.Electrics.Select(e => "electric " + H(e.Head1) + " " + string.Join(";", e.PathsHead1.Select(V))
            + " " + H(e.Head2) + " " + string.Join(";", e.PathsHead2.Select(V))));
        return string.Join("\n", lines);
    }

    /// <summary>
    /// "R" prints a string that parses back to the same float, and the invariant culture keeps "."
    /// as the decimal mark on any locale, so equal strings mean equal values.
    /// </summary>
    private static string N(float value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    private static string V(Vector2 v)
    {
        return N(v.x) + "," + N(v.y);
    }

    private static string C(Color c)
    {
        return N(c.r) + "," + N(c.g) + "," + N(c.b) + "," + N(c.a);
    }

    private static string P(List<ShapePoint> points)
    {
        // Each point is written as x,y,type,index,cut, and points are joined by ";", so a change
        // in order or in cut marks changes the text.
        return string.Join(";", points.Select(p => N(p.x) + "," + N(p.y) + "," + p.type + "," + p.index + "," + p.cut));
    }

    private static string H(ElectricHeadXmlData h)
    {
        return h.AssetName + "," + h.PathIndex + "," + N(h.Radius) + "," + h.IgnoreObstruct + "," + N(h.Speed) + "," + h.Status;
    }
}
