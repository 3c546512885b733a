/*
 * Holds references to the in-game options UI, assigned in the inspector: panels, buttons, toggles,
 * animators, and extras that only mobile layouts use. It has no behaviour of its own; other code
 * reads these public fields directly.
 */
using UnityEngine;
using Common.Screens;
using Common.Screens.Chat;
using UnityGameBase.Core.XUI;
using Common.Unity.Utilities;
using Common.Screens.SocialLog;
using Common;
using Common.GameLogic.Model;
using Common.Screens.Overlay;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;
using Common.Unity.UI;

using Common.PlayerAccount.Almanac;
using UnityGameBase.Core.Globalization;

namespace Common.IngameMenu.IngameOptions
{
	public class IngameOptionsReferences : MonoBehaviour
	{
		/// <summary>
		/// Nothing here checks the assignments, so a field left empty in the inspector is null to
		/// whoever reads it.
		/// </summary>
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

		/// <summary>
		/// Fields in this region may stay unassigned on layouts that lack them, so readers need to
		/// check them for null.
		/// </summary>
		[Header("Mobile Optional Stuff")]
		public ScoreBoardPanel scoreboard;
		[Tooltip("Will be deactivated on Rivals.")]
		public GameObject scoreboardButtonObject;

		public Animator mobileAnimator;
		public Common.Unity.UI.ExpandablePanel mobileExpandOptions;

		[Tooltip("Sort order will be changed dynamically to show the tradeboard on top of ingame UI, but behind it when closed.")]
		public Canvas canvas;
		/// <summary>
		/// Inspector-editable, with a default of 5.
		/// </summary>
		public int onTopSortOrder = 5;

		public AnimatorShowIfAnyToggleIsOn animatorToggles;

		public ResultStatisticsPanel statisticsPanel;
		#endregion Mobile optional stuff
	}
}
