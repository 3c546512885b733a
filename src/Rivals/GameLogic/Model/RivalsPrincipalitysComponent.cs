/*
 * Keeps the on-screen principalities of both players in step with the game state held by the
 * player controller. Start subscribes handlers to many game actions and to game start and context
 * switches. Each handler reads the state carried by the delayed controller event and either
 * refreshes the views, animates resource field rotations, or flies a discarded board card to a
 * stack. Animations hold the delayed event until they finish, so the controller does not move on
 * while cards are still moving. A static Instance and several events let other components reach
 * this object and broadcast highlight and drag changes to stacks and cards.
 */
using UnityEngine;
using Common.Unity.Animation;
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Net;
using Common.GameLogic.Unity;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using GameSparks.RT;
using Rivals.Unity;
using Rivals.Unity.Components;

namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Scene-level coordinator for the two principality views; it is published through Instance
	/// when Awake runs, so there should be only one in a scene.
	/// </summary>
	public class RivalsPrincipalitysComponent: MonoBehaviour
	{
		/// <summary>
		/// View whose seat matches Principalities[0] in the game state; LoadGameState and
		/// GenerateScenarioModel both treat it as index 0.
		/// </summary>
		public RivalsPrincipalityView 					principality0;
		public RivalsPrincipalityView					principality1;
		[HideInInspector]
		public RivalsGameStackComponent					discardStackView;
		/// <summary>
		/// Set by LoadFromGame; it stops the seat swap from running twice and lets OnStartGame skip
		/// reloading a game that was already loaded.
		/// </summary>
		private bool									gameAlreadyLoaded = false;
		[HideInInspector]
		public List<RivalsGameStackComponent>			drawStackList = new List<RivalsGameStackComponent>();
		
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null before Awake runs and after this
		/// object is destroyed.
		/// </summary>
		public static RivalsPrincipalitysComponent 	Instance
		{
			get;
			private set;
		}

		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Parameterless broadcast type shared by the two hide events; listeners decide what to
		/// hide.
		/// </summary>
		public delegate void RivalsPrincipalityEvent();
		public event RivalsPrincipalityEvent OnHideAllHighlights;
		public event RivalsPrincipalityEvent OnHideCandidateHighlights;
		/// <summary>
		/// The highlight type comes last here but first in HighlightStacksOfType, which reorders
		/// the arguments when it raises the event.
		/// </summary>
		public delegate void RivalsStackTypeShowHighlightEvent (StackType stackType, RivalsThemeSetTypes?themeSet, bool abortIfEmptyStack, RivalsHighlightType type);
		public event RivalsStackTypeShowHighlightEvent OnHighlightStacksOfType;
		public delegate void RivalsDrawStackDraggableEvent (RivalsThemeSetTypes?themeSet, bool isDraggable);
		public event RivalsDrawStackDraggableEvent OnDrawStackSetDraggable;
		public delegate void RivalsStackTypeHideHighlightEvent (StackType stackType, RivalsThemeSetTypes?themeSet);
		public event RivalsStackTypeHideHighlightEvent OnHideHighlightForStacksOfType;


		/// <summary>
		/// Subscribes in Start rather than Awake, after Awake has published Instance. Each
		/// subscription is registered with this component and is dropped by RemoveSubscriptions in
		/// OnDestroy. Most actions that change resources share one animation handler. The cheat for
		/// turning a resource field also clears highlights first.
		/// </summary>
		void Start()
		{
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_HandoverResourcesToRobber), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ChooseAResource), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_MarketplaceBonusResource), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BonusResourcesAfterPlentifulHarvest), this, AnimateResourceFields);
			UnityPlayerController.Instance. WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DiceEventTradeAdvanceGainResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_DiceEventTradeAdvancePayResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardYearOfPlentyGainResource), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ResourceDistribution), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_TradeResource), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SwapHandCardPayResourcesCancel), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_CancelTradeResource), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardGoldsmithCancel), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardGoldsmith), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShip), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardInventionGainResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardTravelingMerchant), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActiveSkillLargeTradeShipCancel), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Cheat_TurnResourceField), this, AnimateResourceFieldsAndHideHighlights);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardBenjamin), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardMineralMining), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_EventCardPlague), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardDoctor), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_BuildingCardPharmacy), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActiveSkillMintTradeGold), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActiveSkillMintTradeGoldCancel), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardMerchantDefineResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardMerchantGainResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardMerchantPayResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardMerchantStoreResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_ActionCardBrigandsSelectResourceGain), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_ActionCardBrigandsSelectResourcePay), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_EventCardGiftForThePrinceGain), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardTradeMasterGainResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardTradeMasterPayResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_ActionCardVoyageOfPlunderGainResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_ActionCardVoyageOfPlunderPayResources), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardGudrunGain), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardGudrunPay), this, AnimateResourceFields);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_OnBuild_GainResources), this, AnimateResourceFields);

			// These discard handlers remove a card from a principality and animate it to a stack,
			// chosen as shown in the helpers further down.
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_DiscardBoardCard), this, OnDiscardBoardCard);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_OnBuild_DestroyShip), this, OnDestroyShip);
			
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardFeudSelectBuilding), this, OnFeudDiscardBoardCard);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_ActionCardArcherDiscardUnit), this, OnEOTArcherDiscardBoardCard);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_ActionCardArsonistDiscardBuilding), this, OnEOTArsonistDiscardBoardCard);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_EventCardRiots), this, OnRiotsDiscardBoardCardOrPayGold);

			// Actions that rebuild views from state instead of animating: a cancelled build
			// refreshes only the acting player's view, while start, relocation and region building
			// refresh both views and the advantage tokens.
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_CancelBuildChooseResource), this, OnUpdateAfterCancel);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_StartGame), this, UpdateBothPrincipalityViews);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardRelocation), this, UpdateBothPrincipalityViews);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_BuildRegions), this, UpdateBothPrincipalityViews);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ProvideStrengthAdvantage), this, OnChangedAdvantage);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ProvideTradeAdvantage), this, OnChangedAdvantage);

			UnityPlayerController.Instance.WhenGameStarted(this, OnStartGame);
			UnityPlayerController.Instance.WhenContextSwitched(this, OnContextSwitched);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_SelectResourcesForBuild), this, OnSelectResourcesForBuild);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_RearrangeRegions), this, UpdatePrincipalityViewsForActionPlayerID);
		}


		/// <summary>
		/// Controller subscriptions are dropped only if the controller still exists, because it may
		/// already be gone when the scene is torn down.
		/// </summary>
		void OnDestroy()
		{
			if (UnityPlayerController.Instance != null)
			{
				UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
			}
			Instance = null;
		}

		/// <summary>
		/// A game loaded earlier through LoadFromGame is not loaded again. Either way both views
		/// and the tokens are refreshed from the state carried by the start event.
		/// </summary>
		private void OnStartGame(DelayedControllerEvent delayedEvent)
		{
			if(!gameAlreadyLoaded)
			{
				LoadFromGame(delayedEvent.GameState.RivalsGameState);
			}
			UpdateBothPrincipalityViews(delayedEvent);
		}

		/// <summary>
		/// Swaps the world positions of the two views, and of their strength and trade advantage
		/// tokens, when the local player's index is not 0. Running it a second time would swap them
		/// back, which is why LoadFromGame calls it only once.
		/// </summary>
		private void AdjustLocalPlayerView()
		{
			if (CommonNetworking.Instance.LocalPlayer.Details.Index != 0)
			{
				Vector3 p0Pos = principality0.transform.position;
				principality0.transform.position = principality1.transform.position;
				principality1.transform.position = p0Pos;

				// The first view's token positions are saved before they are overwritten, so the
				// second view's tokens can take them afterwards.
				Vector3 src1 = principality0.tokenAdvantageStrength.transform.position;
				Vector3 trd1 = principality0.tokenAdvantageTrade.transform.position;
				principality0.tokenAdvantageStrength.transform.position = principality1.tokenAdvantageStrength.transform.position;
				principality0.tokenAdvantageTrade.transform.position = principality1.tokenAdvantageTrade.transform.position;
				principality1.tokenAdvantageStrength.transform.position = src1;
				principality1.tokenAdvantageTrade.transform.position = trd1;
			}
		}

		/// <summary>
		/// Fills each view from the state at the matching list index, passing that index as the
		/// view's seat. SnapAllChildren then runs on both views once loading is done.
		/// </summary>
		public void LoadGameState(RivalsGameState gameState)
		{
			principality0.LoadFromPrincipalityState(gameState.BoardState.Principalities[0], 0, true);
			principality1.LoadFromPrincipalityState(gameState.BoardState.Principalities[1], 1, true);
			
			principality0.SnapAllChildren();
			principality1.SnapAllChildren();
		}

		/// <summary>
		/// Order matters here: the seat swap runs only on the first load, then both views are
		/// cleared before the state is loaded into them, and only then is the flag set.
		/// </summary>
		public void LoadFromGame(RivalsGameState gameState)
		{
			if(!gameAlreadyLoaded)
			{
				AdjustLocalPlayerView();
			}

			Clear();
			LoadGameState(gameState);
			gameAlreadyLoaded = true;
		}

		/// <summary>
		/// Hands the action straight to the player controller and makes no use of the delayed
		/// event.
		/// </summary>
		private void AutoPlayAction(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			UnityPlayerController.Instance.PlayAction(action);
		}

		/// <summary>
		/// Appends principality0 and then principality1, so the list order matches the indices that
		/// LoadGameState reads back. The list must not already hold entries, or these two would not
		/// end up at indices 0 and 1.
		/// </summary>
		public void GenerateScenarioModel (ref RivalsGameState gameState)
		{
			gameState.BoardState.Principalities.Add(principality0.GeneratePrincipalityState());
			gameState.BoardState.Principalities.Add(principality1.GeneratePrincipalityState());
		}

		public void Clear()
		{
			principality0.Clear();
			principality1.Clear();
		}

		/// <summary>
		/// Asks the match state for the active player id and resolves it with the lookup below.
		/// </summary>
		public RivalsPrincipalityView GetPrincipalityForActivePlayer(RivalsGameState state)
		{
			return GetPrincipalityForPlayerId(state, state.MatchState.GetActivePlayerId(state));
		}

		/// <summary>
		/// Matches by the PlayerId stored in each principality state, not by list position. It
		/// returns null when neither of the two matches.
		/// </summary>
		public RivalsPrincipalityView GetPrincipalityForPlayerId(RivalsGameState state, int playerId)
		{
			if (state.BoardState.Principalities[0].PlayerId == playerId) 
			{
				return principality0;
			}
			else if (state.BoardState.Principalities[1].PlayerId == playerId) 
			{
				return principality1;
			}else
			{
				return null;
			}
		}

		/// <summary>
		/// Finds the view by matching PlayerId, but reads the state at list index playerId. It
		/// therefore relies on the principality for player id N sitting at index N.
		/// </summary>
		public void UpdateCurrentBoardState(RivalsGameState gameState, int playerId)
		{
			RivalsPrincipalityView principalityView = GetPrincipalityForPlayerId(gameState, playerId);
			principalityView.UpdatePrincipalityState(gameState.BoardState.Principalities[playerId]);
		}

		private void OnUpdateAfterCancel(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			UpdateCurrentBoardState(delayedEvent.RivalsGameState, action.PlayerId.Value);
		}

		private void UpdatePrincipalityViewsForActionPlayerID(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			UpdateCurrentBoardState(delayedEvent.RivalsGameState, action.PlayerId.Value);
		}

		/// <summary>
		/// Wrapper with the action handler signature so the subscription list can reuse the
		/// refresh.
		/// </summary>
		private void UpdateBothPrincipalityViews(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			UpdateBothPrincipalityViews(delayedEvent);
		}

		/// <summary>
		/// Refreshes player ids 0 and 1 and then the advantage tokens, so it assumes exactly two
		/// players with those ids.
		/// </summary>
		private void UpdateBothPrincipalityViews(DelayedControllerEvent delayedEvent)
		{
			UpdateCurrentBoardState(delayedEvent.RivalsGameState, 0);
			UpdateCurrentBoardState(delayedEvent.RivalsGameState, 1);
			UpdateAdvantageTokens(delayedEvent);
		}

		/// <summary>
		/// Creates the card being built in the acting player's view, using the selected build
		/// candidates, and then animates any resource fields whose rotation changed as payment.
		/// </summary>
		private void OnSelectResourcesForBuild(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RivalsGameState state = delayedEvent.RivalsGameState;
			RivalsGameActionState rivalsGameActionState = action.RivalsGameActionState;
			int playerId = action.PlayerId.Value;
			RivalsPrincipalityView principalityView = Instance.GetPrincipalityForPlayerId(state, playerId);
			principalityView.CreateCard(rivalsGameActionState.BuildCard.CardDefinition, playerId, rivalsGameActionState.AsBuildCandidates.Selected);
			AnimateResourceFields(action, delayedEvent);
		}
		
		/// <summary>
		/// Reacts only to leaving the action phase, and then hides the highlights of principality0
		/// alone. Contexts from other games, with no Rivals id, are ignored.
		/// </summary>
		private void OnContextSwitched(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent)
		{
			if (previousContextId.RivalsContextId.HasValue)
			{
				switch (previousContextId.RivalsContextId.Value)
				{
				case RivalsGameActionContextId.Base_ActionPhase:
					principality0.HideAllHighlights();
					break;
				}
			}
		}

		private void OnChangedAdvantage(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			UpdateAdvantageTokens(delayedEvent);
		}

		/// <summary>
		/// Passes each principality state to the view at the same index so it can show or hide its
		/// strength and trade tokens.
		/// </summary>
		private void UpdateAdvantageTokens(DelayedControllerEvent delayedEvent)
		{
			principality0.CheckShowTokens(delayedEvent.RivalsGameState.BoardState.Principalities[0], true);
			principality1.CheckShowTokens(delayedEvent.RivalsGameState.BoardState.Principalities[1], true);
		}

		private void AnimateResourceFieldsAndHideHighlights(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			HideAllHighlights();
			AnimateResourceFields(action, delayedEvent);
		}

		/// <summary>
		/// Holds the delayed event with Wait until every queued animation has finished, then
		/// releases it in the StartAnimation callback. For each card on top in each principality,
		/// the card's state is derived from its data and compared with the rotation of the
		/// component at the same grid position. Only cards whose rotation differs are queued. For
		/// example, a field whose component is at one rotation while the new state has another gets
		/// one update animation, and unchanged fields are skipped.
		/// </summary>
		private void AnimateResourceFields(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			delayedEvent.Wait(this);
			foreach (RivalsPrincipalityState principalityState in delayedEvent.RivalsGameState.BoardState.Principalities)
			{
				RivalsPrincipalityView principalityView = GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, principalityState.PlayerId);
				foreach (RivalsCardData cardData in principalityState.TopPlacedCards)
				{
					RivalsGameCardState newCardState = cardData.GetCardState(principalityState);
					RivalsGameCardComponent cardCompo = principalityView.GetCardComponentAtPosition(cardData.GridPosition);
					if (newCardState.RotationState == cardCompo.currentState.RotationState)
						continue;
					AnimationManager.Instance.AddCardUpdateAnimationToQueue(cardCompo, newCardState);
				}
			}
			// Release runs in the completion callback and not straight after the loop, so the
			// controller waits for the animations to end.
			AnimationManager.Instance.StartAnimation(()=>{
				delayedEvent.Release(this);
			});
		}

		/// <summary>
		/// Like the other raise methods below, it does nothing when no listener has subscribed.
		/// </summary>
		public void HideAllHighlights()
		{
			if (OnHideAllHighlights != null)
			OnHideAllHighlights.Invoke();
		}

		/// <summary>
		/// Turns off dragging of placed cards in both views at once.
		/// </summary>
		public void DisableDragForAllPlacedCards()
		{
			principality0.DisableDragForPlacedCards();
			principality1.DisableDragForPlacedCards();
		}

		/// <summary>
		/// The defaults, no theme set and no abort on empty stacks, apply to every stack of the
		/// given type.
		/// </summary>
		public void HighlightStacksOfType(StackType stackType, RivalsHighlightType type, RivalsThemeSetTypes?themeSet = null, bool abortIfEmptyStack = false)
		{
			if(OnHighlightStacksOfType != null)
			OnHighlightStacksOfType.Invoke(stackType, themeSet, abortIfEmptyStack, type);
		}

		public void SetDrawStacksDraggable(bool isDraggable, RivalsThemeSetTypes?themeSet = null)
		{
			if(OnDrawStackSetDraggable != null)
			OnDrawStackSetDraggable.Invoke(themeSet, isDraggable);
		}

		public void HideHighlightForStacksOfType(StackType stackType, RivalsThemeSetTypes?themeSet = null)
		{
			if(OnHideHighlightForStacksOfType != null)
			OnHideHighlightForStacksOfType.Invoke(stackType, themeSet);
		}


		public void HideCandidateHighlights()
		{
			if (OnHideCandidateHighlights != null)
				OnHideCandidateHighlights.Invoke();
		}

		/// <summary>
		/// A later discard stack replaces an earlier one. A draw stack is added only once, so
		/// registering it again does not shift the indices of the others.
		/// </summary>
		public void RegisterStack(RivalsGameStackComponent stackView)
		{
			if (stackView.stackType == StackType.DiscardStack)
				discardStackView = stackView;
			if (stackView.stackType == StackType.DrawStack && !drawStackList.Contains(stackView))
				drawStackList.Add(stackView);
		}

		/// <summary>
		/// A feud selects a building and sends it back to a draw stack. The archer and arsonist
		/// handlers below do the same for their chosen unit or building, each with its own stack
		/// index.
		/// </summary>
		private void OnFeudDiscardBoardCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RivalsCardData cardData = action.RivalsGameActionState.AsFeud.SelectedCard;
			// StackIndex is nullable and read with .Value, so these actions must carry a stack
			// index.
			int drawStackIndex = action.RivalsGameActionState.AsFeud.StackIndex.Value;
			AnimateDiscardBoardCardToDrawStack(action, delayedEvent, cardData, drawStackIndex);
		}

		private void OnEOTArcherDiscardBoardCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RivalsCardData cardData = action.RivalsGameActionState.EotArcherDestroyUnit.ChosenUnit;
			int drawStackIndex = action.RivalsGameActionState.EotArcherDestroyUnit.StackIndex.Value;
			AnimateDiscardBoardCardToDrawStack(action, delayedEvent, cardData, drawStackIndex);
		}

		private void OnEOTArsonistDiscardBoardCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RivalsCardData cardData = action.RivalsGameActionState.EotArsonistDestroyBuilding.ChosenBuilding;
			int drawStackIndex = action.RivalsGameActionState.EotArsonistDestroyBuilding.StackIndex.Value;
			AnimateDiscardBoardCardToDrawStack(action, delayedEvent, cardData, drawStackIndex);
		}

		/// <summary>
		/// These two handlers send the card to the discard stack instead of a draw stack, unless an
		/// open build stack takes it.
		/// </summary>
		private void OnDiscardBoardCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RivalsCardData cardData = action.RivalsGameActionState.ChosenBoardCard.CardData;
			AnimateDiscardBoardCard(action, delayedEvent, cardData);
		}

		private void OnDestroyShip(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			RivalsCardData cardData = action.RivalsGameActionState.ThemePirateShipDestroyShip.SelectedShip;
			AnimateDiscardBoardCard(action, delayedEvent, cardData);
		}

		/// <summary>
		/// An open build stack for the card's theme definition takes priority. Only when there is
		/// none is the draw stack at drawStackIndex used. For example, index 2 with no open build
		/// stack selects the third registered draw stack, so the index must be within
		/// drawStackList.
		/// </summary>
		private void AnimateDiscardBoardCardToDrawStack(CommonGameActionState action, DelayedControllerEvent delayedEvent, RivalsCardData cardData, int drawStackIndex)
		{
			RivalsGameStackComponent targetStack = GetOpenBuildStackForOpenBuildStackCard(delayedEvent.RivalsGameState, cardData);
			if(targetStack == null)
				targetStack = drawStackList[drawStackIndex];
			MoveCardToStack(delayedEvent, cardData, targetStack, action.PlayerId.Value);
		}

		/// <summary>
		/// Falls back to the registered discard stack. If none has registered, the card is removed
		/// without any animation by MoveCardToStack.
		/// </summary>
		private void AnimateDiscardBoardCard(CommonGameActionState action, DelayedControllerEvent delayedEvent, RivalsCardData cardData)
		{
			RivalsGameStackComponent targetStack = GetOpenBuildStackForOpenBuildStackCard(delayedEvent.RivalsGameState, cardData);
			if(targetStack == null)
				targetStack = discardStackView;

			MoveCardToStack(delayedEvent, cardData, targetStack, action.PlayerId.Value);
		}

		/// <summary>
		/// Returns a build-menu stack only when the game state lists open build stacks and one is
		/// keyed by the card's theme definition id. Otherwise it returns null.
		/// </summary>
		private RivalsGameStackComponent GetOpenBuildStackForOpenBuildStackCard(RivalsGameState gameState, RivalsCardData cardData)
		{
			if(gameState.OpenBuildStacks != null && gameState.OpenBuildStacks.ContainsKey(cardData.ThemeCardDefinition.Id))
			{
				return RivalsBuildMenu.Instance.GetBuildStackForCardID(cardData.ThemeCardDefinition.Id);
			}

			return null;
		}

		/// <summary>
		/// The card component is looked up in the owner view by grid position, where the owner is
		/// the acting player's principality.
		/// </summary>
		private void MoveCardToStack(DelayedControllerEvent delayedEvent, RivalsCardData cardData, RivalsGameStackComponent targetStack, int playerID)
		{
			RivalsPrincipalityView principalityView = GetPrincipalityForPlayerId(delayedEvent.RivalsGameState, playerID);
			RivalsGameCardComponent cardCompo = principalityView.GetCardComponentAtPosition(cardData.GridPosition);
			// With no target stack the component is removed from the view at once, and the
			// follow-up check runs synchronously.
			if(targetStack == null)
			{
				principalityView.RemoveCardComponentAtPosition(cardCompo.currentState.CardData.GridPosition);
				CheckPrincipalityUpdateAfterDiscard(delayedEvent, cardData);
			}else
			{
				CyrevioGameCardAnimator		cardAnimator = cardCompo.GetComponent<CyrevioGameCardAnimator>();
				Transform					targetTransform = targetStack.transform;
				// The card shrinks to 95 percent of the stack's world scale. With a stack of lossy
				// scale (1, 1, 1) it lands at (0.95, 0.95, 0.95) after 0.7 seconds.
				Vector3 					targetScale = targetTransform.lossyScale * 0.95f;
				// The card is taken out of the view's placed-card map before the animation starts,
				// so lookups by this grid position no longer find the moving card. The GameObject
				// itself is destroyed only when the tween completes.
				principalityView.GetPlacedCardComponents().Remove(cardData.GridPosition);
				cardAnimator.AnimateTo(targetTransform.position, targetScale, 0.7f, false, delegate(AbstractGoTween tween) {
					Destroy(cardCompo.gameObject);
					CheckPrincipalityUpdateAfterDiscard(delayedEvent, cardData);
				});
			}
		}

		/// <summary>
		/// Looks up the owner's principality state by the card's owner id and checks whether the
		/// state still holds a card at the vacated grid position. If it does, both views are
		/// refreshed so that card shows up; if not, nothing further happens.
		/// </summary>
		private void CheckPrincipalityUpdateAfterDiscard(DelayedControllerEvent delayedEvent, RivalsCardData cardData)
		{
			RivalsPrincipalityState ps = delayedEvent.RivalsGameState.GetPrincipalityStateForPlayer(cardData.OwnerPlayerID.Value);
			RivalsGameCardState cs = RivalsPrincipalityManager.cards.GetCardAtPosition(ps, cardData.GridPosition);
			if(cs != null) UpdateBothPrincipalityViews(delayedEvent);
		}

		/// <summary>
		/// Resource animation starts first and holds the delayed event. A unit is discarded only
		/// when one was chosen, so when no unit was chosen only the resource change is animated.
		/// </summary>
		private void OnRiotsDiscardBoardCardOrPayGold(CommonGameActionState action, DelayedControllerEvent delayedEvent)
		{
			AnimateResourceFields(action, delayedEvent);
			RivalsCardData cardData = action.RivalsGameActionState.EotRiotsPayRegions.ChosenUnit;
			if(cardData != null)
			{
				// DropStackIndex is read directly here, unlike the nullable stack index read by
				// the other discard handlers.
				int drawStackIndex = action.RivalsGameActionState.EotRiotsPayRegions.DropStackIndex;
				AnimateDiscardBoardCardToDrawStack(action, delayedEvent, cardData, drawStackIndex);
			}
		}
	}
}
