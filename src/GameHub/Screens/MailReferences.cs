/*
 * Holds inspector links to the mail controls: send button, inbox and outbox toggles, and the four
 * mail panels.
 */
using UnityEngine;

using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class MailReferences : BaseMainMenuReferences
	{
		public Button mailSendButton;
		public Toggle inboxToggle;
		public Toggle outboxToggle;
		public MailboxPanel mailBoxPanel;
		public MailSelectPlayerPanel selectPlayerPanel;
        public MailPanel mailPanel;
        public MailReadPanel mailReadPanel;
    }
}
