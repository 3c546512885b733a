/*
 * Collects a code, a password and its repeat. Show clears all three fields, hooks up the send
 * button and clears the hints. A click raises SendSetPasswordEvent with the raw texts in code,
 * password, repeat order and leaves every check to subscribers, who report problems back through
 * the hint methods.
 */
using System;
using Common.Screens.Overlay;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Common.Screens;
using Common.Unity.Utilities;
using UnityEngine;

namespace GameHub.Screens
{
	public class CreateNewPasswordReferences: BaseMainMenuReferences
	{
		public InputField inputPassword;
		public InputField inputPasswordRepeated;
		public InputField inputCode;
		public LocalizedTextComponent hintText;
		public GameObject hintPasswordAlert;
		public GameObject hintPasswordRepeatAlert;
		public GameObject hintCodeAlert;

		public Button sendButton;
	}

	public class CreateNewPasswordScreen : BaseMainMenuScreen
	{
		CreateNewPasswordReferences refs;

		public event Action<string,string,string> SendSetPasswordEvent;

		public override void  Show (Action onDone = null)
		{
			base.Show (onDone);

			// The hint methods and the send handler use refs, so they can only run after Show.
			refs = screenInstance.GetComponentInChildren<CreateNewPasswordReferences> ();

			refs.inputCode.text = string.Empty;
			refs.inputPassword.text = string.Empty;
			refs.inputPasswordRepeated.text = string.Empty;

			refs.sendButton.onClick.AddListener (OnSendButtonClicked);

			ResetHints ();
		}

		public override void Hide (Action onDone = null)
		{
			refs.sendButton.onClick.RemoveListener (OnSendButtonClicked);

			base.Hide (onDone);
		}

		void OnSendButtonClicked()
		{
			if (SendSetPasswordEvent!=null)
			{
				string key = refs.inputCode.text;
				string pass = refs.inputPassword.text;
				string repass = refs.inputPasswordRepeated.text;
				SendSetPasswordEvent(key,pass,repass);
			}
		}

		/// <summary>
		/// All three hint methods share one hint text, so the latest call sets it, while each one
		/// shows its own alert only for a non-empty hint.
		/// </summary>
		public void ShowPasswordHint(string hint)
		{
			refs.hintText.text = hint;
			refs.hintPasswordAlert.SetActive (!string.IsNullOrEmpty (hint));
		}

		public void ShowCodeHint(string hint)
		{
			refs.hintText.text = hint;
			refs.hintCodeAlert.SetActive (!string.IsNullOrEmpty (hint));
		}

		public void ShowRepeatedPasswordHint(string hint)
		{
			refs.hintText.text = hint;
			refs.hintPasswordRepeatAlert.SetActive (!string.IsNullOrEmpty (hint));
		}

		public void ResetHints()
		{
			refs.hintText.text = string.Empty;
			refs.hintPasswordAlert.SetActive (false);
			refs.hintPasswordRepeatAlert.SetActive (false);
			refs.hintCodeAlert.SetActive (false);
		}
	}
}
