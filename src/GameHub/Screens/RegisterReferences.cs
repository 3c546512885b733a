/*
 * Inspector references for the registration screen: the email, password, repeated password and
 * username inputs, each with its own alert object, plus the register button, a hint text and the
 * terms-of-service panel.
 */
using GameHub.Misc;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class RegisterReferences : BaseMainMenuReferences {
		public UnityGameBase.Core.XUI.InputField inputEmail;

		public UnityGameBase.Core.XUI.InputField inputPassword;

		public UnityGameBase.Core.XUI.InputField inputPasswordRepeat;

		public UnityGameBase.Core.XUI.InputField inputUsername;

		public UnityGameBase.Core.XUI.Button registerButton;

		public UnityGameBase.Core.XUI.LocalizedTextComponent hintText;

		public GameObject hintEmailAlert;

		public GameObject hintPasswordAlert;

		public GameObject hintPasswordRepeatAlert;

		public GameObject hintUsernameAlert;

		public TosPanel tosPanel;
	}
}
