/*
 * Drives the in-game report screen. ShowReport fills the screen with a player's name and shows it,
 * and the screen's Send and Cancel events come back here. Sending posts the reason, the
 * description, the game log with markup tags stripped and the raw chat log. In a multiplayer match
 * it also records the player id as reported.
 */
#pragma warning disable 0108
using System;
using System.Text.RegularExpressions;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using Common.PlayerAccount.Blacklist;
using Common.Screens;
using Common.Unity;
using Common.Unity.Utilities;
using Common.Unity.UI.SocialLog;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.IngameMenu.ViewControllers
{
    public class ReportScreenController : MonoBehaviourSingleton<ReportScreenController>
    {
       ReportScreen screen;
       Action onCancelAction;

       PlayerDetails selectedPlayer;

       void Start()
       {
           screen = ScreenManager.Instance.GetScreen<ReportScreen>("IngameReportScreen");
           screen.SendClicked += OnSendClicked;
           screen.CancelClicked += OnCancelClicked;
       }

        protected override void OnDestroy()
        {
            screen.SendClicked -= OnSendClicked;
            screen.CancelClicked -= OnCancelClicked;
        }

        public void ShowReport(PlayerDetails player, Action onCancel = null)
        {
            this.onCancelAction = onCancel;
            this.selectedPlayer = player;
            
            screen.Setup(player.Name);
            screen.Show();
        }

        private void OnSendClicked(ReportReason reason, string description)
        {
            String systemLog = SocialLog.Instance.GetGameLog();
            String chatLog = SocialLog.Instance.GetGameChat();

            // Remove all color tags!!!
            Regex removeColorRegex = new Regex("<[a-zA-Z0-9#=\\/]*>");
            // Only tags made of letters, digits, '#', '=' and '/' are removed, e.g.
            // "<color=#ff0000>Hit</color>" becomes "Hit". The chat log is sent unstripped.
            string gameLog = removeColorRegex.Replace(systemLog, string.Empty);

            CommonNetworking.Instance.GameSparksSender.SendReport(selectedPlayer.Id, reason, description, gameLog, chatLog);
            if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
            {
                CommonNetworking.Instance.MatchConnecting.ReportedPlayers.Add(selectedPlayer.Id);
            }
            Reset();
        }

        private void OnCancelClicked()
        {
            // The callback runs before Reset, because Reset clears it.
            if(onCancelAction != null)
            {
                onCancelAction();
            }

            Reset();
        }

        /// <summary>
        /// Clears only the cancel callback, so selectedPlayer stays set until the next ShowReport.
        /// </summary>
        private void Reset()
        {
           onCancelAction = null;
           screen.Hide();
        }
    }
}
