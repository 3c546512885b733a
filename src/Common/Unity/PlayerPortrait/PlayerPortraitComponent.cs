/*
 * Renders an avatar into one render texture per profile mode, using three output cameras for
 * versus, portrait and meta tutorial views. The male and female reference cameras are never
 * switched on and only serve as pose sources: every camera toggle first copies position, scale and
 * rotation from the reference that matches the current details' sex onto the versus and portrait
 * cameras. The avatar display connection's events switch those two cameras off while the avatar
 * rebuilds, then switch on every mode that has a texture and raise PlayerPortraitFullyLoadedEvent.
 * Textures are created on first request and destroyed by DeleteProfileMode or OnDestroy.
 */
using System;
using System.Collections.Generic;
using Common.AvatarSetup;
using Common.Net;
using Common.Unity.AvatarSetup;
using UnityEngine;

namespace Common.Unity.PlayerPortrait
{
    public class PlayerPortraitComponent : UnityGameBase.GameComponent<GameRoot>
    {
        public event Action PlayerPortraitFullyLoadedEvent;

        [SerializeField]
        protected AvatarDisplayConnection avatarDisplayConnection;
      
        [SerializeField]
        Camera actualVersusCam;
        [SerializeField]
        Camera actualPortraitCam;
        [SerializeField]
        Camera metaTutorialCam;

        [Header("Camera Settings")]
        [Tooltip("Only used for setting actual camera values.")]
        [SerializeField]
        private Camera versusCamMale;
        [Tooltip("Only used for setting actual camera values.")]
        [SerializeField]
        private Camera versusCamFemale;
        [Tooltip("Only used for setting actual camera values.")]
        [SerializeField]
        private Camera portraitCamMale;

        [Tooltip("Only used for setting actual camera values.")]
        [SerializeField]
        private Camera portraitCamFemale;

        /// <summary>
        /// The mode last passed to CreateView; it decides which avatar pose SetAvatarPose applies.
        /// </summary>
        private ProfileMode currentMode;
        private PlayerDetails currentDetails;
        /// <summary>
        /// Holds one texture per mode; a key's presence marks that mode as created.
        /// </summary>
        private Dictionary<ProfileMode, RenderTexture> portraitRenderTextures = new Dictionary<ProfileMode, RenderTexture>();

        /// <summary>
        /// On mobile, when this is true, an activated camera renders a single frame and is switched
        /// off again, so its texture keeps a still image.
        /// </summary>
        [SerializeField]
        private bool isStillOnMobile = true;

        public enum ProfileMode
        {
            Portrait = 0,
            VersusScreen,
            MetaTutorial
        }

        /// <summary>
        /// The reference cameras and the versus and portrait output cameras start inactive, and the
        /// display events are wired here so that avatar rebuilds toggle the cameras.
        /// </summary>
        void Awake()
        {
            versusCamMale.gameObject.SetActive(false);
            versusCamFemale.gameObject.SetActive(false);
            portraitCamMale.gameObject.SetActive(false);
            portraitCamFemale.gameObject.SetActive(false);
            actualPortraitCam.gameObject.SetActive(false);
            actualVersusCam.gameObject.SetActive(false);
            avatarDisplayConnection.DisplayNeedsUpdateEvent += OnDisplayNeedsUpdate;
            avatarDisplayConnection.DisplayIsUpdatedEvent += OnDisplayIsUpdated;
        }

        void OnDisable()
        {
            DetachEvent();
        }

        /// <summary>
        /// Unsubscribing the previous details stops a replaced or disabled component from reacting
        /// to their sex changes.
        /// </summary>
        private void DetachEvent()
        {
            if (currentDetails != null)
                currentDetails.PlayerDetailsChangedEvent -= UpdateSexCameraPosition;
        }

        /// <summary>
        /// Creates the texture for the mode's camera if it does not exist yet, then activates that
        /// camera; an unlisted enum value creates no view but still runs the activation path.
        /// </summary>
        public void CreateProfileMode(ProfileMode mode, int textureSizeX, int textureSizeY)
        {
            switch (mode)
            {
                case ProfileMode.VersusScreen:
                    CreateView(actualVersusCam, textureSizeX, textureSizeY, mode);
                    break;
                case ProfileMode.Portrait:
                    CreateView(actualPortraitCam, textureSizeX, textureSizeY, mode);
                    break;
                case ProfileMode.MetaTutorial:
                    CreateView(metaTutorialCam, textureSizeX, textureSizeY, mode);
                    break;
            }

            SetCameraActive(mode, true);
        }

        /// <summary>
        /// Cameras are switched off before the avatar changes; the change subscription then moves
        /// from the old details to the new ones, and null details leave none, which makes the
        /// camera placement fall back to the female references.
        /// </summary>
        public void ConfigAvatar(PlayerDetails details)
        {
            OnDisplayNeedsUpdate();
            avatarDisplayConnection.SetAvatar(details);

            DetachEvent();
            currentDetails = details;

            if (currentDetails != null)
                currentDetails.PlayerDetailsChangedEvent += UpdateSexCameraPosition;
        }

        /// <summary>
        /// The size arguments only matter on the first call for a mode; later calls return the
        /// existing texture whatever size is passed, and switch the camera on again.
        /// </summary>
        public RenderTexture GetTextureByProfileMode(ProfileMode mode, int textureSizeX, int textureSizeY)
        {
            if (!portraitRenderTextures.ContainsKey(mode))
            {
                CreateProfileMode(mode, textureSizeX, textureSizeY);
            }
            SetCameraActive(mode, true);
            return portraitRenderTextures[mode];
        }

