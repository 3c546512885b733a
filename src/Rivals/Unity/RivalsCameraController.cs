/*
 * Adapts the shared camera controller with Rivals zoom levels, pan limits, start position and
 * pitch limits, copying them into the base fields in Start before tweening to the first zoom
 * level. Each UpdateCamera call places the camera targetDistance behind targetPosition along the
 * pitch rotation. It then rubber-clamps the pitch and the pan position so overscroll past the
 * limits eases back. PanTo tweens targetPosition sideways and keeps its height.
 */
using Common.Unity;
using UnityEngine;

namespace Rivals.Unity {
    public class RivalsCameraController : CameraController {
        public const float panTweenDuration = 1f;

        [Header("Rivals Camera Controller:")]
        public float[] rivalsZoomLevels = { 10f, 14f, 17f, 21f, 25f };
        /// <summary>
        /// Index into rivalsZoomLevels, so the default of 1 starts at 14.
        /// </summary>
        public int startZoomLevel = 1;

        public static RivalsCameraController Instance { get; private set; }

        public Vector2 cameraLimitsMin = new Vector2(-5f, -3f);
        public Vector2 cameraLimitsMax = new Vector2(5f, 3.6f);

        public Vector3 startPosition = new Vector3(0f, 0f, -0.3f);

        //set the min and max values for the cameras rotation
        public float minRotation = 35f;
        public float maxRotation = 90f;

        protected override void Awake() {
            Instance = this;

            base.Awake();
        }

        protected override void Start() {
            if (controllerCamera == null) {
                controllerCamera = GetComponent<Camera>();
            }
			
			zoomLevels = rivalsZoomLevels;
			lastZoomIndex = -1;
			currentZoomIndex = startZoomLevel;
            EnableZoom = true;

            minPoint = cameraLimitsMin;
            maxPoint = cameraLimitsMax;

            targetPosition = startPosition;

            targetRotation = transform.eulerAngles.x;

            //set starting position
            StartCoroutine(MoveInDefaultRotation());
            TweenToCurrentZoomIndex();
        }

        public void PanTo(Vector3 newTargetPosition) {
            // Keeps the current height, so the pan moves only x and z.
            newTargetPosition.y = targetPosition.y;

            GoTweenConfig cameraPositionConfig = new GoTweenConfig();
            var tweenTarget = new Vector3TweenProperty("targetPosition", newTargetPosition, false);
            cameraPositionConfig.addTweenProperty(tweenTarget);

            // GoTween animates this component's targetPosition property by name over
            // panTweenDuration, and UpdateCamera follows it every frame.
            GoTween cameraPositionTween = new GoTween(this, panTweenDuration, cameraPositionConfig, null);
            Go.addTween(cameraPositionTween);
            cameraPositionTween.play();
        }

        protected override void UpdateCamera() {
            

            // Hard clamp against the base minAngle and maxAngle. The rubber clamp below uses
            // minRotation and maxRotation with 30 degrees of slack on each side.
            targetRotation = Mathf.Clamp(targetRotation, minAngle, maxAngle);
            Quaternion rotation = Quaternion.Euler(targetRotation, 0f, 0f);

            Vector3 position;
            // At a pitch of 90, Vector3.back rotated about x becomes up, so with a distance of 14
            // the camera sits 14 units straight above targetPosition.
            position = targetPosition + rotation * Vector3.back * targetDistance;

            transform.position = position;
            transform.rotation = rotation;

            if (rotationDelta.IsDecaying && EnableUserControlling) {
                // Runs only while rotation input is decaying and the user is allowed to control
                // the camera.
                targetRotation = RubberClamp(targetRotation, minRotation, maxRotation, minRotation - 30f, maxRotation + 30f, 200f, rotationDelta);
            }

            Vector2 maxDiff = maxPoint - minPoint;
            // With the default limits, maxDiff is (10, 6.6), its magnitude is about 11.98, and the
            // overscroll allowance is about 1198.
            float pointDiff = maxDiff.magnitude * 100f;
            float maxHorizontalOverScroll = pointDiff;

            Vector3 curPos = targetPosition;

            // The soft bounds are 1.77 times the limits, so the defaults allow x to stretch from
            // -8.85 to 8.85 before it is pulled back.
            float newX = RubberClamp(curPos.x, minPoint.x, maxPoint.x, minPoint.x * 1.77f, maxPoint.x * 1.77f, maxHorizontalOverScroll, panDeltaX);
            
            // Height is pinned to 0. Depth is clamped between minPoint.y and maxPoint.y with no
            // outer bound.
            targetPosition = new Vector3(
                newX,
                0f,
                RubberClamp(targetPosition.z, minPoint.y, maxPoint.y, float.MinValue, float.MaxValue, maxHorizontalOverScroll, panDeltaZ));


        }
    }
}
