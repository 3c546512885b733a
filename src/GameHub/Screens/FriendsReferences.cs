/*
 * Scene references for the friends screen: its four panels, the toggles for the friends and
 * blocked-players tabs, and the add-friends button.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class FriendsReferences : BaseMainMenuReferences
	{
		public FriendsPanel friendsPanel;
		public AddFriendsPanel addFriendsPanel;
		public BlockedPlayersPanel blockedPlayersPanel;
		public MailPanel mailPanel;
		public Toggle friendsToggle;
		public Toggle blockedPlayersToggle;
		public Button addFriendsButton;
	}
}
