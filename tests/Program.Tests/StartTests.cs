using Player;
using UnityEngine;
using Xunit;

// the engine stand-in's frame loop and the game's singletons are static: the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    static class TestRun
    {
        // what the tests save (games, PlayerPrefs) goes to a new folder, not to this machine's user folder: a fresh
        // install, once the engine stand-in is reset
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void FreshInstall() =>
            System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Directory.CreateTempSubdirectory("program-tests-").FullName);
    }

    /// <summary>The start (player/): GameRoot's object as the first scene builds it.</summary>
    public class StartTests
    {
        // Job 1: GameRoot sets the game up, loads the main menu scene, whose MainMenu registers the GameHub states,
        // and the Login state becomes active.
        [Fact]
        public void TheProgramStartsIntoTheLoginState()
        {
            // Each call makes a new temp folder, so this test starts from an empty install even if
            // earlier tests saved; it must come before the reset, which is what picks the path up.
            TestRun.FreshInstall();
            StandIn.Reset();
            var root = FirstScene.Build();

            // The wait is bounded, so a start that never reaches Login fails instead of hanging.
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            Assert.Equal(Thrift.Utilities.Serializer.Format.binary, Thrift.Utilities.Serializer.CurrentFormat);
            Assert.All(new[] { "Main", "Register", "Option", "CyrevioModeSelect", "RivalsModeSelect" }, state => Assert.NotNull(root.ScreenStateMachine.GetState(state)));
            // The frame loop and singletons are static, so the next test would inherit this one's
            // state.
            StandIn.Reset();
        }
    }
}
