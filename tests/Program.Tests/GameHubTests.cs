using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The menu hub and GameRoot (part gamehub).</summary>
    public class GameHubTests
    {
        // Job 13: the options that OptionState sets are kept in PlayerPrefs and come back when the game loads them.
        [Fact]
        public void OptionsAreKeptInPlayerPrefsAndLoadedAgain()
        {
            var set = new GameObject("GameRoot").AddComponent<CyrevioUniverseGameOptions>();
            set.ShowTooltips = false;
            set.EnableFreematch = true;
            set.SetAntiAliasing(4);
            QualitySettings.antiAliasing = 0;

            var loaded = new GameObject("GameRoot").AddComponent<CyrevioUniverseGameOptions>();
            loaded.Load();

            Assert.False(loaded.ShowTooltips);
            Assert.True(loaded.EnableFreematch);
            Assert.Equal(4, QualitySettings.antiAliasing);

            set.ShowTooltips = true;
            set.EnableFreematch = false;
            set.SetAntiAliasing(2);
        }
    }
}
