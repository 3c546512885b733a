/*
 * An abstract text-input dialog. StartPanel fills the field, shows the panel and subscribes the OK
 * and Cancel buttons, and StopPanel hides it and unsubscribes them. OK reports the field's current
 * text through OkButtonClickEvent. Calls should alternate, because two StartPanel calls in a row
 * add each button listener twice, so OK would fire twice.
 */
using Common.Unity.Utilities;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public abstract class BaseInputFieldPanel : MonoBehaviour
	{
		[SerializeField]
		private GameObject panel;

		[SerializeField]
		private Button okButton;

		[SerializeField]
		private Button cancelButton;

		[SerializeField]
		private InputField inputField;

		public event Action<string> OkButtonClickEvent;

		public event Action CancelButtonClickEvent;

		public string InputText
		{
			get
			{
				return inputField.text;
			}
			private set
			{
				inputField.text = value;
			}
		}

		public void StartPanel(string value = "")
		{
			// A null argument is stored as an empty string.
			InputText = value ?? string.Empty;
			panel.SetActive(true);
			okButton.onClick.AddListener(OnOkButton);
			cancelButton.onClick.AddListener(OnCancelButton);
		}

		public void StopPanel()
		{
			panel.SetActive(false);
			okButton.onClick.RemoveListener(OnOkButton);
			cancelButton.onClick.RemoveListener(OnCancelButton);
		}

		public void ClearPanel()
		{
			InputText = string.Empty;
		}

		private void OnOkButton()
		{
			if (this.OkButtonClickEvent != null)
			{
				this.OkButtonClickEvent(InputText);
			}
		}

		private void OnCancelButton()
		{
			if (this.CancelButtonClickEvent != null)
			{
				this.CancelButtonClickEvent();
			}
		}
	}
}
