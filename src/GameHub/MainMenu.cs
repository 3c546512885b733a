/*
 * Drives the main menu: it opens the main menu screen and the game start panel, keeps the shop and
 * connection indicators in step, and routes game button clicks to the matching menu state.
 * StartLogic must run first, because it fetches the two screens that most other members use and
 * subscribes to button and connection events. OnDisable hides those screens and OnDestroy
 * unsubscribes. A static last-selected expansion lets other code replay the menu ambient sound
 * through a public static method.
 */
using System;

using UnityEngine;

using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using GameSparks.Core;

using Common.Net;
using Common.Payment;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Audio;
using Common.Unity.Utilities;
using Common.Shop;

using GameHub.States;
using GameHub.Screens;
using GameHub.Misc;

using UGBUtils = UnityGameBase.Core.Utils;

namespace GameHub
{
    public class MainMenu : MonoBehaviourSingleton<MainMenu>
    {
        /// <summary>
        /// Scene-assigned references that the properties below expose read-only.
        /// </summary>
        [SerializeField]
        private MainMenuAnimations animations;

        [SerializeField]
        private MainMenuAvatarDisplay avatarDisplay;

        [SerializeField]
        private BoardPiecesPreview boardPiecePreview;

        [SerializeField]
        private MainMenuColors colors;

        private MainMenuScreen mainMenuScreen;
        private BlackScreen blackScreen;

        private GameStartPanel gameStartPanel;

        /// <summary>
        /// Static, so it is not tied to any instance and is shared by both static ambient methods.
        /// </summary>
        public static ExpansionsEnum lastSelectedExpansion = ExpansionsEnum.CyrevioBaseGame;


        #region Properties

        public MainMenuAnimations Animations
        {
            get { return animations; }
        }

        public MainMenuAvatarDisplay AvatarDisplay
        {
            get { return avatarDisplay; }
        }

        public BoardPiecesPreview BoardPiecePreview
        {
            get { return boardPiecePreview; }
        }

        public MainMenuColors Colors
        {
            get { return colors; }
        }
                
        /// <summary>
        /// True only between the main menu screen's show completion and the next OnDisable.
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Needs StartLogic to have set gameStartPanel.
        /// </summary>
        public bool IsGamesPanelVisible
        {
            get { return gameStartPanel.IsShowing; }
        }

        #endregion

        #region MonoBehaviour
        private void OnDisable()
        {
            IsLoaded = false;
            if (mainMenuScreen != null) {
                mainMenuScreen.Hide(null);
            }
            if (gameStartPanel != null) {
                gameStartPanel.Hide(null);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (gameStartPanel != null) {
                gameStartPanel.OnGameButtonClicked -= OnButtonClicked;
            }
            CommonNetworking.Instance.Connection.OnConnectionChanged -= OnConnectionChanged;
        }
        #endregion

        #region Main Logic

        public void StartLogic()
        {
            mainMenuScreen = ScreenManager.Instance.GetScreen<MainMenuScreen>("MainMenu");

            // IsLoaded becomes true in the show callback, after the screen finishes showing rather
            // than when Show is called.
            mainMenuScreen.Show(() =>
            {
                IsLoaded = true;
            }
            );

            // Applies the current payment state at once. If payment is not ready yet, the same
            // method is hooked to OnInitialized and unhooks itself on its first call, so the shop
            // button follows the first initialization.
            SetPaymentIsInitialized();
            if (!PaymentController.Instance.IsInitialized) {
                PaymentController.Instance.OnInitialized += SetPaymentIsInitialized;
            }     
            gameStartPanel = ScreenManager.Instance.GetScreen<GameStartPanel>("GameStartPanel");      
            gameStartPanel.Show();
            gameStartPanel.OnGameButtonClicked += OnButtonClicked;
            BackButtonHandler.IsBackButtonEnabled = true;


            CommonNetworking.Instance.Connection.OnConnectionChanged += OnConnectionChanged;
        }

        /// <summary>
        /// Removing the handler first makes it a one-shot, whether it is called directly or by the
        /// event.
        /// </summary>
        private void SetPaymentIsInitialized()
        {
            PaymentController.Instance.OnInitialized -= SetPaymentIsInitialized;
            mainMenuScreen.SetShopButtonInteractable(PaymentController.Instance.IsInitialized);
        }

        public void ShowGameButtonHighlight(ExpansionsEnum expansion)
        {
            gameStartPanel.ShowGameHighlight(expansion);
        }

        #endregion


        private void OnConnectionChanged(bool connected)
        {
            mainMenuScreen.SetIsConnected(connected);
        }


        #region GameStartPanel


        /// <summary>
        /// Plays the expansion's tile animation, colors and ambient sound, then picks the next
        /// state. The default is the button's mode select state. An authenticated player who owns
        /// the expansion stays on the same kind of screen: for example, clicking the Seafarer
        /// button in a custom match state opens that button's custom match state. Unmatched
        /// previous states fall back to mode select.
        /// </summary>
        private void OnButtonClicked(MainMenuGameButton button)
        {
            animations.ShowTileAnimation(button.Expansion);
            animations.ShowBackgroundColors(button.Expansion);
            PlayMenuAmbientSounds(button.Expansion);

            GameRoot game = Game.Instance as GameRoot;
            UGBUtils.BaseState previousState = game.ScreenStateMachine.GetActiveState();
            GameHubMenuStates nextState = button.ModeSelectState;

            // Unauthenticated players, and players without the expansion, always land on mode
            // select.
            if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.NONE) {
                if (CommonNetworking.Instance.LocalPlayer.Details.HasExpansion(button.Expansion)) {
                    if (previousState is BaseCustomMatchState) {
                        nextState = button.CustomMatchState;
                    }
                    else if (previousState is BaseAutoMatchState) {
                        nextState = button.AutoMatchState;
                    }
                    else if (previousState is BaseSingleplayerOptionsState || previousState is BaseScenarioSelectState) {
                        nextState = button.ScenarioSelectState;
                    }
                    else if (previousState is BaseTutorialSelectState) {
                        nextState = button.TutorialSelectState;
                    }
                }
            }
            game.SetActiveMenuState(nextState.ToString());
            
        }

