/*
 * Moves a camera rig toward a target camera's position, rotation and field of view over a set
 * duration with a chosen easing, using GoTween. Position and rotation are tweened on
 * cameraTransformToMove, while the field of view is set by hand in an update callback on
 * cameraToMove. All three tweens start together in one flow, and the callback passed to MoveTo
 * runs when the flow completes. Asking for the current target again runs the callback at once
 * without tweening.
 */
using System;
using UnityEngine;

namespace Common.Unity.Utilities
{
    public class MoveCameraToCamera : UnityGameBase.GameComponent<GameRoot>
    {
        [SerializeField]
        private Transform cameraTransformToMove;

        [SerializeField]
        private Camera cameraToMove;

        public Action OnComplete;

        [SerializeField]
        private float duration = 1f;

        [SerializeField]
        private GoEaseType easeType = GoEaseType.QuadInOut;

        private Camera targetCam;
        private GoTweenFlow currentCameraTween;

        public Camera CameraToMove { get { return cameraToMove; } }

        /// <summary>
        /// Clearing the target on enable makes the next MoveTo tween even toward the same camera as
        /// before.
        /// </summary>
        private void OnEnable()
        {
            targetCam = null;
            DestroyTween();
        }

        private void OnDestroy()
        {
            DestroyTween();
        }

        /// <summary>
        /// The target is remembered after the tween ends, so a repeat call with the same camera,
        /// even while that tween is still running, calls onFinished immediately; a new target
        /// destroys the running flow first.
        /// </summary>
        public void MoveTo(Camera newCam, Action onFinished = null)
        {

            if (targetCam == newCam)
            {
                Call(onFinished);
                return;
            }

            targetCam = newCam;
            DestroyTween();

            CreateTween(onFinished);
        }

        private void CreateTween(Action onFinished)
        {
            // The target's pose is read once here, so later movement of the target camera is not
            // followed.
            Vector3 newPos = targetCam.transform.position;
            Quaternion newRot = targetCam.transform.rotation;
            GoTweenConfig posConfig = new GoTweenConfig().position(newPos, false).setEaseType(easeType);
            GoTweenConfig rotConfig = new GoTweenConfig().rotation(newRot, false).setEaseType(easeType);

            //Fov isn't used in GoTween so we do a manual tween here.
            float startFOV = cameraToMove.fieldOfView;
            var endFOV = targetCam.fieldOfView;

            // Example: a field of view going from 60 to 40 gives fromTo of -20, and an eased value
            // of 0.5 at mid-time sets 50.
            float fromTo = endFOV - startFOV;
            var easeFunc = GoTweenUtils.easeFunctionForType(easeType);
            GoTweenConfig fovConfig = new GoTweenConfig().onUpdate((AbstractGoTween prop) =>
            {
                // The ease runs from start 0 over a change of 1 across duration, so value goes
                // from 0 to 1 as elapsed time reaches duration.
                var value = easeFunc(prop.totalElapsedTime, 0, 1, duration);
                cameraToMove.fieldOfView = startFOV + value * fromTo;
            });
            GoTween fovTween = new GoTween(cameraToMove, duration, fovConfig);
            GoTween posTween = new GoTween(cameraTransformToMove.transform, duration, posConfig);
            GoTween rotTween = new GoTween(cameraTransformToMove.transform, duration, rotConfig);

            // All three tweens are inserted at time 0, so they run in parallel and the flow ends
            // when the longest one ends.
            currentCameraTween = new GoTweenFlow(new GoTweenCollectionConfig());
            currentCameraTween.insert(0, posTween);
            currentCameraTween.insert(0, rotTween);
            currentCameraTween.insert(0, fovTween);
            currentCameraTween.autoRemoveOnComplete = true;

            currentCameraTween.setOnCompleteHandler((AbstractGoTween prop) =>
            {
                Call(onFinished);
            });

            currentCameraTween.play();
        }

        private void Call(Action onFinished)
        {
            if (onFinished != null) onFinished();
        }

        private void DestroyTween()
        {
            if (currentCameraTween != null) currentCameraTween.destroy();
        }
    }
}
