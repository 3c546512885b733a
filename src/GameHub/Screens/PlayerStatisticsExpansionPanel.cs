/*
 * Refreshes each inspector-listed expansion entry from PlayerStatisticsState.PlayerDetails every
 * time the panel is shown, after the base panel's Show has run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameHub.Screens
{
    public class PlayerStatisticsExpansionPanel : BasePanel
    {
        [SerializeField]
        private List<PlayerStatisticsExpansionEntry> expansions = new List<PlayerStatisticsExpansionEntry>();

        public void UpdateExpansions()
        {
            foreach (PlayerStatisticsExpansionEntry expansionEntry in this.expansions)
            {
                // Each entry's own Expansion value decides which flag it gets.
                expansionEntry.Unlocked = GameHub.States.PlayerStatisticsState.PlayerDetails.HasExpansion(expansionEntry.Expansion);
            }
        }

        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);
            this.UpdateExpansions();
        }
    }
}
