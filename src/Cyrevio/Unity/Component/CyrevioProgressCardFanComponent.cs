/*
 * Shows the local player's progress cards as one stack per card type and turns a tap on a stack
 * into a pending action on CyrevioConfirmBuildButton. CreateGameActions subscribes the handlers to
 * controller events. Game start and the StartGame or Cheat actions reload the card list and
 * rebuild the stacks. The PlayProgressCard events fill and clear the list of playable actions and
 * the game state used for the usefulness check. A discard request switches the fan into discard
 * mode, where a tap fills the stored discard action instead. The fan stays in discard mode until
 * the local player's discard is played.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Common.Unity;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using UnityEngine;
using System.Linq;
using Cyrevio.Unity.Components;

namespace Cyrevio.Unity.Component
{
	public class CyrevioProgressCardFanComponent : BaseCardFanComponent
	{
		/// <summary>
		/// Card list the stacks are built from. It is replaced on start, on refresh and in the
		/// tutorial, and it is edited in place by HandleAddCards and HandleRemoveCards.
		/// </summary>
		private List<GameCard> playerProgressCards;
		/// <summary>
		/// Discard action received in ChooseDiscardProgressCard; only used while isDiscardMode is
		/// true.
		/// </summary>
		private CommonGameActionState playAction;
		/// <summary>
		/// Game state passed to the usefulness check; null whenever no progress card can be played.
		/// </summary>
		private CyrevioGameState gameStateToCheckUsefull;
		private bool isDiscardMode;

		protected override bool IsResourceCardFan { get { return false; } }

		public static CyrevioProgressCardFanComponent Instance { get; private set; }

		#region MonoBehaviour
		private void Awake()
		{
			// Static access point; the component that runs Awake last owns Instance.
			CyrevioProgressCardFanComponent.Instance = this;
		}
		#endregion

		protected override void CreateGameActions()
		{
			UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartGame), this, UpdateCardsFromAction);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Cheat), this, UpdateCardsFromAction);

			UnityPlayerController.Instance.WhenListOfActionsIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard), this, PlayProgressCardAvailable);
			UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard), this, PlayProgressCardNotAvailable);

			UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DiscardProgressCards), this, ChooseDiscardProgressCard);
			UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DiscardProgressCards), this, CardDiscarded);
		}

		protected override void HandleCardSelection(GameObject cardObject)
		{
			CyrevioGameCardComponent gameCard = cardObject.GetComponentInChildren<CyrevioGameCardComponent>();
			if(gameCard != null
					&& CyrevioConfirmBuildButton.Instance != null
					&& PlayerTurnButton.Instance != null)
			{
				// In discard mode the tap completes the stored discard action; playable-card
				// actions in cardActions are ignored.
				if(isDiscardMode)
				{
					//Update Action
					playAction.CyrevioGameActionState.AsProgressCardDiscard.GameCard = gameCard.GameCard;
					// A stack holds several card ids, and the first id gathered by UpdateCards is
					// the card that gets discarded.
					playAction.CyrevioGameActionState.AsProgressCardDiscard.GameCard.Id = gameCard.CardIds[0];
					CyrevioConfirmBuildButton.Instance.SetAction(playAction, delegate (CommonGameActionState confirmedAction)
					{
						UnityPlayerController.Instance.PlayAction(confirmedAction);
						ZoomFan(false);
					});
				}
				else
				{
					// Picks the first available action whose card type matches the tapped stack.
					// If none matches, the confirm button keeps its current action.
					foreach(CommonGameActionState action in cardActions)
					{
						if(gameCard.GameCard.AsProgressCard.CardType == action.CyrevioGameActionState.AsPlayCard.Card.AsProgressCard.CardType)
						{
							CyrevioConfirmBuildButton.ActionPlayedDelegate methodAfterUseCheck = delegate (CommonGameActionState confirmedAction)
							{
								UnityPlayerController.Instance.PlayAction(confirmedAction);
								ZoomFan(false);
							};

							// The usefulness check runs here, at selection time. A Warlord without
							// valid knights therefore gets a confirmation dialog before PlayAction
							// runs.
							CyrevioConfirmBuildButton.Instance.SetAction(action, CyrevioProgressCardDauHelper.MakeUsefullCheck(this, methodAfterUseCheck, gameStateToCheckUsefull, action.PlayerId.Value, action.CyrevioGameActionState.AsPlayCard.Card.AsProgressCard.CardType));
							break;
						}
					}
				}
			}
		}

		protected override void HandleCardDeselection(GameObject cardObject)
		{
			// Don't close the fan if we have selected card
			if(!Common.Unity.Utilities.Utilities.IsPointerOverGameObject())
			{
				CyrevioConfirmBuildButton.Instance.SetAction(null, null);
			}
		}

		#region Card UI Management

		protected override void UpdateCards()
		{
			Reset();

			//Handle Cards in Hand
			foreach(ProgressCardType progressCardType in System.Enum.GetValues(typeof(ProgressCardType)))
			{
				// Stacks follow the declaration order of ProgressCardType, not hand order.
				// Example: Warlord ids 4 and 9 give one Warlord stack with amount 2 and ids [4,
				// 9].
				int cardsPerType = 0;
				List<int> cardIds = new List<int>();
				foreach(GameCard card in playerProgressCards)
				{
					if(progressCardType == card.AsProgressCard.CardType)
					{
						cardIds.Add(card.AsProgressCard.Id);
						cardsPerType++;
					}
				}
				if(cardsPerType > 0)
				{
					ProgressCard progressCard = ProgressCard.CreateEmpty();
					progressCard.CardType = progressCardType;
					CreateCardStack(GameCard.Create(progressCard, cardsPerType), cardIds);
				}
			}
		}

		protected override void UpdateCardComponent(GameObject cardObject, GameCard card, int stackIndex, List<int> cardIds = null)
		{
			Components.CyrevioGameCardComponent gameCard = cardObject.GetComponentInChildren<Components.CyrevioGameCardComponent>();
			if(cardIds != null)
			{
				// Keeps its own copy of the ids, so later changes to the caller's list do not
				// reach the card.
				gameCard.CardIds = new List<int>(cardIds);
			}
			gameCard.GameCard.Type = card.Type;
			gameCard.GameCard.AsProgressCard = card.AsProgressCard;

			// Only the bottom card of a stack carries the count shown for the whole stack.
			if(stackIndex == 0)
			{
				gameCard.GameCard.Amount = card.Amount;
			}
			//else unused, amount+=1 already set by first card.

			gameCard.UpdateCard();
		}

		/// <summary>
		/// handIndex counts the earlier card types the player holds. Example: holding only the
		/// first enum type and the card's type gives handIndex 1. stackIndex is the current count,
		/// capped at maxStackSize - 1; with 5 cards and a maxStackSize of 3 it is 2.
		/// </summary>
		public override void GetCardIndexPositionForCardType(GameCard card, ref int handIndex, ref int stackIndex)
		{
			int actualCardIndex = 0;
			foreach(ProgressCardType progressCardType in System.Enum.GetValues(typeof(ProgressCardType)))
			{
				int cardsPerType = 0;
				foreach(GameCard playerCard in this.playerProgressCards)
				{
					if(playerCard.AsProgressCard.CardType == progressCardType)
					{
						cardsPerType++;
					}
				}

				//While looping/searching, we advance positions always, but just stop at the right one.
				if(progressCardType == card.AsProgressCard.CardType)
				{
					handIndex = actualCardIndex;
					stackIndex = System.Math.Min(maxStackSize - 1, cardsPerType);
					break;
				}
				else if(cardsPerType > 0)
				{
					actualCardIndex++;
				}
			}
		}

		protected override void HandleAddCards(GameCard card)
		{
			this.playerProgressCards.Add(card);
		}

		protected override void HandleRemoveCards(GameCard card)
		{
			// Removes only the first card that IsSameAs matches; a card with no match leaves the
			// list unchanged.
			GameCard toRemove = this.playerProgressCards.Find(x => x.IsSameAs(card));
			if(toRemove != null)
			{
				playerProgressCards.Remove(toRemove);
			}
		}

		private void OnGameStarted(DelayedControllerEvent delayedEvent)
		{
			// The fan works only for rule sets that CyrevioGameUtils.IsCakOrCakSfExpansion
			// accepts. UpdateCardsFromAction checks this flag, so in other games it does nothing.
			enabled = CyrevioGameUtils.IsCakOrCakSfExpansion(delayedEvent.CyrevioGameState.StaticState.RuleId);
			if(enabled)
			{
				playerProgressCards = delayedEvent.CyrevioPlayerState.Inventory.Cards;
				UpdateCards();
			}
		}

		private void UpdateCardsFromAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			if(enabled)
			{
				// Always reads the local player's hand, whichever player triggered the action.
				var playerId = CommonNetworking.Instance.LocalPlayer.Details.Index;
				playerProgressCards = delayedEvent.CyrevioGameState.Player[playerId].Inventory.Cards;
				UpdateCards();
			}
		}

		private void ProgressCardWasPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			UpdateCardsFromAction(action, delayedEvent);
		}

		#endregion //Card UI Management

		#region CardAction Management
		public void PlayProgressCardAvailable(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
		{
			// Copies the list so later changes by the caller do not change the stored actions.
			this.cardActions = new List<CommonGameActionState>(actions);
			this.gameStateToCheckUsefull = delayedEvent.CyrevioGameState;
		}

		public void PlayProgressCardNotAvailable(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
		{
			cardActions.Clear();
			this.gameStateToCheckUsefull = null;
		}

		public void CardDiscarded(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
		{
			isDiscardMode = false;
			// Lets the fan be closed again; ChooseDiscardProgressCard locked it open.
			canUnselectFan = true;
			ZoomFan(false);
			UpdateCards();
			ShowAllInstances();
		}

		private void ChooseDiscardProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
		{
			playAction = state;
			// Zooms the fan open and locks it, so the player must choose a card to discard.
			ZoomFan(true);
			isDiscardMode = true;
			canUnselectFan = false;
		}
		#endregion

		#region tutorial
		protected override void UpdateCardFan(CommonGameState gameState)
		{
			// Used by the tutorial; reads the local player's cards from the given state and
			// rebuilds the stacks.
			playerProgressCards = gameState.CyrevioGameState.Player[CommonNetworking.Instance.LocalPlayer.Details.Index].Inventory.Cards;
			UpdateCards();
		}
		#endregion
	}
}
