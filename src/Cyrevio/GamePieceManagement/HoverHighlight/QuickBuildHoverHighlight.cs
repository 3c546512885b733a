/*
 * Highlights a quick-build trigger when at least one candidate that CandidateFactory returns for
 * the trigger's position can be built. Show and CanShow fetch the candidates fresh on each call,
 * so the result follows the factory's current state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.GamePieceManagement.HoverHighlight
{
    public class QuickBuildHoverHighlight : BaseHoverHighlight
    {
        [SerializeField]
        private QuickBuildTrigger quickBuildTrigger;

        private bool isHovering = false;

        public override void Show()
        {
            if (isHovering == false)
            {
                // Set before the candidate check, so if nothing is buildable, later Show calls are
                // ignored until Hide runs.
                isHovering = true;
                List<Candidate> candis = CandidateFactory.Instance.GetCandidatesForPosition(quickBuildTrigger.Position);
                if (candis.Count == 0)
                {
                    return;
                }
                foreach (var candi in candis)
                {
                    if (candi.canBuild == true)
                    {
                        base.Show();
                        return;
                    }
                }
            }
        }

        public override void Hide()
        {
            isHovering = false;
			base.Hide();
        }

        public override bool CanShow()
        {
            List<Candidate> candis = CandidateFactory.Instance.GetCandidatesForPosition(quickBuildTrigger.Position);
            if (candis.Count == 0)
            {
                return false;
            }

            foreach (var candi in candis)
            {
                if (candi.canBuild == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
