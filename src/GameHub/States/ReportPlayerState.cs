/*
 * Shows the report form for the player in the static Player property and sends the report through
 * GameSparks. It then returns to LastState, which starts as the friends state and keeps whatever
 * value other code last gave it.
 */
using System;
using Common.Net;
using Common.PlayerAccount.Blacklist;
using Common.Screens;
using UnityEngine;

namespace GameHub.States
{
	public class ReportPlayerState : BaseGameHubState<ReportScreen>
	{
        #region Constructors and Destructors

		public ReportPlayerState(string name)
			: base(name, "MainMenuReportScreen")
        {
			LastState = GameHubMenuStates.Friends;
        }

		#endregion

		#region Properties
		protected override GameHubMenuStates LastMainState
		{
			get { return LastState; }
		}

		public static GameHubMenuStates LastState { get; set;  }

        #endregion

		public static PlayerDetails Player { get; set;}

		#region Methods

        #endregion

		#region Other Methods

		/// <summary>
		/// Player must be set before entering this state, because its Name fills the form.
		/// </summary>
		protected override void OpenScreen(Action onDone = null)
		{
			screen.SendClicked += OnSendClicked;
			screen.Show(onDone);
			screen.Setup(Player.Name);
		}

		protected override void CloseScreen(Action onDone = null)
		{
			screen.SendClicked -= OnSendClicked;
			screen.Hide(onDone);
		}
		#endregion

		/// <summary>
		/// Sends the Player's Id with the chosen reason and description; the two remaining
		/// arguments are always empty strings. The state then goes back without waiting for a
		/// response.
		/// </summary>
		private void OnSendClicked(ReportReason reason, string description)
		{
			CommonNetworking.Instance.GameSparksSender.SendReport(Player.Id, reason, description, string.Empty, string.Empty);
			BackToLastState();
		}

	}
}
