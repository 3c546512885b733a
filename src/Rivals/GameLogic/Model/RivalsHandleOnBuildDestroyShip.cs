/*
 * Lets the acting player pick one of their own ships to destroy when the OnBuild destroy-ship
 * action becomes available. The action and event are stored, the possible ships are highlighted
 * for discard, and a card-click callback is registered. A tap counts only on a card owned by the
 * acting player that the rule accepts; then highlights are hidden, the callback is removed and the
 * action is played.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using UnityGameBase;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleOnBuildDestroyShip : MonoBehaviour
    {
        /// <summary>
        /// Set on availability; read by the tap handler and by PlayAction.
        /// </summary>
        private CommonGameActionState skillAction;
        private DelayedControllerEvent skillEvent;

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_OnBuild_DestroyShip), this, DestroyShipAvailable);
        }

        private void OnDestroy()
        {
            if (Application.isPlaying && (UnityPlayerController.Instance != null))
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void DestroyShipAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.skillAction = action;
            this.skillEvent = delayedEvent;

            RivalsPrincipalityView principality = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, action.PlayerId.Value);
            foreach (RivalsCardData data in action.RivalsGameActionState.ThemePirateShipDestroyShip.PossibleShips)
            {
                principality.HighlightCardAtPosition(data.GridPosition, RivalsHighlightType.Discard);
            }

            // Deregistering first keeps repeated availability from stacking callbacks.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchShip);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchShip);
        }

        private void HandleTouchShip(TouchInformation touchInfo)
        {
            RivalsGameCardComponent card = RivalsCardClick.Instance.GetTouchedCard();
            if (card == null)
            {
                return;
            }

            RivalsGameCardState state = card.currentState;

            // Cards of other players are ignored, and the callback stays registered for another
            // tap.
            if (state.CardData.OwnerPlayerID != skillAction.PlayerId)
            {
                return;
            }

            // The rule decides from the action state and the card whether the ship counts as
            // selected; false leaves the handler waiting for another tap.
            if (!OnBuildDestroyShipRule.SelectShipSuccessful(skillAction.RivalsGameActionState, state))
            {
                return;
            }

            PlayAction();
        }

        private void PlayAction()
        {
            // Hides highlights on the acting player's principality, the same one highlighted on
            // availability.
            RivalsPrincipalityView viewComp = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(skillEvent.RivalsGameState, skillAction.PlayerId.Value);
            viewComp.HideAllHighlights();
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchShip);

            UnityPlayerController.Instance.PlayAction(skillAction);
        }
    }
}
