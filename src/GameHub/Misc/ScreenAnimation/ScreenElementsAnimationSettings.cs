/*
 * Asset holding a list of animation parameter sets keyed by AnimationType. GetSettings returns the
 * first entry with a matching type, or null if none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHub.Misc.ScreenAnimation
{
    public class ScreenElementsAnimationSettings : ScriptableObject
    {
        [Serializable]
        public class AnimationSettings
        {
            public AnimationType animationType;
            /// <summary>
            /// The default offset is 70 units along negative x. Show starts from it and Hide ends
            /// at it.
            /// </summary>
            public Vector3 relativeDistance = new Vector3(-70, 0, 0);
            public GoEaseType alphaEase;
            public GoEaseType movementEase = GoEaseType.BackOut;
            public float movementAnimationLength = 0.3F;
            public float alphaAnimationLength = 0.3F;
            public float delay = 0.04F;
        }

        [SerializeField]
        private List<AnimationSettings> animationSettings;

        public AnimationSettings GetSettings(AnimationType type)
        {
            var animation = animationSettings.Find(s => s.animationType == type);
            return animation;
        }
    }
}
