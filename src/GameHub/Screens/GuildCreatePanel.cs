/*
 * Form for creating a guild, with name, description and message-of-the-day fields and a create
 * button. `Show` wires the button and, on non-mobile platforms, live characters-left counters,
 * then resets the form; `Hide` removes those listeners. Whether input is enabled depends on two
 * flags: the connection flag from `SetInteractable` and the value given to
 * `GuildCreationInteractable`. Both must be true. A click raises `CreateGuildClickEvent`, and the
 * handler reads the entered text through the getters.
 */
using System;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using XUI = UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class GuildCreatePanel : BasePanel
	{
		public XUI.Button createButton;
		public XUI.InputField guildName;
		public XUI.InputField guildDescription;
		public XUI.InputField guildMessageOfTheDay;
		public Text guildNameLettersLeft;
		public Text guildDescriptionLettersLeft;
		public Text guildMessageOfTheDayLettersLeft;

		public event Action CreateGuildClickEvent;

		/// <summary>
		/// Connection flag. It is combined with every `GuildCreationInteractable` value, so no form
		/// reset can enable input while disconnected.
		/// </summary>
		private bool isInteractable = true;


		public override void Show(Action onDone = null)
		{
			base.Show(onDone);

			createButton.onClick.AddListener(OnCreateGuildButtonClicked);
			
			// Counters are only kept live on non-mobile platforms; `Clear` still sets their
			// initial text everywhere.
			if (!Application.isMobilePlatform)
			{ 
				guildDescription.onValueChanged.AddListener(SetGuildDescriptionLeftText);
				guildName.onValueChanged.AddListener(SetGuildNameLeftText);
				guildMessageOfTheDay.onValueChanged.AddListener(SetGuildMessageOfTheDayLeftText);
			}
			// Reset after wiring, so the fields are blank and the counters start at their limits.
			Clear();
		}

		public override void Hide(Action onDone = null, bool instantly = false)
		{
			base.Hide(onDone, instantly);
			createButton.onClick.RemoveListener(OnCreateGuildButtonClicked);
			guildDescription.onValueChanged.RemoveListener(SetGuildDescriptionLeftText);
			guildName.onValueChanged.RemoveListener(SetGuildNameLeftText);
			guildMessageOfTheDay.onValueChanged.RemoveListener(SetGuildMessageOfTheDayLeftText);
		}


		/// <summary>
		/// The stored flag is reapplied at once through the setter, which enables the controls only
		/// if it is true.
		/// </summary>
		public void SetInteractable(bool connected)
		{
			isInteractable = connected;
			this.GuildCreationInteractable = isInteractable;
		}

		private void OnCreateGuildButtonClicked()
		{
			if (CreateGuildClickEvent != null)
			{
				CreateGuildClickEvent();
			}
		}

		private void SetGuildDescriptionLeftText(string description)
		{
			// The count is the field's limit minus the current length: with a limit of 30 and
			// "Guild" typed, 25 is shown.
			int lettersLeft = guildDescription.characterLimit - description.Length;
			LString letterCount = "mainmenu_guild_create_descriptionLeft";
			guildDescriptionLettersLeft.text = letterCount.Params(lettersLeft);
		}

		private void SetGuildNameLeftText(string name)
		{
			int lettersLeft = guildName.characterLimit - name.Length;
			LString letterCount = "mainmenu_guild_create_descriptionLeft";
			guildNameLettersLeft.text = letterCount.Params(lettersLeft);
		}

		private void SetGuildMessageOfTheDayLeftText(string name)
		{
			int lettersLeft = guildMessageOfTheDay.characterLimit - name.Length;
			LString letterCount = "mainmenu_guild_create_descriptionLeft";
			guildMessageOfTheDayLettersLeft.text = letterCount.Params(lettersLeft);
		}

		public void Clear()
		{
			guildName.text = string.Empty;
			guildDescription.text = string.Empty;
			guildMessageOfTheDay.text = string.Empty;
			// Passing true here still respects the connection flag, because the setter combines
			// both.
			GuildCreationInteractable = true;
			SetGuildDescriptionLeftText(string.Empty);
			SetGuildNameLeftText(string.Empty);
			SetGuildMessageOfTheDayLeftText(string.Empty);
		}

		public bool GuildCreationInteractable
		{
			// Write-only. It sets the name field, the description field and the create button
			// together; the message-of-the-day field is not changed here.
			set
			{
				guildName.interactable = value && isInteractable;
				guildDescription.interactable = value && isInteractable;
				createButton.interactable = value && isInteractable;
			}
		}

		public string GuildName
		{
			get { return guildName.text; }
		}

		public string GuildDescription
		{
			get { return guildDescription.text; }
		}

		public string GuildMessageOfTheDay
		{
			get { return guildMessageOfTheDay.text; }
		}
    }
}
