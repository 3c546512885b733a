/*
 * A tutorial chapter entry whose toggle reports when it is switched on by the user. Setup fills
 * the localized chapter and name texts and the done marker. SetToggle changes the toggle without
 * raising StartChapter, and the listener is attached only while the component is enabled.
 */
using System;
using Common.GameLogic.Model;
using Common.Unity;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens {

    public class TutorialEntry : MonoBehaviour {

        #region Events

        public event Action<TutorialEntry> StartChapter;

        #endregion

        #region Properties

        public ScenarioSetup TutorialSetup { get; private set; }

        #endregion

        #region Interface

        public void Setup( ScenarioSetup setup, GameType gameType, bool isDone )
        {
            TutorialSetup = setup;
            
            // The explicit LString cast turns each key into its localized string.
            tutorialChapter.text = (string)new LString( setup.HeaderTextKey );
            tutorialName.text = (string)new LString( setup.DescriptionTextKey );

            imageDone.enabled = isDone;
        }

        public void SetToggle( bool val )
        {
            // sendEvents is cleared around the change so any value-changed callback during it does
            // not raise StartChapter.
            sendEvents = false;
            toggle.SetToggleIsOn( val );
            sendEvents = true;
        }

        private void OnEnable()
        {
            // Pairs with OnDisable so a disabled entry does not react and re-enabling doesn't
            // attach a second listener.
            toggle.onValueChanged.AddListener( OnToggleClicked );
        }

        private void OnDisable()
        {
            toggle.onValueChanged.RemoveListener( OnToggleClicked );
        }

        #endregion

        private void OnToggleClicked( bool val )
        {
            // if the value has just turned to TRUE, and nobody has locked it, then tell who's listening
            if ( sendEvents && toggle.isOn && StartChapter != null )
                StartChapter( this );
        }

        #region Fields

        [SerializeField] private Toggle toggle;
        
        [SerializeField] private LocalizedTextComponent tutorialChapter;

        [SerializeField] private LocalizedTextComponent tutorialName;

        [SerializeField] private Image imageTodo;

        [SerializeField] private Image imageDone;

        private bool sendEvents = true;

        #endregion
    }
}