        /// <summary>
        /// Indexing throws KeyNotFoundException for a mode that was never created; the texture is
        /// detached from every output camera before it is destroyed, so no camera keeps rendering
        /// into it.
        /// </summary>
        public void DeleteProfileMode(ProfileMode mode)
        {
            SetCameraActive(mode, false);
            RenderTexture texture = portraitRenderTextures[mode];
            foreach (Camera cam in new[] { actualVersusCam, actualPortraitCam, metaTutorialCam })
            {
                if (cam != null && cam.targetTexture == texture)
                    cam.targetTexture = null;
            }
            portraitRenderTextures.Remove(mode);
            Destroy(texture);
        }

        /// <summary>
        /// The mode and pose are updated even when the mode already exists; only the texture
        /// creation is skipped, with a warning.
        /// </summary>
        private void CreateView(Camera cam, int textureSizeX, int textureSizeY, ProfileMode mode)
        {
            currentMode = mode;
            SetAvatarPose();

            if (portraitRenderTextures.ContainsKey(mode))
            {
                Debug.LogWarning("PlayerPortraitComp: ProfileMode " + mode + " already created.");
                return;
            }

            cam.gameObject.SetActive(false);
            // A 24-bit depth buffer and ARGB32 colour; the camera stays off here and is switched
            // on later through SetCameraActive.
            RenderTexture renderTexture = new RenderTexture(textureSizeX, textureSizeY, 24, RenderTextureFormat.ARGB32);
            renderTexture.name = "PortraitRenderTexture";
            renderTexture.Create();
            cam.targetTexture = renderTexture;

            portraitRenderTextures.Add(mode, renderTexture);
        }

        /// <summary>
        /// Releases the textures of modes that were never deleted.
        /// </summary>
        void OnDestroy()
        {
            foreach (var portrait in portraitRenderTextures)
            {
                Destroy(portrait.Value);
            }
        }

        /// <summary>
        /// Placement is refreshed before the toggle, so a camera that renders right away on mobile
        /// uses the correct pose.
        /// </summary>
        private void SetCameraActive(ProfileMode mode, bool isActive)
        {
            UpdateSexCameraPosition();

            switch (mode)
            {
                case ProfileMode.VersusScreen:
                    SetCamActive(actualVersusCam, isActive);
                    break;
                case ProfileMode.Portrait:
                    SetCamActive(actualPortraitCam, isActive);
                    break;
                case ProfileMode.MetaTutorial:
                    SetCamActive(metaTutorialCam, isActive);
                    break;
            }
        }

        private void UpdateSexCameraPosition()
        {
            // False whenever details or avatar data are missing, so the female reference cameras
            // are used.
            bool isMale = currentDetails != null && currentDetails.AvatarData != null && currentDetails.AvatarData.Sex == Sex.Male;
            Camera selectedVersusCam = isMale ? versusCamMale : versusCamFemale;
            Camera selectedPortraitCam = isMale ? portraitCamMale : portraitCamFemale;

            actualVersusCam.transform.position = selectedVersusCam.transform.position;
            actualVersusCam.transform.localScale = selectedVersusCam.transform.localScale;
            actualVersusCam.transform.rotation = selectedVersusCam.transform.rotation;

            actualPortraitCam.transform.position = selectedPortraitCam.transform.position;
            actualPortraitCam.transform.localScale = selectedPortraitCam.transform.localScale;
            actualPortraitCam.transform.rotation = selectedPortraitCam.transform.rotation;
        }

        /// <summary>
        /// On mobile with isStillOnMobile set, enabling a camera produces one manual Render and
        /// switches the camera off again; disabling it just deactivates the object.
        /// </summary>
        private void SetCamActive(Camera cam, bool isActive)
        {
            if (cam != null)
            {
                cam.gameObject.SetActive(isActive);
                if (GameRoot.IsMobile() && isStillOnMobile)
                {
                    cam.Render();
                    cam.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// VersusScreen uses the dressing-room pose, and every other mode uses the standing
        /// breathing pose.
        /// </summary>
        private void SetAvatarPose()
        {
            if (currentMode == ProfileMode.VersusScreen)
            {
                avatarDisplayConnection.SetAvatarPose(AvatarAnimator.AvatarPose.PoseForDressingRoom);
            }
            else
            {
                avatarDisplayConnection.SetAvatarPose(AvatarAnimator.AvatarPose.StandStillAndBreathe);
            }
        }

        /// <summary>
        /// Only the versus and portrait cameras are switched off; the meta tutorial camera keeps
        /// its state.
        /// </summary>
        protected void OnDisplayNeedsUpdate()
        {
            SetCameraActive(ProfileMode.VersusScreen, false);
            SetCameraActive(ProfileMode.Portrait, false);
        }

        /// <summary>
        /// Switches on the camera of every created mode, including meta tutorial, reapplies the
        /// pose for currentMode and then signals that the portrait is ready.
        /// </summary>
        private void OnDisplayIsUpdated()
        {
          // Check, if objects are still valid. Event handling can cause exceptions.
          if (this == null || this.gameObject == null)
          {
            return;
          }

          foreach (var portraitMode in portraitRenderTextures.Keys)
            {
                SetCameraActive(portraitMode, true);
            }

            SetAvatarPose();

            if (PlayerPortraitFullyLoadedEvent != null)
                PlayerPortraitFullyLoadedEvent();
        }
    }
}
