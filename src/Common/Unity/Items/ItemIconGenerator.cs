/*
 * Holds the settings for rendering item icons: an avatar display, a render texture size, an
 * animation clip, a screenshot target path and per-category camera and lighting mappings.
 */
using System;
using System.Collections.Generic;
using Common.Unity.AvatarSetup;
using UnityEngine;
using UnityEngine.Serialization;

namespace Common.Unity.Items
{
    public class ItemIconGenerator : MonoBehaviour
    {
        public AvatarDisplay avatarDisplay;
        public List<CategoryMapping> mappings;
        public int renderTextureSize = 256;
        private RenderTexture texture;

        public AnimationClip animationClip;

        public string screenShotTargetPath;
        /// <summary>
        /// Pairs an avatar category with the camera and lighting rig used for it; ActivateLight
        /// does nothing when no rig is assigned.
        /// </summary>
        [Serializable]
        public class CategoryMapping
        {
            public Common.AvatarSetup.Categories category;
            public Camera camera;
            public GameObject lightingSetup;

            public void ActivateLight(bool active)
            {
                if (lightingSetup != null)
                {
                    lightingSetup.SetActive(active);
                }
            }
        }
    }
}
