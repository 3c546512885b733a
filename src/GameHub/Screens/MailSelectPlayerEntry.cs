/*
 * A player list entry with a selection toggle. The toggle follows the connection state and is
 * switched off again each time the entry is enabled, so a reused entry never comes back already
 * checked.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class MailSelectPlayerEntry : BaseOnlinePlayerEntry
    {
		[SerializeField]
		private Toggle toggle;

		public Toggle Toggle { get { return this.toggle; } }

        public override void SetInteractable(bool connected)
		{
            base.SetInteractable(connected);
            this.toggle.interactable = connected;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.toggle.SetToggleIsOn(false, true);
        }
    }
}
