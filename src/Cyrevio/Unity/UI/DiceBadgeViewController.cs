/*
 * On non-desktop builds, listens for dice-rolling actions and shows the dice badge. It holds the
 * game's delayed event until the badge animation finishes, and plays the dice sound after a fixed
 * delay.
 */
using System.Collections;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Unity.Audio;

namespace Cyrevio.Unity.UI
{
	public class DiceBadgeViewController : MonoBehaviour
	{
		[SerializeField] private float waitForDiceSound = 1f;


		private void Start()
		{
			// On desktop the component removes itself before registering, so no handlers run
			// there.
			if (GameRoot.IsDesktop())
			{
				Destroy(this);
				return;
			}

			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_RollDice), gameObject, OnRollDice);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CaK_RollDice), gameObject, OnRollDiceCaK);
			// Playing the Alchemist progress card shows the dice in the CaK style, like a CaK
			// roll.
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Alchemist), gameObject, OnRollDiceCaK);
		}

		private void OnRollDice(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			ShowDice(delayedEvent, false);
		}

		private void OnRollDiceCaK(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			ShowDice(delayedEvent, true);
		}

		private void ShowDice(DelayedControllerEvent delayedEvent, bool isCak)
		{
			// Wait blocks the delayed event until Release runs in the onDone callback, after the
			// animation reports it has finished.
			delayedEvent.Wait(this);

			DiceBadgeScreen screen = ScreenManager.Instance.GetScreen<DiceBadgeScreen>("DiceBadge");
			screen.Show();
			screen.SetDice(delayedEvent.CyrevioGameState.Match.DiceValues, isCak, () =>
			{
				screen.Hide();
				delayedEvent.Release(this);
			});

			// The sound plays waitForDiceSound seconds later (1 by default), independently of the
			// animation.
			StartCoroutine(WaitForDice());
		}

		private IEnumerator WaitForDice()
		{
			yield return new WaitForSeconds(waitForDiceSound);

			AudioResources.Play(FX.DiceAction);
		}
	}
}
