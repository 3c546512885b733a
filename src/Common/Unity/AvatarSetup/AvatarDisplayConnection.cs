/*
 * Connects a player's avatar data to an AvatarDisplay and an AvatarAnimator, and rebuilds the
 * shown model when that data changes. SetAvatar picks one of three paths. Human players with
 * avatar data push sex, skin color, eye color and equipment into the display. AI players are set
 * up from their parsed name. Null details show the meta tutorial avatar. Rebuilds run one at a
 * time: an update that arrives while a model is loading is remembered and replayed when
 * OnModelFullyLoaded runs. DisplayNeedsUpdateEvent fires before a rebuild and
 * DisplayIsUpdatedEvent after it, or one frame later for the tutorial and AI paths.
 */
using Common.AvatarSetup;
using Common.GameLogic.Model;
using Common.Net;
using System;
using System.Collections;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.Utils;

namespace Common.Unity.AvatarSetup
{
    public class AvatarDisplayConnection : GameComponent<GameRoot>
    {
        #region SerializedFields
        [SerializeField]
        private AvatarDisplay avatarDisplay;
        [SerializeField]
        private AvatarAnimator avatarAnimator;
        [SerializeField]
        private bool autoUpdateOnPlayerDetailsChange = true;
        #endregion

        /// <summary>
        /// True from the start of a rebuild until the display reports the model fully loaded.
        /// </summary>
        private bool isUpdatingAvatar;
        /// <summary>
        /// Marks that more updates came in during a load; any number of them collapse into one
        /// follow-up rebuild.
        /// </summary>
        private bool shouldUpdateAgainAfterwards;
        public event Action DisplayNeedsUpdateEvent;
        public event Action DisplayIsUpdatedEvent;

        private void OnDestroy()
        {
            DetachFromAvatarEvent();
        }

        public PlayerAvatar Avatar { get; private set; }
        public void SetMetaTutorial()
        {
            DetachFromAvatarEvent();
            // Clearing both flags lets the next avatar start a rebuild at once instead of being
            // queued behind a load for the previous one.
            isUpdatingAvatar = false;
            shouldUpdateAgainAfterwards = false;
            avatarDisplay.SetupMetaTutorialAvatar();
            StartCoroutine(DelayedShow());
        }
        public void SetAvatar(PlayerDetails details)
        {
            DetachFromAvatarEvent();
            isUpdatingAvatar = false;
            shouldUpdateAgainAfterwards = false;
            if (details != null)
            {
                // AI players and players without AvatarData both go to the else branch, where the
                // name must parse as an AIPlayerNames member. Enum.Parse throws otherwise, and the
                // catch only logs, so no display or animator setup happens.
                if (!details.IsAiPlayer() && details.AvatarData != null)
                {
                    Avatar = details.AvatarData;
                    if (autoUpdateOnPlayerDetailsChange)
                    {
                        Avatar.AvatarUpdatedEvent += OnAvatarUpdatedEvent;
                    }
                    // Called directly to build the first display even when auto-update is off;
                    // Avatar must be assigned before this because OnAvatarUpdatedEvent reads it.
                    OnAvatarUpdatedEvent();
                    avatarAnimator.SetPlayerDetails(details);
                }
                else
                {
                    try
                    {
                        AIPlayerNames name = (AIPlayerNames)Enum.Parse(typeof(AIPlayerNames), details.Name);
                        avatarDisplay.SetupAIAvatar(name);
                        avatarAnimator.SetPlayerDetails(details);
                        StartCoroutine(DelayedShow());
                    }
                    catch
                    {
                        Debug.Log("Can't parse AIPlayer Name as AI");
                    }
                }
            }
            else
            {
                avatarDisplay.SetupMetaTutorialAvatar();
                avatarAnimator.SetPlayerDetails(details);
                StartCoroutine(DelayedShow());
            }
        }

        private IEnumerator DelayedShow()
        {
            // Waits until the frame has finished rendering before announcing, so listeners react
            // after the new setup has been drawn once.
            yield return new WaitForEndOfFrame();
            if (DisplayIsUpdatedEvent != null)
            {
                DisplayIsUpdatedEvent();
            }
        }

        public void SetAvatarPose(AvatarAnimator.AvatarPose state)
        {
            avatarAnimator.SetPose(state);
        }



        private void OnModelFullyLoaded()
        {
            // Unsubscribes itself so each rebuild gets one completion callback. If an update was
            // queued, it starts a new rebuild instead of signalling, so here DisplayIsUpdatedEvent
            // fires only once the latest data is shown.
            avatarDisplay.ModelFullyLoadedEvent -= OnModelFullyLoaded;
            isUpdatingAvatar = false;
            if (shouldUpdateAgainAfterwards)
            {
                shouldUpdateAgainAfterwards = false;
                OnAvatarUpdatedEvent();
            }
            else if (DisplayIsUpdatedEvent != null)
            {
                DisplayIsUpdatedEvent();
            }
        }

        private void OnAvatarUpdatedEvent()
        {
            // Re-entry guard: while a load is pending, only record that another rebuild is needed.
            if (isUpdatingAvatar)
            {
                shouldUpdateAgainAfterwards = true;
                return;
            }
            isUpdatingAvatar = true;

            if (DisplayNeedsUpdateEvent != null)
            {
                DisplayNeedsUpdateEvent();
            }

            // Paired with the unsubscribe in OnModelFullyLoaded; the subscription stays in place
            // until that callback runs.
            avatarDisplay.ModelFullyLoadedEvent += OnModelFullyLoaded;
            avatarDisplay.SetSex(Avatar.Sex);
            avatarDisplay.SetSkinColor(Avatar.SkinColor);
            avatarDisplay.SetEyeColor(Avatar.EyeColor);
            avatarDisplay.SetEquipment(Avatar.EquippedItems);
        }

        private void SetAllGOsToCameraLayer() // should work recursively
        {
            // Uses this object's own layer as the target for every descendant.
            int cameraLayer = this.gameObject.layer;
            UGBHelpers.SetLayerRecursively(this.transform, cameraLayer);
        }

        private void DetachFromAvatarEvent()
        {
            // Does nothing when no avatar is attached; otherwise also clears the animator's player
            // details.
            if (Avatar != null)
            {
                Avatar.AvatarUpdatedEvent -= OnAvatarUpdatedEvent;
                Avatar = null;
                avatarAnimator.SetPlayerDetails(null);
            }
        }
    }
}
