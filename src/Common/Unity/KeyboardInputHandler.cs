/*
 * Singleton that declares submit, cancel, next-player and chat-window events, each paired with a
 * serialized button name for the legacy Input manager.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Common.Unity.Utilities;

namespace Common.Unity
{

    public class KeyboardInputHandler : MonoBehaviourSingleton<KeyboardInputHandler>
    {
        public event Action OnSubmitCommand;

        public event Action OnCancelCommand;

        public event Action OnNextPlayer;

        public event Action OnOpenChatWindow;

        [SerializeField]
        string submitCommandMapping = "SubmitCommand";
        [SerializeField]
        string cancelMapping = "Cancel";
        [SerializeField]
        string nextPlayerMapping = "Next";
        [SerializeField]
        string openChatWindowMapping = "OpenChatWindow";

        void Update()
        {
        }

        /// <summary>
        /// Runs the action only when its button went down this frame, the action is not null, and
        /// no event-system selection holds an XUI InputField, so typing into a field does not
        /// trigger commands.
        /// </summary>
        void CheckKeySendEvent(Action action, string mapping)
        {
            bool noSelectedSelectable = EventSystem.current == null
                || EventSystem.current.currentSelectedGameObject == null
                     || EventSystem.current.currentSelectedGameObject.GetComponent<global::UnityGameBase.Core.XUI.InputField>() == null;
            if( noSelectedSelectable && Input.GetButtonDown(mapping) && action != null)
            {
                action();
            }
        }
    }
}
