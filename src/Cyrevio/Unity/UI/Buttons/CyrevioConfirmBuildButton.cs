/*
 * Holds one pending game action and the callback that plays it. SetAction shows the button when
 * given an action, unless a tutorial build quest is still open. A click raises OnButtonClicked,
 * passes the action to the callback and hides the button.
 */
namespace Cyrevio.Unity.UI.Buttons {
	using System;
	using Common.GameLogic.Model;
	using Common.IngameMenu.ViewControllers;
	using Common.Tutorials;
	using Common.Unity.Utilities;
	using UnityEngine;
	
	public class CyrevioConfirmBuildButton : CyrevioButtonBase<CyrevioConfirmBuildButton> {
		public delegate void ActionPlayedDelegate(CommonGameActionState action);
		
		private CommonGameActionState confirmGameAction;
		public ActionPlayedDelegate ActionPlayed;

		public event Action OnButtonClicked;
		
		/// <summary>
		/// Starts hidden until SetAction supplies an action.
		/// </summary>
		protected override void Start () {
			base.Start();
			HideButton();
		}
		
		public override void InvokeButtonAction() {
			
			// Without both an action and a callback, a click does nothing and the button keeps its
			// current visibility.
			if (confirmGameAction != null && ActionPlayed != null) {

				if (OnButtonClicked != null) {
					OnButtonClicked();
				}
				
				ActionPlayed(confirmGameAction);
				
				HideButton();
			}
		}
		
		public void SetAction(CommonGameActionState ConfirmGameAction, ActionPlayedDelegate confirmDelegate) {
			
			confirmGameAction = ConfirmGameAction;

			ActionPlayed = confirmDelegate;
			
			if (confirmGameAction != null) {
				bool tutorialRunning = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsTutorialRunning;
				bool isBuildQuest = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestEnabled(TutorialQuestType.Build);
				bool isQuestFulfilled = MonoBehaviourSingleton<IngameTutorialController>.Instance.IsQuestFulfilled();

				// During a running, unfulfilled build quest, the action and callback are still
				// stored but the button keeps its previous visibility.
				if (tutorialRunning && isBuildQuest && !isQuestFulfilled) {
					return;	
				}
				ShowButton();
			} else {
				HideButton();
			}
		}
	}
}
