/*
 * A desktop bubble row that reuses the bubble already shown for an action id or else creates one,
 * and places each new Mandatory or Play bubble after the played ones.
 */
using System.Collections.Generic;

namespace Cyrevio.Unity.UI.BubbleSystem
{
    public class BubbleViewControllerDesktop : BubbleViewControllerBase
    {
        protected override void ShowEntry(BubbleMapping.ActionToBubbleMappingEntry mappingEntry, BubbleEntry.BubbleState state)
        {
            base.ShowEntry(mappingEntry, state);

            //
            // Entry already there?
            //
            var entry = currentBubbles.Find(b => b.MappingEntry.actionId == mappingEntry.actionId);

            if (null == entry)
            {
                entry = InstantiateEntry(mappingEntry);

                if (state == BubbleEntry.BubbleState.Mandatory || state == BubbleEntry.BubbleState.Play)
                {
                    List<BubbleEntry> playedBubbles = currentBubbles.FindAll(b => b.State == BubbleEntry.BubbleState.Play);

                    // Moves past each Play bubble's index. Example: Play bubbles at indices 2 and
                    // 5 give 3 and then 6, so the new bubble lands after both; Optional bubbles
                    // keep the place InstantiateEntry gave them.
                    int siblingIndex = 0;
                    foreach (var playedEntry in playedBubbles)
                    {
                        int pidx = playedEntry.transform.GetSiblingIndex();
                        if (siblingIndex < pidx)
                            siblingIndex = pidx + 1;
                    }
                    
                    entry.transform.SetSiblingIndex(siblingIndex);
                }
            }

            entry.SetState(state);
        }
    }
}
