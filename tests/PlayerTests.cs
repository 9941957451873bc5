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
        public void PlayerBuildsTheSceneRunsFramesAndShowsIt()
        {
            Engine.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "slash-tests-" + Guid.NewGuid());
            Player.Program.BuildScene();
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.True(Player.Program.Run("wait 1"));
                Assert.True(Player.Program.Run("show"));
                Assert.False(Player.Program.Run("quit"));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal(60, Time.frameCount);
            Assert.Contains("Main Camera (0, 0)", output.ToString());
            Assert.Contains("GameEntry (0, 0)", output.ToString());
        }
    }
}
