/*
 * Rivals version of the quit handler. Its multiplayer warning uses Rivals text, OK/Cancel button
 * naming, no question-mark button and no back button. Its confirm and cancel actions play a click
 * sound before running the base behaviour.
 */
using Common.IngameMenu.Handlers;
using Common.Screens.Overlay;
using Common.Screens;
using Common.Unity.Audio;

namespace Rivals.Unity
{
	public class RivalsUserQuitsGameHandler : UserQuitsGameHandler
	{
		protected override void DisplayQuitMultiplayerWarning()
		{
			UnityGameBase.Core.Globalization.LString textHeaderLstring = new UnityGameBase.Core.Globalization.LString("ingame_quit_multiplayer_headline");
            UnityGameBase.Core.Globalization.LString textLstring = new UnityGameBase.Core.Globalization.LString("ingame_quit_multiplayer_description_rivals");

			OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.INGAME_ERROR, textLstring, textHeaderLstring, ConfirmAction, CancelAction);
            overlay.ButtonNaming = ButtonNaming.OK_CANCEL;
            overlay.EnableBackbutton = false;
			
			OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, this, overlay);
		}

		protected override void ConfirmAction()
		{
			AudioResources.Play(FX.ClickButton);
			// The base confirm hides the overlay and then quits the multiplayer game in the hide
			// callback.
			base.ConfirmAction();
		}

		protected override void CancelAction()
		{	
			AudioResources.Play(FX.ClickCancel);
			// Cancel only hides the warning, so the player stays in the match.
			HideOverlay();
		}
	}
}
