/*
 * Lets the local player drag a newly created game piece over the board and drop it on a buildable
 * position. StartDraggin creates the piece, shows auroras on the candidate positions and attaches
 * follow, rotate and spin helpers to it. Each Update then moves the piece toward a point in front
 * of the camera under the cursor, and raycasts for a quick-build trigger whose candidates match
 * the dragged type; on a match the piece hovers over that spot with its highlight shown. On mouse
 * release the piece is either placed on the hovered candidate, with OnBuilt raised once its move
 * ends, or removed, with OnBuildCancelled raised.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GamePieceManagement;
using Cyrevio.GamePieceManagement.HoverHighlight;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI.Cards;
using Common.GameLogic.Model;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity;
using Common.Unity.UI;
using Common.Unity.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Extensions;
using UnityEngine.EventSystems;

namespace Cyrevio.Unity.UI.DragAndDropBuild
{
    public class DragAndDropGamePiece : MonoBehaviour
    {
        [SerializeField]
        private CameraMove cameraMove;

        [SerializeField]
        [Tooltip("Set dragged gamepiece to y = (factor * Screen.height) above cursor pos.")]
        private float dragDistanceFactorFromInputPosY = 0.05f;

        /// <summary>
        /// If hovering on this element, dropping will not build -> the whole D&D panel counts.
        /// </summary>
        [SerializeField]
        [Tooltip("If hovering on this element, dropping will not build -> the whole D&D panel counts.")]
        private RectTransform deleteRectTransform;

        /// <summary>
        /// This is the depth along the camera's forward axis of the plane the piece follows while
        /// no candidate is hovered.
        /// </summary>
        [SerializeField]
        private float dragDistanceFromCamera = 5;

        /// <summary>
        /// This is added to the candidate's world position while hovering, so by default the piece
        /// floats 0.75 units above the spot.
        /// </summary>
        [SerializeField]
        private Vector3 distanceFromDragTargetOnHover = new Vector3(0, 0.75f, 0f);

        [SerializeField]
        private float moveSmoothness = 0.08f;

        [SerializeField]
        private float rotateDuration = .3f;

        [SerializeField]
        private GoEaseType rotateEase = GoEaseType.SineInOut;

        [SerializeField]
        private float rotationSpeed = 0.1f;

        [SerializeField]
        private Vector3 rotationAxis = new Vector3(0, 1, 0);

        /// <summary>
        /// These are degrees about the camera's local right axis, applied on top of the camera
        /// rotation to give the held pose.
        /// </summary>
        [SerializeField]
        private float rotationFromCamera = -45;

        [SerializeField]
        private GameObject cloudParticlePrefab;

        public event System.Action OnStartDragging;
        public event Action<HexGridPosition> OnBuilt;
        public event Action<HexGridPosition> OnMouseUpOverPosition;
        public event Action OnBuildCancelled;

        private Plane plane;
        private GamePieceComponent gamepiece;

        /// <summary>
        /// The piece reference is cleared on drop and on cancel, so this is true only between
        /// StartDraggin and mouse release.
        /// </summary>
        public bool IsDragging
        {
            get { return gamepiece != null; }
        }

        private GamePieceType gamePieceType;
        private GamePieceType gamePieceToRemove;

        public int PlayerIndex { get { return CommonNetworking.Instance.LocalPlayer.Details.Index; } }

        /// <summary>
        /// This chooses between edge and corner world positions, and between edge rotation and
        /// identity, for the candidate.
        /// </summary>
        private bool isEdge;

        /// <summary>
        /// This is the candidate currently hovered, or null when the aim point is over no matching
        /// one.
        /// </summary>
        private Candidate quickbuildCandidate;

        private ComponentRotator autoRotator;
        private QuickBuildTrigger quickbuildTrigger;
        private BaseHoverHighlight hitHighlight;
        private FollowPosition follow;
        private Common.Unity.Utilities.RotateTo rotate;
        /// <summary>
        /// This is the last cursor position handled; MoveGamePieceToPosition does nothing while the
        /// cursor stays on it.
        /// </summary>
        private Vector3 lastPos;
        private GameObject aurora;
        /// <summary>
        /// This becomes true the first time the cursor is on screen outside the delete area, and
        /// stays true for the rest of the drag.
        /// </summary>
        private bool hasLeftDeleteRect;

        public void Update()
        {
            // Nothing happens unless a drag is in progress.
            if (gamepiece == null)
                return;

            if (!hasLeftDeleteRect)
            {
                hasLeftDeleteRect =
                    Input.mousePosition.x > 0 &&  // Mouse offscreen always return (-1, -1)
                    !RectTransformUtility.RectangleContainsScreenPoint(deleteRectTransform, Input.mousePosition);
                if (hasLeftDeleteRect)
                {
                    // Camera movement starts only after the cursor has left the delete area once,
                    // and it is given the same screen-height offset as the drag aim point.
                    cameraMove.EnableMovement(true, Screen.height * dragDistanceFactorFromInputPosY);
                }
            }

            MoveGamePieceToPosition();
            if (Input.GetMouseButtonUp(0))
            {
                ResetHighlight();
                cameraMove.EnableMovement(false, 0);
                CameraController.Instance.EnableUserControlling = true;

                // The build happens only with a hovered candidate and the cursor outside the
                // delete area; every other release cancels.
                if (quickbuildCandidate != null 
                    && !RectTransformUtility.RectangleContainsScreenPoint(deleteRectTransform, Input.mousePosition))
                {
                    if (OnMouseUpOverPosition != null)
                        OnMouseUpOverPosition.Invoke(quickbuildCandidate.position);

                    // OnMouseUpOverPosition has already been raised when the tutorial controller
                    // gets the chance to stop the build here.
                    if (MonoBehaviourSingleton<IngameTutorialController>.Instance.ShouldPreventBuildAtPosition())
                        return;

                    // Clearing the reference makes IsDragging false, so later Updates return early
                    // while the piece finishes moving onto its target.
                    gamepiece.BoardPosition = new BoardPosition(quickbuildCandidate.position);
                    gamepiece = null;
                    // A removePiece of none means no piece is removed at the drop position.
                    if (gamePieceToRemove != GamePieceType.none)
                    {
                        GamePieceManager.Instance.RemoveGamePiece(quickbuildCandidate.position, gamePieceToRemove);
                    }
                    // GetCandidatePos inside the callback reads quickbuildCandidate, so the
                    // candidate has to stay set until the move ends; the callback spawns the cloud
                    // at the final position and removes the auroras.
                    MoveToBuildTarget(false, () =>
                        {
                            GameObject cloudParticles = Instantiate(cloudParticlePrefab);
                            cloudParticles.transform.position = GetCandidatePos();

                            Destroy(aurora);

                            if (OnBuilt != null)
                            {
                                OnBuilt.Invoke(quickbuildCandidate.position);
                                quickbuildCandidate = null;
                            }
                        });
                }
                else
                {
                    // A cancel unregisters the piece from the manager and destroys it together
                    // with the auroras.
                    GamePieceManager.Instance.RemoveGamePiece(gamepiece);
                    Destroy(gamepiece.gameObject);
                    gamepiece = null;
                    quickbuildCandidate = null;
                    Destroy(aurora);
                    if(OnBuildCancelled != null)
                    {
                        OnBuildCancelled.Invoke();
                    }
                }
            }
        }

        private void ResetHelpers()
        {
            Destroy(rotate);
            rotate = null;
            Destroy(follow);
            follow = null;
            Destroy(autoRotator);
            autoRotator = null;
        }

        /// <summary>
        /// placeAtEdge selects edge or corner placement, and removePiece names a piece type to
        /// remove at the drop position when the build succeeds.
        /// </summary>
        public void StartDraggin(GamePieceType type, bool placeAtEdge, GamePieceType removePiece)
        {
            var candidates = CandidateFactory.Instance.GetPositionsForGamePieceType(type);
            // The auroras mark every candidate position for this type and are destroyed on drop or
            // cancel.
            aurora = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.CreateAurorasFromPositions(type, candidates, 1f);
            gamePieceToRemove = removePiece;

            isEdge = placeAtEdge;

            gamePieceType = type;
            // The reset makes camera movement wait again until the cursor leaves the delete area.
            hasLeftDeleteRect = false;

            //Find in-hand position -> always in front of player menu ;)
            Vector3 defaultHoldPos = BuildMenuGenerator.Instance.GetLocalPlayerMenu().transform.position;

            // The piece belongs to the local player and starts at the player menu's position, so
            // the follow helper moves it from there toward the cursor.
            gamepiece = GamePieceManager.Instance.CreateGamePiece(gamePieceType, PlayerIndex);
            gamepiece.transform.position = defaultHoldPos;
            gamepiece.transform.rotation = GetGamePieceRotation();

            //Set to input pos always :)
            Vector3 inputPos = Input.mousePosition;
            inputPos.y += Screen.height * dragDistanceFactorFromInputPosY;

            follow = gamepiece.AddComponentIfNotExists<FollowPosition>();
            follow.Smooth = moveSmoothness;
            follow.SetTarget(inputPos);

            rotate = gamepiece.AddComponentIfNotExists<Common.Unity.Utilities.RotateTo>();
            rotate.Duration = rotateDuration;
            rotate.Ease = rotateEase;

            autoRotator = gamepiece.AddComponentIfNotExists<ComponentRotator>();
            autoRotator.Rotation = rotationSpeed;
            autoRotator.Axis = rotationAxis;
            autoRotator.enabled = true;

            // User camera control is off for the whole drag and is switched back on at mouse
            // release.
            CameraController.Instance.EnableUserControlling = false;

            // Passing false only places the piece, without a candidate check on this first call.
            MoveGamePieceToPosition(false);

            if(OnStartDragging != null)
            {
                OnStartDragging.Invoke();
            }
        }

        Quaternion GetGamePieceRotation()
        {
            Quaternion rotationToCamera = Camera.main.transform.rotation;
            // With the default of -45, the piece is the camera's rotation turned 45 degrees back
            // about the local right axis.
            rotationToCamera *= Quaternion.Euler(Vector3.right * (rotationFromCamera));

            return rotationToCamera;
        }

        private void MoveGamePieceToPosition(bool checkDragAndDrop = true)
        {
            var mousePos = Input.mousePosition;
            // While the cursor does not move, both the target and the hover state stay as they
            // are.
            if (lastPos == mousePos)
                return;

            lastPos = mousePos;

            MoveToInputTarget();

            if (!checkDragAndDrop)
                return;

            CheckIsOverBuildable();
        }

        /// <summary>
        /// A ray is cast through the aim point and every hit is checked for a QuickBuildTrigger in
        /// its children. The candidates at that trigger's position are filtered to buildable ones
        /// of the dragged type, and only the first match counts. When no hit gives a match, any
        /// earlier hover is undone: the highlight is hidden and the piece turns back to its held
        /// pose, with its spin restarted once the turn ends.
        /// </summary>
        private void CheckIsOverBuildable()
        {
            Vector3 inputPos = lastPos;
            inputPos.y += Screen.height * dragDistanceFactorFromInputPosY;

            Ray ray = Camera.main.ScreenPointToRay(inputPos);
            RaycastHit[] hits = Physics.RaycastAll(ray);

            foreach (var hit in hits)
            {
                // The field is overwritten for each hit, so MoveToBuildTarget sees the trigger
                // whose candidate matched.
                quickbuildTrigger = hit.collider.GetComponentInChildren<QuickBuildTrigger>();

                if (quickbuildTrigger != null)
                {
                    var candidates = CandidateFactory.Instance.GetCandidatesForPosition(quickbuildTrigger.Position);
                    List<Candidate> found = candidates.FindAll((Candidate c) =>
                    {
                        if (!c.canBuild)
                            return false;

                        return c.pieceType == gamePieceType;
                    });

                    foreach (var c in found)
                    {
                        // A different candidate is taken over and hovered, while the one already
                        // hovered returns at once, so the move and highlight are not restarted on
                        // every cursor move.
                        if (quickbuildCandidate == null || quickbuildCandidate != c)
                        {
                            quickbuildCandidate = c;
                        }
                        else if (quickbuildCandidate == c)
                        {
                            return;
                        }

                        MoveToBuildTarget(true);
                        return;
                    }
                }
            }

            if (quickbuildCandidate != null && rotate)
            {
                ResetHighlight();
                rotate.Rotate(GetGamePieceRotation(), () => autoRotator.enabled = true);
            }

            // Both fields are cleared on every path that finds no match.
            quickbuildCandidate = null;
            quickbuildTrigger = null;
        }

        /// <summary>
        /// The piece is sent to the candidate's world position, raised by the hover offset when
        /// hoverOnTop is set, and its spin stops. onDone goes to the follow helper's SetTarget; the
        /// drop passes a callback here and hovering passes none.
        /// </summary>
        private void MoveToBuildTarget(bool hoverOnTop, Action onDone = null)
        {
            Vector3 target = GetCandidatePos();

            if (hoverOnTop)
                target += distanceFromDragTargetOnHover;

            follow.SetTarget(target, onDone);
            autoRotator.enabled = false;

            // Edges use the edge's rotation, and corners use the identity rotation.
            Quaternion targetRotation = isEdge ? HexGridWorldSpace.GetEdgeRotation(quickbuildCandidate.position.AsEdgePos) : Quaternion.identity;

            rotate.Rotate(targetRotation);
            
            ResetHighlight();
            if (hoverOnTop)
            {
                // Hovering reads quickbuildTrigger, which CheckIsOverBuildable sets before calling
                // this.
                hitHighlight = quickbuildTrigger.transform.GetComponent<BaseHoverHighlight>();
                ShowHighlight(true);
            }
        }

        private Vector3 GetCandidatePos()
        {
            // quickbuildCandidate must be non-null here.
            return isEdge ? HexGridWorldSpace.GetWorldPosition(quickbuildCandidate.position.AsEdgePos)
                : HexGridWorldSpace.GetWorldPosition(quickbuildCandidate.position.AsCornerPos);
        }

        private void MoveToInputTarget()
        {
            Vector3 inputPos = Input.mousePosition;
            inputPos.y += Screen.height * dragDistanceFactorFromInputPosY;

            var ray = Camera.main.ScreenPointToRay(inputPos);
            // The plane is rebuilt on each call, facing the camera at dragDistanceFromCamera units
            // ahead of it, so the piece keeps a fixed depth in front of the camera as the camera
            // moves.
            plane = new Plane(Camera.main.transform.forward, Camera.main.transform.position + Camera.main.transform.forward * dragDistanceFromCamera);

            float rayDistance;
            bool hit = plane.Raycast(ray, out rayDistance);

            // When the ray does not meet the plane, the follow target stays where it was.
            if (hit)
            {
                // define a point we are interested in along the ray
                Vector3 targetPos = ray.GetPoint(rayDistance);
                follow.SetTarget(targetPos);
            }
        }

        private void ResetHighlight()
        {
            ShowHighlight(false);
            hitHighlight = null;
        }

        private void ShowHighlight(bool show)
        {
            if (hitHighlight != null)
            {
                if (show)
                    hitHighlight.Show();
                else
                    hitHighlight.Hide();
            }
        }
    }
}
