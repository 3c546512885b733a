/*
 * Drives a tilted camera that looks down at a point on the y=0 ground plane, orbiting it by pitch
 * only. Each frame Update turns mouse or touch input into changes of targetPosition,
 * targetRotation and targetDistance (when user control is on), and UpdateCamera then places the
 * transform from those three values and rubber-clamps the target inside a rectangle taken from the
 * bounds object. Go tweens animate the same three properties by their names, so input and tweens
 * share that state, and isTweening holds wheel zoom back while a pan tween runs. Start finds the
 * first target by casting the camera's forward ray onto the ground, loads any saved zoom and
 * pitch, then waits for a bounds object before tweening to it. Layer-filtered raycasts from the
 * mouse position are offered as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Unity.Utilities;
using UnityGameBase;

namespace Common.Unity
{
    public class CameraController : GameComponent<GameRoot>
    {
        /// <summary>
        /// Every instance's Awake overwrites this, so with several controllers it points at the one
        /// that woke last.
        /// </summary>
        public static CameraController Instance { get; private set; }
        /// <summary>
        /// The values are layer indices compared for equality with GameObject.layer in
        /// RaycastObjectsFromMousePosition, so they have to match the project's layer numbering.
        /// </summary>
        public enum UserLayers
        {
            Candidates = 8,
            Cards = 9,
	        DrawStack = 10,
            RivalsCardFan = 11,
            CityImprovement = 15,
            BuildMenu = 17,
            TradeBoard = 20,
	        MainMenuForeGround = 24,
            CardSlotUI = 25,
            QuickBuildMenu = 28,
            AvatarTileDisplay = 30
        }

        /// <summary>
        /// Length in seconds of the combined position, pitch and distance tween started by TweenTo.
        /// </summary>
        protected const float cameraPanTweenDuration = 0.5f;

        /// <summary>
        /// Ground point the camera looks at; UpdateCamera forces its y to 0 and clamps x and z, and
        /// TweenTo animates it through the name "targetPosition", so renaming it breaks the tweens.
        /// </summary>
        public Vector3 targetPosition { get; set; }
        /// <summary>
        /// Distance from the target point back along the view direction; touch zoom clamps it
        /// between the first and last zoom level, wheel zoom tweens it to a zoomLevels entry.
        /// </summary>
        public float targetDistance { get; set; }

        /// <summary>
        /// MoveInDefaultRotation waits until this is set and takes its bounds as the pan limits.
        /// </summary>
        public GameObject cameraBoundsGO;
        public Camera controllerCamera;
        bool enableUserControlling = true;

        [SerializeField]
        private GoEaseType easingType;

        /// <summary>
        /// The setter also caches the current mouse position, so the next drag delta is measured
        /// from now and not from a stale position.
        /// </summary>
        public bool EnableUserControlling { 
            get
            {
                return enableUserControlling;
            }
            set
            {
                enableUserControlling = value;
                lastMousePos = Input.mousePosition;
            }
        }
        /// <summary>
        /// Gates both wheel zoom and pinch zoom.
        /// </summary>
        public bool EnableZoom { get; set; }

        /// <summary>
        /// Pitch in degrees around the x axis that MoveInDefaultRotation tweens to.
        /// </summary>
        [SerializeField]
        private float defaultRotation = 60;
        /// <summary>
        /// Upper clamp for targetRotation in UpdateCamera; minAngle is the lower one.
        /// </summary>
        [SerializeField]
        protected float maxAngle = 90;
        /// <summary>
        /// Soft pan limits: x holds the world x range and y holds the world z range;
        /// SetLimitsFromBounds overwrites both.
        /// </summary>
        [SerializeField]
        protected Vector2 minPoint = new Vector2(-500f, -500f);
        [SerializeField]
        protected Vector2 maxPoint = new Vector2(500f, 500f);
        /// <summary>
        /// Strength of the pull back inside the limits; see the worked numbers in RubberClamp.
        /// </summary>
        [SerializeField]
        float rubberFactor = 4f;

        /// <summary>
        /// Each keeps the last drag delta for one axis and decays it after release, which gives
        /// desktop panning its inertia; RubberClamp stops them when the target leaves the limits.
        /// </summary>
        [SerializeField]
        protected KineticDeltaValue panDeltaX = new KineticDeltaValue();
        [SerializeField]
        protected KineticDeltaValue panDeltaY = new KineticDeltaValue();
        [SerializeField]
        protected KineticDeltaValue panDeltaZ = new KineticDeltaValue();
        /// <summary>
        /// Same inertia for right-drag pitch changes.
        /// </summary>
        [SerializeField]
        protected KineticDeltaValue rotationDelta = new KineticDeltaValue();

        // Used for mobile pinch-zoom.
        [SerializeField]
        [Header("Mobile Input")]
        [Tooltip("Used for mobile pinch-zoom")]
        float zoomSpeed = 0.25f;
        // Used for mobile 2-touch rotation.
        [Tooltip("Used for mobile 2-touch rotation")]
        [SerializeField]
        float rotationSpeed = -1;
        // Used for mobile zoom & rotation.
        [Tooltip("Used for mobile zoom & rotation")]
        [SerializeField]
        float minimalDelta = 1;
        // Delay until rotation/zoom lock is released when touches still exist but movement is below threshold.
        [Tooltip("Delay until rotation/zoom lock is released when touches still exist but movement is below threshold")]
        [SerializeField]
        float releaseDelay = 0.1f;
        // Threshold for delta of touches to count as moving.
        [Tooltip("Threshold for delta of touches to count as moving")]
        [SerializeField]
        float releaseThreshold = 0.075f;
        // Track touch start for locking rotation/zoom.
        private Vector2?[] doubleTouches = new Vector2?[2];

        /// <summary>
        /// Pitch in degrees, clamped every frame in UpdateCamera and tweened under the name
        /// "targetRotation".
        /// </summary>
        protected float targetRotation;
        /// <summary>
        /// True from TweenTo until that tween's completion callback; only wheel zoom checks it.
        /// </summary>
        bool isTweening;
        /// <summary>
        /// Screen position from the previous frame, or null when no drag is in progress; a drag
        /// delta needs a value here, so the first frame of a drag only primes it and moves nothing.
        /// </summary>
        Vector3? lastMousePos;

        /// <summary>
        /// Touch values after MakeScreenIndependend, filled by SetupTouches; they keep their old
        /// values on frames with fewer touches.
        /// </summary>
        Vector2 touchZeroPosition;
        Vector2 touchOnePosition;
        Vector2 touchZeroDelta;
        Vector2 touchOneDelta;

        /// <summary>
        /// Index into zoomLevels; loaded and saved through saveValues.
        /// </summary>
        protected int currentZoomIndex;
        /// <summary>
        /// Level the last zoom tween went to, so asking for the same level again starts no new
        /// tween.
        /// </summary>
        protected int lastZoomIndex;
        /// <summary>
        /// Camera distances; touch zoom takes the first entry as its minimum and the last as its
        /// maximum.
        /// </summary>
        [SerializeField]
        protected float[] zoomLevels;
        /// <summary>
        /// Holds -1, 0 or +1 from the last non-zero scroll and stays set until
        /// TweenToCurrentZoomIndex clears it, so a scroll made during a tween is applied once the
        /// tween ends.
        /// </summary>
        int mouseWheelValue;

        /// <summary>
        /// TryLockRotationOrZoom only sets one of these when both are false and releases both
        /// together, so at most one is true at a time.
        /// </summary>
        bool lockToRotation;
        bool lockToZoom;
        /// <summary>
        /// Seconds of low movement (or no two-finger gesture) counted toward releasing the locks.
        /// </summary>
        float releaseTimer;
        bool startedDraggingOnUI;

        /// <summary>
        /// Lower clamp for targetRotation.
        /// </summary>
        [SerializeField]
        protected float minAngle;

        /// <summary>
        /// Kept so a new tween can finish or remove the one still running on the same properties.
        /// </summary>
        GoTween zoomTween;
        GoTween animtionTween;

        /// <summary>
        /// Factor last used to grow the bounds; MoveInDefaultRotation passes it again.
        /// </summary>
        [SerializeField]
        float ExpansionFactor;

        /// <summary>
        /// Optional; when assigned, the zoom index and pitch load in Start and are saved in
        /// OnDestroy.
        /// </summary>
        [SerializeField]
        CameraControllerSaveValues saveValues;

		/// <summary>
		/// Sets the static reference before any Start runs.
		/// </summary>
		protected virtual void Awake()
		{
            Instance = this;
		}
		protected virtual void Start()
        {
            // Falls back to a Camera on the same GameObject.
            if (controllerCamera == null)
            {
                controllerCamera = GetComponent<Camera>();
            }

            // Defaults come first so the saved values loaded below can replace them.
            SetDefaultZoom();
            SetDefaultRotation();

            //We need to initiate the target position - All the time
            Ray ray = new Ray(transform.position, transform.forward);
            // Ground plane y=0 with an upward normal; if the forward ray does not hit it, the
            // target keeps its default zero position and distance.
            Plane plane = new Plane(Vector3.up, 0);
            float raycastDistance = 0f;

            if (plane.Raycast(ray, out raycastDistance))
            {
                // A camera 10 units up pitched 60 degrees down hits the plane after 10 / sin 60 ≈
                // 11.55 units, which becomes targetDistance.
                targetDistance = raycastDistance;
                targetPosition = ray.GetPoint(targetDistance);
            }

            if (saveValues != null)
            {
                // Both loaders leave the value untouched when nothing was stored.
                saveValues.LoadZoomIfPossible(ref currentZoomIndex);
                saveValues.LoadRotationIfPossible(ref targetRotation);
            }

            // Waits for a bounds object, then tweens to it.
            StartCoroutine(MoveInDefaultRotation());

            // Going through the property also caches the current mouse position.
            EnableUserControlling = true;
            EnableZoom = true;
        }

        public void SetDefaultRotation()
        {
            targetRotation = defaultRotation;
        }

        public void SetDefaultZoom()
        {
            // Picks the middle level: 5 levels give index 2, 4 levels also give index 2.
            currentZoomIndex =  (int)zoomLevels.Length / 2;
        }

        private void OnDestroy()
        {
            if (saveValues != null)
            {
                // Persists pitch and zoom index so the next Start can restore them.
                saveValues.SaveValues(targetRotation, currentZoomIndex);
            }
        }

        /// <summary>
        /// Grows the bounds on x and z around their centre before taking the limits: bounds 10 wide
        /// centred on 0 with factor 0.2 become 12 wide, giving limits -6 to 6.
        /// </summary>
        private void SetLimitsFromBounds(Bounds bounds, float expansionFactor = 0)
        {
            bounds.size = new Vector3(bounds.size.x * (1f + expansionFactor), bounds.size.y, bounds.size.z * (1f + expansionFactor));
            minPoint = new Vector2(bounds.min.x, bounds.min.z);
            maxPoint = new Vector2(bounds.max.x, bounds.max.z);
        }

        /// <summary>
        /// Stores the factor for later calls, sets the pan limits from the object's bounds and
        /// tweens to the bounds centre plus the optional offset.
        /// </summary>
        private void SetLimitsAndTweenTo(GameObject go, float expansionFactor = 0, float? toRotation = null, float? toDistance = null, Vector3? offset = null)
        {
            //Set Camera limits
            ExpansionFactor = expansionFactor;
            Bounds goBounds = go.GetBounds();
            SetLimitsFromBounds(goBounds, expansionFactor);
            TweenTo(goBounds.center + (offset ?? Vector3.zero), toRotation, toDistance);
        }

        /// <summary>
        /// Replaces the bounds object and moves the camera to it through the same wait-and-tween as
        /// Start.
        /// </summary>
        public void SetCameraBoundsObject(GameObject cameraBoundsObj)
        {
            cameraBoundsGO = cameraBoundsObj;
            StartCoroutine(MoveInDefaultRotation());
        }

		/// <summary>
		/// Input runs before UpdateCamera so this frame's targets are applied now; UpdateCamera
		/// runs even when user control is off, so tweens still move the camera.
		/// </summary>
		void Update()
        {

            if (EnableUserControlling)
            {
                if (SystemInfo.deviceType == DeviceType.Handheld)   //Using DeviceType.Handheld filters editor out because it uses it's mobile params instead
                {
                    UpdateInputMobile();
                }
                else
                {
                    UpdateInput();
                }
            }
            UpdateCamera();
        }

        /// <summary>
        /// Order matters: touch values must be read before the lock decision, and the deltas below
        /// read the locks.
        /// </summary>
        void UpdateInputMobile()
        {
            // For CrossPlatorm - As we use whetere this object is pointer over or not
            bool isPointerOverGameObject = Utilities.Utilities.IsPointerOverGameObject();

            SetupTouches();
            TryLockRotationOrZoom();

            targetRotation += GetRotationDeltaByTouch(isPointerOverGameObject);
            targetPosition += GetPanDeltaByTouch(isPointerOverGameObject);
            targetDistance += GetZoomByTouch(isPointerOverGameObject);
            // Pinch zoom is continuous, unlike wheel zoom, so it is bounded here by the nearest
            // and farthest levels.
            targetDistance = Mathf.Clamp(targetDistance, zoomLevels[0], zoomLevels[zoomLevels.Length - 1]);

            // Update cached position values.
            if (Input.touchCount == 1)
            {
                // Only a single touch caches its position for panning; during two-finger gestures
                // the cache is null, so lifting one finger does not make the pan jump.
                lastMousePos = Input.GetTouch(0).position;
            }
            else
            {
                lastMousePos = null;
            }
        }

        /// <summary>
        /// Touch 0 and touch 1 are read separately, so with one touch the second touch's values
        /// stay from an earlier frame.
        /// </summary>
        private void SetupTouches()
        {
            if (Input.touchCount > 0)
            {
                touchZeroPosition = MakeScreenIndependend(Input.GetTouch(0).position);
                touchZeroDelta = MakeScreenIndependend(Input.GetTouch(0).deltaPosition);
            }

            if (Input.touchCount > 1)
            {
                touchOnePosition = MakeScreenIndependend(Input.GetTouch(1).position);
                touchOneDelta = MakeScreenIndependend(Input.GetTouch(1).deltaPosition);
            }
        }

        /// <summary>
        /// Positive when the fingers move closer, which adds to targetDistance: fingers 3 units
        /// apart last frame and 2.5 now give 0.5 * 0.25 = 0.125 with the default zoomSpeed.
        /// </summary>
        private float GetPinchZoomMagnitude()
        {
            if (Input.touchCount == 2 && lockToZoom)
            {
                //Getting the position of fingers in last frame - Delta wasn't precise enough
                Vector2 lastFrameTouchZero = touchZeroPosition - touchZeroDelta;
                Vector2 lastFrameTouchOne = touchOnePosition - touchOneDelta;

                //Getting deltaMagnitude bt getting the current distance then subtracting the last frames
                float lastFrameMagnitude = (lastFrameTouchZero - lastFrameTouchOne).magnitude;
                float currentFrameMagnitude = (touchZeroPosition - touchOnePosition).magnitude;
                float deltaMagnitude = lastFrameMagnitude - currentFrameMagnitude;

                // Values are logged only when the distance shrank by more than 0.1 units.
                if (deltaMagnitude > 0.1f)
                {
                    Debug.Log(deltaMagnitude);
                }

                return deltaMagnitude * zoomSpeed;
            }

            return 0f;
        }

        /// <summary>
        /// With two touches and no lock, it waits until both fingers have moved at least
        /// minimalDelta since the gesture began, then locks to rotation if both move the same
        /// vertical way and more vertically than horizontally, otherwise to zoom. A held lock is
        /// released after releaseDelay of slow movement, or for rotation after the fingers move in
        /// opposite vertical directions. Deltas (0.1, 0.8) and (-0.05, 0.7) give Y travel 1.5
        /// against X travel 0.15 with matching signs, so rotation locks.
        /// </summary>
        private void TryLockRotationOrZoom()
        {
            if (Input.touchCount == 2)
            {
                if (!lockToZoom && !lockToRotation)
                {
                    // Get deltas travelled since the double touch started
                    Vector2 travelDeltaTouch0 = doubleTouches[0].HasValue ? touchZeroPosition - doubleTouches[0].Value : touchZeroDelta;
                    Vector2 travelDeltaTouch1 = doubleTouches[1].HasValue ? touchOnePosition - doubleTouches[1].Value : touchOneDelta;

                    //Wait for some movement before trying to check directions
                    if (Mathf.Abs(travelDeltaTouch0.magnitude) < minimalDelta || Mathf.Abs(travelDeltaTouch1.magnitude) < minimalDelta)
                    {
                        // Start positions are recorded only once, so travel keeps adding up over
                        // several frames.
                        if (!doubleTouches[0].HasValue)
                        {
                            doubleTouches[0] = touchZeroPosition;
                        }

                        if (!doubleTouches[1].HasValue)
                        {
                            doubleTouches[1] = touchOnePosition;
                        }

                        return;
                    }

                    //Compare absolute x/y deltas of double touch and lock rotation or zoom to higher delta
                    float deltaTravelX = Mathf.Abs(touchOneDelta.x) + Mathf.Abs(touchZeroDelta.x);
                    float deltaTravelY = Mathf.Abs(touchOneDelta.y) + Mathf.Abs(touchZeroDelta.y);

                    //Lock to depending on who travelled longer
                    if (Mathf.Sign(touchZeroDelta.y) == Mathf.Sign(touchOneDelta.y) && deltaTravelY > deltaTravelX)
                    {
                        lockToRotation = true;
                    }
                    else
                    {
                        lockToZoom = true;
                    }

                    //Reset timer
                    releaseTimer = 0f;

                    //Reset our deltas to lock
                    doubleTouches[0] = null;
                    doubleTouches[1] = null;
                }
                else
                {
                    //Get touch deltas
                    float touchDeltaMag = Mathf.Abs(touchZeroDelta.magnitude) + Mathf.Abs(touchOneDelta.magnitude);

                    //If we stop moving touches we can release the lock with a delay
                    if (touchDeltaMag < releaseThreshold ||
                        (lockToRotation && Mathf.Sign(touchZeroDelta.y) != Mathf.Sign(touchOneDelta.y)))
                    {
                        // Counts up while movement is low; any faster frame resets it below.
                        releaseTimer += Time.deltaTime;

                        //Reset lock after delay
                        if (releaseTimer > releaseDelay)
                        {
                            lockToRotation = false;
                            lockToZoom = false;
                        }
                    }
                    //If input is still there, reset timer to not jump on release
                    else
                    {
                        releaseTimer = 0f;
                    }
                }
            }
            else
            {
                // After going down to one finger the lock holds for releaseDelay, and while it
                // holds GetPanDeltaByTouch ignores that finger.
                if (lockToZoom || lockToRotation)
                {
                    releaseTimer += Time.deltaTime;
                    if (releaseTimer > releaseDelay)
                    {
                        lockToRotation = false;
                        lockToZoom = false;
                    }
                }

                //Reset our deltas when no input is here
                doubleTouches[0] = null;
                doubleTouches[1] = null;
            }
        }

		private float GetZoomByTouch(bool isPointerOverGameObject)
		{
			// Touch zoom also requires the zoom lock, so the pinch rule in TryLockRotationOrZoom
			// decides it.
			if (EnableZoom && EnableUserControlling && !isPointerOverGameObject && lockToZoom)
			{
				return GetPinchZoomMagnitude();
			}

			return 0f;
		}

		private float GetRotationDeltaByTouch(bool isPointerOverGameObject)
		{
			if (isPointerOverGameObject)
			{
				return 0f;
			}

			// The same-sign check again stops rotation on frames where the fingers split
			// vertically.
			if (Input.touchCount == 2 && lockToRotation && Mathf.Sign(touchZeroDelta.y) == Mathf.Sign(touchOneDelta.y))
			{
                // Rotation law for current delta.
				return (touchZeroDelta + touchOneDelta).y * rotationSpeed;
			}

			return 0f;
		}

		/// <summary>
		/// Projects last frame's and this frame's touch onto the ground and returns their
		/// difference, so the ground point under the finger follows the finger.
		/// </summary>
		private Vector3 GetPanDeltaByTouch(bool isPointerOverGameObject)
		{
			// A touch in its Began phase is skipped, so a new touch never pans from a stale
			// position.
			if (Input.touchCount == 1 && !isPointerOverGameObject && Input.GetTouch(0).phase != TouchPhase.Began)
			{
                // Make sure we cannot drag last frame when touching UI.
                if (!lastMousePos.HasValue)
                {
                    // Primes the cache after a frame with no cached position, such as one spent
                    // over UI, instead of panning from it.
                    lastMousePos = Input.GetTouch(0).position;
                    return Vector3.zero;
                }

                if (lockToRotation || lockToZoom)
                {
                    // Dropping the cache means the pan restarts from a fresh position once the
                    // lock is released.
                    lastMousePos = null;
                    return Vector3.zero;
                }

				Ray previousFrameRay = controllerCamera.ScreenPointToRay(lastMousePos.Value);
				Ray currentFrameRay = controllerCamera.ScreenPointToRay(Input.GetTouch(0).position);

				Plane y0Plane = new Plane(Vector3.up, 0);
				//Snap to the Y0 Vector
				float raycastDistanceLastPos = 0f;
				y0Plane.Raycast(previousFrameRay, out raycastDistanceLastPos);

				float raycastDistanceNowPos = 0f;
				y0Plane.Raycast(currentFrameRay, out raycastDistanceNowPos);

				Vector3 mousePosLastFrameAsVector = previousFrameRay.GetPoint(raycastDistanceLastPos);
				Vector3 currentMousePosAsVector = currentFrameRay.GetPoint(raycastDistanceNowPos);
				// Previous minus current: moving the finger toward +x moves the target toward -x,
				// so the scene appears to move with the finger.
				Vector3 delta = mousePosLastFrameAsVector - currentMousePosAsVector;

				return delta;
			}

			return Vector3.zero;
        }

        /// <summary>
        /// Scales to the fraction of the screen times dpi: x 540 on a 1080-pixel-wide screen at 400
        /// dpi gives 200.
        /// </summary>
        private Vector2 MakeScreenIndependend(Vector2 touchPosition)
        {
            // Get screen size independend touch position.
            float x_ = (touchPosition.x / Screen.currentResolution.width) * Screen.dpi;
            float y_ = (touchPosition.y / Screen.currentResolution.height) * Screen.dpi;

            return new Vector2(x_, y_);
        }

        /// <summary>
        /// Desktop path: right drag changes pitch, left or middle drag pans and the wheel steps
        /// through zoom levels.
        /// </summary>
        void UpdateInput()
        {
            // For CrossPlatorm - As we use whetere this object is pointer over or not
            bool isPointerOverGameObject = Utilities.Utilities.IsPointerOverGameObject();

			if (Input.mouseScrollDelta.y != 0)
			{
				// Only the sign is kept, so any scroll amount moves exactly one zoom level.
				mouseWheelValue = (int)Mathf.Sign(Input.mouseScrollDelta.y);
			}

            targetRotation += GetRotationDelta(isPointerOverGameObject);
			targetPosition += GetPanDelta(isPointerOverGameObject);

            UpdateZoom(isPointerOverGameObject);

            // Update cached position values.
            if (Input.GetMouseButtonDown(0) ||
                Input.GetMouseButton(0) ||
                Input.GetMouseButtonDown(1) ||
                Input.GetMouseButton(1) ||
                Input.GetMouseButtonDown(2) ||
                Input.GetMouseButton(2))
            {
                lastMousePos = Input.mousePosition;
            }
            else{
                lastMousePos = null;
            }
        }

        void UpdateZoom(bool isPointerOverGameObject)
        {
            if (EnableZoom && EnableUserControlling && !isPointerOverGameObject && !isTweening)
            {
				if (mouseWheelValue != 0)
				{
                    // A positive scroll moves toward lower indices; TweenToCurrentZoomIndex clamps
                    // the result.
                    currentZoomIndex -= mouseWheelValue;
					TweenToCurrentZoomIndex();
				}
            }
        }
        /// <summary>
        /// Right drag changes pitch by 0.1 degrees per vertical pixel: dragging down 50 pixels
        /// gives (last - current).y = 50 and adds 5 degrees; after release the kinetic value decays
        /// instead.
        /// </summary>
        private float GetRotationDelta(bool isPointerOverGameObject)
        {
            if(isPointerOverGameObject)
            {
                return 0;
            }

            // Restarts from the press position so movement from earlier frames is not counted.
            if (Input.GetMouseButtonDown(1))
            {
                lastMousePos = Input.mousePosition;
            }

            if (Input.GetMouseButton(1))
            {
                if (!lastMousePos.HasValue)
                {
                    lastMousePos = Input.mousePosition;
                }
                else
                {
                    rotationDelta.setValue((lastMousePos.Value - Input.mousePosition).y * 0.1f);
                }
            }
            else
            {
                rotationDelta.decayValue();
            }

            return rotationDelta.Value;
        }

        /// <summary>
        /// Left or middle drag pans by the difference of the two ground points under last frame's
        /// and this frame's cursor; the per-axis kinetic values keep moving the target after
        /// release.
        /// </summary>
        Vector3 GetPanDelta(bool isPointerOverGameObject)
        {
			bool shouldCheck = (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(2));
			if (shouldCheck)
			{
				startedDraggingOnUI = isPointerOverGameObject;
			}

			// Over UI nothing is returned and the kinetic values are neither set nor decayed.
			if (isPointerOverGameObject)
			{
				return Vector3.zero;
			}

			if (shouldCheck)
			{
				// Restarts from the press position so movement from earlier frames is not counted.
				lastMousePos = Input.mousePosition;
			}

			if (Input.GetMouseButton(0) ||
                Input.GetMouseButton(2)
               )
            {
                if (!lastMousePos.HasValue)
                {
                    lastMousePos = Input.mousePosition;
                    return Vector3.zero;
                }

				Ray previousFrameRay = controllerCamera.ScreenPointToRay(lastMousePos.Value);
				Ray currentFrameRay = controllerCamera.ScreenPointToRay(Input.mousePosition);
                Plane y0Plane = new Plane(Vector3.up, 0);

                //Snap to the Y0 Vector
                float raycastDistanceLastPos = 0f;
                y0Plane.Raycast(previousFrameRay, out raycastDistanceLastPos);

                float raycastDistanceNowPos = 0f;
                y0Plane.Raycast(currentFrameRay, out raycastDistanceNowPos);

                Vector3 mousePosLastFrameAsVector = previousFrameRay.GetPoint(raycastDistanceLastPos);
                Vector3 currentMousePosAsVector = currentFrameRay.GetPoint(raycastDistanceNowPos);
                Vector3 delta = mousePosLastFrameAsVector - currentMousePosAsVector;

                panDeltaX.setValue(delta.x);
                panDeltaY.setValue(delta.y);
                panDeltaZ.setValue(delta.z);
            }
            else
            {
                panDeltaX.decayValue();
                panDeltaY.decayValue();
                panDeltaZ.decayValue();
            }

            return new Vector3(panDeltaX.Value, panDeltaY.Value, panDeltaZ.Value);
        }

        /// <summary>
        /// Places the camera, then clamps the target, so the clamp takes effect from the next
        /// frame. At pitch 60 and distance 10 the rotated back vector is (0, 0.866, -0.5), putting
        /// the camera 8.66 above and 5 behind the target; at pitch 90 it sits straight above.
        /// </summary>
        protected virtual void UpdateCamera()
        {
            targetRotation = Mathf.Clamp(targetRotation, minAngle, maxAngle);
            Quaternion targetRotationQuaternion = Quaternion.Euler(targetRotation, 0, 0);

            Vector3 toPosition = this.targetPosition + targetRotationQuaternion * Vector3.back * targetDistance;
            transform.position = toPosition;
            transform.rotation = targetRotationQuaternion;
            
            float hardTolerance;

            Vector2 minMaxDiff = maxPoint - minPoint;
            // Used as RubberClamp's step; soft limits of ±500 give a diagonal of about 1414 and a
            // step of about 141421.
            hardTolerance = minMaxDiff.magnitude * 100f;

            Vector3 newPosition = targetPosition;
            // x is limited softly by the pan limits and hard at 1.77 times them; z gets only the
            // soft limits.
            float x = RubberClamp(newPosition.x, minPoint.x, maxPoint.x, minPoint.x * 1.77f, maxPoint.x * 1.77f, hardTolerance, panDeltaX);
            // Keeps the target on the ground plane that all the raycasts use.
            float y = 0;
            float z = RubberClamp(targetPosition.z, minPoint.y, maxPoint.y, float.MinValue, float.MaxValue, hardTolerance, panDeltaZ);
            targetPosition = new Vector3(x, y, z);
        }
        
        /// <summary>
        /// Moves the target only; pitch and distance keep their current values.
        /// </summary>
        public void TweenTo(Vector3 toPosition)
        {
            TweenTo(toPosition, null, null);
        }

        /// <summary>
        /// Any null argument keeps the current value. Finishes the running pan and zoom tweens
        /// first so no two tweens drive the same properties, then animates all three over
        /// cameraPanTweenDuration with the serialized easing.
        /// </summary>
        void TweenTo(Vector3? toPosition = null, float? toRotation = null, float? toDistance = null)
        {
            Vector3 newPosition = toPosition.HasValue ? toPosition.Value : this.targetPosition;
            float newRotation = toRotation.HasValue ? toRotation.Value : this.targetRotation;
            float newDistance = toDistance.HasValue ? toDistance.Value : this.targetDistance;

            Vector3TweenProperty positionTweenProperty = new Vector3TweenProperty("targetPosition", newPosition, false);
            FloatTweenProperty rotationTweenProperty = new FloatTweenProperty("targetRotation", newRotation, false);
            FloatTweenProperty zoomTweenProperty = new FloatTweenProperty("targetDistance", newDistance, false);
            GoTweenConfig cameraPanAnimationProperties = new GoTweenConfig();
            cameraPanAnimationProperties.addTweenProperty(zoomTweenProperty);
            cameraPanAnimationProperties.addTweenProperty(positionTweenProperty);
            cameraPanAnimationProperties.addTweenProperty(rotationTweenProperty);
            cameraPanAnimationProperties.easeType = easingType;

            isTweening = true;
            if (animtionTween != null)
            {
                animtionTween.complete();
            }
            if (zoomTween != null)
            {
                zoomTween.complete();
            }
            // The callback clears isTweening, which lets wheel zoom run again.
            animtionTween = new GoTween(this, cameraPanTweenDuration, cameraPanAnimationProperties, obj => isTweening = false);
            Go.addTween(animtionTween);
            animtionTween.play();
        }

        /// <summary>
        /// Clamps the index, consumes the wheel step and tweens only the distance over 0.25 s. At
        /// index 0 a further scroll up gives -1, which is clamped back to 0 and equals
        /// lastZoomIndex, so no tween starts.
        /// </summary>
        protected void TweenToCurrentZoomIndex()
        {
            currentZoomIndex = Mathf.Clamp(currentZoomIndex, 0, zoomLevels.Length - 1);
            mouseWheelValue = 0;
            float zoomTargetDistance = zoomLevels[currentZoomIndex];

            if (lastZoomIndex != currentZoomIndex)
            {
                float timeInSeconds = 0.25f;
                FloatTweenProperty zoomTweenProperty = new FloatTweenProperty("targetDistance", zoomTargetDistance, false);
                GoTweenConfig cameraZoomTweenProperties = new GoTweenConfig();
                cameraZoomTweenProperties.addTweenProperty(zoomTweenProperty);
                cameraZoomTweenProperties.easeType = GoEaseType.CubicOut;
                // Removed so a single zoom tween drives targetDistance at a time.
                Go.removeTween(zoomTween);
                zoomTween = new GoTween(this, timeInSeconds, cameraZoomTweenProperties, obj => { });
                Go.addTween(zoomTween);
                zoomTween.play();
                lastZoomIndex = currentZoomIndex;
            }
        }

        /// <summary>
        /// Clamps to the hard range, then, when the value lies outside the soft range, stops the
        /// kinetic value and moves it back by springback times deltaTime. Below min with min 0,
        /// value -10, rubberFactor 4 and slag 200: 10 * 4 / 200 = 0.2, springback = (1 - 1 / 1.2) *
        /// 200 ≈ 33.3, so at 60 fps it moves up about 0.56. Above max the delta is negative: 10
        /// over gives (1 - 1 / 0.8) * 200 = -50, pulling it down.
        /// </summary>
        protected float RubberClamp
            (
            float value,
            float min,
            float max,
            float hardMin = float.MinValue,
            float hardMax = float.MaxValue,
            float slag = 200f,
            KineticDeltaValue kinetikValue = null
            )
        {
            float step = slag;
            value = Mathf.Clamp(value, hardMin, hardMax);

            if (value < min)
            {
                if (kinetikValue != null)
                {
                    kinetikValue.Stop();
                }

                float delta = min - value;
                float springback = (1f - (1f / ((delta * rubberFactor / step) + 1))) * step;
                float deltaValue = springback * Time.deltaTime;
                return value + deltaValue;
            }

            if (value > max)
            {
                if (kinetikValue != null)
                {
                    kinetikValue.Stop();
                }

                float delta = max - value;
                float springback = (1f - (1f / ((delta * rubberFactor / step) + 1))) * step;
                float deltaValue = springback * Time.deltaTime;
                return value + deltaValue;
            }

            return value;
        }
		/// <summary>
		/// Repeats the bounds retarget that Start does.
		/// </summary>
		public void RestoreCameraSettings()
		{
            StartCoroutine(MoveInDefaultRotation());
        }
        /// <summary>
        /// Tweens to the bounds centre at the default pitch and the distance of the current zoom
        /// level, reusing the last expansion factor.
        /// </summary>
        protected IEnumerator MoveInDefaultRotation()
        {
            yield return new WaitUntil(() => cameraBoundsGO != null);

            SetLimitsAndTweenTo(cameraBoundsGO, ExpansionFactor, defaultRotation, zoomLevels[currentZoomIndex]);
        }
        
        //Call this function to get the object we're currently pointing at
        public GameObject RaycastObjectFromMousePosition(UserLayers layer, GameObject ignoreGameObject = null)
        {
            // The list is sorted nearest first, so after removing the ignored object the first
            // entry is the closest hit on that layer.
            List<GameObject> results = RaycastObjectsFromMousePosition(layer);
            if (ignoreGameObject != null && results.Contains(ignoreGameObject))
            {
                results.Remove(ignoreGameObject);
            }

            if (results.Count > 0)
            {
                return results[0];
            }

            return null;
        }

        /// <summary>
        /// Returns every object hit on the exact layer value given, nearest first.
        /// </summary>
        public List<GameObject> RaycastObjectsFromMousePosition(UserLayers layer, Camera camera = null)
        {
            if (camera == null)
            {
                camera = controllerCamera;
            }
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);

            // Find the closest object from the raycast;
            Array.Sort(hits, (a, b) => (int)((a.distance - b.distance) * 4095f));

            List<GameObject> results = new List<GameObject>();
            foreach( RaycastHit hit in hits)
            {
                // Compares one layer index; a layer mask is not used.
                if (hit.collider.gameObject.layer == (int) layer)
                {
                    results.Add(hit.collider.gameObject);
                }
            }

            return results;
        }
        /// <summary>
        /// Same as the layer overload, but with no layer filter and always using controllerCamera.
        /// </summary>
        public List<GameObject> RaycastObjectsFromMousePosition()
        {
            Camera camera = controllerCamera;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits = Physics.RaycastAll(ray);

            // Find the closest object from the raycast;
            Array.Sort(hits, (a, b) => (int)((a.distance - b.distance) * 4095f));

            List<GameObject> results = new List<GameObject>();
            foreach (RaycastHit hit in hits)
            {
                results.Add(hit.collider.gameObject);
            }

            return results;
        }
    }
}
