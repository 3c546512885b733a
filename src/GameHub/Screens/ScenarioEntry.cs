/*
 * Drives one selectable scenario row in the scenario list: it shows the scenario's name, image and
 * player count and reports selection and continue clicks to listeners. Setup decides whether a
 * saved local game can be continued by looking the scenario up in the save-game index, and deletes
 * a save older than the current save version so that it is no longer offered. Tutorials can always
 * be continued. SetToggle changes the selection from code without raising EntrySelected, and the
 * button and toggle listeners are attached while the row is enabled and removed when it is
 * disabled.
 */
using System;
using Common.Filesystem.Model;
using Common.GameLogic.Model;
using Common.PlayerAccount.Almanac;
using Common.Unity;
using Common.Unity.UI.ToolTips;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens {

    public class ScenarioEntry : MonoBehaviour {

        #region Events

        public event Action<ScenarioEntry> EntrySelected;

        public event Action<ScenarioEntry> ContinueClicked;

        #endregion

        #region Properties

        /// <summary>
        /// The scenario passed to Setup; listeners read it when a row raises an event.
        /// </summary>
        public ScenarioSetup ScenarioSetup { get; private set; }

        /// <summary>
        /// True for tutorials, otherwise only when a current-version local save exists for the
        /// scenario.
        /// </summary>
        public bool IsContinueAllowed { get; private set; }

        public string ScenarioDescription { get; private set; }

        /// <summary>
        /// Copied from the setup so other panels can look up the matching almanac entry.
        /// </summary>
        public string AlmanacID { get; private set; }

        #endregion

        #region Interface

        /// <summary>
        /// available only switches the toggle and continue button between interactable and locked
        /// and shows the not-available tooltip; the row is shown either way.
        /// </summary>
        public void Setup( ScenarioSetup setup, GameType gameType, bool available )
        {
            ScenarioSetup = setup;
            AlmanacID = setup.AlmanacID;
            if ( !setup.IsTutorial )
            {
                CommonGameStateSerializer.LoadSaveGameIndex(
                    loadedSaveGames =>
                    {
                        if ( loadedSaveGames != null && loadedSaveGames.SaveGameEntries.Count > 0 )
                        {
                            // A save matches when its Id equals the scenario name and it is a
                            // local game.
                            var entry = loadedSaveGames.SaveGameEntries.Find(
                                p =>
                                p.Id == setup.ScenarioName &&
                                p.SaveGameType == SaveGameType.LocalGame );
                            
                            if ( entry != null )
                            {
                                // if not the latest savegame version delete save
                                if (entry.VersionNumber.GetValueOrDefault(0) < ScenarioSetupCollection.Instance.SavegameVersionNumber)
                                {
                                    CommonGameStateSerializer.RemoveLocalGame(gameType, entry.Id, null);
                                    entry = null;
                                }
                            }
                            IsContinueAllowed = (entry != null);
                        }
                        else
                        {
                            IsContinueAllowed = false;
                        }
                    } );
            }
            else
            {
                IsContinueAllowed = true;
            }

            // Visibility is taken from IsContinueAllowed as it stands right after the load call,
            // so it reflects the save lookup only if that callback has already run.
            continueButton.gameObject.SetActive( IsContinueAllowed );

            continueButton.interactable = available;
            toggle.interactable = available;

            // The number is followed by a localized word, e.g. 4 with the key's translation gives
            // "4 players"-style text.
            playerCount.text = setup.PlayersCountNumber + " " + (string)new LString( "mainmenu_message_player" );
            scenarioName.text = (string)new LString( setup.HeaderTextKey );
            image.sprite = setup.DescriptionSprite;
            ScenarioDescription = (string)new LString( setup.DescriptionTextKey );

            if ( notAvailableToolTip != null )
                notAvailableToolTip.gameObject.SetActive( !available );
        }

        public void ChangeName( string newName )
        {
            scenarioName.text = newName;
        }

        /// <summary>
        /// sendEvents is turned off around the change so that selecting a row from code does not
        /// raise EntrySelected again.
        /// </summary>
        public void SetToggle( bool val )
        {
            sendEvents = false;
            toggle.SetToggleIsOn( val );
            sendEvents = true;
        }

        /// <summary>
        /// Listeners exist only while the row is active, so a disabled row raises no events.
        /// </summary>
        private void OnEnable()
        {
            toggle.onValueChanged.AddListener( OnToggleClicked );
            continueButton.onClick.AddListener( OnContinueClicked );
        }

        private void OnDisable()
        {
            toggle.onValueChanged.RemoveListener( OnToggleClicked );
            continueButton.onClick.RemoveListener( OnContinueClicked );
        }

        #endregion

        private void OnToggleClicked( bool val )
        {
            // if the value has just turned to TRUE, and nobody has locked it, then tell who's listening
            if ( sendEvents && toggle.isOn && EntrySelected != null )
                EntrySelected( this );
        }

        private void OnContinueClicked()
        {
            if ( ContinueClicked != null )
                ContinueClicked( this );
        }

        #region Fields

        [SerializeField] private Toggle toggle;

        [SerializeField] private LocalizedTextComponent scenarioName;

        [SerializeField] private Image image;

        [SerializeField] private LocalizedTextComponent playerCount;
        
        [SerializeField] private Button continueButton;

        [SerializeField] private ToolTipComponent notAvailableToolTip;

        private bool sendEvents = true;

        #endregion
    }
}
