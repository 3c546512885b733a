/*
 * Inspector-assigned login widgets: the register, login, device-login and lost-password buttons,
 * the email and password inputs, a hint text with one highlight per input, a loader and a terms
 * panel.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Screens;
using Common.Net;
using Common.Screens.Overlay;
using GameHub.Misc;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
	public class LoginReferences : BaseMainMenuReferences
	{
		public Button registerButton;
		public Button loginButton, deviceLoginButton, lostPasswordButton;
		public InputField emailInput, passwordInput;
		public LocalizedTextComponent hintText;
		public GameObject hintEmailHighlight, hintPasswordHighlight;
		public GameObject loaderAnimation;
		public TosPanel tosPanel;
	}
}
