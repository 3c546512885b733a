/*
 * Lets the user choose one of up to three players, each shown on a fixed button slot, and reports
 * the choice as that player's index. SetupPlayerSelection must run before Show, which reads the
 * labels, player list and callbacks it stored. Show activates the slots in use, attaches a click
 * handler per slot and fills each slot from the matching player info. UpdatePlayer and
 * ChangeAllButtonStates restyle slots afterwards, and Hide detaches the handlers Show attached.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Common.Net;
using Cyrevio.Unity.UI.Hud;
using Cyrevio.GameLogic.Utilities;
using System.Collections.Generic;
using UnityGameBase.Core.XUI;

namespace Cyrevio.IngameMenu.Screens
{
    public class SelectPlayerScreen : BaseScreen
    {
        SelectPlayerReferences refs;
        String headlineLabel;
        String subHeadlineLabel;
        protected List<PlayerDetails> usedPlayers;
        protected Action<int> onPlayerSelect;
        protected Action onCancel;
        List<CyrevioGameUtils.PlayerInfo> infos;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<SelectPlayerReferences>();
            refs.header.text = headlineLabel;
            refs.subheader.text = subHeadlineLabel;
            InitializeButton(refs.playerButtons[0], OnPlayerOneButtonPressed);
            // Slot 0 is always shown. Slots 1 and 2 are shown only when the list has more than one
            // or more than two players.
            InitializeButton(refs.playerButtons[1], OnPlayerTwoButtonPressed, usedPlayers.Count > 1);
            InitializeButton(refs.playerButtons[2], OnPlayerThreeButtonPressed, usedPlayers.Count > 2);
            InitializeButton(refs.cancelButton, OnCancelButtonPressed);
            // The cancel listener is attached either way, but the button is shown only when a
            // cancel callback was given.
            refs.cancelButton.gameObject.SetActive(onCancel != null);
            int index = 0;
            // Player order in the list decides the slot: the first player goes to slot 0, the
            // second to slot 1, and so on.
            foreach (PlayerDetails detail in usedPlayers)
            {
                SetupPlayer(detail, index);
                index++;
            }
        }

        public override void Hide(Action onDone = null)
        {
            refs.playerButtons[0].Button.onClick.RemoveListener(OnPlayerOneButtonPressed);
            refs.playerButtons[1].Button.onClick.RemoveListener(OnPlayerTwoButtonPressed);
            refs.playerButtons[2].Button.onClick.RemoveListener(OnPlayerThreeButtonPressed);
            refs.cancelButton.onClick.RemoveListener(OnCancelButtonPressed);
            base.Hide(onDone);
        }

        private void InitializeButton(Button button, UnityAction action)
        {
            button.gameObject.SetActive(true);
            button.interactable = true;
            button.onClick.AddListener(action);
        }

        /// <summary>
        /// Hidden slots also get the click listener, which lets Hide remove all three without
        /// checking.
        /// </summary>
        private void InitializeButton(SelectPlayerButton button, UnityAction action, bool isAvailable = true)
        {
            button.gameObject.SetActive(isAvailable);
            button.Button.interactable = isAvailable;
            button.Button.onClick.AddListener(action);
        }

        public void SetupPlayerSelection(Action<int> triggerSelectPlayer, List<PlayerDetails> tradePlayers, List<CyrevioGameUtils.PlayerInfo> playerInfos, string headline, string subHeadline, Action triggerCancel = null)
        {
            headlineLabel = headline;
            subHeadlineLabel = subHeadline;
            onPlayerSelect = triggerSelectPlayer;
            onCancel = triggerCancel;
            usedPlayers = tradePlayers;
            infos = playerInfos;
        }

        private void SetupPlayer(PlayerDetails detail, int slot)
        {
            var button = refs.playerButtons[slot];
            // Matches the info entry whose index equals the player's index, not the player's
            // position in the list.
            var info = infos.Find(i => i.index == detail.Index);
            button.SetupPlayer(detail.Name, detail.Index, info.victoryPoints, info.resourcesAmount, info.cardsAmount);
        }

        /// <summary>
        /// Turns a player id into its slot and sets that button's image. The button stays clickable
        /// only in the confirm state.
        /// </summary>
        public void UpdatePlayer(int playerId, PlayerSelectButtonState playerState)
        {
            int playerSlot = GetPlayerSlot(playerId);
            SelectPlayerButton playerButton = refs.playerButtons[playerSlot];
            playerButton.SetImageState(playerState);
            playerButton.Button.interactable = (playerState == PlayerSelectButtonState.ButtonState_Confirm);
        }

        public void ChangeAllButtonStates(PlayerSelectButtonState buttonState)
        {
            foreach (PlayerDetails detail in usedPlayers)
            {
                UpdatePlayer(detail.Index, buttonState);
            }
        }

        /// <summary>
        /// Slot handlers pass the player's Index, not the slot number. Example: with list order 3
        /// then 1, slot 0 reports 3 and slot 1 reports 1.
        /// </summary>
        protected void OnPlayerOneButtonPressed()
        {
            if (onPlayerSelect != null)
            {
                onPlayerSelect(usedPlayers[0].Index);
            }
        }

        protected void OnPlayerTwoButtonPressed()
        {
            if (onPlayerSelect != null)
            {
                onPlayerSelect(usedPlayers[1].Index);
            }
        }

        protected void OnPlayerThreeButtonPressed()
        {
            if (onPlayerSelect != null)
            {
                onPlayerSelect(usedPlayers[2].Index);
            }
        }

        protected void OnCancelButtonPressed()
        {
            if (onCancel != null)
            {
                onCancel();
            }
        }

        /// <summary>
        /// Returns the list position of the player with this index, or -1 if no player matches.
        /// </summary>
        protected int GetPlayerSlot(int playerId)
        {
            for (int i = 0; i < usedPlayers.Count; i++)
            {
                if (usedPlayers[i].Index == playerId)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
