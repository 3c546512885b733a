using Common;
using Xunit;

namespace Program.Tests
{
    public class BuildTests
    {
        [Fact]
        public void SteamLanguageMapsToGameLanguage()
        {
            Assert.Equal("de", LanguageMapping.GetLanguageFromSteamLanguage("german"));
            Assert.Null(LanguageMapping.GetLanguageFromSteamLanguage("klingon"));
        }
    }
}