        /// <summary>
        /// Records the expansion before playing, so PlayMenuAmbientSoundsLastSelected can repeat
        /// it; any enum value without a case below stops the ambient sound.
        /// </summary>
        public static void PlayMenuAmbientSounds(ExpansionsEnum exp)
        {
            lastSelectedExpansion = exp;
            if (exp == ExpansionsEnum.CyrevioBaseGame) {
                AudioResources.PlayAmbient(FX.AmbientMenuBaseGame);
            }
            else if (exp == ExpansionsEnum.CyrevioSeafarer) {
                AudioResources.PlayAmbient(FX.AmbientMenuSF);
            }
            else if (exp == ExpansionsEnum.CyrevioCitiesAndKnights) {
                AudioResources.PlayAmbient(FX.AmbientMenuCAK);
            }
            else if (exp == ExpansionsEnum.RivalsBaseGame) {
                AudioResources.PlayAmbient(FX.AmbientMenuRivals);
            }
            else {
                AudioResources.StopAmbient();
            }
        }

        public static void PlayMenuAmbientSoundsLastSelected()
        {
            PlayMenuAmbientSounds(lastSelectedExpansion);
        }

        public void ShowAvatarButton(bool show)
        {
            if (mainMenuScreen != null) {
                mainMenuScreen.ShowAvatarPanel(show);
            }
        }

        public void ShowShopButton(bool show)
        {
            if (mainMenuScreen != null) {
                mainMenuScreen.ShowShopPanel(show);
            }
        }

        public void ShowAvatarAndShopButton(bool show)
        {
            ShowShopButton(show);
            ShowAvatarButton(show);
        }

        /// <summary>
        /// Acts only when the panel's state differs from the requested one, so onDone is not
        /// invoked when the panel is already shown or hidden as asked, or when gameStartPanel is
        /// null.
        /// </summary>
        public void ShowGamesPanel(bool show = true, Action onDone = null)
        {
            if (gameStartPanel != null) {
                if (!gameStartPanel.IsShowing && show) {
                    gameStartPanel.Show(onDone);
                }
                else if (gameStartPanel.IsShowing && !show) {
                    gameStartPanel.Hide(onDone);
                }
            }
        }

        /// <summary>
        /// Does nothing off desktop, and onDone is not invoked there either.
        /// </summary>
        public void ShowGamesPanelOnDesktop(bool show = true, Action onDone = null) {
            if(GameRoot.IsDesktop()) {
                ShowGamesPanel(show, onDone);
            }
        }

        public void SetPlayerAndShopInteractable(bool v)
        {
            SetPlayerButtonInteractable(v);
            SetShopButtonInteractable(v);
        }

        /// <summary>
        /// These setters need StartLogic to have run, unlike the Show*Button methods, which check
        /// for a missing screen.
        /// </summary>
        public void SetPlayerButtonInteractable(bool v)
        {
            mainMenuScreen.SetPlayerButtonInteractable(v);
        }

        public void SetShopButtonInteractable(bool v)
        {
            mainMenuScreen.SetShopButtonInteractable(v);
        }

        public void ShowGoldHighlight() {
            mainMenuScreen.ShowGoldHighlight();
        }

        public void ShowScrollsHighlight() {
            mainMenuScreen.ShowScrollsHighlight();
        }

        #endregion
    }
}
