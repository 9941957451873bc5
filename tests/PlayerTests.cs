/*
 * Starts the player program from a reset engine and an empty save folder, feeds it commands and
 * captures the console. Run returns true while the program goes on, and false after quit. The test
 * then checks that the program reached ProcedureMain, that its printed screen shows the data-table
 * load, full loading and the main menu, and that quitting wrote SaveData.json.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's scene and clock are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class PlayerTests
    {
        [Fact]
        public void ThePlayerStartsTheGameThroughSplashAndPreloadIntoTheMainMenu()
        {
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
            Player.Program.BuildScene();
            var output = new StringWriter();
            var console = Console.Out;
            // The console is captured for the checks on the printed screen, and the finally block
            // restores it even when an assertion fails.
            Console.SetOut(output);
            try
            {
                Assert.True(Player.Program.Run("wait 5"));
                Assert.True(Player.Program.Run("show"));
                Assert.False(Player.Program.Run("quit"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.IsType<GameSlash.ProcedureMain>(UnityGameFramework.Runtime.GameFrameworkEntry.GetComponent<UnityGameFramework.Runtime.ProcedureComponent>().CurrentProcedure);
            string screen = output.ToString();
            Assert.Contains("Load data table 'Ads' OK.", screen);
            Assert.Contains("Loading 100%", screen);
            Assert.Contains("MainUI(Clone)", screen);
            Assert.Contains("Play [button]", screen);
            Assert.Contains("Text \"Stages\"", screen);
            // Quitting saved the progress.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "SaveData.json")));
        }
    }
}
