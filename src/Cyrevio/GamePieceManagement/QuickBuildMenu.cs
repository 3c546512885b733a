/*
 * Opens a quick-build menu when the player taps a corner or edge trigger collider on the board.
 * The menu closes on the next tap, on a release over UI, or after a candidate is handled.
 * LateUpdate pairs each mouse press with its release: the trigger under the pointer must be the
 * same at both, and the pointer must move less than maxTapDistanceTolerance. OnTrigger checks
 * several blocking conditions and asks CandidateFactory for build candidates at the position.
 * ShowQuickBuild then fills the container, places a highlight and shows the screen. SetupTrigger
 * rebuilds the trigger colliders over every tile's corners and edges, and tutorial code hooks in
 * through the public events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityGameBase;
using UnityGameBase.Core;
using UnityGameBase.Core.XUI;
using Common.GameLogic.Model;
using Common.IngameMenu.ViewControllers;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Operations;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.BoardPieces;
using Cyrevio.Unity.UI;

namespace Cyrevio.GamePieceManagement
{
    public class QuickBuildMenu : MonoBehaviour
    {
        #region Members

        /// <summary>
        /// Static, so it is shared by every instance. It is cleared before each analytics event so
        /// it only carries that event's entries.
        /// </summary>
        private static Dictionary<string, object> analyticsDict = new Dictionary<string, object>();

        [SerializeField]
        private Transform collidersContainer;

        [SerializeField]
        private GameObject cornerColliderPrefab;

        [SerializeField]
        private GameObject edgeColliderPrefab;

        [SerializeField]
        private GameObject highlightPrefab;

        /// <summary>
        /// Compared against the pixel distance between the mouse positions at press and at release.
        /// </summary>
        [SerializeField]
        private float maxTapDistanceTolerance = 5f; // needs to be adjusted for different types of devices

        public Color ciPoliticsColor;
        public Color ciScienceColor;
        public Color ciTradeColor;

        /// <summary>
        /// Raised with the clicked candidate before any tutorial check, so listeners see every
        /// click, including ones the tutorial then blocks.
        /// </summary>
        public event Action<Candidate> executeAfterCandidateClick;
        public event Action executeAfterCandidateConfirm;
        public event Action tutorialExecuteAfterShowEvent;
        public event Action tutorialExecuteAfterCloseEvent;
        public event Action tutorialExecuteAfterShowWithDelayEvent;

        private QuickBuildScreen screen;
        private GameObject highlightInstance;
        private GameObject keyDownQuickBuildTrigger;
        private Vector3 lastPos;

        #endregion

        /// <summary>
        /// Assigned in Awake, so the instance that woke last is the one returned.
        /// </summary>
        public static QuickBuildMenu Instance { get; private set; }
        public bool IsMenuActive { get; private set; }

        private void SendAnalyticsBuildMenuUsed()
        {
            analyticsDict.Clear();
            analyticsDict.Add("isLegacy", false);
            Analytics.CustomEvent("buildMenuClicked", analyticsDict);
        }

        #region Built-in

        private void Awake()
        {
            Instance = this;
            IsMenuActive = false;
        }

        void Start()
        {
            screen = ScreenManager.Instance.GetScreen<QuickBuildScreen>("QuickBuildScreen");
            screen.Show();
            screen.Hide();

            // Hides the screen whenever a scene change leaves the game.
            Game.Instance.sceneTransition.SceneHasChanged += OnSceneChange;
        }

        private void OnSceneChange(NextScene scene)
        {
            if (!Common.SceneHelper.IsInGame)
            {
                screen.Hide();
            }
        }

        void OnDestroy()
        {
            // Goes through HideQuickBuild, so the highlight is destroyed and the close event fires
            // here as well.
            HideQuickBuild();
        }

        #endregion

        /// <summary>
        /// Any type other than Trade, Politics or Science gets white.
        /// </summary>
        public Color GetCityImprovementColor(CityImprovementType improvmentType)
        {
            switch (improvmentType)
            {
                case CityImprovementType.Trade:
                    return this.ciTradeColor;
                case CityImprovementType.Politics:
                    return this.ciPoliticsColor;
                case CityImprovementType.Science:
                    return this.ciScienceColor;
                default:
                    return Color.white;
            }
        }

        #region Public

        public void OnTrigger(QuickBuildTrigger trigger)
        {
            OnTrigger(trigger.Position);
        }

        public void OnTrigger(HexGridPosition position)
        {
            // don't trigger quick build when clicking over UI
            // (e.g. when cards are played), unless the tutorial is running
            bool pointerOverGameObject = Utilities.IsPointerOverGameObject() && !IngameTutorialController.Instance.IsTutorialRunning;

            // don't trigger quick build when candidate controller is active
            bool candidateControllerActive = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.CandidateControllerIsActive;

            // don't trigger quick build when CandidateFactory isn't ready yet
            bool isNotInTurn = !CandidateFactory.Instance.IsInInTurn;

            // don't trigger quick build when player BuildMenu is active
            bool localPlayerMenu = BuildMenuGenerator.Instance.GetLocalPlayerMenu() != null;
            bool build = localPlayerMenu && BuildMenuGenerator.Instance.GetLocalPlayerMenu().IsBuildMenuActive();

            // Any one of these conditions aborts the trigger, and so does an already open menu.
            if (IsMenuActive || pointerOverGameObject || candidateControllerActive || isNotInTurn || localPlayerMenu && build)
            {
                return;
            }

            List<Candidate> candidates = CandidateFactory.Instance.GetCandidatesForPosition(position);

            // A position with no candidates opens nothing.
            if (candidates.Count == 0)
            {
                return;
            }


            // The tutorial can suppress the menu even when candidates exist.
            if (!IngameTutorialController.Instance.HideQuickBuildMenuForTutorial())
            {
                ShowQuickBuild(candidates);
            }
        }

        public void OnClickOnCandidate(Candidate candidate)
        {
            if (executeAfterCandidateClick != null)
            {
                executeAfterCandidateClick(candidate);
            }

            // Returning here skips the hide at the end, so the menu stays open while the tutorial
            // blocks the build.
            if (IngameTutorialController.Instance.ShouldPreventBuildAtPosition())
            {
                return;
            }
           
            // A candidate that cannot be built only closes the menu.
            if (candidate.canBuild)
            {
                //Find autoBot boardpiece and set candidate-prevtype (solves autoBot-removing-feature-bug)
                CyrevioCandidateControllerComponent controller = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance;
                controller.ChooseCandidatesFromAutoBot();

                List<GameObject> prevBoardPieces = controller.FindPrevBoardPieces(candidate.pieceType, candidate.position);

                // The previous type comes from the first matching board piece. It is only recorded
                // when the action carries candidate state.
                if (prevBoardPieces.Count > 0 && candidate.action.CyrevioGameActionState.AsCandidates != null)
                {
                    GamePieceType prevType = prevBoardPieces[0].GetComponent<BoardPiece>().BoardPieceType;
                    candidate.action.CyrevioGameActionState.AsCandidates.PrevType = prevType;
                }

                SendAnalyticsBuildMenuUsed();
                if (executeAfterCandidateConfirm != null)
                {
                    executeAfterCandidateConfirm();
                }
                // Analytics and the confirm event both run before the action is played.
                CandidateFactory.Instance.PlayAction(candidate);
            }

            // Runs after both a built candidate and an unbuildable one.
            StartCoroutine(HideBuildMenu());
        }

        IEnumerator HideBuildMenu()
        {
            yield return new WaitForEndOfFrame(); //wait so overlapping UI menus aren't clicked
            HideQuickBuild();
        }

        /// <summary>
        /// Hides the screen, removes the highlight, clears the open flag and raises the close
        /// event, in that order.
        /// </summary>
        public void HideQuickBuild()
        {
            screen.Hide();
            Destroy(highlightInstance);
            IsMenuActive = false;

            if (tutorialExecuteAfterCloseEvent != null)
            {
                tutorialExecuteAfterCloseEvent();
            }
        }

        #endregion

        #region Private


        /// <summary>
        /// Uses the first candidate's position for both the container and the highlight, so the
        /// list must not be empty; OnTrigger makes sure of that.
        /// </summary>
        private void ShowQuickBuild(List<Candidate> candidates)
        {
            QuickBuildContainer.Instance.Fill(candidates);
            QuickBuildContainer.Instance.SetPosition(HexGridWorldSpace.GetWorldPosition(candidates[0].position));

            highlightInstance = Instantiate(highlightPrefab);
            highlightInstance.transform.position = HexGridWorldSpace.GetWorldPosition(candidates[0].position);
            screen.Show();
            IsMenuActive = true;

            // show tutorial event sooner to avoid visible quickbuild options
            if (tutorialExecuteAfterShowEvent != null)
            {
                tutorialExecuteAfterShowEvent();
            }

            StartCoroutine(WaitForQuickBuildContainerToFinishFill());
        }

        private IEnumerator WaitForQuickBuildContainerToFinishFill()
        {
            // Waits two frames before raising the delayed tutorial event.
            yield return null;
            yield return null;

            // show tutorial event after a delay because QuickBuildContainer is not fully filled here
            if (tutorialExecuteAfterShowWithDelayEvent != null)
            {
                tutorialExecuteAfterShowWithDelayEvent();
            }
        }

        /// <summary>
        /// The press stores the position and the trigger under the pointer; the release decides
        /// whether the two form a tap.
        /// </summary>
        private void LateUpdate()
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                lastPos = Input.mousePosition;

                // Pressing on a card returns before the stored trigger is updated, so the trigger
                // from the previous press stays in keyDownQuickBuildTrigger.
                if (BaseCardFanComponent.GetTouchedCardObject() != null)
                {
                    return;
                }

                GameObject triggerObject = GetQuickBuildTrigger();
                if (triggerObject != null)
                {
                    keyDownQuickBuildTrigger = triggerObject;
                }
            }
            if (Input.GetKeyUp(KeyCode.Mouse0))
            {
                bool clickedOnAMenu = Utilities.IsPointerOverGameObject();
                // A tap needs less than the tolerance. With the default of 5, a press at (100,100)
                // and a release at (103,104) are 5 pixels apart, so that is not a tap.
                if ((lastPos - Input.mousePosition).magnitude < maxTapDistanceTolerance && !clickedOnAMenu)
                {
                    // While the menu is open, any tap outside UI closes it instead of opening
                    // another.
                    if (IsMenuActive)
                    {
                        StartCoroutine(HideBuildMenu());
                        return;
                    }

                    if (BaseCardFanComponent.GetTouchedCardObject() != null)
                    {
                        return;
                    }

                    GameObject triggerObject = GetQuickBuildTrigger();

                    // The release only opens the menu when it lands on the same trigger as the
                    // press.
                    if (triggerObject != null && triggerObject == keyDownQuickBuildTrigger)
                    {
                        QuickBuildTrigger trigger = triggerObject.GetComponent<QuickBuildTrigger>();
                        OnTrigger(trigger);
                    }

                }
                else if (clickedOnAMenu && IsMenuActive)
                {
                // With the menu open, a release over UI closes it.
                StartCoroutine(HideBuildMenu());
                return;
                }
            }
        }

        private GameObject GetQuickBuildTrigger()
        {
            List<GameObject> objects = CameraController.Instance.RaycastObjectsFromMousePosition();

            // Takes the first raycast hit on the trigger layer, in whatever order the raycast
            // returns them.
            GameObject hit = objects.Find(h => h.gameObject.layer == (int)LayerEnum.QuickBuildTrigger);
            if (hit != null)
            {
                return hit;
            }
            return null;
        }
        #endregion


        #region Trigger Setup

        /// <summary>
        /// Clears the old colliders first, then places corner and edge triggers derived from the
        /// positions of all tile pieces.
        /// </summary>
        public void SetupTrigger(ref CyrevioGameState gameState)
        {
            ClearTrigger();


            List<PositionedGamePiece> gamePieceList = new List<PositionedGamePiece>(BoardQuery.GetGamePiecesOfTypeTile(gameState).Values);
            List<HexGridPosition> faces = CommonOperations.GetPositionsFromGamePieces(gamePieceList);

            SetupTrigger(cornerColliderPrefab, HexGridUtil.GetCornersFromFaces(faces));
            SetupTrigger(edgeColliderPrefab, HexGridUtil.GetEdgesFromFaces(faces), true);
        }

        private void SetupTrigger(GameObject prefab, List<HexGridPosition> positions, bool isEdge = false)
        {
            foreach (HexGridPosition position in positions)
            {
                GameObject go = Instantiate(prefab);
                // Edges use the edge position and edge rotation; corners use the corner position
                // with no rotation.
                go.transform.position = isEdge ? HexGridWorldSpace.GetWorldPosition(position.AsEdgePos) : HexGridWorldSpace.GetWorldPosition(position.AsCornerPos);
                go.transform.rotation = isEdge ? HexGridWorldSpace.GetEdgeRotation(position.AsEdgePos) : Quaternion.identity;
                go.transform.parent = collidersContainer;

                QuickBuildTrigger trigger = go.GetComponent<QuickBuildTrigger>();
                // The stored position is the one OnTrigger later uses to look up candidates.
                trigger.Position = position;
            }
        }

        private void ClearTrigger()
        {
            // Destroy only takes effect at the end of the frame, so childCount stays the same
            // during this loop and every index is visited.
            for (int i = 0; i < collidersContainer.childCount; i++)
            {
                Destroy(collidersContainer.GetChild(i).gameObject);
            }
        }

        #endregion

    }
}
