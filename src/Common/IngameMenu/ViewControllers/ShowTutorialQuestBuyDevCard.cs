/*
 * Runs a quest in which the player buys a development card from the local player's build menu.
 * Show points the 3D arrow at the card stack, starts the Devcard_Buy quest and makes only the
 * stack clickable. A purchase confirmed through the overlay state calls the done callback, and on
 * mobile so does one confirmed through the buy card button. Hide finishes the quest and undoes
 * these hooks.
 */
using System;
using Cyrevio.Unity.UI;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Common.Tutorials;
using Common.Unity.Utilities;
using UnityEngine.UI;
using Common.Unity;
using Common.Unity.UI;
using UnityEngine;

namespace Common.IngameMenu.ViewControllers
{
	public class ShowTutorialQuestBuyDevCard : ShowTutorialQuestBase
	{
		private GameObject elementToShow;

		private Action onDoneAction;

		/// <summary>
		/// Separate from the base class flag; it limits the event hooks to the first Show call and
		/// the teardown to a matching Hide.
		/// </summary>
		private bool isShowing;

		public ShowTutorialQuestBuyDevCard(string header, string text, Action onDone) : base(header, text)
		{
			onDoneAction = onDone;

		}

	    public override void Show()
		{
            base.Show();
            Setup();

			// Looked up again on every Show, before the early return.
			elementToShow = BuildMenuGenerator.Instance.GetLocalPlayerMenu().GetDevcardStack();

			if(isShowing)
			{
				return;
			}
			isShowing = true;

			BuyDevcardOverlayState.Instance.ConfirmActionPlayed += ExecuteOnDone;

		    if (GameRoot.IsMobile())
		    {
                CyrevioButtonBase<CyrevioBuyCardButton>.Instance.OnPurchaseConfirmed += ExecuteOnDone;
		    }
		    Vector3 targetPosition = elementToShow.transform.position;

            MonoBehaviourSingleton<IngameTutorialController>.Instance.StartQuest(TutorialQuestType.Devcard_Buy);

            MonoBehaviourSingleton<TutorialArrow>.Instance.Show3D(targetPosition);
            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.DEVELOPMENTCARD_STACK);
		}

	    public override void Hide()
		{
			
			if(!isShowing)
			{
				return;
			}
			isShowing = false;
			MonoBehaviourSingleton<IngameTutorialController>.Instance.FinishQuest();

			BuyDevcardOverlayState.Instance.ConfirmActionPlayed -= ExecuteOnDone;

		    // Uses the same platform check as Show, so the mobile button hook is removed only
		    // where it was added.
		    if (GameRoot.IsMobile())
		    {
                CyrevioButtonBase<CyrevioBuyCardButton>.Instance.OnPurchaseConfirmed -= ExecuteOnDone;
		    }

			MonoBehaviourSingleton<TutorialArrow>.Instance.Hide();
			CameraController.Instance.EnableUserControlling = true;
            MonoBehaviourSingleton<IngameTutorialController>.Instance.SetClickableButton(TutorialUiReferences.UiElement.NONE);
		}

		private void ExecuteOnDone()
		{
            if (onDoneAction != null)
            {
                onDoneAction();
            }
		}
	}
}
