/*
 * Drives the main menu. On Show it looks up the screen's MainMenuReferences and fills the name,
 * guild, currency and level labels from the local player's details. It also wires the avatar,
 * shop, name and guild buttons to the public events and subscribes to authentication and
 * player-detail changes; Hide removes those subscriptions before the base hide runs. Both kinds of
 * change go through OnAuthenticated, which builds the avatar portrait at once or waits for avatar
 * items to load, then refreshes the labels. The isShowing flag makes a repeated Show or Hide
 * return early, and most methods read refs, so Show must run first.
 */
using System;
using Common.Net;
using Common.Screens;
using GameHub.Screens;
using UnityEngine;
using UnityEngine.UI;
using Common.Screens.Overlay;

namespace GameHub
{
	public class MainMenuScreen : BaseMainMenuScreen
	{
        /// <summary>
        /// Raised inside the base Show completion callback, after onDone has been passed to
        /// TrySend.
        /// </summary>
        public event Action MainMenuLoaded;

        public event Action AvatarClickEvent;
        public event Action ShopClickEvent;
        public event Action PlayerNameClickEvent;
        public event Action GuildClickEvent;

        /// <summary>
        /// Makes a second Show or Hide in the same state return early, so button listeners and
        /// network subscriptions are never added or removed twice.
        /// </summary>
        private bool isShowing = false;
		private MainMenuReferences refs;
        /// <summary>
        /// Kept across shows so each Show reapplies the last value given to SetInteractable.
        /// </summary>
        private bool isInteractable = true;

		public enum ButtonType
		{
			FRIENDS,
			MAIL,
			LOGIN,
			GUILDCHAT
		};

		public override void Show(Action onDone = null)
		{
			if(isShowing)
				return;

			isShowing = true;
			dontAddBackButtonHandler = true;

			base.Show( () => 
			{
				TrySend(onDone);
				
				if(MainMenuLoaded != null)
				    MainMenuLoaded();
			});
			
			// Looked up right after base.Show returns, not in its callback, so the setup below
			// does not wait for the show to complete.
			refs = screenInstance.GetComponentInChildren<MainMenuReferences>();

			SetupMenu();

			refs.buffInfoBar.Activate();

		    refs.avatarButton.onClick.AddListener(HandleOnAvatarClicked);
            refs.shopButton.onClick.AddListener(HandleOnShopClicked);
            refs.playernameButton.onClick.AddListener(HandleOnPlayerNameClicked);
            refs.guildButton.onClick.AddListener(HandleOnGuildClicked);

            SetInteractable(isInteractable);

            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
            CommonNetworking.Instance.LocalPlayer.DetailsChanged += OnLocalPlayerDetailsChanged;
            // Called once directly so the portrait and labels match the current login state
            // without waiting for a first AuthenticationChanged event.
            OnAuthenticated();
		}

        public override void Hide(Action onDone=null)
        {
            if(!isShowing)
                return;

            isShowing = false;
            // Hide mirrors Show: the same four button listeners and two network handlers are
            // removed.
            refs.avatarButton.onClick.RemoveListener(HandleOnAvatarClicked);
            refs.shopButton.onClick.RemoveListener(HandleOnShopClicked);

            CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnAuthenticated;
            CommonNetworking.Instance.LocalPlayer.DetailsChanged -= OnLocalPlayerDetailsChanged;
		  
            refs.playernameButton.onClick.RemoveListener(HandleOnPlayerNameClicked);
            refs.guildButton.onClick.RemoveListener(HandleOnGuildClicked);
            
			// The portrait is removed only after the base hide finishes; then onDone is passed on.
			base.Hide( () => 
			{
				refs.avatarPortrait.Remove(true);
				TrySend(onDone);
			});
        }

        public void SetIsConnected(bool connected)
        {
            refs.buffInfoBar.SetIsConnected(connected);
        }

        /// <summary>
        /// Showing activates the button before the show animation and hands onDone straight to the
        /// animation controller. Hiding deactivates the button only after the hide animation
        /// completes, then passes onDone on.
        /// </summary>
        public void ShowAvatarPanel(bool show = true, Action onDone = null)
        {
            if (show)
			{
                refs.avatarButton.gameObject.SetActive(true);
				refs.avatarAnimationController.Show(onDone, false);
			}
            else
			{
				refs.avatarAnimationController.Hide(()=>{
                    refs.avatarButton.gameObject.SetActive(false);
					TrySend(onDone); 
				});
			}
        }

        /// <summary>
        /// Same ordering as ShowAvatarPanel, applied to the shop button and its animation
        /// controller.
        /// </summary>
        public void ShowShopPanel(bool show = true, Action onDone = null)
        {
            if (show)
			{
                refs.shopButton.gameObject.SetActive(true);
				refs.shopAnimationController.Show(onDone, false);
			}
            else
			{
				refs.shopAnimationController.Hide(()=> 
				{ 
					refs.shopButton.gameObject.SetActive(false);
					TrySend(onDone); 
				});
			}
        }
        public void ShowGoldHighlight()
		{
			refs.goldHighlight.SetTrigger("highlight");
		}
        public void ShowScrollsHighlight()
        {
            refs.scrollsHighlight.SetTrigger("highlight");
        }

