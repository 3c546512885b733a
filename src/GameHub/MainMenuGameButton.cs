/*
 * Exposes an expansion value and five menu states set in the Inspector, and turns clicks on the
 * Button beside it into an OnButtonClicked event that carries this component. A listener can then
 * read which expansion and which states belong to the clicked entry without holding its own
 * mapping.
 */
using Common.Net;
using GameHub.States;
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub
{
    public class MainMenuGameButton : MonoBehaviour
    {
        [SerializeField] private ExpansionsEnum expansion;
        [SerializeField] private GameHubMenuStates modeSelectState;
        [SerializeField] private GameHubMenuStates scenarioSelectState;
        [SerializeField] private GameHubMenuStates autoMatchState;
        [SerializeField] private GameHubMenuStates customMatchState;
        [SerializeField] private GameHubMenuStates tutorialSelectState;

        public event Action<MainMenuGameButton> OnButtonClicked;

        public ExpansionsEnum Expansion
        {
            get { return expansion; }
        }

        public GameHubMenuStates ModeSelectState
        {
            get { return modeSelectState; }
        }

        public GameHubMenuStates ScenarioSelectState
        {
            get { return scenarioSelectState; }
        }

        public GameHubMenuStates AutoMatchState
        {
            get { return autoMatchState; }
        }

        public GameHubMenuStates CustomMatchState
        {
            get { return customMatchState; }
        }

        public GameHubMenuStates TutorialSelectState
        {
            get { return tutorialSelectState; }
        }

        void Start()
        {
            // The Button must sit on the same GameObject. If it is missing, GetComponent returns
            // null and the AddListener call throws.
            var button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            // When nobody has subscribed the click is simply dropped, so clicking before a
            // listener attaches does nothing.
            if (OnButtonClicked != null)
                OnButtonClicked(this);
        }
    }
}
