using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GameSlash;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// The game started as the player starts it, on a save written first; commands are typed as a person would,
    /// and what the game prints is kept.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        private readonly TextWriter m_Console = Console.Out;
        private readonly StringWriter m_Output = new StringWriter();

        /// <summary>A new data folder, its save written by the caller, then the start scene and its loading.</summary>
        public GameSession(Action writeSave = null)
        {
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
            writeSave?.Invoke();
            Console.SetOut(m_Output);
            Player.Program.BuildScene();
            Run("wait 5");
        }

        /// <summary>What the game printed so far.</summary>
        public string Output => m_Output.ToString();

        public void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Player.Program.Run(command);
            }
        }

        /// <summary>Into a level as a stage row's level button goes, on to its ready screen.</summary>
        public void EnterLevel(int levelId)
        {
            GameEntry.Event.Fire(this, new GameToLoadingEvent(levelId, true));
            Run("wait 3");
        }

        /// <summary>The area of the battle's shape as it stands.</summary>
        public static float ShapeArea()
        {
            return iSlash.SlashMath.PolyArea(Contexts.sharedInstance.game.GetGroup(GameMatcher.MainInfo).GetSingleEntity().shapeInfo.shapes);
        }

        /// <summary>A save on which the given tutorials are done.</summary>
        public static void SaveTutorialsDone(params int[] levels)
        {
            GameSlash.Utility.SaveData.instance.Save(Constant.SaveData.TutorialKey, new List<int>(levels));
        }

        public void Dispose()
        {
            Console.SetOut(m_Console);
        }
    }

    /// <summary>A phone that writes decimals with a comma, until disposed.</summary>
    public sealed class CommaDecimals : IDisposable
    {
        private readonly CultureInfo m_Culture = CultureInfo.CurrentCulture;

        public CommaDecimals()
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = m_Culture;
        }
    }
}
