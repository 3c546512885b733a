/*
 * Mirrors the game's option values onto the options screen and writes each control change straight
 * back into the shared game options object. A click on the player main screen's option entry
 * switches into this state; opening shows the screen, loads the current values into its controls
 * and then attaches one handler per control. Closing sends an analytics event with a snapshot of
 * every option, then detaches the same handlers so that later openings do not stack duplicates.
 * Most handlers only store a value; the VFX handler also refreshes effects, and enabling meta
 * tutorials first asks the player whether to continue or restart.
 */
using System;
using System.Collections.Generic;
using Common.Metatutorial;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;
using GameHub.Screens;
using UnityEngine;
using UnityEngine.Analytics;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.States
{
	public class OptionState : BaseGameHubState<OptionScreen>
	{
		/// <summary>
		/// The subscription to the player main screen is made once per state instance, so Dispose
		/// must remove it again.
		/// </summary>
		public OptionState(string name)
			: base(name, "Option")
		{
			PlayerMainScreen playerMainScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
			playerMainScreen.OptionClickEvent += HandleOptionClickEvent;
		}

		/// <summary>
		/// Back navigation from the options screen always leads to the player main state.
		/// </summary>
		protected override GameHubMenuStates LastMainState
		{
			get { return GameHubMenuStates.PlayerMain; }
		}

		/// <summary>
		/// Values are pushed to the screen before any change handler is attached.
		/// </summary>
		protected override void OpenScreen(Action onDone = null)
		{
			screen.Show(onDone);
	        LoadOptions();
			screen.BackEvent += BackToLastState;
			screen.OnSoundSliderChangedEvent += HandleOnSoundSliderChangedEvent;
			screen.OnMusicSliderChangedEvent += HandleOnMusicSliderChangedEvent;
			screen.OnVFXToggleChangedEvent += HandleOnVFXToggleChangedEvent;
            screen.OnBatterySaveToggleChangedEvent += HandleOnBatterySaveToggleChangedEvent;
            screen.OnFastOverlayToggleChangedEvent += HandleOnFastOverlayToggleChangedEvent;
			screen.OnMainmenuTutorialToggleChangedEvent += HandleMainmenuTutorialChangedEvent;
			screen.OnTooltipToggleChangedEvent += HandleTooltipToggleChangedEvent;
			screen.OnEnableFreeMatch += HandleEnableFreematch;
			screen.OnEnableMetaTutorial += HandleEnableMetaTutorialsToggleChangedEvent;
			screen.OnEnableVibration += HandleEnableVibrationToggleChangedEvent;
		}

		/// <summary>
		/// The analytics snapshot is taken before teardown, so it records the values as the player
		/// left them. Each of the eleven handlers attached in OpenScreen is detached here; because
		/// C# events accept the same handler more than once, a missing removal would make a single
		/// change run its handler twice after the next opening.
		/// </summary>
		protected override void CloseScreen(Action onDone = null)
		{
			SendAnalCall();
			screen.OnSoundSliderChangedEvent -= HandleOnSoundSliderChangedEvent;
			screen.OnMusicSliderChangedEvent -= HandleOnMusicSliderChangedEvent;
			screen.OnVFXToggleChangedEvent -= HandleOnVFXToggleChangedEvent;
		    screen.OnBatterySaveToggleChangedEvent -= HandleOnBatterySaveToggleChangedEvent;
		    screen.OnFastOverlayToggleChangedEvent -= HandleOnFastOverlayToggleChangedEvent;
		    screen.OnMainmenuTutorialToggleChangedEvent -= HandleMainmenuTutorialChangedEvent;
		    screen.OnTooltipToggleChangedEvent -= HandleTooltipToggleChangedEvent;
			screen.OnEnableFreeMatch -= HandleEnableFreematch;
			screen.OnEnableMetaTutorial -= HandleEnableMetaTutorialsToggleChangedEvent;
			screen.OnEnableVibration -= HandleEnableVibrationToggleChangedEvent;
			screen.BackEvent -= BackToLastState;
			screen.Hide(onDone);
		}

	    /// <summary>
	    /// Undoes only the constructor's subscription; the screen handlers are already removed by
	    /// CloseScreen.
	    /// </summary>
	    public override void Dispose()
		{
			PlayerMainScreen playerMainScreen = ScreenManager.Instance.GetScreen<PlayerMainScreen>("PlayerMainScreen");
			playerMainScreen.OptionClickEvent -= HandleOptionClickEvent;
		}

		public override void Update(){}

		private void HandleTooltipToggleChangedEvent(bool showTooltips)
		{
		    CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
            options.ShowTooltips = showTooltips;
        }

		private void HandleEnableFreematch(bool enableFM)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.EnableFreematch = enableFM;
		}

		/// <summary>
		/// Turning meta tutorials on does not store the flag right away: an overlay offers to
		/// continue or restart. The confirm action hides this state's window overlays and stores
		/// the flag. The cancel action also hides them, but asks the MetaTutorialController to
		/// reset the player and stores the flag only in that reset's completion callback, so the
		/// option is not set until the reset finishes. Turning the option off stores false at once,
		/// with no dialogue.
		/// </summary>
		private void HandleEnableMetaTutorialsToggleChangedEvent(bool enableTutorials)
		{
			if(enableTutorials)
			{
				OverlaySetup overlaySetup = OverlaySetup.CreateSimple(OverlayType.MAINMENU, new LString("meta_tutorial_restart"), new LString("meta_tutorial_campaign"), null);
				overlaySetup.ConfirmAction = () => { OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this); 
													SetEnableMetaTutorials(enableTutorials); };
				overlaySetup.CancelAction = () => { OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this); 
													MonoBehaviourSingleton<MetaTutorialController>.Instance.ResetPlayer(() => {SetEnableMetaTutorials(enableTutorials); });};
				overlaySetup.ButtonNaming = ButtonNaming.CONTINUE_RESTART;
				OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlaySetup, false);
			}
			else
			{
				SetEnableMetaTutorials(enableTutorials);
			}
		}

		private void HandleEnableVibrationToggleChangedEvent(bool vibrationOn)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.EnableVibration = vibrationOn;
		}

		private void SetEnableMetaTutorials(bool enableTutorials)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.EnableMetaTutorials = enableTutorials;
		}

		private void HandleMainmenuTutorialChangedEvent(bool showTutorials)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.ShowMainMenuTutorials = showTutorials;
		}

		private void HandleOptionClickEvent()
		{
			SetState(GameHubMenuStates.Option);
		}

		private void HandleOnFastOverlayToggleChangedEvent(bool obj)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.ActiveFastInfoOverlay = obj;
		}

		private void HandleOnBatterySaveToggleChangedEvent(bool obj)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.ActiveSaveBattery = obj;
		}

		/// <summary>
		/// Unlike the other toggles, this one also asks the VFXOptionManager to apply the new
		/// setting, so the change takes effect while the menu is still open.
		/// </summary>
		private void HandleOnVFXToggleChangedEvent(bool obj)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.ActiveVFXOption = obj;

            MonoBehaviourSingleton<VFXOptionManager>.Instance.UpdateVFX();
		}

		private void HandleOnMusicSliderChangedEvent(float obj)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.CurrentMusicVolume = obj;
		}

		private void HandleOnSoundSliderChangedEvent(float obj)
		{
			CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			options.CurrentSoundVolume = obj;
		}

        /// <summary>
        /// Collects all ten option values under fixed keys and sends them to Unity Analytics as one
        /// custom "optionsSet" event. Dictionary.Add throws on a repeated key, so each key must
        /// stay unique.
        /// </summary>
        private void SendAnalCall()
        {
            CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
            Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("musicVolume", options.CurrentMusicVolume);
            data.Add("soundVolume", options.CurrentSoundVolume);
            data.Add("vfxOption", options.ActiveVFXOption);
            data.Add("saveBattery", options.ActiveSaveBattery);
            data.Add("fastInfoOverlay", options.ActiveFastInfoOverlay);
            data.Add("showTooltips", options.ShowTooltips);
            data.Add("showMainMenuTutorials", options.ShowMainMenuTutorials);
			data.Add("enableFreeMatch", options.EnableFreematch);
			data.Add("enabledMetaTutorials", options.EnableMetaTutorials);
			data.Add("enableVibration", options.EnableVibration);
			Analytics.CustomEvent("optionsSet", data);
        }

        /// <summary>
        /// Nine option values are copied onto the screen. Vibration is loaded here, but battery
        /// saving is not.
        /// </summary>
        private void LoadOptions()
        {
            CyrevioUniverseGameOptions options = Game.Instance.gameOptions as CyrevioUniverseGameOptions;
			
			screen.MusicVolume = options.CurrentMusicVolume;
			screen.SoundVolume = options.CurrentSoundVolume;
			screen.FastOverlay = options.ActiveFastInfoOverlay;
			screen.Tooltips = options.ShowTooltips;
			screen.MenuTutorial = options.ShowMainMenuTutorials;
			screen.VFXOptions = options.ActiveVFXOption;
			screen.EnableFreematch = options.EnableFreematch;
			screen.EnableMetaTutorial = options.EnableMetaTutorials;
			screen.EnableVibration = options.EnableVibration;

			// The free-match toggle is shown only when the local player's details report the
			// CyrevioBaseGame expansion.
			screen.ShowEnableFreematch(CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(ExpansionsEnum.CyrevioBaseGame));
		}
	}
}
