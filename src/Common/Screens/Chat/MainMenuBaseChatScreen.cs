/*
 * Base for main-menu chat screens. Show finds the ChatReferences under the screen and initializes
 * its chat panel, and Hide de-initializes the panel before the base hide runs. Subclasses supply
 * ActivateInput.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens.Chat
{
    public abstract class MainMenuBaseChatScreen : BaseScreen
    {
        /// <summary>
        /// Set in Show; IsInputFocused, Hide and BeginWhisperChat all need Show to have run first.
        /// </summary>
        protected ChatReferences refs;
        
        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
            refs = GetComponentInChildren<ChatReferences>();
            refs.chatPanel.Init();
        }

        public override void Hide(System.Action onDone = null)
        {
            refs.chatPanel.DeInit();
            base.Hide(onDone);
        }

        public bool IsInputFocused
        {
            get { return refs.chatPanel.IsInputFieldFocused; }
        }

        public abstract void ActivateInput();

        public virtual void BeginWhisperChat(string playerID, string displayName, bool isOnline)
        {
            // Returns silently when no chat panel is assigned.
            if (refs.chatPanel == null)
            {
                return;
            }

            refs.chatPanel.BeginExternalWhisperChat(new PlayerIDNamePair(playerID, displayName, isOnline));
        }
    }
}
