/*
 * Picks one game action for an AI player on each call and fills in its choices. Think times the
 * work, sorts the situation by which actions are valid, and hands off to one phase method. The
 * order is a pending progress-card choice, then the dice roll, the start phase, an active trade,
 * an incoming offer, and finally the regular turn. Each phase method returns the chosen action
 * with its selection fields set, or null. The methods share the per-player memory in aiData (think
 * phase, trade state, chain target), which they advance and reset. The regular phase can step up
 * the think phase and make Think run again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Model.Advanced;

namespace Cyrevio.GameLogic.Controllers.AI
{
    using DevelopmentCard = Cyrevio.GameLogic.Model.DevelopmentCard; // the global DevelopmentCard is the card view
    /// <summary>
    /// Holds only static methods; all state lives in the CyrevioPlayerDataCache passed in, so every
    /// call depends on what earlier calls left in its MemoryState.
    /// </summary>
    internal class IHaveACunningPlan
    {
        /// <summary>
        /// Returns a plan whose selectedAction may be null when no phase method found anything to
        /// do. The stopwatch measures only this call's decision time.
        /// </summary>
        public static CunningPlan Think( CyrevioPlayerDataCache aiData )
        {
            var stopWatch = new Stopwatch();

            stopWatch.Start();

            CunningPlan newAction = new CunningPlan();

            newAction.aiData = aiData;

            // The checks run in this order, so the first match wins. If a progress card's choice
            // is pending and the dice roll is also valid, the card is handled first. A trade
            // action that IsTradePhase rejects falls through to the regular phase.
            if( IsProgressCardPhase(aiData) )
            {
                newAction.selectedAction = DuringProgressCardPhase( aiData );
            }
            else if( IsBeforeDiceRoll( aiData ) )
            {
                newAction.selectedAction = BeforeDiceRoll( aiData );
            }
            else if( RevenuesAndAttractivenessFunctions.IsStartPhase( aiData.GameState ) )
            {
                newAction.selectedAction = DuringStartPhase( aiData );
            }
            else if( IsTradePhase( aiData ) )
            {
                newAction.selectedAction = DuringTradePhase( aiData );
            }
            else if( IsPassiveTradePhase( aiData ))
            {
                newAction.selectedAction = DuringPassiveTradePhase(aiData);
            }
            else
            {
                // Reaching the regular phase means no trade is being run, so the trade state is
                // cleared and the next trade phase starts from its first step.
                aiData.MemoryState.ResetTradeState();

                newAction.selectedAction = DuringRegularPhase( aiData );

                // Null from the regular phase comes from the end-turn branch after it moved the
                // think phase to AlternativeProject or PartialProject. Thinking again lets the new
                // phase change the choices. The returned plan is the inner one, so its time covers
                // only the inner call.
                if( newAction.selectedAction == null )
                {
                    // think again only where the turn could end (the new phase was set there); any other action (a card's choice) is left to the controller
                    if( ( aiData.MemoryState.currentThinkPhase == DecisionTable.ThinkPhase.AlternativeProject 
                        || aiData.MemoryState.currentThinkPhase == DecisionTable.ThinkPhase.PartialProject ) && aiData.IsActionAvailable( CyrevioGameActionId.Base_EndTurn ) )
                    {
                        return Think( aiData );
                    }

                }
            }

            stopWatch.Stop();

            newAction.stopWatchMs = stopWatch.ElapsedMilliseconds;

            return newAction;
        }

        /// <summary>
        /// True only when ValidActions.GetSingle yields an action that carries a progress card
        /// type, which means the game is waiting for that card's choices.
        /// </summary>
        static bool IsProgressCardPhase( CyrevioPlayerDataCache aiData )
        {
            var action = aiData.ValidActions.GetSingle();

            return action != null && action.CyrevioGameActionState.AsProgressCardType != null;
        }

        /// <summary>
        /// Fills the pending progress card action and returns it, or returns null when there is
        /// none. The same action object is changed in place and returned.
        /// </summary>
        static CommonGameActionState DuringProgressCardPhase( CyrevioPlayerDataCache aiData )
        {
            var action = aiData.ValidActions.GetSingle();
  
            if( action != null && action.CyrevioGameActionState.AsProgressCardType != null )
            {
                ProgressCardType t = action.CyrevioGameActionState.AsProgressCardType.Value;

                var card = aiData.CreateProgressCard( t );

                // The card's own logic fills the action when it wants to play, and also when
                // another player is active. In that case the AI is answering someone else's card
                // and must give an answer. Otherwise, on its own turn, every choice is filled at
                // random.
                if( card.ShouldPlay || aiData.GameState.Match.GetActivePlayerId( aiData.GameState ) != aiData.PlayerId )
                {
                    card.SetupAction( ref action );
                }
                else
                {
                    GenerateFallbackAction( ref action, aiData.GameState );
                }

                return action;
            }

            return null;
        }

        /// <summary>
        /// Settlement and city placement ids are tried before road ids; each chain of TryGetAction
        /// stops at the first available id and leaves that action in action. Returns null when no
        /// start-phase placement is valid.
        /// </summary>
        public static CommonGameActionState DuringStartPhase( CyrevioPlayerDataCache aiData )
        {
            CommonGameActionState action = null;

            if( aiData.TryGetAction( CyrevioGameActionId.Base_StartPhase_BuildSettlement, out action )
                || aiData.TryGetAction( CyrevioGameActionId.Cak_StartPhase_BuildSettlement, out action )
                || aiData.TryGetAction( CyrevioGameActionId.Cak_StartPhase_BuildCity, out action )
                || aiData.TryGetAction( CyrevioGameActionId.Seafarer_StartPhase_BuildSettlement, out action )
                || aiData.TryGetAction( CyrevioGameActionId.CakSf_StartPhase_BuildSettlement, out action )
                || aiData.TryGetAction( CyrevioGameActionId.CakSf_StartPhase_BuildCity, out action ) )
            {
                // AsCandidates carries the legal positions and the chosen one; setting
                // SelectedPosition is what the returned action submits.
                var sampleAction = action.CyrevioGameActionState.AsCandidates;

                var pos = RevenuesAndAttractivenessFunctions.ChooseBestStartingSettlement( aiData, sampleAction.ValidPositions );
                sampleAction.SelectedPosition = pos;

                return action;
            }

            if( aiData.TryGetAction( CyrevioGameActionId.Base_StartPhase_BuildRoad, out action )
                || aiData.TryGetAction( CyrevioGameActionId.Cak_StartPhase_BuildRoad, out action )
                || aiData.TryGetAction( CyrevioGameActionId.Seafarer_StartPhase_BuildRoadShip, out action )
                || aiData.TryGetAction( CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad, out action )
                || aiData.TryGetAction( CyrevioGameActionId.Base_StartPhase_BuildFreeRoad, out action ) )
            {
                var sampleAction = action.CyrevioGameActionState.AsCandidates;

                var pos = DegreesOfFreedom.ChooseBestStartingRoad( aiData, sampleAction.ValidPositions );
                sampleAction.SelectedPosition = pos;

                // A ship is chosen only when the action offers tile positions, the chosen edge is
                // one of its water positions, and the player still has ships; otherwise
                // SelectedType is left unchanged.
                if( action.CyrevioGameActionState.AsSelectPositionOnTile != null
                    && action.CyrevioGameActionState.AsSelectPositionOnTile.WaterPositions.Contains( pos )
                    && aiData.Player.remainingShips != 0 )
                {
                    action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Ship;
                }

                return action;
            }

            return null;
        }

        /// <summary>
        /// True when either the base or the CaK dice roll is offered.
        /// </summary>
        static bool IsBeforeDiceRoll( CyrevioPlayerDataCache aiData )
        {
            return aiData.IsActionAvailable( CyrevioGameActionId.Base_RollDice )
             || aiData.IsActionAvailable( CyrevioGameActionId.CaK_RollDice );
        }

        /// <summary>
        /// A knight card may be played before rolling if DevCards allows it (the true flag is
        /// passed for the before-roll case). Next comes a progress card, then the roll itself.
        /// </summary>
        static CommonGameActionState BeforeDiceRoll( CyrevioPlayerDataCache aiData )
        {
            var knightCard = aiData.GetAllActions( CyrevioGameActionId.Base_PlayDevelopmentCard );

            // Only knight cards are considered here; the first playable one found is returned, so
            // at most one card is played per call and Think is asked again afterwards.
            foreach( var card in knightCard )
            {
                DevelopmentCard developmentCard = card.CyrevioGameActionState.AsPlayCard.Card.AsDevelopmentCard;

                if( developmentCard.CardType == DevelopmentCardType.Knight && DevCards.ShouldPlayKnightCard( aiData, true ))     
                {
                    return card;
                }
            }

            // A progress card is only started when no other progress card is in the middle of
            // being resolved.
            if( aiData.GameState.IntermediateState.ProgressCardState == null )
            {
                var playProgressCardAction = PlayProgressCardAction( aiData );

                if( playProgressCardAction != null )
                {
                    return playProgressCardAction;
                }
            }

            // The base roll is preferred; the CaK roll is used when the base one is not offered.
            var rollAction = aiData.GetAction( CyrevioGameActionId.Base_RollDice ) ?? aiData.GetAction( CyrevioGameActionId.CaK_RollDice );

            // Sympathy and memory are moved on only when the roll is actually chosen, so playing a
            // card first does not start a new round.
            Sympathy.NextRound( aiData );

            aiData.MemoryState.Reset();

            return rollAction;
        }

        public static CommonGameActionState CaKPhases( CyrevioPlayerDataCache aiData )
        {
            return null;
        }

        /// <summary>
        /// Tries options in a fixed priority order and returns the first that works. The order is a
        /// development card, a progress card, removing the robber, building projects, a free road,
        /// the medicine city, the deserter, a ship move, and finally ending the turn. Returns null
        /// when nothing is available, or when the end-turn branch asks for another pass.
        /// </summary>
        public static CommonGameActionState DuringRegularPhase( CyrevioPlayerDataCache aiData )
        {
            List<AIBuildingProject> projects = aiData.BuildableBuildingProjects;
            var project = projects.FirstOrDefault();

            CommonGameActionState action;

            var allDevelopmentCardActions = aiData.GetAllActions(CyrevioGameActionId.Base_PlayDevelopmentCard);

            

            // Each offered development card is asked in turn; the first one DevCards wants to play
            // is returned unchanged.
            foreach( var devCardAction in allDevelopmentCardActions )
            {
                DevelopmentCard developmentCard = devCardAction.CyrevioGameActionState.AsPlayCard.Card.AsDevelopmentCard;
                
                if( DevCards.ShouldPlayDevelopmentCard( aiData, developmentCard ) )
                {
                    return devCardAction;
                }
            }

            var playProgressCardAction = PlayProgressCardAction( aiData );

            if( playProgressCardAction != null )
            {
                return playProgressCardAction;
            }

            // The base and seafarer forms of the robber removal are tried; the knight choice is
            // written back into this action only when a corner is chosen.
            if( aiData.TryGetAction( CyrevioGameActionId.Cak_RemoveRobber, out action ) || aiData.TryGetAction( CyrevioGameActionId.CakSf_RemoveRobber, out action ) )
            {
            
                // Each possible knight position is turned into its corner from the board's
                // fast-corner lookup, so the chooser can rate the corners.
                var positions = action.CyrevioGameActionState.AsUsingKnight.PossibleKnights.Select(p => CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[p.AsCornerPos]);

                // The chosen target for a follow-up action is stored in memory through the out
                // parameter, even when no corner is returned.
                var selectedCorner = 
                        KnightForce.ChooseRemoveRobber( aiData, positions, out aiData.MemoryState.chainActionTarget );

                if( selectedCorner != null )
                {
                    action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = selectedCorner.hexGridPosition;
                    return action;
                }
            }

            // Projects are walked in list order and each project's actions in its own order. The
            // first action that is available and allowed by DecisionTable.CanBuild for that
            // project type is used.
            foreach( var buildableProject in projects )
            {
                foreach( var possibleAction in buildableProject.GameActions )
                {
                    if( aiData.TryGetAction( possibleAction, out action ) && DecisionTable.CanBuild( aiData, buildableProject.GetBuildingProjectType() ) )
                    {
                        // The phase is set to Finish before SetupAction runs, so it stays Finish
                        // even if setup fails and the loop goes on to the next action.
                        aiData.MemoryState.SetThinkPhase( DecisionTable.ThinkPhase.Finish );

                        if( buildableProject.SetupAction( ref action ) )
                        {
                            return action;
                        }
                    }
                }
            }

            // Handles any free-road key in the valid actions. The first building project whose
            // most common action is available and sets up wins; otherwise a position is picked for
            // this key. Only the first such key is handled.
            foreach( var key in aiData.ValidActions.Keys )
            {
                if( ( key == CyrevioGameActionId.Base_BuildFreeRoad || key == CyrevioGameActionId.Seafarer_BuildFreeRoad ) 
                    || ( key == CyrevioGameActionId.Base_StartPhase_BuildFreeRoad || key == CyrevioGameActionId.Seafarer_StartPhase_BuildFreeRoad ) )
                {
                    foreach(var buildingProject in aiData.BuildingProjects )
                    {
                        var possibleActionForRoadList = buildingProject.GetMostCommonAction(aiData);

                        if( possibleActionForRoadList.HasValue && 
                            aiData.TryGetAction( possibleActionForRoadList.Value, out action ) 
                            && buildingProject.SetupAction( ref action ) )
                            {
                                return action;
                            }
                    }

                    // A key that is listed but cannot be fetched as an action is skipped.
                    if( !aiData.TryGetAction( key, out action ) )
                    {
                        continue;
                    }

                    // A ship spot is only looked for on the seafarer free road, so for every other
                    // free-road key waterPos is null and a road or a default edge is used.
                    var waterPos = key == CyrevioGameActionId.Seafarer_BuildFreeRoad ? 
                        DegreesOfFreedom.BestPointForShip( aiData, aiData.PlayerId, action.CyrevioGameActionState.AsCandidates.ValidPositions ) : null;

                    var landPos = DegreesOfFreedom.BestPointForRoadToAttractiveSettlement( aiData, aiData.PlayerId, action.CyrevioGameActionState.AsCandidates.ValidPositions );

                    // A water spot wins over a land spot; if neither is found, the start-phase
                    // road chooser picks the position and SelectedType is left as it was.
                    if( waterPos != null )
                    {
                        action.CyrevioGameActionState.AsCandidates.SelectedPosition = waterPos.hexGridPosition;
                        action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Ship;
                    }
                    else if( landPos != null )
                    {
                        action.CyrevioGameActionState.AsCandidates.SelectedPosition = landPos.hexGridPosition;
                        action.CyrevioGameActionState.AsCandidates.SelectedType = GamePieceType.Road;
                    }
                    else
                    {
                        action.CyrevioGameActionState.AsCandidates.SelectedPosition = DegreesOfFreedom.ChooseBestStartingRoad( aiData, action.CyrevioGameActionState.AsCandidates.ValidPositions );
                    }

                    return action;
                }
            }

            // the medicine card is played: its city must be placed now, on a valid position, also when the city project is not the first one any more
            if( aiData.TryGetAction( CyrevioGameActionId.Cak_Medicine_BuildCity, out action ) )
            {
                // BestPointForCity can give no result or an empty one; then the first valid
                // position is used instead.
                var bestCity = DegreesOfFreedom.BestPointForCity( aiData, aiData.PlayerId );
                action.CyrevioGameActionState.AsCandidates.SelectedPosition = bestCity != null && bestCity.Value != null
                    ? bestCity.Value.ToHexGridPosition
                    : action.CyrevioGameActionState.AsCandidates.ValidPositions.First();
                return action;
            }

            if( aiData.TryGetAction( CyrevioGameActionId.Cak_Deserter_BuildKnight, out action ) )
            {
                // The deserter's new knight is placed where KnightForce rates a bought knight best
                // among the valid positions.
                action.CyrevioGameActionState.AsCandidates.SelectedPosition = KnightForce.ChooseBestBuyKnightPosition( aiData, action.CyrevioGameActionState.AsCandidates.ValidPositions );
                return action;
            }

            if( aiData.TryGetAction( CyrevioGameActionId.Cak_Deserter_SelectKnight, out action ) )
            {
                // The knight given up to the deserter is the one KnightForce rates worst.
                action.CyrevioGameActionState.AsCandidates.SelectedPosition = KnightForce.GetWorstKnight( aiData );
                return action;
            }

            if( aiData.TryGetAction( CyrevioGameActionId.Seafarer_MoveShip, out action ) )
            {
                // The pair holds the ship to move first and its target edge second; null means no
                // move is worth it, and the method falls through to ending the turn.
                Tuple<EdgePosition, EdgePosition> shipMove = DegreesOfFreedom.GoodShipMove( aiData, action.CyrevioGameActionState.AsMoveShip.PossibleMovePositionsPerShip );

                if( shipMove != null )
                {
                    action.CyrevioGameActionState.AsMoveShip.MovedShip = shipMove.Fst.ToHexGridPosition;
                    action.CyrevioGameActionState.AsCandidates.SelectedPosition = shipMove.Snd.ToHexGridPosition;

                    return action;
                }
            }

            if( aiData.TryGetAction( CyrevioGameActionId.Base_EndTurn, out action ) )
            {
                // The robber special case decides whether the AI tries again before ending the
                // turn.
                CaseOfEmergency caseOfEmergency = aiData.CaseOfEmergency( CaseOfEmergencyType.RobberSpecialCase );

                // Another pass is tried only while fewer than 20 think phases are recorded, an
                // emergency is present, and Finish has not been reached. Once any of these fails,
                // the turn ends straight away.
                if( aiData.MemoryState.thinkPhaseHistory.Count < 20 && caseOfEmergency != null && !aiData.MemoryState.thinkPhaseHistory.Contains( DecisionTable.ThinkPhase.Finish ) )
                {
                    bool changedState = false;
                
                    if( aiData.MemoryState.currentThinkPhase == DecisionTable.ThinkPhase.Normal )
                    {
                        // The first step goes from Normal to AlternativeProject and stores the
                        // resources left above maximumToSpend for the next pass.
                        aiData.MemoryState.SetThinkPhase( DecisionTable.ThinkPhase.AlternativeProject );

                        aiData.MemoryState.resourcesToSpendMemory = aiData.ActivePlayerResources - aiData.TradingTableData.maximumToSpend;

                        changedState = true;
                    }

                    // The projects are cleared so that the list read next belongs to the current
                    // think phase.
                    aiData.ClearBuildingProjects();

                    // If the alternative phase leaves no project at all, the AI steps down once
                    // more to PartialProject and clears the projects again.
                    if( aiData.BuildingProjects.Count == 0 && aiData.MemoryState.currentThinkPhase == DecisionTable.ThinkPhase.AlternativeProject )
                    {
                        aiData.MemoryState.SetThinkPhase( DecisionTable.ThinkPhase.PartialProject );

                        aiData.ClearBuildingProjects();

                        changedState = true;
                    }

                    var hasNegativeValues = aiData.TradingTableData.tradingTable.HasNegativeValue;

                    // The turn ends if there is no project, the trading table has no negative
                    // entry, an offer would be made, or no phase changed. Example: in Normal, with
                    // projects left, a negative entry and no offer, the phase becomes
                    // AlternativeProject. Null is then returned and Think runs again.
                    if( aiData.BuildingProjects.Count == 0 || !hasNegativeValues || TradingTable.ShouldAIMakeOffer( aiData ) || !changedState )
                    {
                        aiData.MemoryState.SetThinkPhase( DecisionTable.ThinkPhase.Finish );
                    }
                    else
                    {
                        return null;
                    }
                }
                
                // Memory is cleared before the end turn is returned, so the next turn starts from
                // a fresh state.
                aiData.MemoryState.Reset();
                
                return action;
            }

            return null;
        }

        /// <summary>
        /// Gathers every progress card whose behaviour exists and says to play. These are passed to
        /// ChooseLowest with their SequenceNr, and its Lowest is returned. That is null when no
        /// card qualifies, because null is its starting value.
        /// </summary>
        public static CommonGameActionState PlayProgressCardAction( CyrevioPlayerDataCache aiData )
        {
            var cardBehaviour = new ChooseLowest<CommonGameActionState>( null );

            var collectionProgress = aiData.GetAllActions(CyrevioGameActionId.Cak_PlayProgressCard);

            foreach( var progressAction in collectionProgress )
            {
                ProgressCardType progressCard = progressAction.CyrevioGameActionState.AsPlayCard.Card.AsProgressCard.CardType;

                var progressCardBehaviour = aiData.ProgressCard( progressCard );

                if( progressCardBehaviour != null && progressCardBehaviour.ShouldPlay )
                {
                    cardBehaviour.Add( progressAction, progressCardBehaviour.SequenceNr, double.MaxValue, double.MaxValue );
                }
            }

            return cardBehaviour.Lowest;
        }

        /// <summary>
        /// Plays a progress card first unless one is already being resolved. When no trade is open
        /// it tries a bank trade, then a player offer. Returns null while a trade is open.
        /// </summary>
        public static CommonGameActionState DuringTradePhase( CyrevioPlayerDataCache aiData )
        {
            CommonGameActionState action;

            if( aiData.GameState.IntermediateState.ProgressCardState == null )
            {
                var playProgressCardAction = PlayProgressCardAction( aiData );

                if( playProgressCardAction != null )
                {
                    return playProgressCardAction;
                }
            }

            if( aiData.GameState.IntermediateState.Trade == null )
            {
                if( aiData.TryGetAction( CyrevioGameActionId.Trade_Bank, out action ) 
                    || aiData.TryGetAction( CyrevioGameActionId.Cak_Trade_Bank, out action ) )
                {
                    // The bank offer is written into the action's state; only if one was made does
                    // the trade state move on, with true marking a bank step.
                    if( TradingTable.GenerateBankOffer( aiData, action.CyrevioGameActionState ) )
                    {
                        aiData.MemoryState.NextTradeState( true );

                        return action;
                    }
                }

                if( aiData.TryGetAction( CyrevioGameActionId.Trade_Init, out action ) || aiData.TryGetAction( CyrevioGameActionId.Cak_Trade_Init, out action ) )
                {
                    // The player offer built from the trading table replaces the action's
                    // trade-init state.
                    action.CyrevioGameActionState.AsTradeInit = TradingTable.GeneratePlayerOffer( aiData );

                    if( action != null )
                    {
                        return action;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Answers another player's open offer. If the AI accepts and the game allows it, the give
        /// and want sides are mirrored and the offer is marked accepted. Otherwise the action goes
        /// back with AcceptedOffer left as it was. Returns null when no trade is open.
        /// </summary>
        static CommonGameActionState DuringPassiveTradePhase( CyrevioPlayerDataCache aiData )
        {
            // Handle offer from another player.
            if( aiData.GameState.IntermediateState.Trade != null )
            {
                var acceptTradeOffer = TradingTable.DoesAcceptOffer(aiData, aiData.GameState.IntermediateState.Trade);

                var useAction = aiData.GetAction( CyrevioGameActionId.Trade_HandleOffer );
                if( acceptTradeOffer && useAction.CyrevioGameActionState.AsTradeOffer.CanAccept )
                {
                    // The AI gives what the offerer wants and wants what the offerer gives, so
                    // both sides describe the same exchange.
                    useAction.CyrevioGameActionState.AsTradeOffer.Offer.Give = aiData.GameState.IntermediateState.Trade.Offer.Want;
                    useAction.CyrevioGameActionState.AsTradeOffer.Offer.Want = aiData.GameState.IntermediateState.Trade.Offer.Give;

                    useAction.CyrevioGameActionState.AsTradeOffer.AcceptedOffer = true;
                }
            
                return useAction;
            }

            return null;
        }

        /// <summary>
        /// Any offer to answer makes this the passive trade phase, but Think checks it only after
        /// the active trade phase.
        /// </summary>
        static bool IsPassiveTradePhase( CyrevioPlayerDataCache aiData )
        {
            return aiData.IsActionAvailable( CyrevioGameActionId.Trade_HandleOffer );
        }

        /// <summary>
        /// True when a trade action is offered, the AI either wants to make an offer or a trade is
        /// already open, and the trade state is not TradeCancel. A cancelled trade therefore sends
        /// the next call on to the regular phase.
        /// </summary>
        public static bool IsTradePhase( CyrevioPlayerDataCache aiData )
        {
            var isTradePhase = aiData.IsActionAvailable( CyrevioGameActionId.Trade_Init ) 
                || aiData.IsActionAvailable( CyrevioGameActionId.Trade_FinishTrade ) 
                || aiData.IsActionAvailable( CyrevioGameActionId.Trade_CancelTrade ) 
                || aiData.IsActionAvailable( CyrevioGameActionId.Trade_Bank ) 
                || aiData.IsActionAvailable( CyrevioGameActionId.Cak_Trade_Init ) 
                || aiData.IsActionAvailable( CyrevioGameActionId.Cak_Trade_Bank );

            return isTradePhase && 
                        ( TradingTable.ShouldAIMakeOffer( aiData ) 
                            || aiData.GameState.IntermediateState.Trade != null ) 
                            && !( aiData.MemoryState.currentTradeState == AITradeStates.TradeCancel );
        }
        
        /// <summary>
        /// Fills every choice the action exposes at random, so a card the AI does not want to play
        /// still gets a complete answer. Each sub-state is handled on its own if present.
        /// </summary>
        static void GenerateFallbackAction( ref CommonGameActionState action, CyrevioGameState gameState )
        {
            if( action.CyrevioGameActionState.AsCandidates != null )
            {
                // The main position is random; when a value chip lies on that face, it becomes the
                // selected piece.
                var primaryChoice = CyrevioAIPlayerController.ChooseRandomPosition( action.CyrevioGameActionState.AsCandidates.ValidPositions );

                if( primaryChoice != null )
                {
                    action.CyrevioGameActionState.AsCandidates.SelectedPosition = primaryChoice;

                    PositionedGamePiece ppiece = BoardQuery.GetValueChipAt(gameState, primaryChoice.AsFacePos);
                    if(ppiece != null )
                        action.CyrevioGameActionState.AsCandidates.SelectedGamePiece = ppiece;

                    // The second position is drawn from the rest, so it never equals the first; a
                    // value chip there becomes the moved piece.
                    var validPositions = action.CyrevioGameActionState.AsCandidates.ValidPositions.Where( p => p != primaryChoice ).ToList();

                    HexGridPosition secondaryChoice = CyrevioAIPlayerController.ChooseRandomPosition( validPositions );
                    
                    if( secondaryChoice != null)
                    {
                        PositionedGamePiece piece = BoardQuery.GetValueChipAt(gameState, secondaryChoice.AsFacePos);
                        if(piece != null)
                        {
                            action.CyrevioGameActionState.AsCandidates.MovedGamePiece = piece;
                        }
                    }
                }
            }

            if( action.CyrevioGameActionState.AsSelectAblePlayers != null )
            {
                action.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer = CyrevioAIPlayerController.ChooseRandomPlayer( action.CyrevioGameActionState.AsSelectAblePlayers.PlayersList ) ;
            }

            if( action.CyrevioGameActionState.AsSpy != null )
            {
                action.CyrevioGameActionState.AsSpy.SelectedCard = CyrevioAIPlayerController.ChooseRandomProgressCard( action.CyrevioGameActionState.AsSpy.PlayerCards );
            }

            // The same random knight position is used as the selected knight and, if the action
            // also has candidates, as the selected position, which overwrites the earlier
            // candidate choice.
            if( action.CyrevioGameActionState.AsUsingKnight != null )
            {
                var pos = CyrevioAIPlayerController.ChooseRandomPosition( action.CyrevioGameActionState.AsUsingKnight.PossibleKnights );

                if( action.CyrevioGameActionState.AsCandidates != null )
                {
                    action.CyrevioGameActionState.AsCandidates.SelectedPosition = pos;
                }

                action.CyrevioGameActionState.AsUsingKnight.SelectedKnight = pos;
            }

            if( action.CyrevioGameActionState.AsResourceTypeToChoose != null )
            {
                // Both a base resource and a commodity are chosen, so whichever one the card reads
                // is set.
                action.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType = CyrevioAIPlayerController.ChooseRandomBaseResourceType();
                action.CyrevioGameActionState.AsResourceTypeToChoose.ChosenCommodityType = CyrevioAIPlayerController.ChooseRandomCommodityType();
            }

            if( action.CyrevioGameActionState.AsCommercialHarbor != null )
            {
                // The commercial harbor is always skipped instead of choosing cards.
                action.CyrevioGameActionState.AsCommercialHarbor.Skip = true;
            }

            if( action.CyrevioGameActionState.AsMasterMerchant != null )
            {
                // The player is chosen first because the random resources are drawn from that
                // selected player.
                action.CyrevioGameActionState.AsMasterMerchant.SelectedPlayer = CyrevioAIPlayerController.ChooseRandomPlayer( action.CyrevioGameActionState.AsMasterMerchant.PlayersList );
                action.CyrevioGameActionState.AsMasterMerchant.ChosenResources = CyrevioAIPlayerController.ChooseRandomResources( gameState, action.CyrevioGameActionState.AsMasterMerchant.SelectedPlayer, action.CyrevioGameActionState.AsMasterMerchant.ResourcesToChoose );
            }
        }
    }
}
