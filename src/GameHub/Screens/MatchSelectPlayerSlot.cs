/*
 * A player slot in match selection that rewires its button on each update, attaching the click
 * handler only while a player is present, and lets the button follow the connected state.
 */
using System.Collections.Generic;
using Common.Net;
using Common.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens {

    public class MatchSelectPlayerSlot : BaseOnlinePlayerEntry {

        #region Interface

        public override void UpdateEntry( PlayerDetails f )
        {
            // Removing first and re-adding only for a non-null player keeps one handler attached
            // and leaves empty slots unclickable.
            button.onClick.RemoveListener(OnAddClicked);
            base.UpdateEntry( f );
            if (f != null)
            {
                button.onClick.AddListener(OnAddClicked);
            }
            gameObject.name = "Player Entry: " + (f != null ? f.Name : "Empty");
        }
        #endregion

        public override void SetInteractable( bool connected )
        {
            base.SetInteractable( connected );

            button.interactable = connected;
        }

        public override List<ContextMenuEntryVO> GetContextMenuEntries() { return new List<ContextMenuEntryVO>(); }

        [SerializeField] protected Button button;
    }
}
