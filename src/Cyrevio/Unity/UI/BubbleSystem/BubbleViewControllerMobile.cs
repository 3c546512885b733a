/*
 * A mobile bubble row that keeps one bubble in the main row and moves the rest into a separate
 * expandable panel. ShowEntry places each new bubble, and CheckBubbleParents then decides which
 * single bubble stays in the template's parent and whether the panel's button is enabled; it runs
 * after each ShowEntries and each finished state. The isLocalPlayer flag affects only where
 * ShowEntry first places a new bubble, while CheckBubbleParents re-parents entries for any player.
 */
using System.Collections.Generic;
using Common.Unity.UI;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;

namespace Cyrevio.Unity.UI.BubbleSystem
{
    public class BubbleViewControllerMobile : BubbleViewControllerBase
    {
        [Tooltip("Only needed if isMobile == true.")]
        [SerializeField] private bool isLocalPlayer;
        [SerializeField, Tooltip("On mobile, all but the first entry are shown in a separate panel.")] private Transform otherEntriesParent;
        [SerializeField, Tooltip("On mobile, all but the first entry are shown in a separate panel. => only show this panel if needed.")] private ExpandablePanel expandablePanel;
        
        [SerializeField, Tooltip("Will be set to 'always on'... only needed for local players' bubbles.")] private ScreenElementsAnimationController mainAnimationController;

        public override void ShowEntries(System.Collections.Generic.List<BubbleMapping.ActionToBubbleMappingEntry> availableEntries, System.Collections.Generic.List<BubbleMapping.ActionToBubbleMappingEntry> playedEntries)
        {
            base.ShowEntries(availableEntries, playedEntries);
            // Passing false keeps the expanded panel open while the entries change.
            CheckBubbleParents(false);
            
            if(null != mainAnimationController)
                mainAnimationController.Show(null, false);
        }

        private void CheckBubbleParents(bool closeBubbleList = true)
        {
            // On Mobile:
            // Mandatory & waiting for other humans (Play)
            //   => Parent == normal entry parent
            //
            // Others:
            //   => Parent == "other" parent

            Transform normalEntryParent = entryTemplate.transform.parent;
            BubbleEntry selectedEntry = null;
            
            // A Play bubble that is already in the main row keeps its place; otherwise the first
            // Mandatory bubble takes that place. If there is neither, every bubble goes to the
            // other panel.
            List<BubbleEntry> playedBubbles = currentBubbles.FindAll(d => d.State == BubbleEntry.BubbleState.Play);
            foreach (BubbleEntry playedBubble in playedBubbles)
            {
                if (normalEntryParent == playedBubble.transform.parent)
                {
                    selectedEntry = playedBubble;
                    break;
                }
            }

            if (null == selectedEntry)
                selectedEntry = currentBubbles.Find(e => e.State == BubbleEntry.BubbleState.Mandatory);
            
            for (int i=0; i<currentBubbles.Count; i++)
            {
                BubbleEntry entry = currentBubbles[i];
                entry.transform.SetParent(entry == selectedEntry ? normalEntryParent : otherEntriesParent);
            }

            if (null != expandablePanel)
            {
                if (closeBubbleList)
                {
                    expandablePanel.Show(false);
                }
                
                // The expand button is disabled when nothing is shown or when the only bubble is
                // in Play; a single Mandatory bubble, for example, still leaves it enabled.
                bool hideExpandButton = currentBubbles.Count == 0
                    || (currentBubbles.Count == 1 && currentBubbles[0].State == BubbleEntry.BubbleState.Play);
                
                expandablePanel.EnableButton(!hideExpandButton);
            }
        }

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
                bool isMandatoryOrPlay = state == BubbleEntry.BubbleState.Mandatory || state == BubbleEntry.BubbleState.Play;

                // For the local player, a new Optional bubble goes first in the other panel; for
                // other players it stays in the template's parent until CheckBubbleParents runs.
                if (!isMandatoryOrPlay && isLocalPlayer)
                {
                    entry.transform.SetParent(otherEntriesParent, true);
                    entry.transform.SetAsFirstSibling();
                }
                else if(isMandatoryOrPlay && isLocalPlayer)
                {
                    List<BubbleEntry> playedBubbles = currentBubbles.FindAll(b => b.State == BubbleEntry.BubbleState.Play);

                    // Ends one below the lowest Play index. Example: Play bubbles at indices 3 and
                    // 1 give 2 and then 0, so the new bubble is placed ahead of them.
                    int sidx = int.MaxValue;
                    foreach (var playedEntry in playedBubbles)
                    {
                        int pidx = playedEntry.transform.GetSiblingIndex();
                        if (sidx >= pidx)
                            sidx = pidx - 1;
                    }
                    
                    entry.transform.SetParent(entryTemplate.transform.parent, true);
                    entry.transform.SetSiblingIndex(sidx);
                }
            }

            entry.SetState(state);
        }

        protected override void OnStateFinished(BubbleEntry entry)
        {
            base.OnStateFinished(entry);
            // Runs after every finished state, so when a bubble is destroyed, another one can take
            // its place in the main row.
            CheckBubbleParents(false);
        }
    }
}
