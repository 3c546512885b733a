/*
 * Edit screen for an existing guild: it shows the guild's name, description and message of the
 * day, lists pending join requests, and raises events for submit, delete, back, and accepting or
 * declining an applicant. Assigning `ActiveGuild` fills the texts. `Show` then builds the
 * applicant list, wires the listeners and sets the submit button's state, and `Hide` unwires them.
 * Submit is enabled only when both texts are non-empty, at least one differs from the guild's
 * stored values, and the panel is marked connected.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using XUI = UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class GuildEditPanel : BasePanel
	{
		[SerializeField] private Text guildDescriptionLettersLeft;
		[SerializeField] private Text guildMessageOfTheDayLettersLeft;
		[SerializeField] public XUI.InputField guildDescription;
		[SerializeField] public XUI.InputField guildMessageOfTheDay;
		[SerializeField] private XUI.Button submitButton;
		[SerializeField] private XUI.LocalizedTextComponent headLine;
		[SerializeField] private XUI.Button deleteButton;
		[SerializeField] private GuildMembersPanel guildMembersPanel;

		private Guild activeGuild;
		[SerializeField] private List<XUI.Button> backButtons = new List<XUI.Button>();

		/// <summary>
		/// Connection flag set by `SetInteractable`. It limits the submit button even when the
		/// texts would allow it.
		/// </summary>
		private bool isInteractable = true;

		public event Action SubmitButtonClicked;

		public event Action<PlayerDetails> AcceptGuildJoinRequest;
		public event Action<PlayerDetails> DeclineGuildJoinRequest;

		public event Action BackButtonClicked;
		public event Action DeleteButtonClicked;


		public Guild ActiveGuild
		{
			get { return activeGuild; }
			set
			{
				// A null guild is stored without refreshing, so the previous texts stay visible.
				activeGuild = value;

				if (activeGuild != null)
				{
					UpdateUI();
				}
			}
		}

		private void SetGuildDescriptionLeftText(string description)
		{
			int lettersLeft = guildDescription.characterLimit - description.Length;
			LString letterCount = "mainmenu_guild_create_descriptionLeft";
			guildDescriptionLettersLeft.text = letterCount.Params(lettersLeft);
		}

		private void SetGuildMessageOfTheDayLeftText(string name)
		{
			int lettersLeft = guildMessageOfTheDay.characterLimit - name.Length;
			LString letterCount = "mainmenu_guild_create_descriptionLeft";
			guildMessageOfTheDayLettersLeft.text = letterCount.Params(lettersLeft);
		}
        void OnSubmitButtonClicked()
        {
            if (SubmitButtonClicked != null)
            {
                SubmitButtonClicked();
            }
        }

		private void UpdateUI()
		{
			headLine.text = ActiveGuild.Name;
			guildDescription.text = ActiveGuild.Description;
			guildMessageOfTheDay.text = ActiveGuild.MessageOfTheDay;

			// Counters are refreshed directly, because assigning text from code may happen before
			// the counter listeners are added.
			SetGuildDescriptionLeftText(guildDescription.text);
			SetGuildMessageOfTheDayLeftText(guildMessageOfTheDay.text);
		}

		public void SetInteractable(bool connected)
		{
			isInteractable = connected;

			guildDescription.interactable = connected;
			guildMessageOfTheDay.interactable = connected;
			deleteButton.interactable = connected;

			// Recomputed because the submit state depends on the connection flag; the argument is
			// ignored.
			UpdateSubmitButton(string.Empty);
		}

		public void Setup()
		{
			// Without a guild there is nothing to list, so this logs and returns before any
			// applicant slots are built.
			if (ActiveGuild == null)
			{
				Debug.LogError("No guild given for GuildOEditPanel");
				return;
			}

			var applications = new List<PlayerDetails>();
			if (ActiveGuild.Details != null)
			{
				// Aspirants are copied into a new list, so removing entries below does not change
				// the guild's own details.
				applications.AddRange(ActiveGuild.Details.Aspirants);
			}
			string myId = CommonNetworking.Instance.LocalPlayer.Details.Id;
			// The local player is removed from the list, so they never see their own join request.
			applications.RemoveAll(p => p.Id == myId);

			guildMembersPanel.SetGuild(ActiveGuild);
			guildMembersPanel.UpdateListOfSlots(applications, false, true, false);

			var entries = guildMembersPanel.GetAllEntries();
			foreach (var entry in entries)
			{
				// Handlers are removed before being added, so calling `Setup` again on reused
				// entries still leaves each handler attached once.
				entry.ConfirmButtonContextEvent -= OnAcceptGuildJoinRequest;
				entry.CancelButtonContextEvent -= OnDeclineGuildJoineRequest;
				entry.ConfirmButtonContextEvent += OnAcceptGuildJoinRequest;
				entry.CancelButtonContextEvent += OnDeclineGuildJoineRequest;
			}
		}

		public void OnAcceptGuildJoinRequest(PlayerDetails player)
		{
			if (AcceptGuildJoinRequest != null)
			{
				AcceptGuildJoinRequest(player);
			}
		}

		public void OnDeclineGuildJoineRequest(PlayerDetails player)
		{
			if (DeclineGuildJoinRequest != null)
			{
				DeclineGuildJoinRequest(player);
			}
		}

		private void OnBackButtonClicked()
		{
			if (BackButtonClicked != null)
			{
				BackButtonClicked();
			}
		}

		private void OnDeleteButtonClicked()
		{
			if (DeleteButtonClicked != null)
			{
				DeleteButtonClicked();
			}
		}

		//Update submit button interactable
		private void UpdateSubmitButton(string val)
		{
			//Disabled while connecting

			if (guildDescription.text == string.Empty || guildMessageOfTheDay.text == string.Empty)
			{
				submitButton.interactable = false;
				return;
			}

			// If both texts equal the stored guild values there is nothing to submit. Changing
			// either one enables the button.
			if (guildDescription.text == ActiveGuild.Description &&
				guildMessageOfTheDay.text == ActiveGuild.MessageOfTheDay)
			{
				submitButton.interactable = false;
				return;
			}

			submitButton.interactable = isInteractable;
		}

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);

			// Counters follow typing only when mobile input is not in use.
			if (!GameRoot.UsesMobileInput())
			{
				guildDescription.onValueChanged.AddListener(SetGuildDescriptionLeftText);
				guildMessageOfTheDay.onValueChanged.AddListener(SetGuildMessageOfTheDayLeftText);
			}
			// The list is built before the submit listeners are attached, and the submit state is
			// then set once explicitly.
			Setup();

			guildDescription.onValueChanged.AddListener(UpdateSubmitButton);
			guildMessageOfTheDay.onValueChanged.AddListener(UpdateSubmitButton);
			submitButton.onClick.AddListener(OnSubmitButtonClicked);
			deleteButton.onClick.AddListener(OnDeleteButtonClicked);
			UpdateSubmitButton(string.Empty);
			foreach (var backButton in backButtons)
			{
				backButton.onClick.AddListener(OnBackButtonClicked);
			}
            guildMembersPanel.Show();
        }

		public override void Hide(Action onDone = null, bool instantly = false)
		{
			// All listeners added in `Show` are removed here, including the counter ones, which
			// are removed even if they were never added.
			base.Hide(onDone, instantly);
			foreach (var backButton in backButtons)
			{
				backButton.onClick.RemoveListener(OnBackButtonClicked);
			}

			guildDescription.onValueChanged.RemoveListener(UpdateSubmitButton);
			guildMessageOfTheDay.onValueChanged.RemoveListener(UpdateSubmitButton);

			guildDescription.onValueChanged.RemoveListener(SetGuildDescriptionLeftText);
			guildMessageOfTheDay.onValueChanged.RemoveListener(SetGuildMessageOfTheDayLeftText);
			submitButton.onClick.RemoveListener(OnSubmitButtonClicked);
			deleteButton.onClick.RemoveListener(OnDeleteButtonClicked);

			guildMembersPanel.Hide(false);
		}
    }
}
