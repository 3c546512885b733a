/*
 * Shows one slot in the custom match player list, whose look is driven by SlotState. CurrentState
 * chooses the description key, the loader, the expansions panel and which of the add and remove
 * buttons appear. When the local player is not the owner, both buttons are hidden and dragging is
 * disabled. UpdatePlayerData fills an occupied slot with a portrait, and ResetPlayerData returns
 * the row to an empty slot.
 */
#region

using Common.Net;
using Common.Screens;
using Common.Unity.PlayerPortrait;

using UnityEngine;
using UnityEngine.UI;

using UnityGameBase.Core.Globalization;

#endregion

namespace GameHub.Screens
{
    public class MatchPlayerEntry : BaseOnlinePlayerEntry
    {
        [SerializeField] private Text slotIdxText;
        [SerializeField] private Button addButton;
        [SerializeField] private Button removeButton;
        [SerializeField] private GameObject loaderGO;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Image playerColorImage;
        [SerializeField] private PlayerPortraitConnection playerPortrait;
        [SerializeField] private DragPlayerEntry dragPlayer;
        [SerializeField] private GameObject expansionsContainer;

        private bool isLocalPlayerOwner;
        private bool isShowingAvatar = false;

        public DragPlayerEntry DragPlayer
        {
            get { return dragPlayer; }
        }

        public bool IsHostPlayer { get; private set; }

        public SlotState CurrentState { get; private set; }

        /// <summary>
        /// A new entry starts as owned by the local player, in state none.
        /// </summary>
        private void Awake()
        {
            addButton.onClick.AddListener(OnAddClicked);
            removeButton.onClick.AddListener(OnCancelClicked);
            CurrentState = SlotState.none;
            isLocalPlayerOwner = true;
        }

        public override void SetInteractable(bool connected)
        {
            base.SetInteractable(connected);
            addButton.interactable = connected;
            removeButton.interactable = connected;
        }

        /// <summary>
        /// isShowingAvatar is reset so the next UpdatePlayerData builds a portrait. The portrait is
        /// removed only if the GameObject is still active in the hierarchy at this point.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();
            isShowingAvatar = false;
            if (gameObject.activeInHierarchy)
            {
                playerPortrait.Remove(true);
            }
        }

        public override void UpdatePlayerData()
        {
            base.UpdatePlayerData();
            // A portrait is created only if none has been shown since the last reset or disable,
            // or if the current one reports its avatar as not visible.
            if (!isShowingAvatar || !playerPortrait.IsAvatarVisible)
            {
                var id = playerPortrait.GetIdForPortrait(DataObject);
                playerPortrait.CreatePlayerPortrait(id, DataObject, playerPortrait.IsAvatarVisible);
            }
            isShowingAvatar = true;
            playerColorImage.gameObject.SetActive(false);
            loaderGO.SetActive(false);
            UpdateDescription();
            UpdateButtons();
        }

        public override void ResetPlayerData()
        {
            CurrentState = SlotState.none;
            isShowingAvatar = false;
            playerPortrait.Remove(false);
            playerColorImage.gameObject.SetActive(false);
            loaderGO.SetActive(false);
            addButton.gameObject.SetActive(true);
            removeButton.gameObject.SetActive(false);

            // UpdateButtons sets the final button visibility. For state none, both buttons end
            // hidden whether or not the local player is the owner.
            UpdateButtons();
            UpdateDescription();

            slotIdxText.gameObject.SetActive(false);

            playerName.text = new LString("custom_match_empty_slot");
            guildName.text = string.Empty;
        }

        public void SetIndex(int idx)
        {
            slotIdxText.gameObject.SetActive(true);
            // Shows a 1-based number, so index 0 displays "1".
            slotIdxText.text = (idx + 1).ToString();
        }

        public void SetState(SlotState state)
        {
            CurrentState = state;
            loaderGO.SetActive(state == SlotState.invited);
            UpdateDescription();
            UpdateButtons();
            if (expansionsContainer != null)
            {
                // For example, invited shows the loader, while ai and add_player hide the
                // expansions container.
                expansionsContainer.SetActive(state != SlotState.ai && state != SlotState.add_player);
            }
        }

        public void IsLocalPlayerOwner(bool isLobbyOwner)
        {
            isLocalPlayerOwner = isLobbyOwner;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Only the owner can drag entries to reorder slots.
            dragPlayer.enabled = isLocalPlayerOwner;
            if (isLocalPlayerOwner)
            {
                addButton.gameObject.SetActive(CurrentState == SlotState.add_player);
                // The remove button shows for occupied states other than the host, for example
                // invited or ai.
                removeButton.gameObject.SetActive(CurrentState != SlotState.none && CurrentState != SlotState.add_player &&
                                                  CurrentState != SlotState.host);
            }
            else
            {
                addButton.gameObject.SetActive(false);
                removeButton.gameObject.SetActive(false);
            }
        }

        private void UpdateDescription()
        {
            descriptionText.gameObject.SetActive(CurrentState != SlotState.none);
            // The key is built from the enum name, so SlotState.invited gives
            // "custom_match_invited". For state none, the text is set but stays hidden.
            descriptionText.text = new LString("custom_match_" + CurrentState);
        }

        public override System.Collections.Generic.List<ContextMenuEntryVO> GetContextMenuEntries()
        {
            // Returns a new, empty list on every call, so this entry offers no context menu
            // entries.
            return new System.Collections.Generic.List<ContextMenuEntryVO>();
        }
    }
}
