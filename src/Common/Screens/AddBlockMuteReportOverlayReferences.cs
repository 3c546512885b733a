/*
 * Holds inspector-assigned widget references for a per-player overlay with friend, mute, block,
 * report and back actions. Mute and block each carry a label, an image and two state sprites. It
 * contains no logic.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Common.Screens
{
	public class AddBlockMuteReportOverlayReferences: MonoBehaviour
	{
		public LocalizedTextComponent playerName;

		public Button addFriendButton;

		public Button muteButton;
		public LocalizedTextComponent muteText;
		public Image muteImage;
		public Sprite mutedSprite;
		public Sprite notMutedSprite;

		public Button blockButton;
		public LocalizedTextComponent blockText;
		public Image blockImage;
		public Sprite blockedSprite;
		public Sprite notBlockedSprite;

		public Button reportButton;

		public Button backButton;
	}
}
