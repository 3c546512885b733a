/*
 * Base for hover highlights built on an animator object. Show activates that object and sets its
 * "show" flag. Hide clears the flag, and when the animator enters its "Hide" state, the
 * state-enter callback deactivates the object again. Subclasses override Show, Hide and CanShow to
 * gate this; the base CanShow always returns false.
 */
using UnityEngine;

namespace Cyrevio.GamePieceManagement.HoverHighlight
{
    public class BaseHoverHighlight : MonoBehaviour
    {
        [SerializeField]
        private Animator highlightAnimator;

        public bool IsShowing { get; private set; }

        protected virtual void Awake()
        {
            AnimatorCallBacks[] behaviours = highlightAnimator.GetBehaviours<AnimatorCallBacks>();
            foreach (AnimatorCallBacks behaviour in behaviours)
            {
                behaviour.stateEnter += OnStateEnter;
            }

            highlightAnimator.gameObject.SetActive(false);
        }

        public virtual void Hide()
        {
            // When the animator object is already inactive, there is no animation to run, so Hide
            // does nothing.
            if (highlightAnimator.gameObject.activeInHierarchy == true)
            {
                highlightAnimator.SetBool("show", false);
            }
        }

        public virtual void Show()
        {
            highlightAnimator.gameObject.SetActive(true);
            highlightAnimator.SetBool("show", true);
        }

        public virtual bool CanShow()
        {
            return false;
        }

        private void OnStateEnter(Animator anim, AnimatorStateInfo info, int layerIdx)
        {
            if (info.IsName("Hide") == true)
            {
                highlightAnimator.gameObject.SetActive(false);
            }
        }
    }
}
