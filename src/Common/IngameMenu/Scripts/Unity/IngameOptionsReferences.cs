using UnityEngine;
using Common.Screens;
using Common.IngameMenu.Scenarios.Wonders;
using Common.Screens.Chat;
using UnityGameBase.Core.XUI;
using Common.Unity.Utilities;
using Common.Screens.SocialLog;
using Common.Nodes.Social;
using Common.PlayerAccount.Scenarios;
using Common.PlayerAccount.Scenarios.Units;
using Common;
using Common.BuildingsAndAssets;
using Common.BuildingsAndAssets.Views;
using Common.BuildingsAndAssets.Descriptions;
using Common.Database.Model;
using Common.Nodes;
using Common.GameLogic.Model;
using Common.Player;
using Common.Screens.Overlay;
using Common.Nodes.GameLog;
using Common.GameLogic.ScenarioGenerator;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;
using Common.Screens.Timer;
using Common.Screens.Timer.UI;
using Common.Nodes.GameLog.Legacy;
using Common.Unity.UI;

using Cyrevio.PlayerAccount.Scenarios.Wonders;
using Common.Screens.VisualScenarioInfos;
using Common.PlayerAccount.Almanac;
using Common.Nodes.Bots;
using UnityGameBase.Core.Globalization;
using Common.Unity.ViewEffects;
using Common.PlayerAccount.Scenarios.TriggeredEffects;

namespace Common.IngameMenu.IngameOptions
{
	public class IngameOptionsReferences : MonoBehaviour
	{
		public RectTransform[] boundsRectTxs;
		public Animator animator;
		
		public QuitGamePanel quitGamePanel;
		public OptionsPanel optionsPanel;
		public AlmanacIngamePanel almanacPanel;
		public Button scenarioSpecialRulesButton;

		// move
		public RectTransform mainPanel;
		public CanvasGroup mainPanelCanvasGroup;
        public Common.Unity.Utilities.UIPositionAnimation positionAnimation;

		public Button backButton;

		public Button socialButton;

		// small menu toggles
		public Toggle mobileSocialLogToggle;
		public Toggle chatToggle;
		public Toggle gameLogToggle;

		// mobile open content panels
		public GameLogPanel gameLogPanel;
		public ChatPanel chatPanel;

		#region Mobile optional stuff

		[Header("Mobile Optional Stuff")]
		public ScoreBoardPanel scoreboard;
		[Tooltip("Will be deactivated on Rivals.")]
		public GameObject scoreboardButtonObject;

		public Animator mobileAnimator;
		public Common.Unity.UI.ExpandablePanel mobileExpandOptions;

		[Tooltip("Sort order will be changed dynamically to show the tradeboard on top of ingame UI, but behind it when closed.")]
		public Canvas canvas;
		public int onTopSortOrder = 5;

		public AnimatorShowIfAnyToggleIsOn animatorToggles;

		public ResultStatisticsPanel statisticsPanel;
		#endregion Mobile optional stuff
	}
}
