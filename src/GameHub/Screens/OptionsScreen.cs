/*
 * Options menu. OptionReferences holds the toggles, sliders, buttons and display panels;
 * OptionScreen wires them on Show and unwires them on Hide. Toggle changes go straight to public
 * events, while a slider move only sets a flag and blocks the back button; Update reports the
 * final volume when the mouse button is released. Write-only properties let the owner push stored
 * settings into the controls. Resolution, window mode and anti-aliasing apply at once, while a
 * quality change first asks for confirmation in an overlay, and panels refresh after two
 * end-of-frame waits.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Common.Unity.Audio;
using Common.Screens;
using Common.Screens.Overlay;

namespace GameHub.Screens
{
    /// <summary>
    /// Serialized references for the options layout; the container objects let whole rows be shown
    /// or hidden.
    /// </summary>
    public class OptionReferences: BaseMainMenuReferences
    {
        public Toggle tooltips;
        public Toggle menuTutorial;
        public Toggle desktopUi;
        public Toggle fastOverlay;
        public Toggle simpleGraphics;
        public Toggle enableFreematch;
		public Toggle enableMetaTutorials;
		public Toggle enableVibration;
        public GameObject enableMetaTutorialsContainer;
        public GameObject enableFreematchContainer;
		public GameObject enableVibrationContainer;
        public Slider soundSlider;
        public Slider musicSlider;
		
    	public Button closeButton;
        public Button creditsButton;
        public OptionResolutionPanel resolutionsPanel;
        public OptionAntiAliasingPanel antiAliasingPanel;
        public OptionQualityPanel qualityPanel;
    }
    
    public class OptionScreen : BaseMainMenuScreen {
        public event Action<float> OnSoundSliderChangedEvent;
        public event Action<float> OnMusicSliderChangedEvent;
        public event Action<bool>  OnSmallUiSelected;
        public event Action<bool>  OnVFXToggleChangedEvent;
        public event Action<bool>  OnBatterySaveToggleChangedEvent;
        public event Action<bool>  OnFastOverlayToggleChangedEvent;
        public event Action<bool>  OnMainmenuTutorialToggleChangedEvent;
        public event Action<bool>  OnTooltipToggleChangedEvent;
        public event Action<bool>  OnEnableFreeMatch;
		public event Action<bool>  OnEnableMetaTutorial;
		public event Action<bool>  OnEnableVibration;
        public event Action        OnCreditsButtonClick;

		/// <summary>
		/// Write-only setters that push saved values into the controls. They read refs, so they
		/// must be called after Show.
		/// </summary>
		public bool Tooltips
		{
			set
			{
				refs.tooltips.SetToggleIsOn(value, true);
			}
		}

		public bool DesktopUi {
			set {
				refs.desktopUi.SetToggleIsOn(value, true);
			}
		}

		public bool EnableFreematch {
			set {
				refs.enableFreematch.SetToggleIsOn(value, true);
			}
		}
		public bool EnableMetaTutorial {
			set {
				refs.enableMetaTutorials.SetToggleIsOn(value, true);
			}
		}
		/// <summary>
		/// The vibration toggle may be unassigned, so only this setter checks for null.
		/// </summary>
		public bool EnableVibration {
			set {
				if (refs.enableVibration != null)
				{
					refs.enableVibration.SetToggleIsOn(value, true);
				}
			}
		}

		public bool MenuTutorial {
			set {
				refs.menuTutorial.SetToggleIsOn(value, true);
			}
		}

		/// <summary>
		/// Assigning Slider.value raises onValueChanged when the value changes. If Show has added
		/// its listener, this marks the slider as changed for the next mouse release.
		/// </summary>
		public float SoundVolume
		{
			set
			{
				refs.soundSlider.value = value;
				this.currentSfx = value;
			}
		}
		
		public float MusicVolume
		{
			set
			{
				refs.musicSlider.value = value;
				this.currentMusic = value;
			}
		}

		public bool FastOverlay
		{
			set
			{
				refs.fastOverlay.SetToggleIsOn(value, true);
			}
		}
		public bool VFXOptions
		{
			set
			{
				refs.simpleGraphics.SetToggleIsOn(value, true);
			}
		}

		private float currentSfx;
		private float currentMusic;

        /// <summary>
        /// The new modifier hides the inherited refs member with the option-specific type; it is
        /// filled in Show.
        /// </summary>
        new OptionReferences refs;

        public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			refs = screenInstance.GetComponentInChildren<OptionReferences>();

            refs.closeButton.onClick.AddListener(OnBackEvent);

            refs.desktopUi.onValueChanged.AddListener(OnDesktopUiChanged);
            refs.fastOverlay.onValueChanged.AddListener(OnFastOverlayToogleChanged);
            refs.menuTutorial.onValueChanged.AddListener(OnMainmenuTutorialToggleChanged);
            refs.tooltips.onValueChanged.AddListener(OnTooltipToggleChanged);
			refs.creditsButton.onClick.AddListener(OnCreditsButtonClicked);

            refs.simpleGraphics.onValueChanged.AddListener(OnVFXToggleChanged);
            refs.musicSlider.onValueChanged.AddListener(OnMusicSliderValueChanged);
            refs.soundSlider.onValueChanged.AddListener(OnSfxSliderValueChanged);
            refs.enableFreematch.onValueChanged.AddListener(OnEnableFreematch);
			refs.enableMetaTutorials.onValueChanged.AddListener(OnEnableMetaTutorialsValueChanged);

			if (refs.enableVibration != null && refs.enableVibrationContainer != null)
			{
				// The vibration row is shown only on Android, and its listener is added only when
				// both the toggle and its container are assigned.
				refs.enableVibrationContainer.SetActive(Application.platform == RuntimePlatform.Android);
				refs.enableVibration.onValueChanged.AddListener(OnEnableVibrationValueChanged);
			}

            // Current volumes start from the slider values as laid out when the screen is shown.
            this.currentMusic = refs.musicSlider.value;
            this.currentSfx = refs.soundSlider.value;
            
			refs.enableMetaTutorialsContainer.SetActive(true);

            // Each display panel is optional. When present, it is set up before its change events
            // are subscribed, and Hide unsubscribes the same events.
            if (refs.resolutionsPanel != null)
            {
                refs.resolutionsPanel.Setup();
                refs.resolutionsPanel.ResolutionChanged += OnResolutionChanged;
                refs.resolutionsPanel.WindowModeChanged += OnWindowModeChanged;
            }

            if (refs.antiAliasingPanel != null)
            {
                refs.antiAliasingPanel.Setup();
                refs.antiAliasingPanel.AntiAliasingChanged += OnAntiAliasingChanged;
            }

            if (refs.qualityPanel != null)
            {
                refs.qualityPanel.Setup();
                refs.qualityPanel.QualityChanged += OnQualityChanged;
            }
            

			// The desktop UI toggle is hidden on desktop platforms but stays visible in the
			// editor.
			var desktop = GameRoot.IsDesktop();
				if(desktop && !Application.isEditor)
					refs.desktopUi.gameObject.SetActive(false);
        }
        
        public override void Hide(Action onDone=null){

            if (refs.resolutionsPanel != null)
            {
                refs.resolutionsPanel.ResolutionChanged -= OnResolutionChanged;
                refs.resolutionsPanel.WindowModeChanged -= OnWindowModeChanged;
            }

            if (refs.antiAliasingPanel != null)
            {
                refs.antiAliasingPanel.AntiAliasingChanged -= OnAntiAliasingChanged;
            }
            
            if (refs.qualityPanel != null)
            {
                refs.qualityPanel.QualityChanged -= OnQualityChanged;
            }


            refs.closeButton.onClick.RemoveListener(OnBackEvent);
            
            refs.desktopUi.onValueChanged.RemoveListener(OnDesktopUiChanged);
            refs.fastOverlay.onValueChanged.RemoveListener(OnFastOverlayToogleChanged);
            refs.menuTutorial.onValueChanged.RemoveListener(OnMainmenuTutorialToggleChanged);
            refs.tooltips.onValueChanged.RemoveListener(OnTooltipToggleChanged);

            refs.simpleGraphics.onValueChanged.RemoveListener(OnVFXToggleChanged);
            refs.creditsButton.onClick.RemoveListener(OnCreditsButtonClicked);
            
            refs.musicSlider.onValueChanged.RemoveListener(OnMusicSliderValueChanged);
            refs.soundSlider.onValueChanged.RemoveListener(OnSfxSliderValueChanged);
            refs.enableFreematch.onValueChanged.RemoveListener(OnEnableFreematch);

			refs.enableMetaTutorials.onValueChanged.RemoveListener(OnEnableMetaTutorialsValueChanged);

			// Checks only the toggle, not the container. RemoveListener does nothing for a
			// listener that was never added.
			if (refs.enableVibration != null)
			{
				refs.enableVibration.onValueChanged.RemoveListener(OnEnableVibrationValueChanged);
			}
            
            base.Hide (onDone);
        }

        public void ShowEnableFreematch(bool show)
        {
            refs.enableFreematchContainer.SetActive(show);
        }

        /// <summary>
        /// Commits slider changes on left-button release. Each slider whose flag is set clears it,
        /// stores its value, plays a click and raises its event once. For example, dragging music
        /// from 0.2 to 0.8 sets the flag many times but raises OnMusicSliderChangedEvent once, with
        /// 0.8.
        /// </summary>
        void Update()
		{
            if(Input.GetMouseButtonUp(0))
            {
                if(musicSliderChanged)
                {
                    musicSliderChanged = false;
                    currentMusic = refs.musicSlider.value;
                    AudioResources.Play(Common.Unity.Audio.FX.ClickButton);

                    if(OnMusicSliderChangedEvent != null)
                        OnMusicSliderChangedEvent(currentMusic);
                }

                if(sfxSliderChanged)
                {
                    sfxSliderChanged = false;
                    currentSfx = refs.soundSlider.value;
                    AudioResources.Play(Common.Unity.Audio.FX.ClickButton);

                    if(OnSoundSliderChangedEvent != null)
                        OnSoundSliderChangedEvent(currentSfx);
                }
            }
		}

        /// <summary>
        /// Applies the level through the game options object, then refreshes the panel after two
        /// end-of-frame waits.
        /// </summary>
        private void OnAntiAliasingChanged(int aa)
        {
            (UnityGameBase.Game.Instance.gameOptions as CyrevioUniverseGameOptions).SetAntiAliasing(aa);
            StartCoroutine(UpdateAntiAliasingUiOnNextFrame());
        }

        /// <summary>
        /// The flag is read as "windowed", so true turns fullscreen off.
        /// </summary>
        private void OnWindowModeChanged(bool obj)
        {
            Screen.fullScreen = (!obj);
            UpdateResolutionUi();
        }

        private void OnResolutionChanged(int x, int y)
        {
            // Keeps the current fullscreen state while changing the size.
            Screen.SetResolution(x, y, Screen.fullScreen);
            UpdateResolutionUi();
        }

        private void OnQualityChanged(int qualityLevel)
        {
            UpdateQualityUi(qualityLevel);
        }

        private void UpdateResolutionUi()
        {
            StartCoroutine(UpdateResolutionUiOnNextFrame());
        }

        private void UpdateQualityUi(int qualityLevel)
        {
            StartCoroutine(UpdateQualityUiOnNextFrame(qualityLevel));
        }

        /// <summary>
        /// Waits for the end of two frames before the panel reads its state again.
        /// </summary>
        private System.Collections.IEnumerator UpdateAntiAliasingUiOnNextFrame()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            refs.antiAliasingPanel.UpdateUi();
        }

        private System.Collections.IEnumerator UpdateResolutionUiOnNextFrame()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            refs.resolutionsPanel.UpdateUi();
        }

        private System.Collections.IEnumerator UpdateQualityUiOnNextFrame(int qualityLevel)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // After the wait, a confirm/cancel overlay shows the warning text under the quality
            // level's name. Only confirm applies the level and refreshes the panel; cancel just
            // closes the overlay and leaves QualitySettings unchanged.
            var text = new LString("quality_warning");
            string header = (OptionQualityPanel.GetQualityNameForLevel(qualityLevel));
            var overlay = OverlaySetup.CreateSimpleWithConfirmCancel(
                OverlayType.MAINMENU,
                text,
                header,
                ()=>
                {
                    //Quality is updated below
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                    QualitySettings.SetQualityLevel(qualityLevel);
                    refs.qualityPanel.UpdateUi();
                },
                () =>
                {
                    OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, this);
                });

            // Queued on the WINDOW layer with this screen as owner, matching the HideOverlays
            // calls in both callbacks.
            OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay, false);
        }



        /// <summary>
        /// Set by the slider callback and cleared by Update on mouse release.
        /// </summary>
        bool musicSliderChanged = false;
		private void OnMusicSliderValueChanged(float value)
		{
            // Blocks the back button as soon as the slider moves and marks the change; the value
            // is read later in Update.
            BackButtonHandler.Blocked = true;
            musicSliderChanged = true;
		}

        bool sfxSliderChanged = false;
        private void OnSfxSliderValueChanged(float value)
        {
            BackButtonHandler.Blocked = true;
            sfxSliderChanged = true;
        }

		/// <summary>
		/// Each toggle handler forwards the new state to its event only when that event has
		/// subscribers.
		/// </summary>
		private void OnEnableVibrationValueChanged(bool arg0) {
			if (OnEnableVibration != null) {
				OnEnableVibration(arg0);
			}
		}

        private void OnEnableMetaTutorialsValueChanged(bool arg0) {
            if(OnEnableMetaTutorial != null) {
                OnEnableMetaTutorial(arg0);
            }
        }

		private void OnTooltipToggleChanged(bool arg0) {
			if(OnTooltipToggleChangedEvent != null) {
				OnTooltipToggleChangedEvent(arg0);
			}
		}

		private void OnMainmenuTutorialToggleChanged(bool arg0) {
			if(OnMainmenuTutorialToggleChangedEvent != null) {
				OnMainmenuTutorialToggleChangedEvent(arg0);
			}
		}

		private void OnEnableFreematch(bool arg0) {
			if(OnEnableFreeMatch != null) {
				OnEnableFreeMatch(arg0);
			}
		}

		private void OnVFXToggleChanged(bool arg0)
		{
			if(OnVFXToggleChangedEvent != null) {
				OnVFXToggleChangedEvent(arg0);
			}
		}

		private void OnBatterySaverToggleChanged(bool arg0) {
			if(OnBatterySaveToggleChangedEvent != null) {
				OnBatterySaveToggleChangedEvent(arg0);
			}
		}

		private void OnDesktopUiChanged(bool arg0)
		{
			if(OnSmallUiSelected != null) {
				OnSmallUiSelected(arg0);
			}
		}

		private void OnFastOverlayToogleChanged(bool arg0)
		{
			if(OnFastOverlayToggleChangedEvent != null) {
				OnFastOverlayToggleChangedEvent(arg0);
			}
		}

		/// <summary>
		/// Forwards the credits click to OnCreditsButtonClick when it has subscribers.
		/// </summary>
		void OnCreditsButtonClicked()
		{
			if(OnCreditsButtonClick != null)
				OnCreditsButtonClick();
		}
	}
}
