/*
 * Shows the meta tutorial character as a player portrait under a fixed avatar id, and drives its
 * animator from a tutorial state.
 */
using Common.Metatutorial;
using UnityEngine;

namespace Common.Unity.PlayerPortrait
{
    public class MetaTutorialPortraitComponent : PlayerPortraitConnection
    {
        private const string META_TUTORIAL_AVATAR = "MetaTutorial";

        public void CreateMetaTutorialPortrait()
        {
            if (!IsAvatarVisible)
                CreatePlayerPortrait(META_TUTORIAL_AVATAR);
        }

        /// <summary>
        /// Uses the portrait registered under the same fixed id; the state sets at most one of the
        /// two flags to true, and the Idle layer is forced to full weight.
        /// </summary>
        public void SetAnimation(CandamirState candamirAnimation)
        {
            var portrait = PlayerPortraitFactory.Instance.GetPlayerPortraitOfId(META_TUTORIAL_AVATAR);
            var animator = portrait.GetComponentInChildren<Animator>();
            animator.SetBool("show", candamirAnimation == CandamirState.SHOW);
            animator.SetBool("congratulate", candamirAnimation == CandamirState.CONGRATULATIONS);
            int idleLayer = animator.GetLayerIndex("Idle");
            animator.SetLayerWeight(idleLayer, 1);
        }
    }
}
