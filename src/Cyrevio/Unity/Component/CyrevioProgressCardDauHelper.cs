/*
 * Decides whether a progress-card play must be confirmed before it runs. IsCardIsUsefull tests
 * only the Warlord card, which counts as useful when CakKnightActivateRule returns at least one
 * valid knight. Every other card type counts as useful. A useful card gets the caller's delegate
 * back unchanged. Otherwise the delegate is wrapped so that firing it opens a blocking
 * confirmation overlay. The test runs once, when MakeUsefullCheck builds the delegate, not when
 * the delegate fires.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.Unity.UI.Buttons;
using Common.GameLogic.Model;
using Common.Screens;
using Common.Screens.Overlay;
using UnityGameBase.Core.Globalization;

namespace Cyrevio.Unity.Component
{
	public static class CyrevioProgressCardDauHelper
	{
		public static CyrevioConfirmBuildButton.ActionPlayedDelegate MakeUsefullCheck(object creator, CyrevioConfirmBuildButton.ActionPlayedDelegate playAction, CyrevioGameState gameState, int playerId, ProgressCardType cardId)
		{
			string headline = string.Empty;
			string text = string.Empty;

			// headline and text stay empty on the useful path; CheckLordOfWar fills them only when
			// it returns false.
			if(IsCardIsUsefull(gameState, playerId, cardId, ref headline, ref text))
			{
				// If the card is usefull, fire ActionPlayedDelegate whitout any user verification
				return playAction;
			}

			return OpenConfirmDialog(creator, playAction, headline, text);
		}

		private static CyrevioConfirmBuildButton.ActionPlayedDelegate OpenConfirmDialog(object creator, CyrevioConfirmBuildButton.ActionPlayedDelegate playAction, string headline, string text)
		{
			// Nothing is shown until the button fires this wrapper, and the overlay text is fixed
			// at wrap time. Confirm plays the captured action and then closes the overlay. Cancel
			// only closes it.
			return delegate (CommonGameActionState actionState)
			{
				System.Action confirm = () => {
					playAction(actionState);
					CloseOverlay(creator);
				};

				System.Action cancel = () => {
					CloseOverlay(creator);
				};

				OverlaySetup setup =
					OverlaySetup.CreateWithOrientation(OverlayType.INGAME_BLOCKING,
						text,
						headline,
						confirm,
						cancel);

				OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, creator, setup);
			};
		}

		private static void CloseOverlay(object creator)
		{
			// Hides every WINDOW-layer overlay enqueued under this creator, not only the one
			// opened above.
			OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, creator);
		}

		private static bool IsCardIsUsefull(CyrevioGameState gameState, int playerId, ProgressCardType cardId, ref string headline, ref string text)
		{
			// Starts as true, so any card type without a case in the switch is always played
			// without a dialog.
			bool isUsefull = true;

			switch(cardId)
			{
				case ProgressCardType.Warlord:
					isUsefull = CheckLordOfWar(gameState, playerId, ref headline, ref text);
					break;
			}

			return isUsefull;
		}

		private static bool CheckLordOfWar(CyrevioGameState gameState, int playerId, ref string headline, ref string text)
		{
			List<HexGridPosition> valideKnightId = CakKnightActivateRule.GetValidKnightList(gameState, playerId);

			if(valideKnightId.Count > 0)
			{
				return true;
			}

			string key = "progresscard_helper_warlord_noKnight";

			// Both strings are localized through LString casts; only the body text depends on the
			// reason, through key.
			headline = (string)new LString("progresscard_helper_headline");
			text = (string)new LString(key);

			return false;
		}
	}
}
