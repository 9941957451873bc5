/*
 * Loads every data table through a GameEntry built by hand and checks rows of Levels, PhaseUnlock
 * and Param against fixed figures. The event, resource and data table components are added before
 * GameEntry itself, and one frame runs before GameEntry.Event or GameEntry.DataTable is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameFramework.Event;
using GameSlash;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

namespace Tests
{
    public class DataTableTests
    {
        [Fact]
        public void EveryTableLoadsThroughTheDataTableComponentIntoItsRows()
        {
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
            var entry = new GameObject("GameEntry");
            entry.AddComponent<EventComponent>();
            entry.AddComponent<ResourceComponent>();
            entry.AddComponent<DataTableComponent>();
            entry.AddComponent<GameEntry>();
            Engine.Frame();

            var loaded = new List<string>();
            // Table names are collected in arrival order, so after 0.1 s they must match the
            // request order exactly.
            GameEntry.Event.Subscribe(LoadDataTableSuccessEventArgs.EventId, (sender, e) => loaded.Add(((LoadDataTableSuccessEventArgs)e).DataTableName));
            string[] names = { "Levels", "Shapes", "Darts", "Items", "Shop", "Obstacle", "PhaseUnlock", "Param", "Feedback", "Hints", "SliceEffect", "Ads" };
            foreach (string name in names)
            {
                GameEntry.DataTable.LoadDataTable(name, null);
            }
            Engine.Run(0.1f);
            Assert.Equal(names, loaded.ToArray());

            var levels = GameEntry.DataTable.GetDataTable<DRLevels>();
            Assert.Equal(55, levels.Count);
            foreach (DRLevels level in levels)
            {
                // Five levels per phase: id 5 gives 4 / 5 + 1 = 1, and id 6 gives 2.
                Assert.Equal((level.Id - 1) / 5 + 1, level.Phase);
                Assert.NotNull(GameEntry.DataTable.GetDataTable<DRPhaseUnlock>().GetDataRow(level.Phase));
            }
            DRLevels first = levels.GetDataRow(1);
            Assert.Equal(new[] { 2, 4 }, first.StarPoint);
            // With star points 2 and 4, arguments 1 and 2 give 3 stars, 3 and 4 give 2, and 5
            // gives 1.
            Assert.Equal(new[] { 3, 3, 2, 2, 1 }, new[] { first.calcStarCount(1), first.calcStarCount(2), first.calcStarCount(3), first.calcStarCount(4), first.calcStarCount(5) });

            Assert.Equal(200, DRParam.GetIntParam("Coin"));
            Assert.True(DRParam.ContainsVal("Unpass_Attention", "3"));
            Assert.False(DRParam.ContainsVal("Unpass_Attention", "1"));
        }
    }
}
