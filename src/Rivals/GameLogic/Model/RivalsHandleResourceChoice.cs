/*
 * Lets a player pick resource cards from their own principality. StartResourceChoice highlights
 * the eligible region cards and hooks a click handler; each valid click is offered to a
 * RivalsResourceChoice, and the accepted card is animated turning up. When that tween completes,
 * the code asks the choice whether enough resources are selected. Once enough are chosen, the
 * callback receives the selected cards and Reset clears the shared state and the click hook.
 * StartResourceChoice must run first, because the handler ignores clicks while resourceChoice is
 * null.
 */
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;
using UnityEngine;
using Common.Unity;
using Common.Unity.Utilities;
using Common.GameLogic.Model;
using UnityGameBase;
using System;
using System.Collections.Generic;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleResourceChoice : MonoBehaviourSingleton<RivalsHandleResourceChoice>
    {
        private RivalsResourceChoice resourceChoice;
        private Action<List<RivalsCardData>> selectionDoneCallback;
        private CommonGameState gameState;
        /// <summary>
        /// -1 means no choice is in progress, and Reset restores it.
        /// </summary>
        private int playerID = -1;
        private RivalsPrincipalityView principalityView;

        /// <summary>
        /// True while a card's turn-up tween runs, so that clicks during the animation are ignored.
        /// </summary>
        private bool isAnimating;

        /// <summary>
        /// The click singleton may already be gone during teardown, hence the null check.
        /// </summary>
        protected override void OnDestroy()
        {
            if (RivalsCardClick.Instance != null)
            {
                RivalsCardClick.Instance.DeregisterCardClick(HandleTouchResource);
            }
            base.OnDestroy();
        }

        public void StartResourceChoice(RivalsResourceChoice _resourceChoice, CommonGameState _gameState, int _playerID, Action <List<RivalsCardData>> _selectionDoneCallback)
        {
            resourceChoice = _resourceChoice;
            selectionDoneCallback = _selectionDoneCallback;
            gameState = _gameState;
            playerID = _playerID;
            principalityView = RivalsPrincipalitysComponent.Instance.GetPrincipalityForPlayerId(gameState.RivalsGameState, playerID);

            RivalsPrincipalityState principalityState = _gameState.RivalsGameState.GetPrincipalityStateForPlayer(_playerID);
            List<RivalsCardData> regionCards = RivalsPrincipalityManager.regions.GetRegionCardsIncludingSpecial(principalityState);
            
            foreach (RivalsCardData cardData in regionCards)
            {
                RivalsGameCardComponent card = principalityView.GetCardComponentAtPosition(cardData.GridPosition);

                // Cards with no view or a rotation total of 3 or more get no highlight. This only
                // affects highlighting; on a click, resourceChoice decides whether the card is
                // accepted.
                if(card == null || card.currentState.GetTotalAttributeAmountFromRotation() >= 3)
                {
                    continue;
                }

                if (!resourceChoice.IsResourceTypeAllowed(cardData))
                {
                    continue;
                }
                
                card.ShowHighlight(RivalsHighlightType.GainResources);
            }
            
            // Removing any earlier registration first keeps a repeated StartResourceChoice from
            // stacking a second handler.
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchResource);
            RivalsCardClick.Instance.RegisterCardClick(HandleTouchResource);
        }

        /// <summary>
        /// HideAllHighlights needs principalityView, so it runs before the fields are cleared.
        /// </summary>
        private void Reset()
        {
            RivalsCardClick.Instance.DeregisterCardClick(HandleTouchResource);
            principalityView.HideAllHighlights();

            resourceChoice = null;
            selectionDoneCallback = null;
            gameState = null;
            playerID = -1;
            principalityView = null;
        }

        private void HandleTouchResource(TouchInformation touchInfo)
        {
            if (resourceChoice == null || isAnimating)
            {
                return;
            }

            RivalsGameCardComponent cardView = RivalsCardClick.Instance.GetTouchedCard();
            if (cardView == null)
            {
                return;
            }

            RivalsGameCardState cardState = cardView.currentState;
            // Skips cards owned by another player and cards with no owner at all.
            if (!(cardState.CardData.OwnerPlayerID.HasValue && playerID == cardState.CardData.OwnerPlayerID.Value))
            {
                return;
            }

            // A card that resourceChoice rejects gets no animation and starts no check.
            if (!resourceChoice.SuccessfullyAddedCardToSelection(cardState))
                return;

            isAnimating = true;
            RivalsHandleResourcePayment.ViewTurnResourceFieldUp(cardView, (tween) =>
            {
                // CheckEnoughGainedResources may call Reset; clearing isAnimating afterwards lets
                // later clicks through.
                CheckEnoughGainedResources();
                isAnimating = false;
            });
        }
        
        private void CheckEnoughGainedResources()
        {
            if (!resourceChoice.AreEnoughResourcesChosen())
            {
                return;
            }
            
            // The callback is optional, but Reset runs either way.
            if (selectionDoneCallback != null)
            {
                selectionDoneCallback(resourceChoice.GetSelectedCards());
            }
            Reset();
        }
    }
}
