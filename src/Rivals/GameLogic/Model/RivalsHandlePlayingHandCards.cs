using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.Unity;
using Rivals.Unity.Components;
using UnityEngine;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.Utilities;
using Rivals.Unity.UI;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandlePlayingHandCards : MonoBehaviour
    {
        //List of all action cards -> used for easier and more extensible checks

        class ActionCardData
        {
            //enterId of the action card
            public RivalsGameActionId actionId;
            //cardId of the card itself
            public RivalsCardIds cardId;
            //currently available action for enterId
            public CommonGameActionState action;

            public ActionCardData(RivalsGameActionId pActionId, RivalsCardIds pCardId)
            {
                actionId = pActionId;
                cardId = pCardId;
            }
        }

        /// <summary>
        /// Pairs each entry action id with the card it belongs to. Start subscribes to every action
        /// id here, and PlayActionCard matches hand cards by cardId, so a new action card needs an
        /// entry in this list.
        /// </summary>
        private List<ActionCardData> actionCardDataList = new List<ActionCardData>()
        {
            new ActionCardData(RivalsGameActionId.Base_ActionCardBrigittaEnter, RivalsCardIds.BrigittaTheWiseWoman),
            new ActionCardData(RivalsGameActionId.Base_ActionCardScoutEnter, RivalsCardIds.Scout),
            new ActionCardData(RivalsGameActionId.Base_ActionCardGoldsmithEnter, RivalsCardIds.Goldsmith),
            new ActionCardData(RivalsGameActionId.Base_ActionCardMerchantCaravanEnter, RivalsCardIds.MerchantCaravan),
            new ActionCardData(RivalsGameActionId.Base_ActionCardRelocationEnter, RivalsCardIds.Relocation),

            new ActionCardData(RivalsGameActionId.EOP_ActionCardBenjamin, RivalsCardIds.EOP_Benjamin),
            new ActionCardData(RivalsGameActionId.EOP_ActionCardMineralMiningEnter, RivalsCardIds.EOP_MineralMining),
            new ActionCardData(RivalsGameActionId.EOP_ActionCardGuidoEnter, RivalsCardIds.EOP_Guido),
            new ActionCardData(RivalsGameActionId.EOP_ActionCardGustavEnter, RivalsCardIds.EOP_Gustav),
            new ActionCardData(RivalsGameActionId.EOP_ActionCardThreeFieldSystemEnter, RivalsCardIds.EOP_ThreeFieldSystem),
            new ActionCardData(RivalsGameActionId.EOP_ActionCardDoctorEnter, RivalsCardIds.EOP_Doctor),

            new ActionCardData(RivalsGameActionId.EOG_ActionCardReiner, RivalsCardIds.EOG_Reiner),
            new ActionCardData(RivalsGameActionId.EOG_ActionCardMerchantEnter, RivalsCardIds.EOG_Merchant),
            new ActionCardData(RivalsGameActionId.Theme_ActionCardBrigandsEnter, RivalsCardIds.EOG_Brigands),
            new ActionCardData(RivalsGameActionId.EOG_ActionCardTradeMasterEnter, RivalsCardIds.EOG_TradeMaster),

            new ActionCardData(RivalsGameActionId.EOT_ActionCardVoyageOfPlunderEnter, RivalsCardIds.EOT_VoyageOfPlunder),
            new ActionCardData(RivalsGameActionId.EOG_ActionCardGudrunEnter, RivalsCardIds.EOG_Gudrun),
            new ActionCardData(RivalsGameActionId.EOT_ActionCardTraitorEnter, RivalsCardIds.EOT_Traitor),
            new ActionCardData(RivalsGameActionId.EOT_ActionCardArcherEnter, RivalsCardIds.EOT_Archer),
            new ActionCardData(RivalsGameActionId.EOT_ActionCardArsonistEnter, RivalsCardIds.EOT_Arsonist),
            new ActionCardData(RivalsGameActionId.EOT_ActionCardSebastian, RivalsCardIds.EOT_Sebastian)

        };

        //card that was currently last selected
        private RivalsGameCardComponent lastSelectedCard;

        //BuildHandCard state or null if not available
        private CommonGameActionState buildHandCardAction;

        //Last DelayedEvent that was used->used for playing action cards from hand
        private DelayedControllerEvent lastDelayedEvent;

        //index position of the card that was selected by drag n drop
        private int lastSelectedCardIndex = -1;

        //list of all index position in hand cards that are playable at the moment
        private List<int> handCardIndicesPossibleToBePlayed;

        private void Start()
        {
            //BuildHandCard Registration
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildHandCard), this, OnBuildHandCardAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildHandCard), this, OnBuildHandCardNotAvailable);

            //Register Actioncards in list
            foreach (var targetAction in actionCardDataList)
            {
                UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(targetAction.actionId), this, OnEnterActionCardAvailable);
                UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(targetAction.actionId), this, OnEnterActionCardUnavailable);
            }
            
        }

        void OnDisable()
        {
            // OnDisable can also run while the scene is being torn down, when the controller
            // instance may already be gone.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                // Drops every availability callback that Start registered with this component as
                // the owner.
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnBuildHandCardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            //Store for later use
            buildHandCardAction = action;
            // Kept because PlayActionCard and candidate creation later read the game state and
            // player id from the most recent event.
            lastDelayedEvent = delayedEvent;
            CheckHandCardsPlayable(buildHandCardAction, delayedEvent);
        }

        private void OnBuildHandCardNotAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            buildHandCardAction = null;
            // buildHandCardAction is null at this point, so, as with an unavailable action card,
            // the playable set is only cleared when nothing else remains available.
            CheckHandCardsPlayable(buildHandCardAction, delayedEvent);
        }

        private void OnEnterActionCardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Only Rivals action ids are registered in Start, so the nullable id has a value here.
            RivalsGameActionId id = action.CommonActionId.RivalsActionId.Value;
            //Find entry and store available action state that can be triggered
            foreach (var cardDataEntry in actionCardDataList)
            {
                if (cardDataEntry.actionId == id)
                    cardDataEntry.action = action;
            }

            // Replaces the stored event, so a later play always uses the newest game state.
            lastDelayedEvent = delayedEvent;
            //Decide what to do
            CheckHandCardsPlayable(action, delayedEvent);

        }

        private void OnEnterActionCardUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsGameActionId id = action.CommonActionId.RivalsActionId.Value;
            //find entry and reset action state
            foreach (var cardDataEntry in actionCardDataList)
            {
                if (cardDataEntry.actionId == id)
                    cardDataEntry.action = null;
            }
            // Passing null here means that if another action card or the build action is still
            // available, the else branch is skipped, so the fan keeps its current playable set
            // rather than being recomputed.
            CheckHandCardsPlayable(null, delayedEvent);
        }

        private void CheckHandCardsPlayable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            //if neither action card pallalbe nor build hand card
            if (!IsAnyActionCardPlayable() && buildHandCardAction == null)
            {
                DeregisterFromCardFanSelection();
                // No indices are passed when nothing is playable.
                RivalsCardFanComponent.Instance.SetCardsPlayable(false, null);
            }
            else if (action != null) //Either action card or build hand card
            {
                SafeRegisterToCardFanSelection();

                //set playable only playable cards
                handCardIndicesPossibleToBePlayed = BaseBuildHandCardRule.GetPlayableHandCardsIndices(delayedEvent.GameState, action.PlayerId.Value);
                RivalsCardFanComponent.Instance.SetCardsPlayable(true, handCardIndicesPossibleToBePlayed);

            }
        }

        //currently there is one or more action cards playable
        private bool IsAnyActionCardPlayable()
        {
            foreach (var target in actionCardDataList)
            {
                if (target.action != null)
                    return true;
            }
            return false;
        }

        private void SafeRegisterToCardFanSelection()
        {
            // Removing first keeps each handler attached at most once, since this runs on every
            // availability change; removing a handler that was never added does nothing.
            DeregisterFromCardFanSelection();
            RivalsCardFanComponent.Instance.dragAndPlay.OnDraggedCardPreparedToBePlayed += OnHandCardPrepareToBePlayed;
            RivalsCardFanComponent.Instance.dragAndPlay.OnTryToPlayHandCard += PlayLastSelectedCard;
        }

        private void DeregisterFromCardFanSelection()
        {
            RivalsCardFanComponent.Instance.dragAndPlay.OnDraggedCardPreparedToBePlayed -= OnHandCardPrepareToBePlayed;
            RivalsCardFanComponent.Instance.dragAndPlay.OnTryToPlayHandCard -= PlayLastSelectedCard;
        }

        private void OnHandCardPrepareToBePlayed(RivalsGameCardComponent cardCompo)
        {
            lastSelectedCard = cardCompo;
            lastSelectedCardIndex = RivalsCardFanComponent.Instance.displayAndZoom.GetIndexForCardViewOject(cardCompo.gameObject);


            // Only non-action cards get grid candidates while dragging; action cards are resolved
            // on drop by PlayActionCard.
            if (!cardCompo.currentState.CardData.GetCardDefinition().IsActionCard())
            {
                //Set Selected card def in Action->own card is not actual defined
                buildHandCardAction.RivalsGameActionState.BuildCard.CardDefinition = cardCompo.currentState.CardData.ThemeCardDefinition;
                //Store index of card for later use -> the actual selection triggers the build hand events
                buildHandCardAction.RivalsGameActionState.HandCardIndex = lastSelectedCardIndex;
                // Together with the definition and hand index above, this marks the build action
                // as coming from a hand card before candidates are created from it.
                buildHandCardAction.RivalsGameActionState.BuildCard.PlayCard = true;
                //Toggle available candidates
                RivalsCandidateControllerComponent.Instance.CreateCardCandidates(cardCompo.currentState.CardData, buildHandCardAction, lastDelayedEvent);
            }
        }

        private void ResetLastSelectedCard()
        {
            lastSelectedCard = null;
            // -1 marks that no card is selected.
            lastSelectedCardIndex = -1;
        }

        public bool PlayLastSelectedCard(RivalsGameCardComponent playedCardComponent)
        {
            //Various checks to be more safe -> rarely gets to this point but does from time to time
            if (lastSelectedCard == null)
                return false;

            // The drop has to match the most recent drag-prepared card, and its index must still
            // be in the playable set.
            if (handCardIndicesPossibleToBePlayed == null)
                return false;
            if (!handCardIndicesPossibleToBePlayed.Contains(lastSelectedCardIndex))
                return false;
            if (playedCardComponent == null)
                return false;
            //get locally the card
            RivalsGameCardDefinition cardDef = lastSelectedCard.currentState.CardData.GetCardDefinition();

            //check card to see what has to be done
            if (cardDef == null)
                return false;

            if (cardDef.IsActionCard())
            {
                // Action cards need no grid candidate; the matching available action is played
                // directly.
                PlayActionCard(lastSelectedCard, lastSelectedCardIndex);
                return true;
            }
            else
            {
                if (buildHandCardAction == null)
                    return false;

                bool success = BuildHandCard(lastSelectedCard, lastSelectedCardIndex);

                if (success)
                {
                    // Cleared after playing so the same build action cannot be played again before
                    // the next availability callback supplies a fresh one.
                    buildHandCardAction = null;
                    return true;
                }
                else
                    return false;

            }
        }


        //Built the currently selected card on the previously toggled candidates
        //if drag position is not valid -> no action is played
        private bool BuildHandCard(RivalsGameCardComponent playedCardComponent, int handCardIndex)
        {
            //check if valid placement candidate was toggled
            var candidate = RivalsCardClick.Instance.GetTouchedCandidate();


            if (candidate == null || buildHandCardAction == null)
                return false;

            // The selected card data must be a key in the candidate map; the dictionary indexer
            // throws if it is missing.
            List<CardGridPosition> positionList = buildHandCardAction.RivalsGameActionState.AsBuildCandidates.CardCandidatesMap[playedCardComponent.currentState.CardData];
            foreach (var position in positionList)
            {
                // The drop counts only when the touched candidate is one of this card's listed
                // positions; otherwise nothing is played and false is returned.
                if (position.Equals(candidate.PositionOnGrid))
                {
                    BaseBuildRule.SetSelectedCandidatePosition(position, buildHandCardAction);
                    //Call setter to ensure event for animation is invoked which will play the targeted action
                    RivalsCardFanComponent.Instance.dragAndPlay.SetLastSelectedCandidate(candidate);
                    UnityPlayerController.Instance.PlayAction(buildHandCardAction);
                    return true;
                }
            }
            return false;
        }

        private void PlayActionCard(RivalsGameCardComponent playedCardComponent, int handCardIndex)
        {
            CommonGameActionState stateToUse = null;
            //find registered available action for the card
            int playerId = lastDelayedEvent.PlayerId;

            foreach (var cardData in actionCardDataList)
            {            
                if (cardData.action != null)
                {
                    // The loop does not break, so if several available entries match the card at
                    // this index, the last one in the list wins.
                    if (BaseBuildHandCardRule.IsCardAtGivenIndexMatching(lastDelayedEvent.RivalsGameState, playerId, handCardIndex, cardData.cardId))
                        stateToUse = cardData.action;
                }
            }
          
            //play entry if available
            if (stateToUse != null)
            {
                // Tells the action which hand card is being played.
                stateToUse.RivalsGameActionState.HandCardIndex = handCardIndex;
                UnityPlayerController.Instance.PlayAction(stateToUse);

            }
        }
    }
}
