/*
 * Abstract base for tutorial steps. The controller hands each step the shared UI references
 * through Init, then calls Show and Hide. AnimateTowards lets subclasses tween the movable
 * tutorial panel.
 */
using Common.IngameMenu.Screens;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public abstract class ShowTutorialElementBase
    {
        protected IngameTutorialReferences ingameRefs;

        private GoTweenFlow flow;

        public bool WaitForTradeboardOpened { get; set; }

        /// <summary>
        /// Shows the element
        /// </summary>
        public abstract void Show();

        /// <summary>
        /// Hides the element
        /// </summary>
        public abstract void Hide();

        /// <summary>
        /// Must run before Show or Hide, because subclasses read ingameRefs without a null check.
        /// </summary>
        public virtual void Init(IngameTutorialReferences refs)
        {
            ingameRefs = refs;
        }

        /// <summary>
        /// Any flow still running from an earlier call is destroyed first, so only one panel tween
        /// runs at a time. The flags choose world or local coordinates, and time is the tween
        /// duration.
        /// </summary>
        protected void AnimateTowards(Vector3 panelPos, Vector2 peepHolePosition, bool peepholeLocalPosition, bool panelLocalPosition, float time)
        {
            if(flow != null)
            {
                flow.destroy();
            }
            var panelPosConfig = new GoTweenConfig();
            var peepHoleConfig = new GoTweenConfig();
            if(panelLocalPosition)
            {
                panelPosConfig.localPosition(panelPos, false);
            }
            else
            {
                panelPosConfig.position(panelPos, false);
            }

            if (peepholeLocalPosition)
            {
                peepHoleConfig.localPosition(peepHolePosition, false);
            }
            else
            {
                peepHoleConfig.position(peepHolePosition, false);
            }
            var tween = new GoTween(ingameRefs.panelToMove, time, panelPosConfig);
            flow = new GoTweenFlow();
            flow.insert(0, tween);
            // Lets the flow drop itself from the tween system once the panel reaches its target.
            flow.autoRemoveOnComplete = true;
            flow.play();
        }


    }
}
