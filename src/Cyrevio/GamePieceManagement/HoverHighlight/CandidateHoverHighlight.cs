using UnityEngine;

namespace Cyrevio.GamePieceManagement.HoverHighlight
{
    public class CandidateHoverHighlight : BaseHoverHighlight
    {
        [SerializeField]
        private CandidateAnimationController animationController;

        protected override void Awake()
        {
            base.Awake();
            // Hide requests from the candidate animation also fade out this highlight.
            animationController.OnHideTriggered += Hide;
            // Since candidates are created while the hover highlight is currently showing, we need to manually hide it in the beginning
            Hide();
        }

        /// <summary>
        /// Candidates are always eligible for the raycaster.
        /// </summary>
        public override bool CanShow()
        {
            return true;
        }
    }
}
