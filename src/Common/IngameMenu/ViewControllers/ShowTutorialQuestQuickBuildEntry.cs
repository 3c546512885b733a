/*
 * Runs a tutorial quest that guides the player to build on one board position through the quick
 * build menu. Setup places a candidate piece at the target position and points a 3D arrow at it.
 * While the menu is open, the arrow moves to the science button for the candidate's build type,
 * and it returns to the piece when the menu closes. Clicking a candidate reports whether both
 * position and build type match, and confirming runs the completion callback. Show subscribes five
 * quick build menu events and Hide removes the same five.
 */
using Cyrevio.GamePieceManagement;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.Components;
using Cyrevio.Unity.UI;
using Cyrevio.Unity.UI.Cards;
using Cyrevio.Unity.UI.Trade;
using Common.Tutorials;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestQuickBuildEntry : ShowTutorialQuestBase
    {
        private HexGridPosition questTarget;
        private System.Action onDoneAction;
        private Candidate.CandidateType candidateType;
        private TutorialQuestType questType;
        /// <summary>
        /// World position of the candidate created in Setup. The arrow returns here when the menu
        /// closes, and its distance from the camera sets the depth of the desktop arrow.
        /// </summary>
        private Vector3 gamePiecePosition;
        private RectTransform quickBuildButtonTransform;

        public ShowTutorialQuestQuickBuildEntry(string header, string text, HexGridPosition target, System.Action onDone, Candidate.CandidateType type, TutorialQuestType qType) : base(header, text)
        {
            questTarget = target;
            onDoneAction = onDone;
            candidateType = type;
            questType = qType;
        }

        public override void Show()
        {
            base.Show();
            Setup();  
            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent += OnQuickBuildShow;
            QuickBuildMenu.Instance.tutorialExecuteAfterShowWithDelayEvent += OnQuickBuildShowDelayed; 
            QuickBuildMenu.Instance.tutorialExecuteAfterCloseEvent += OnQuickBuildClose;
            QuickBuildMenu.Instance.executeAfterCandidateClick += OnCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm += OnCandidateConfirmedFromQuickBuild;
            IngameTutorialController.Instance.UpdateQuest(false);
        }

        public override void Hide()
        {
            base.Hide();
            IngameTutorialController.Instance.FinishQuest();
            TutorialArrow.Instance.Hide();
            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent -= OnQuickBuildShow;
            QuickBuildMenu.Instance.tutorialExecuteAfterShowWithDelayEvent -= OnQuickBuildShowDelayed;
            QuickBuildMenu.Instance.tutorialExecuteAfterCloseEvent -= OnQuickBuildClose;
            QuickBuildMenu.Instance.executeAfterCandidateClick -= OnCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm -= OnCandidateConfirmedFromQuickBuild;
        }

        protected override void Setup(bool showQuestPanel = true)
        {
            base.Setup(showQuestPanel);
            IngameTutorialController.Instance.StartQuest(questType, onDoneAction);
            IngameTutorialController.Instance.UpdateQuest(false);
            // The candidate gives the arrow a world-space anchor. It is destroyed once the build
            // is confirmed.
            GameObject candidateObject = GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.CreateCandidateAtPostition(questTarget);
            gamePiecePosition = candidateObject.transform.position;
            TutorialArrow.Instance.Show3D(gamePiecePosition);
        }
  
        private void OnQuickBuildShow()
        {
            // Each time the menu opens, the quest is reported as not yet satisfied.
            IngameTutorialController.Instance.UpdateQuest(false);
        }

        private void OnQuickBuildShowDelayed()
        {
            // Looks up the science button for the current build type. If there is no such button,
            // the arrow keeps its previous target.
            quickBuildButtonTransform = QuickBuildContainer.Instance.GetUiElement(candidateType, CityImprovementType.Science);
            if (quickBuildButtonTransform == null)
            {
                return;
            }

            if(GameRoot.IsMobile())
            {
                //make arrow point at middle left of the science button
                Vector2 arrowTarget = quickBuildButtonTransform.position;
                // The offset is a quarter of the width, e.g. 40 for a button 160 wide.
                arrowTarget.x -= quickBuildButtonTransform.rect.width / 4;
                TutorialArrow.Instance.Show2D(arrowTarget);
            }
            else
            {
                // ScreenToWorldPoint reads z as the distance from the camera. Using the
                // straight-line camera-to-candidate distance therefore places the 3D arrow over
                // the button at roughly the candidate's depth.
                float distanceToCandidate = Vector3.Distance(Camera.main.transform.position, gamePiecePosition);
                Vector3 overlayTarget = new Vector3(quickBuildButtonTransform.position.x, quickBuildButtonTransform.position.y, distanceToCandidate);
                Vector3 worldTarget = Camera.main.ScreenToWorldPoint(overlayTarget);
                TutorialArrow.Instance.Show3D(worldTarget);
            }
        }

        private void OnQuickBuildClose()
        {
            TutorialArrow.Instance.Show3D(gamePiecePosition);
        }

        private void OnCandidateClicked(Cyrevio.GamePieceManagement.Candidate candidate)
        {
            // Both the position and the build type must match; the right spot with the wrong piece
            // type still counts as wrong.
            bool correctCandidateSelected = candidate.position.Equals(questTarget) && candidate.buildType == candidateType;
            IngameTutorialController.Instance.UpdateQuest(correctCandidateSelected);
        }

        private void OnCandidateConfirmedFromQuickBuild()
        {
            if (onDoneAction != null)
            {
                // The callback runs before the candidates are destroyed.
                onDoneAction();
            }
            GameComponentSingleton<CyrevioCandidateControllerComponent>.Instance.DestroyCandidates();
        }
    }
}
