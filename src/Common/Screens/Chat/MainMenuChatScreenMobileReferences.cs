/*
 * References the inspector assigns for the mobile chat screen, added on top of the base
 * ChatReferences: the expandable chat panel, the three tab toggles MainMenuChatScreenMobile
 * listens to, and the panel display toggles it sets.
 */
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens.Chat
{
    public class MainMenuChatScreenMobileReferences : ChatReferences
    {
        [Header("Mobile Chat Refs:")]
        public Button buttonShowChat;
        public ExpandablePanel exPanelChat;

        [Header("Chat Tabs:")] 
        public Toggle toggleChatTabAll;
        public Toggle toggleChatTabGuild;
        public Toggle toggleChatTabWhisper;
        
        [Header("Chat Panel Display Toggles:")] 
        public Toggle toggleChatPanelWhisper;
        public Toggle toggleChatPanelGuild;
        public Toggle toggleChatPanelSystem;
    }
}
