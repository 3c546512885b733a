/*
 * The volume panel of the in-game options. Setup attaches listeners that pass each music or sound
 * slider change on through a public event, and Deregister detaches them again.
 * Setup(DelayedControllerEvent) loads the stored volumes into the sliders, so when it runs after
 * Setup() the events also fire for any value that differs from the slider's current one.
 */
using System;
using Common.GameLogic.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Common.IngameMenu.IngameOptions
{
    /// <summary>The sound panel of the in-game options: its sliders show the music and sound volumes and tell their changes.</summary>
    public class OptionsPanel : BaseIngameOptionsPanel
    {
        [SerializeField] private Slider musicSlider;
        [SerializeField] private Slider soundSlider;

        public event Action<float> OnMusicSliderChangedEvent;
        public event Action<float> OnSoundSliderChangedEvent;

        /// <summary>
        /// Tells the options screen that this panel is the OPTIONS state.
        /// </summary>
        public override OptionsState ScreenState
        {
            get { return OptionsState.OPTIONS; }
        }

        /// <summary>
        /// Base setup runs before the listeners are added. A second call without Deregister would
        /// add each listener again and raise every event twice.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            musicSlider.onValueChanged.AddListener(OnMusicSliderChanged);
            soundSlider.onValueChanged.AddListener(OnSoundSliderChanged);
        }

        /// <summary>
        /// Requires the game's options to be a CyrevioUniverseGameOptions; the as-cast yields null
        /// for any other type and the next line would then throw.
        /// </summary>
        public void Setup(DelayedControllerEvent delayedEvent)
        {
            CyrevioUniverseGameOptions options = UnityGameBase.Game.Instance.gameOptions as CyrevioUniverseGameOptions;
            musicSlider.value = options.CurrentMusicVolume;
            soundSlider.value = options.CurrentSoundVolume;
        }

        public override void Deregister()
        {
            base.Deregister();
            musicSlider.onValueChanged.RemoveListener(OnMusicSliderChanged);
            soundSlider.onValueChanged.RemoveListener(OnSoundSliderChanged);
        }

        private void OnMusicSliderChanged(float value)
        {
            // With no subscriber the change is dropped; the slider still moves.
            if (OnMusicSliderChangedEvent != null)
                OnMusicSliderChangedEvent(value);
        }

        private void OnSoundSliderChanged(float value)
        {
            if (OnSoundSliderChangedEvent != null)
                OnSoundSliderChangedEvent(value);
        }
    }
}
