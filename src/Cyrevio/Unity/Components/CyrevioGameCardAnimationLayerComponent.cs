/*
 * Turns game actions into card-flight animations between the local player's card fans, other
 * players' seat targets and the middle of the screen, and shows a short-lived enlarged preview of
 * cards that other players play. Start subscribes one handler per action id. Each handler works
 * out which cards move from whom to whom, then calls a Remove, Gain or Transfer method. Those
 * methods build a list of start and end transforms and hand it to the RunCardAnimations coroutine.
 * The coroutine holds the action's delayed event until every card in that list has landed, and it
 * updates the local fans as cards leave or arrive.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Component;
using Cyrevio.Unity.UI;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.Audio;
using Common.Unity.Settings;
using Common.Unity.UI;
using Common.Unity.Utilities;
using UnityEngine;
using Common.Unity.Animation;
using UnityGameBase;

#endregion

namespace Cyrevio.Unity.Components
{
    /// <summary>
    /// Singleton scene component; Instance is set in Awake, and the event subscriptions are made in
    /// Start, so actions played before Start are not animated.
    /// </summary>
    public class CyrevioGameCardAnimationLayerComponent : GameComponent<GameRoot>
    {
        /// <summary>
        /// Callback run once, after the last card of a single animation batch has landed.
        /// </summary>
        public delegate void OnAnimationFinishedDelegate();

        /// <summary>
        /// Fans chosen in OnStartGame according to the rule set; they stay null until a game state
        /// arrives there, and every animation that touches the local player uses them.
        /// </summary>
        public BaseCardFanComponent ResourceCardFanInstance         { get; private set; }
        public BaseCardFanComponent EventCardFanInstance            { get; private set; }

        public static CyrevioGameCardAnimationLayerComponent Instance { get; private set; }

        /// <summary>
        /// Prefab cloned for every flying card and for the preview card; CyrevioGameCardAnimator is
        /// looked up among its children.
        /// </summary>
        [SerializeField] public GameObject                 GameCardPrefab;

        private CyrevioBaseResourceFanComponent             baseResourceFanInstance;
        private CyrevioCakResourceFanComponent              cakResourceFanInstance;
        private CyrevioProgressCardFanComponent             progressCardFanInstance;
        private CyrevioDevCardFanComponent                  devCardFanInstance;

        /// <summary>
        /// Queues keyed by destination player id, with -1 for cards flying to the screen centre;
        /// this one and currentAnimInfos always gain and lose a key together and stay
        /// index-aligned, oldest entry first.
        /// </summary>
        private Dictionary<int, List<GameObject>>       currentGameObjects = new Dictionary<int, List<GameObject>>();
        private Dictionary<int, List<CardAnimationInfo>> currentAnimInfos  = new Dictionary<int, List<CardAnimationInfo>>();

        /// <summary>
        /// The single preview card object; null when no preview is shown.
        /// </summary>
        private GameObject                              previewCardObj;
        /// <summary>
        /// Pending timeout coroutine that removes the preview; kept so a newer preview or any
        /// available action can stop it.
        /// </summary>
        private IEnumerator                             cardPreview;

        /// <summary>
        /// Start and end transform of one flying card; all values are local to the
        /// ResourceCardsTargetGroup transform, because CreateNewGameCard parents cards there
        /// without keeping world position.
        /// </summary>
        private class CardAnimationInfo
        {
            public GameCard gameCard;
            public Vector3  fromPos   = Vector3.zero;
            public Vector3  fromScale = Vector3.zero;
            public Quaternion fromRot = Quaternion.identity;
            public Vector3  toPos     = Vector3.zero;
            public Vector3  toScale   = Vector3.zero;
            public Quaternion toRot   = Quaternion.identity;

            public CardAnimationInfo(Vector3 fromPos, Vector3 fromScale, Quaternion fromRot,
                                     Vector3 toPos, Vector3 toScale, Quaternion toRot, GameCard gameCard)
            {
                this.fromPos   = fromPos;
                this.fromScale = fromScale;
                this.fromRot   = fromRot;
                this.toPos     = toPos;
                this.toScale   = toScale;
                this.toRot     = toRot;
                this.gameCard  = gameCard;
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// On mobile the component destroys itself before caching fans or subscribing, so no card
        /// animations run there.
        /// </summary>
        private void Start()
        {
            if (GameRoot.IsMobile())
            {
                Destroy(gameObject);
                return;
            }

            // Caches the singleton fans of both rule sets; OnStartGame later picks the pair that
            // matches the game.
            baseResourceFanInstance    = CyrevioBaseResourceFanComponent.Instance;
            cakResourceFanInstance     = CyrevioCakResourceFanComponent.Instance;
            
            devCardFanInstance         = CyrevioDevCardFanComponent.Instance;
            progressCardFanInstance    = CyrevioProgressCardFanComponent.Instance;

            // The game-start callback must pick the active fans before any card handler needs
            // them.
            UnityPlayerController.Instance.WhenGameStarted(this, OnStartGame);

            // Several action ids share one handler when they animate the same kind of movement;
            // for example, every build or upgrade action only sends its cost to the centre.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartGame), this, OnGameStarted);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildSettlement), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildRoad), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuyDevelopmentCard), this, OnBuyDevelopmentCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_BuildCity), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber), this, OnHandOverResourcesToRobber);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_RobPlayer), this, OnPlayerRobbed);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_FinishTrade), this, OnTradeFinished);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Trade_Bank), this, OnTradeFinished);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DevCard_Monopoly_HandOverResourcesToPlayer), this, OnHandoverResourcesToPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_DevCard_Inventor_DistributeResources), this, OnDistributeResourcesFromBank);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuyCityImprovement), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildKnight), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildWall), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber), this, OnHandOverResourcesToRobber);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ScienceBonusDistribution), this, OnGainChoosenResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_ActivateKnight), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_UpgradeKnight), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Trade_Bank), this, OnTradeFinished);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DiscardProgressCards), this, OnDiscardProgressCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_DistributeProgressCards), this, OnDistributeProgressCards);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard), this, OnPlayProgressCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Victory), this, OnPlayProgressCard_Victory);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_DistributeMonopoly), this, OnHandoverResourcesToPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_MasterMerchant), this, OnMasterMerchantResourcesToPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity), this, OnCommercialHarborTrade);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Bishop_RobPlayers), this, OnHandoverResourcesToPlayer);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_PlayDevelopmentCard), this, OnPlayDevelopmentCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansChooseProgressCard), this, OnChoosedProgressCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildCity), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Medicine_BuildCity), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Saboteur), this, OnHandOverResourcesToSaboteur);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Wedding), this, OnHandOverResourcesForWedding);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, OnStealProgressCard);

            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildShip), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildSettlement), this, OnAnimateBuildResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Treasure_BrickWoolGrain), this, OnGainChoosenResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Treasure_ChooseResource), this, OnGainChoosenResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Treasure_GetACard), this, OnGetDevelopmentCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_Treasure_BrickWoolGrain), this, OnGainChoosenResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_Treasure_ChooseResource), this, OnGainChoosenResources);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_StartPhase_Treasure_GetACard), this, OnGetDevelopmentCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_Treasure_GetACard), this, OnChoosedProgressCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard), this, OnChoosedProgressCard);

            // The preview is dropped when the turn passes, when the game is won, or when the local
            // player does anything.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_NextPlayer), this, RemoveCardPreview);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_WinGame), this, RemoveCardPreview);
            UnityPlayerController.Instance.WhenAnyActionForLocalPlayerPlayed(this, RemoveCardPreview);
            // Stops only the timeout; a preview that is already shown stays until one of the
            // removal events above.
            UnityPlayerController.Instance.WhenAnyActionAvailable(this, AnyActionAvailable);
        }

        /// <summary>
        /// The timed removal is cancelled, so the preview then lasts until an explicit
        /// RemoveCardPreview.
        /// </summary>
        private void AnyActionAvailable(List<CommonGameActionState> states, DelayedControllerEvent delayedEvent)
        {
            if (cardPreview != null)
                StopCoroutine(cardPreview);
        }

        /// <summary>
        /// Selects the fans from the rule id: the CAK and CAK+Seafarers expansions use the CAK
        /// resource fan and progress cards; all other rules use the base resource fan and
        /// development cards. Nothing changes when the event has no game state.
        /// </summary>
        private void OnStartGame(DelayedControllerEvent delayedEvent)
        {
            if (delayedEvent.CyrevioGameState != null)
            {
                if (delayedEvent.CyrevioGameState.StaticState.RuleId.IsCakOrCakSfExpansion())
                {
                    ResourceCardFanInstance = cakResourceFanInstance;
                    EventCardFanInstance    = progressCardFanInstance;
                }
                else
                {
                    ResourceCardFanInstance = baseResourceFanInstance;
                    EventCardFanInstance    = devCardFanInstance;
                }
            }
        }

        /// <summary>
        /// Subscribed to the start action but does nothing.
        /// </summary>
        private void OnGameStarted(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
        }

        /// <summary>
        /// Discarded cards fly from the action's player to the screen centre.
        /// </summary>
        private void OnHandOverResourcesToRobber(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RemoveResources(action.CyrevioGameActionState.AsRobbedResources.ChosenResources, action.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
        }

        private void OnHandOverResourcesToSaboteur(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RemoveResources(action.CyrevioGameActionState.AsSaboteur.ChosenResources, action.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
        }

        /// <summary>
        /// The wedding gift moves from the action's player to the player whose turn it is, read
        /// from the match.
        /// </summary>
        private void OnHandOverResourcesForWedding(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            int activePlayerId = delayedEvent.CyrevioGameState.Match.GetActivePlayerId(delayedEvent.CyrevioGameState);
            CardBundleModel resources = action.CyrevioGameActionState.AsWedding.ChosenResources;
            TransferResources(resources, action.PlayerId.Value, activePlayerId, delayedEvent.PlayerId, false, null, delayedEvent);
        }

        /// <summary>
        /// Shared by all build, buy and upgrade actions; the action's resource cost flies from the
        /// builder to the centre.
        /// </summary>
        private void OnAnimateBuildResources(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RemoveResources(action.CyrevioGameActionState.AsResourceCosts, action.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
        }

        /// <summary>
        /// The development card only appears after the cost cards have all landed, because the gain
        /// is started from the removal's finish callback. It is passed as hidden, so other players'
        /// card shows its back.
        /// </summary>
        private void OnBuyDevelopmentCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RemoveResources(action.CyrevioGameActionState.AsResourceCosts, action.PlayerId.Value, delayedEvent.PlayerId, () => {
                GameCard gameCard = GameCard.Create(action.CyrevioGameActionState.AsBuyDevelopmentCard.DevelopmentCard, 1);
                GainGameCard(gameCard, action.PlayerId.Value, delayedEvent.PlayerId, true, null, delayedEvent);
            }, delayedEvent);
        }

        /// <summary>
        /// Treasure rewards of one card: the card comes from the centre without paying a cost.
        /// </summary>
        private void OnGetDevelopmentCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            GameCard gameCard = GameCard.Create(action.CyrevioGameActionState.AsBuyDevelopmentCard.DevelopmentCard, 1);
            GainGameCard(gameCard, action.PlayerId.Value, delayedEvent.PlayerId, true, null, delayedEvent);
        }

        /// <summary>
        /// Another player's card is also shown as a large preview before it flies to the centre;
        /// the local player already sees it in their own fan.
        /// </summary>
        private void OnPlayDevelopmentCard(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            GameCard card = action.CyrevioGameActionState.AsPlayCard.Card;
            if (action.PlayerId.Value != delayedEvent.PlayerId)
                ShowCardPreview(card);
            RemoveGameCard(card, action.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
        }

        /// <summary>
        /// Stolen cards fly from the robbed player to the robber. With hidden set, a viewer who is
        /// neither of them sees the card backs.
        /// </summary>
        private void OnPlayerRobbed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (action.CyrevioGameActionState.AsRobbedResources != null)
                TransferResources(action.CyrevioGameActionState.AsRobbedResources.ChosenResources, action.CyrevioGameActionState.AsRobbedResources.SelectedPlayer.Value, action.PlayerId.Value, delayedEvent.PlayerId, true, null, delayedEvent);
        }

        /// <summary>
        /// An accepted player id of -1 means no player took the trade, as with bank trades. Then
        /// the offered cards go to the centre, and the wanted cards come from the centre once they
        /// have landed.
        /// </summary>
        private void OnTradeFinished(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            int playerIdFrom = action.PlayerId.Value;
            int playerIdTo   = action.CyrevioGameActionState.AsTradeFinish.AcceptedPlayerId;

            if (playerIdTo == -1)
            {
                RemoveResources(action.CyrevioGameActionState.AsTradeFinish.Offer.Give, playerIdFrom, delayedEvent.PlayerId, () => {
                    GainResources(action.CyrevioGameActionState.AsTradeFinish.Offer.Want, playerIdFrom, delayedEvent.PlayerId, null, delayedEvent);
                }, delayedEvent);
            }
            else
            {
                // In a player-to-player trade the reverse transfer starts only after the first has
                // finished, so the two flows run one after the other.
                TransferResources(action.CyrevioGameActionState.AsTradeFinish.Offer.Give, playerIdFrom, playerIdTo, delayedEvent.PlayerId, false, () => {
                    TransferResources(action.CyrevioGameActionState.AsTradeFinish.Offer.Want, playerIdTo, playerIdFrom, delayedEvent.PlayerId, false, null, delayedEvent);
                }, delayedEvent);
            }
        }
        /// <summary>
        /// The commercial harbor swap runs like a player trade: the card owner's resource goes out
        /// first, and the chosen opponent's commodity comes back when it lands.
        /// </summary>
        private void OnCommercialHarborTrade(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            ProgressCardCommercialHarbor_GameActionState commercialState = action.CyrevioGameActionState.AsCommercialHarbor;
            int playerIdFrom = commercialState.CardOwner;
            int playerIdTo   = commercialState.ChoosenPlayer;

            TransferResources(commercialState.PlayerResource, playerIdFrom, playerIdTo, delayedEvent.PlayerId, false, () => {
                TransferResources(commercialState.OponentResource, playerIdTo, playerIdFrom, delayedEvent.PlayerId, false, null, delayedEvent);
            }, delayedEvent);
        }

        /// <summary>
        /// Starts a separate transfer for each source player, and these run at the same time. The
        /// batches share the receiver's queue entry in currentAnimInfos.
        /// </summary>
        private void OnHandoverResourcesToPlayer(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            foreach (int playerId in action.CyrevioGameActionState.AsResourcesFromPlayers.Resources.Keys)
            {
                CardBundleModel resources = action.CyrevioGameActionState.AsResourcesFromPlayers.Resources[playerId];
                TransferResources(resources, playerId, action.PlayerId.Value, delayedEvent.PlayerId, false, null, delayedEvent);
            }
        }

        private void OnDistributeResourcesFromBank(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            CardBundleModel bundle = action.CyrevioGameActionState.AsResourceDistributionFromBank.Resources;
            GainResources(bundle, action.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
        }

        private void OnMasterMerchantResourcesToPlayer(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            int fromPlayer = action.CyrevioGameActionState.AsMasterMerchant.SelectedPlayer;
            CardBundleModel resources = action.CyrevioGameActionState.AsMasterMerchant.ChosenResources;
            TransferResources(resources, fromPlayer, action.PlayerId.Value, delayedEvent.PlayerId, false, null, delayedEvent);
        }

        private void OnGainChoosenResources(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            CardBundleModel resources = action.CyrevioGameActionState.AsResourcesToChoose.ChosenResources;
            GainResources(resources, action.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
        }

        /// <summary>
        /// Discards are passed as hidden, so other players see the card's back on its way to the
        /// centre.
        /// </summary>
        private void OnDiscardProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            GameCard card = state.CyrevioGameActionState.AsProgressCardDiscard.GameCard;
            RemoveGameCard(card, state.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent, true);
        }

        private void OnPlayProgressCard_Victory(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            var card = state.CyrevioGameActionState.AsPlayCard.Card;
            RemoveGameCard(card, state.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
        }

        private void OnPlayProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // The played card is read from the game state's intermediate progress-card state, not
            // from the action.
            GameCard card = delayedEvent.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard;
            RemoveGameCard(card, state.PlayerId.Value, delayedEvent.PlayerId, null, delayedEvent);
            if (state.PlayerId.Value != delayedEvent.PlayerId)
                ShowCardPreview(card);
            AudioResources.Play(FX.OnProgressCard);
        }

        /// <summary>
        /// Each player in the dictionary gets one hidden card from the centre. The local id comes
        /// from the networking layer instead of the delayed event, so only the local seat sees the
        /// card face.
        /// </summary>
        private void OnDistributeProgressCards(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            Dictionary<int, ProgressCard> ProgressCards = state.CyrevioGameActionState.AsProgressCardDistribution.ProgressCards;
            foreach (int playerId in ProgressCards.Keys)
            {
                ProgressCard card     = ProgressCards[playerId];
                GameCard     gameCard = GameCard.Create(card, 1);
                GainGameCard(gameCard, playerId, CommonNetworking.Instance.LocalPlayer.Details.Index, true, null, delayedEvent);
            }
        }

        private void OnChoosedProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            var cards = state.CyrevioGameActionState.AsChooseProgressCard.ProgressCards;
            var type= state.CyrevioGameActionState.AsChooseProgressCard.SelectedType;
            // The chosen card is looked up in the offered cards by the selected type's value.
            var card = cards[type.Value];
            GameCard gameCard = GameCard.Create(card, 1);
            GainGameCard(gameCard, state.PlayerId.Value, delayedEvent.PlayerId, true, null, delayedEvent);
        }

        /// <summary>
        /// The spy takes the selected card from the selected player's hand and moves it to the
        /// action's player.
        /// </summary>
        private void OnStealProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            var card = state.CyrevioGameActionState.AsSpy.PlayerCards[state.CyrevioGameActionState.AsSpy.SelectedCard].AsProgressCard;
            GameCard gameCard = GameCard.Create(card, 1);
            // TransferGameCard takes the receiver before the giver, so the action's player is
            // passed as the destination and the selected player as the source.
            TransferGameCard(gameCard, state.PlayerId.Value, state.CyrevioGameActionState.AsSpy.SelectedPlayer, delayedEvent.PlayerId, true, null, delayedEvent);
        }

        #region Move GameCard Animation from Card to Card

        /// <summary>
        /// Builds a batch of one card flying from the player to the centre. With hidden set, a
        /// non-local player's card lands face down.
        /// </summary>
        public void RemoveGameCard(GameCard gameCard, int playerIdFrom, int localPlayerId, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall, bool hidden = false)
        {
            List<CardAnimationInfo> animInfos = new List<CardAnimationInfo>();
            animInfos.Add(CreateRemoveCardAnimInfo(gameCard, playerIdFrom, localPlayerId, hidden));

            StartCoroutine(RunCardAnimations(playerIdFrom, -1, localPlayerId, onFinished, delayedCall, animInfos));
        }

        /// <summary>
        /// Only one preview exists at a time: the pending timeout is stopped and the old object
        /// destroyed before a new one is built.
        /// </summary>
        public void ShowCardPreview(GameCard gameCard)
        {
            if (cardPreview != null)
                StopCoroutine(cardPreview);
            RemoveCardPreview();
            // The card is spawned at scale zero at the origin, facing the camera, so it appears to
            // grow out of nothing as it animates.
            Vector3 pos      = new Vector3(0, 0, 0);
            Vector3 scale    = Vector3.zero;
            Quaternion rot   = Quaternion.identity;
            Vector3 lookDir  = Camera.main.transform.position - pos;
            lookDir          = ResourceCardsTargetGroup.Instance.transform.InverseTransformDirection(lookDir);
            // Zeroing x in the target group's space keeps the facing direction in that group's y-z
            // plane, so the card does not turn sideways toward the camera.
            lookDir.x        = 0;
            rot              = Quaternion.LookRotation(lookDir);
            previewCardObj   = CreateNewGameCard(gameCard, pos, scale, rot);

            // Only the spawned card's screen depth is used, so the target point lies the same
            // distance from the camera.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(previewCardObj.transform.position);

            // The target screen point is at one fifth of the width and 1/1.8 of the height; on a
            // 1920x1080 view that is (384, 600).
            pos              = Camera.main.ScreenToWorldPoint(new Vector3(Camera.main.pixelWidth/5, Camera.main.pixelHeight/1.8f, screenPos.z));
            scale            = Vector3.one * 1.5f;
            lookDir          = Camera.main.transform.position - pos;
            lookDir          = ResourceCardsTargetGroup.Instance.transform.InverseTransformDirection(lookDir);
            lookDir.x        = 0;
            rot              = Quaternion.LookRotation(lookDir);
            // Clears the roll so the preview stands upright.
            rot              = Quaternion.Euler(new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, 0));
            // Converts the target to the group's local space, because the animator works on a card
            // parented to that group.
            pos              = ResourceCardsTargetGroup.Instance.transform.InverseTransformPoint(pos);

            // The preview grows to 1.5 times its size over 0.3 seconds, not scaled by the
            // animation speed setting, and nothing runs when it finishes.
            CyrevioGameCardAnimator animator = previewCardObj.GetComponent<CyrevioGameCardAnimator>();
            if (animator != null)
                animator.AnimateTo(pos, scale, rot, 0.3f, (foo) => {
                });
            else
                Debug.LogWarning("No card animator found!");

            // Without any later event, the preview disappears after 10 seconds.
            cardPreview = WaitAndRemoveCardPreview(10f);
            StartCoroutine(cardPreview);
        }

        /// <summary>
        /// Clears its own handle after removing the preview, so later stops do not target a
        /// finished coroutine.
        /// </summary>
        private IEnumerator WaitAndRemoveCardPreview(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            RemoveCardPreview();
            cardPreview = null;
        }

        /// <summary>
        /// Signature matching the action callbacks, so the parameterless removal can be subscribed.
        /// </summary>
        private void RemoveCardPreview(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            RemoveCardPreview();
        }
        
        private void RemoveCardPreview()
        {
            if (previewCardObj != null)
            {
                GameObject.Destroy(previewCardObj);
                previewCardObj = null;
            }
        }

        /// <summary>
        /// One card flies from the screen centre to the player. With hidden set, it lands face down
        /// for anyone but the local receiver.
        /// </summary>
        public void GainGameCard(GameCard gameCard, int playerIdTo, int localPlayerId, bool hidden, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall)
        {
            List<CardAnimationInfo> animInfos = new List<CardAnimationInfo>();
            animInfos.Add(CreateGainCardAnimInfo(gameCard, playerIdTo, localPlayerId, hidden));

            StartCoroutine(RunCardAnimations(-1, playerIdTo, localPlayerId, onFinished, delayedCall, animInfos));
        }

        /// <summary>
        /// The receiver comes before the giver in this parameter list, unlike TransferResources.
        /// </summary>
        public void TransferGameCard(GameCard gameCard, int playerIdTo, int playerIdFrom, int localPlayerId, bool hidden, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall)
        {
            List<CardAnimationInfo> animInfos = new List<CardAnimationInfo>();
            animInfos.Add(CreateTransferCardAnimInfo(gameCard, playerIdFrom, playerIdTo, localPlayerId, hidden));

            StartCoroutine(RunCardAnimations(playerIdFrom, playerIdTo, localPlayerId, onFinished, delayedCall, animInfos));
        }

        #endregion

        #region Move Resources Animation from Card to Card

        /// <summary>
        /// Expands a bundle into one animation per card, base resource types first and then CAK
        /// resource types, each in enum order. For example, two cards of one type and one of
        /// another make three infos and three staggered flights. One GameCard instance is shared by
        /// all copies of the same type.
        /// </summary>
        public void RemoveResources(CardBundleModel resources, int playerIdFrom, int localPlayerId, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall)
        {
            List<CardAnimationInfo> animInfos = new List<CardAnimationInfo>();

            foreach (BaseResourceType type in Enum.GetValues(typeof(BaseResourceType)))
            {
                int amount = resources.GetAmount(type);
                GameCard card = GameCard.Create(type, 1);
                for (int i = 0; i < amount; i++)
                {
                    animInfos.Add(CreateRemoveCardAnimInfo(card, playerIdFrom, localPlayerId));
                }
            }
            foreach (CakResourceType type in Enum.GetValues(typeof(CakResourceType)))
            {
                int amount = resources.GetAmount(type);
                GameCard card = GameCard.Create(type, 1);
                for (int i = 0; i < amount; i++)
                {
                    animInfos.Add(CreateRemoveCardAnimInfo(card, playerIdFrom, localPlayerId));
                }
            }

            // A bundle with no cards gives an empty list, and then nothing waits and onFinished is
            // never called.
            StartCoroutine(RunCardAnimations(playerIdFrom, -1, localPlayerId, onFinished, delayedCall, animInfos));
        }

        /// <summary>
        /// Mirror of RemoveResources with the centre as the source. The same rule applies: an empty
        /// bundle skips onFinished.
        /// </summary>
        public void GainResources(CardBundleModel resources, int playerIdTo, int localPlayerId, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall)
        {
            List<CardAnimationInfo> animInfos = new List<CardAnimationInfo>();

            foreach (BaseResourceType type in Enum.GetValues(typeof(BaseResourceType)))
            {
                int amount = resources.GetAmount(type);
                GameCard card = GameCard.Create(type, 1);
                for (int i = 0; i < amount; i++)
                {
                    animInfos.Add(CreateGainCardAnimInfo(card, playerIdTo, localPlayerId));
                }
            }
            foreach (CakResourceType type in Enum.GetValues(typeof(CakResourceType)))
            {
                int amount = resources.GetAmount(type);
                GameCard card = GameCard.Create(type, 1);
                for (int i = 0; i < amount; i++)
                {
                    animInfos.Add(CreateGainCardAnimInfo(card, playerIdTo, localPlayerId));
                }
            }

            StartCoroutine(RunCardAnimations(-1, playerIdTo, localPlayerId, onFinished, delayedCall, animInfos));
        }

        /// <summary>
        /// Moves a bundle between two seats, and hidden turns the cards face down for third-party
        /// viewers.
        /// </summary>
        public void TransferResources(CardBundleModel resources, int playerIdFrom, int playerIdTo, int localPlayerId, bool hidden, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall)
        {
            // Giving to oneself animates nothing, holds nothing and does not call onFinished, so
            // any chained follow-up is skipped.
            if (playerIdFrom == playerIdTo) return;

            List<CardAnimationInfo> animInfos = new List<CardAnimationInfo>();

            foreach (BaseResourceType type in Enum.GetValues(typeof(BaseResourceType)))
            {
                int amount = resources.GetAmount(type);
                GameCard card = GameCard.Create(type, 1);
                for (int i = 0; i < amount; i++)
                {
                    animInfos.Add(CreateTransferCardAnimInfo(card, playerIdFrom, playerIdTo, localPlayerId, hidden));
                }
            }
            foreach (CakResourceType type in Enum.GetValues(typeof(CakResourceType)))
            {
                int amount = resources.GetAmount(type);
                GameCard card = GameCard.Create(type, 1);
                for (int i = 0; i < amount; i++)
                {
                    animInfos.Add(CreateTransferCardAnimInfo(card, playerIdFrom, playerIdTo, localPlayerId, hidden));
                }
            }

            StartCoroutine(RunCardAnimations(playerIdFrom, playerIdTo, localPlayerId, onFinished, delayedCall, animInfos));
        }

        #endregion

        #region Internal Card Animation Creation

        /// <summary>
        /// Both ends come from the seats. When hidden is set and neither seat is local, both
        /// rotations get an extra half turn around Y, so the back faces the viewer for the whole
        /// flight.
        /// </summary>
        private CardAnimationInfo CreateTransferCardAnimInfo(GameCard card, int playerIdFrom, int playerIdTo, int localPlayerId, bool hidden = false)
        {
            Vector3 fromPos = Vector3.zero;
            Vector3 fromScale = Vector3.zero;
            Quaternion fromRot = Quaternion.identity;
            Vector3 toPos = Vector3.zero;
            Vector3 toScale = Vector3.one;
            Quaternion toRot = Quaternion.identity;

            GetTransformForGameCard(card, playerIdFrom, localPlayerId, ref fromPos, ref fromScale, ref fromRot);
            GetTransformForGameCard(card, playerIdTo, localPlayerId, ref toPos, ref toScale, ref toRot);

            if (hidden && playerIdFrom != localPlayerId && playerIdTo != localPlayerId)
            {
                fromRot *= Quaternion.Euler(0, 180, 0);
                toRot *= Quaternion.Euler(0, 180, 0);
            }

            return new CardAnimationInfo(fromPos, fromScale, fromRot, toPos, toScale, toRot, card);
        }

        /// <summary>
        /// Gained cards start at half size at the HUD centre, turned half a turn from a rotation
        /// that looks along the camera position vector. Hidden only affects the landing rotation,
        /// and only for a non-local receiver.
        /// </summary>
        private CardAnimationInfo CreateGainCardAnimInfo(GameCard card, int playerIdTo, int localPlayerId, bool hidden = false)
        {
            Vector3 fromPos = GetScreenCenter();
            Vector3 fromScale = Vector3.one/2;
            Quaternion fromRot = Quaternion.LookRotation(Camera.main.transform.position);
            Vector3 toPos = Vector3.zero;
            Vector3 toScale = Vector3.one;
            Quaternion toRot = Quaternion.LookRotation(Camera.main.transform.position);

            fromRot *= Quaternion.Euler(0, 180, 0);
            // Converts the world point into the target group's local space, where every card
            // transform is given.
            fromPos = ResourceCardsTargetGroup.Instance.transform.InverseTransformPoint(fromPos);

            GetTransformForGameCard(card, playerIdTo, localPlayerId, ref toPos, ref toScale, ref toRot);

            if (hidden && playerIdTo != localPlayerId)
            {
                toRot *= Quaternion.Euler(0, 180, 0);
            }

            return new CardAnimationInfo(fromPos, fromScale, fromRot, toPos, toScale, toRot, card);
        }

        /// <summary>
        /// Passes the HUD centre object's position to ScreenToWorldPoint, so its x and y are read
        /// as pixels and its z as depth.
        /// </summary>
        private Vector3 GetScreenCenter()
        {
            return Camera.main.ScreenToWorldPoint(IngameHudController.Instance.UiCenter.transform.position);
        }

        /// <summary>
        /// The reverse of a gain: from the player's slot to half size at the centre. A hidden card
        /// from a non-local player lands turned half a turn.
        /// </summary>
        private CardAnimationInfo CreateRemoveCardAnimInfo(GameCard card, int playerIdFrom, int localPlayerId, bool hidden = false)
        {
            Vector3 fromPos = Vector3.zero;
            Vector3 fromScale = Vector3.zero;
            Quaternion fromRot = Quaternion.identity;
            Vector3 toPos = GetScreenCenter();
            Vector3 toScale = Vector3.one/2;
            Quaternion toRot = Quaternion.LookRotation(Camera.main.transform.position);
            toPos = ResourceCardsTargetGroup.Instance.transform.InverseTransformPoint(toPos);

            if (hidden && playerIdFrom != localPlayerId)
            {
                toRot *= Quaternion.Euler(0, 180, 0);
            }

            GetTransformForGameCard(card, playerIdFrom, localPlayerId, ref fromPos, ref fromScale, ref fromRot);
            return new CardAnimationInfo(fromPos, fromScale, fromRot, toPos, toScale, toRot, card);
        }

        /// <summary>
        /// Flies each card in order, starting 0.1/AnimationSpeed seconds apart, with each flight
        /// lasting duration/AnimationSpeed seconds. At speed 2 and three cards, starts are 0.05 s
        /// apart and each flight takes 0.5 s, so the batch ends about 0.65 s after the call.
        /// </summary>
        private IEnumerator RunCardAnimations(int playerIdFrom, int playerIdTo, int localPlayerId, OnAnimationFinishedDelegate onFinished, DelayedControllerEvent delayedCall, List<CardAnimationInfo> animInfos, float duration = 1)
        {
            if (animInfos.Count > 0)
            {
                // Unity runs a coroutine up to its first yield inside StartCoroutine, so the event
                // is held before the calling handler returns.
                delayedCall.Wait(this);
                int anims = animInfos.Count;
                // One WaitForSeconds instance is reused for every stagger in this batch; a speed
                // change takes effect only in the next batch.
                WaitForSeconds cachedWaitForSeconds = new WaitForSeconds(0.1f / CyrevioUniverseSettings.AnimationSpeed);
                foreach (CardAnimationInfo info in animInfos)
                {
                    yield return cachedWaitForSeconds;
                    GameObject cardObj = CreateNewGameCard(info.gameCard, info.fromPos, info.fromScale, info.fromRot);

                    // The destination key is created on first use and may already hold cards from
                    // other running batches that target the same player.
                    if (!currentAnimInfos.ContainsKey(playerIdTo))
                    {
                        currentGameObjects.Add(playerIdTo, new List<GameObject>());
                        currentAnimInfos.Add(playerIdTo, new List<CardAnimationInfo>());
                    }
                    currentGameObjects[playerIdTo].Add(cardObj);
                    currentAnimInfos[playerIdTo].Add(info);

                    // Cards leave the local fan when they take off, not when they land, so the fan
                    // never shows a card that is already in flight.
                    if (playerIdFrom == localPlayerId)
                    {
                        GameCard card = info.gameCard;
                        if (card.Type == GameCardType.BaseResource || card.Type == GameCardType.CakResource)
                        {
                            ResourceCardFanInstance.RemoveCards(card);
                        }
                        else
                        {
                            EventCardFanInstance.RemoveCards(card);
                        }
                    }

                    CyrevioGameCardAnimator cardAnimator = cardObj.GetComponentInChildren<CyrevioGameCardAnimator>();
                    if (cardAnimator != null)
                        cardAnimator.AnimateTo(info.toPos, info.toScale, info.toRot, duration / CyrevioUniverseSettings.AnimationSpeed, foo => {
                            Destroy(currentGameObjects[playerIdTo][0]);
                            currentGameObjects[playerIdTo].RemoveAt(0);

                            anims--;
                            // Cards reach the local fan on landing, chosen by card type: resources
                            // go to the resource fan, everything else to the event fan.
                            if (playerIdTo == localPlayerId)
                            {
                                GameCard card = currentAnimInfos[playerIdTo][0].gameCard;
                                if (card.Type == GameCardType.BaseResource || card.Type == GameCardType.CakResource)
                                {
                                    ResourceCardFanInstance.AddCards(currentAnimInfos[playerIdTo][0].gameCard);
                                }
                                else
                                {
                                    EventCardFanInstance.AddCards(currentAnimInfos[playerIdTo][0].gameCard);
                                }
                            }

                            currentAnimInfos[playerIdTo].RemoveAt(0);
                            // Removes the destination keys once their queue is empty, so the next
                            // card for that player creates them again.
                            if (currentAnimInfos[playerIdTo].Count == 0)
                            {
                                currentAnimInfos.Remove(playerIdTo);
                                currentGameObjects.Remove(playerIdTo);
                            }

                            // The counter belongs to this batch only. The finish callback runs
                            // first, and then the delayed event is released after the batch's last
                            // landing.
                            if (anims <= 0)
                            {
                                if (onFinished != null)
                                    onFinished();
                                delayedCall.Release(this);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// For the local player, the result is the fan slot that a card of this type would occupy.
        /// For anyone else it is that player's seat target, turned into local space of the target
        /// group. The values are written back through the ref parameters.
        /// </summary>
        public void GetTransformForGameCard(GameCard card, int playerId, int localPlayerId, ref Vector3 pos, ref Vector3 scale, ref Quaternion rot)
        {
            if (playerId == localPlayerId)
            {
                int idx = 0;
                int count = 0;
                if (card.Type == GameCardType.BaseResource || card.Type == GameCardType.CakResource)
                {
                    ResourceCardFanInstance.GetCardIndexPositionForCardType(card, ref idx, ref count);
                    ResourceCardFanInstance.GetTransformForIndex(idx, count, ref pos, ref scale, ref rot, false);
                }
                else
                {
                    EventCardFanInstance.GetCardIndexPositionForCardType(card, ref idx, ref count);
                    EventCardFanInstance.GetTransformForIndex(idx, count, ref pos, ref scale, ref rot, false);
                }
            }
            else
            {
                // Only the position is converted; the rotation and scale from the target group are
                // used as returned.
                ResourceCardsTargetGroup.Instance.GetTargetTransform(playerId, ref pos, ref rot, ref scale, 0);
                pos = ResourceCardsTargetGroup.Instance.transform.InverseTransformPoint(pos);
            }
        }

        /// <summary>
        /// Creates a card object for the flight or the preview, with the given transform treated as
        /// local to the target group, and shows the given card on it when the prefab has a card
        /// component.
        /// </summary>
        private GameObject CreateNewGameCard(GameCard card, Vector3 pos, Vector3 scale, Quaternion rot)
        {
            GameObject obj = Instantiate(GameCardPrefab);
            obj.transform.localPosition = pos;
            obj.transform.localScale = scale;
            obj.transform.localRotation = rot;
            // With worldPositionStays false, the local values set above stay unchanged and are now
            // read relative to the target group.
            obj.transform.SetParent(ResourceCardsTargetGroup.Instance.transform, false);
            obj.layer = 9;
            CyrevioGameCardComponent gameCardComponent = obj.GetComponentInChildren<CyrevioGameCardComponent>();
            if (gameCardComponent != null)
            {
                gameCardComponent.GameCard = card;
                gameCardComponent.UpdateCard();
            }
            return obj;
        }
        #endregion
    }
}
