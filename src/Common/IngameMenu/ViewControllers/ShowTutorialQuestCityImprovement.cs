/*
 * Runs a quest in which the player buys a given city improvement type. The purchase can come from
 * the improvement part of the local player's build menu or from an upgrade candidate in the quick
 * build menu. Setup starts the City_Improvement quest and points the 3D arrow at the menu entry
 * for that type; Show then hooks the quick build and buy-dialog events. Clicks tell the tutorial
 * controller whether they match the type. Opening the dialog hides the arrow, cancelling it resets
 * progress and restores the arrow, and confirming on either path calls the done callback. Hide
 * finishes the quest and unhooks everything.
 */
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GamePieceManagement;
using Cyrevio.Unity.UI;
using Common.Tutorials;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
    public class ShowTutorialQuestCityImprovement : ShowTutorialQuestBase
    {
        private CityImprovementType cityImprovementType;
        private Action onDoneAction;
        /// <summary>
        /// World position of the menu entry for the quest type, cached by Setup so that a cancelled
        /// dialog can put the arrow back.
        /// </summary>
        Vector3 cityImprovementPosition;

        private BuildCityImprovementComponent localCityImprovementComponent;

        public ShowTutorialQuestCityImprovement(string header, string text, CityImprovementType type, Action onDone) : base(header, text)
        {
            cityImprovementType = type;
            onDoneAction = onDone;
            BuildMenu menu = BuildMenuGenerator.Instance.GetLocalPlayerMenu();
            // Looked up once when the step is constructed, so the local player's build menu must
            // already exist at that point; Show and Hide reuse this reference.
            localCityImprovementComponent = menu.GetComponentInChildren<BuildCityImprovementComponent>();
        }

        public override void Show()
        {

            base.Show();
            Setup();

            // Each handler is removed before it is added, so repeated Show calls keep one
            // subscription per event.
            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent -= OnQuickBuildShow;
            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent += OnQuickBuildShow;
            QuickBuildMenu.Instance.executeAfterCandidateClick -= OnCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateClick += OnCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm -= OnCandidateConfirmedFromQuickBuild;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm += OnCandidateConfirmedFromQuickBuild;

            localCityImprovementComponent.tutorialExecuteDialogOpenEvent -= OnBuyDialogOpen;
            localCityImprovementComponent.tutorialExecuteDialogOpenEvent += OnBuyDialogOpen;
            localCityImprovementComponent.tutorialExecuteDialogConfirmEvent -= OnBuyDialogConfirm;
            localCityImprovementComponent.tutorialExecuteDialogConfirmEvent += OnBuyDialogConfirm;
            localCityImprovementComponent.tutorialExecuteDialogCancelEvent -= OnBuyDialogCancel;
            localCityImprovementComponent.tutorialExecuteDialogCancelEvent += OnBuyDialogCancel;
            localCityImprovementComponent.tutorialExecuteTypeClickedEvent -= OnBuyTypeClicked;
            localCityImprovementComponent.tutorialExecuteTypeClickedEvent += OnBuyTypeClicked;

            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(false);

        }

        public override void Hide()
        {
            // base.Hide swaps the panels back only if the base was marked as showing, while the
            // quest finish and unhooking below always run.
            base.Hide();
            MonoBehaviourSingleton<IngameTutorialController>.Instance.FinishQuest();

            MonoBehaviourSingleton<TutorialArrow>.Instance.Hide();
            QuickBuildMenu.Instance.tutorialExecuteAfterShowEvent -= OnQuickBuildShow;
            QuickBuildMenu.Instance.executeAfterCandidateClick -= OnCandidateClicked;
            QuickBuildMenu.Instance.executeAfterCandidateConfirm -= OnCandidateConfirmedFromQuickBuild;

            localCityImprovementComponent.tutorialExecuteDialogOpenEvent -= OnBuyDialogOpen;
            localCityImprovementComponent.tutorialExecuteDialogConfirmEvent -= OnBuyDialogConfirm;
            localCityImprovementComponent.tutorialExecuteDialogCancelEvent -= OnBuyDialogCancel;
            localCityImprovementComponent.tutorialExecuteTypeClickedEvent -= OnBuyTypeClicked;
            
        }

        protected override void Setup(bool showQuestPanel = true)
        {
            base.Setup(showQuestPanel);

            MonoBehaviourSingleton<IngameTutorialController>.Instance.StartQuest(TutorialQuestType.City_Improvement, onDoneAction);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(false);
            // Setup runs on every Show, so the cached arrow position is refreshed each time.
            var cityImprovementComponent = localCityImprovementComponent.GetComponentForCategory(cityImprovementType);
            cityImprovementPosition = cityImprovementComponent.transform.position;
            MonoBehaviourSingleton<TutorialArrow>.Instance.Show3D(cityImprovementPosition);
        }

        private void OnBuyTypeClicked(CityImprovementType type)
        {
            bool arg = type == cityImprovementType;
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(arg); 
        }

        private void OnBuyDialogOpen()
        {
            MonoBehaviourSingleton<TutorialArrow>.Instance.Hide();
        }


        private void OnBuyDialogConfirm()
        {
            if (onDoneAction != null) { onDoneAction(); }
        }

        private void OnBuyDialogCancel()
        {
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(false);
            MonoBehaviourSingleton<TutorialArrow>.Instance.Show3D(cityImprovementPosition);
        }

        private void OnQuickBuildShow()
        {
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(false);
        }

        private void OnCandidateClicked(Candidate candidate)
        {
            // Only an UpgradeCity candidate of the same improvement type counts; a candidate of
            // another build type reports false even if its improvement type matches.
            bool arg = candidate.buildType == Candidate.CandidateType.UpgradeCity && candidate.cityImprovementType == cityImprovementType;
            MonoBehaviourSingleton<IngameTutorialController>.Instance.UpdateQuest(arg);
        }

        private void OnCandidateConfirmedFromQuickBuild()
        {
            if(onDoneAction != null) {
                onDoneAction();
            }
        }

    }
}
