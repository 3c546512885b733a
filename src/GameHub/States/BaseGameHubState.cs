/*
 * Is the base for the hub's menu states, each tied to one screen fetched by name. Start applies
 * screen settings, opens the screen and subscribes to back, exit and connection changes. End
 * undoes those subscriptions and closes the screen, so Start and End must come in pairs. Back goes
 * to LastMainState and exit always goes to Main. State changes go through the state machine, using
 * the enum member's name.
 */
using System;
using Common.Net;
using Common.Tutorials;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;

namespace GameHub.States
{
    public abstract class BaseGameHubState<T> : CuBaseState where T : BaseMainMenuScreen
    {
        protected T screen;

        protected BaseGameHubState(string name, string screenName) : base(name)
        {
            screen = ScreenManager.Instance.GetScreen<T>(screenName);
        }

        protected virtual GameHubMenuStates LastMainState
        {
            get { return GameHubMenuStates.Main; }
        }

        public override void Start(Action onDone = null)
        {
            // The settings are applied before the screen opens, so the new screen appears with
            // them already in place.
            SetupScreen();
            OpenScreen(onDone);
            screen.BackEvent += BackToLastState;
            screen.ExitEvent += BackToMainState;
            CommonNetworking.Instance.Connection.OnConnectionChanged += OnConnectionChanged;
        }

        public override void End(Action onDone = null)
        {
            screen.BackEvent -= BackToLastState;
            screen.ExitEvent -= BackToMainState;
            CloseScreen(onDone);
            CommonNetworking.Instance.Connection.OnConnectionChanged -= OnConnectionChanged;
        }

        /// <summary>
        /// The default calls onDone and then reports the current connection state at once.
        /// Overrides that don't call base skip this first report.
        /// </summary>
        protected virtual void OpenScreen(Action onDone = null)
        {
            if (onDone != null)
                onDone();

            OnConnectionChanged(CommonNetworking.Instance.Connection.IsConnected);
        }

        protected virtual void CloseScreen(Action onDone = null)
        {
            if (onDone != null)
                onDone();
        }

        protected virtual void OnConnectionChanged(bool connected)
        {
        }

        protected void StartTutorial(TriggeredTutorialStage stage)
        {
            if (TriggeredTutorials.Instance != null)
                TriggeredTutorials.Instance.ShowTutorialIfNeeded(stage);
        }

        public override bool IsTransitionAllowed(BaseState target)
        {
            // Only a move back into this same state is refused. Any other target is allowed.
            return target != this;
        }

        protected virtual void BackToLastState()
        {
            SetState(LastMainState);
        }

        protected virtual void BackToMainState()
        {
            SetState(GameHubMenuStates.Main);
        }

        protected virtual void SetState(GameHubMenuStates state)
        {
            // State names come from the enum's ToString, so each registered state's name must
            // match a GameHubMenuStates member.
            Statemachine.SetActiveState(state.ToString());
        }
    }
}
