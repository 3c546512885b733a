using System.Linq;
using Common.Net;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;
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
            // Job 13: the credits screen lays out common/credits line by line: headlines (*1, *2), spaces (--), names.
        [Fact]
        public void TheCreditsScreenShowsTheCreditsText()
        {
            StandIn.Reset();
            Player.FirstScene.Build().testing = true;
            var screen = new GameObject("CreditsScreen").AddComponent<CreditsScreen>();
            var refs = new GameObject("References").AddComponent<CreditsScreenReferences>();
            refs.transform.SetParent(screen.transform);
            refs.contentRoot = new GameObject("Content");
            refs.headlinePrefab = new GameObject("Headline", typeof(LocalizedTextComponent));
            refs.minorHeadlinePrefab = new GameObject("MinorHeadline", typeof(LocalizedTextComponent));
            refs.namePrefab = new GameObject("Name", typeof(LocalizedTextComponent));
            refs.emptySpacePrefab = new GameObject("Space");

            screen.Show(null);

            var lines = refs.contentRoot.transform.Cast<Transform>().ToList();
            Assert.Equal(9, lines.Count);
            Assert.StartsWith("Headline", lines[0].name);
            Assert.Equal("Cyrevio Universe", lines[0].GetComponent<LocalizedTextComponent>().text);
            Assert.StartsWith("Space", lines[1].name);
            Assert.StartsWith("MinorHeadline", lines[2].name);
            Assert.Equal("Cyrevio", lines[2].GetComponent<LocalizedTextComponent>().text);
            Assert.StartsWith("Name", lines[3].name);
            Assert.Equal("Thank you for playing", lines[8].GetComponent<LocalizedTextComponent>().text);
        }
            // Job 2: the Login state takes the e-mail and password typed on its screen, signs in through the online layer
        // and the service stand-in, and goes on to the main menu.
        [Fact]
        public void TheLoginStateSignsInAndGoesOnToTheMainMenu()
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            GameRoot root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));

            var refs = ScreenManager.Instance.GetScreen<LoginScreen>("Login").screenInstance.GetComponentInChildren<LoginReferences>();
            refs.emailInput.text = "ann@example.org";
            refs.passwordInput.text = "secret1";
            refs.loginButton.onClick.Invoke();

            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Main", 300));
            Assert.Equal(AuthenticationType.Credentials, CommonNetworking.Instance.Authentication.AuthType);
            Assert.Equal("ann@example.org", GameHub.States.LoginState.LastLoginEmail);
        }
            // Job 2, lost password: an empty e-mail gets the code's own hint and the state stays; a valid one sends the
        // reset code through the online layer and goes on to CreateNewPassword.
        [Fact]
        public void LostPasswordChecksTheEmailThenSendsTheResetCode()
        {
            TestRun.FreshInstall();
            StandIn.Reset();
            GameRoot root = Player.FirstScene.Build();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "Login", 600));
            root.SetActiveMenuState("LostPassword");
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "LostPassword", 300));

            var refs = ScreenManager.Instance.GetScreen<LostPasswordScreen>("LostPassword").screenInstance.GetComponentInChildren<LostPasswordReferences>();
            refs.inputEmail.text = "";
            refs.sendButton.onClick.Invoke();
            StandIn.RunUntil(() => false, 30);
            Assert.Equal("LostPassword", root.GetActiveMenuState());
            Assert.True(refs.hintAlert.activeSelf);
            Assert.Equal(new Error(ErrorCode.AccountNameIsNotAnEmail).Description, refs.hintText.text);

            refs.inputEmail.text = "ann@example.org";
            refs.sendButton.onClick.Invoke();
            Assert.True(StandIn.RunUntil(() => root.GetActiveMenuState() == "CreateNewPassword", 300));
            Assert.Equal("ann@example.org", GameHub.States.CreateNewPasswordState.Email);
        }
    }
}