        void HandleOnShopClicked()
        {
            if(ShopClickEvent != null)
                ShopClickEvent();
        }

        void OnLocalPlayerDetailsChanged()
        {
            OnAuthenticated();
        }

        /// <summary>
        /// Shared handler for AuthenticationChanged and DetailsChanged. It unsubscribes
        /// OnAllItemsDownloaded first, so repeated calls leave at most one pending subscription.
        /// With a valid auth type and avatar data, the portrait is built now if the items are
        /// local, or deferred until OnItemLoaded fires. With an invalid auth type the portrait is
        /// removed. In every case the labels are refreshed.
        /// </summary>
        void OnAuthenticated()
        {
            CommonNetworking.Instance.LocalPlayer.AvatarContent.OnItemLoaded -= OnAllItemsDownloaded;
            if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.Invalid)
            {
                if(CommonNetworking.Instance.LocalPlayer.Details.AvatarData!=null)
                {
                    if(!CommonNetworking.Instance.LocalPlayer.AvatarContent.HasItemsLocally)
                    {
                        CommonNetworking.Instance.LocalPlayer.AvatarContent.OnItemLoaded += OnAllItemsDownloaded;
                    }
                    else
                    {
                        OnAllItemsDownloaded();
                    }
                }
            }
            else
            {
                refs.avatarPortrait.Remove(false);
            }

            SetupMenu();
        }

		private void OnAllItemsDownloaded()
		{
			// Unsubscribes itself, so the portrait is built once per load whether this was called
			// directly or from OnItemLoaded.
			CommonNetworking.Instance.LocalPlayer.AvatarContent.OnItemLoaded -= OnAllItemsDownloaded;
			refs.avatarPortrait.CreatePlayerPortrait("MAINMENU_PORTRAIT", CommonNetworking.Instance.LocalPlayer.Details, false);
		}

        /// <summary>
        /// Null details show a dash in both labels, and each label is skipped when it is not
        /// assigned.
        /// </summary>
        void SetCurrency()
        {
            var details = CommonNetworking.Instance.LocalPlayer.Details;
            if(refs.goldText!=null)
            {
				var amount = details != null ? details.GoldAmount.ToString() : "-";
				refs.goldText.text = amount;
            }

			if(refs.ticketsText!=null)
			{
				var amount = details != null ? details.TicketsAmount.ToString() : "-";
				refs.ticketsText.text = amount;
			}
        }

        /// <summary>
        /// A level of 0 or less, which includes the null-details case, shows a dash. For example,
        /// Level 12 shows "12" and Level 0 shows "-".
        /// </summary>
        void SetLevel()
        {
            var details = CommonNetworking.Instance.LocalPlayer.Details;
            if(refs.playerLevelText!=null)
            {
                var level = details != null ? details.Level : 0;
                refs.playerLevelText.text = level > 0 ? level.ToString() : "-";
            }
        }

        /// <summary>
        /// Refreshes every label from the current player details; runs on Show and after each
        /// authentication or detail change.
        /// </summary>
        void SetupMenu()
        {
            SetPlayerName();
            SetGuild();
            SetCurrency();
            SetLevel();
        }

		public void EnableFlashlightForButton(ButtonType type, bool flashlight)
		{
            if (screenInstance == null)
                return;
		}
    
        void HandleOnAvatarClicked()
		{
		    TrySend(AvatarClickEvent);
		}
		void HandleOnGuildClicked()
		{
            TrySend(GuildClickEvent);
		}
		void HandleOnPlayerNameClicked()
		{
            TrySend(PlayerNameClickEvent);
		}

        /// <summary>
        /// Stores the flag and applies it to a CanvasGroup on the screen instance when one exists.
        /// It reads screenInstance, so it expects the screen to have been created.
        /// </summary>
        public void SetInteractable(bool interactable)
        {
            isInteractable = interactable;
            var overlayState = screenInstance.GetComponent<CanvasGroup>();
            if(overlayState!=null)
                overlayState.interactable = isInteractable;
        }

        public void SetPlayerName()
        {
            refs.playerNameText.text = CommonNetworking.Instance.LocalPlayer.GetLoggedInUserName();
        }

        public void SetGuild()
        {
            // The guild label is visible only for credential logins whose details carry a
            // non-empty guild name. Otherwise the label is hidden and its previous text is left in
            // place.
            bool active = (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Credentials && CommonNetworking.Instance.LocalPlayer.Details != null && 
                    CommonNetworking.Instance.LocalPlayer.Details.GuildName!=null && CommonNetworking.Instance.LocalPlayer.Details.GuildName.Length>0);

            if (active)
            {
                refs.playerGuildText.text = CommonNetworking.Instance.LocalPlayer.Details.GuildName;
            }
            refs.playerGuildText.gameObject.SetActive(active);
        }

        /// <summary>
        /// Sets the buttons themselves, independently of the CanvasGroup flag that SetInteractable
        /// controls.
        /// </summary>
        public void SetPlayerButtonInteractable(bool interactable)
        {
            refs.avatarButton.interactable = interactable;
            refs.playernameButton.interactable = interactable;
            refs.guildButton.interactable = interactable;
        }

        public void SetShopButtonInteractable(bool interactable)
        {
            refs.shopButton.interactable = interactable;
        }
	}
}
