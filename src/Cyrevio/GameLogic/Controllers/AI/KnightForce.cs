/*
 * Decides how the AI uses its knights in the Cities and Knights rules: where to buy, upgrade or
 * activate one, which knight is weakest, whether a knight can leave its corner, and how to move or
 * chain robber actions. It measures barbarian danger as barbarian strength minus total knight
 * strength, and takes victims and rule checks from CakBarbarianRule and CakKnightMoveRule.
 * GenerateKnightCornerTasks builds a per-corner task list, and the chooser methods read it through
 * aiData.KnightCornerTasks, so that map must exist before they run. Every method is static and
 * reads board state only through aiData.GameState and the board caches; none changes the game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;


namespace Cyrevio.GameLogic.Controllers.AI
{
    /// <summary>
    /// Stateless helper class; every member is static, reads aiData and returns a choice or a
    /// verdict without changing the game state.
    /// </summary>
    public class KnightForce
    {

        /// <summary>
        /// Reasons a corner matters to the AI's knights; GenerateKnightCornerTasks gives each
        /// corner a list of these, and the length of a corner's list is used as its priority when
        /// choosing knight positions.
        /// </summary>
        public enum KnightTask
        {
            ProtectLongestRoad,
            ProtectVirtualLongestRoad,
            ProtectBuildingPoint,
            ProtectFromRobber,
            InterruptLongestRoad,
            /// <summary>
            /// Set on the AI's own knight corners when the knight has no legal move to an empty
            /// corner.
            /// </summary>
            IsBlocked
        }

        /// <summary>
        /// Picks the corner for a newly bought knight. Returns null or default when asCandidates is
        /// empty.
        /// </summary>
        public static HexGridPosition ChooseBestBuyKnightPosition(CyrevioPlayerDataCache aiData, List<HexGridPosition> asCandidates)
        {
            // Easy AIs take the first candidate as given, with no scoring.
            if (aiData.Difficulty == AIDifficulty.Easy)
            {
                return asCandidates.FirstOrDefault();
            }
            else
            {
                ChooseHighest<HexGridPosition> findBest = new ChooseHighest<HexGridPosition>();
                foreach (HexGridPosition pos in asCandidates)
                {
                    // Scores each candidate by how many KnightTasks its corner carries; the two
                    // unused tie-break slots are filled with double.MaxValue.
                    findBest.Add(pos, aiData.KnightCornerTasks[CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[pos.AsCornerPos]].Count, double.MaxValue, double.MaxValue );
                }

                return findBest.Highest;
            }
        }

        /// <summary>
        /// Among candidates whose knight CakKnightUpgradeRule allows to be upgraded, returns the
        /// one with the highest current strength; candidates that cannot be upgraded are never
        /// scored.
        /// </summary>
        public static HexGridPosition ChooseBestUpgradeKnightPosition(CyrevioPlayerDataCache aiData, List<HexGridPosition> asCandidates)
        {
            ChooseHighest<HexGridPosition> findBest = new ChooseHighest<HexGridPosition>();
            foreach (HexGridPosition pos in asCandidates)
            {
                PositionedGamePiece knight = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[pos.AsCornerPos].piece;
                if (CakKnightUpgradeRule.AbleToIncreaseKnightLevel(aiData.GameState, aiData.PlayerId, knight))
                {
                    int knightStrength = KnightStrength(knight.Piece.Type);
                    findBest.Add(pos, knightStrength , double.MaxValue, double.MaxValue);

                }
            }
            return findBest.Highest;
        }

        /// <summary>
        /// Returns the candidate knight with the highest strength, so the strongest inactive knight
        /// is activated first.
        /// </summary>
        public static HexGridPosition ChooseBestActivateKnightPosition(CyrevioPlayerDataCache aiData, List<HexGridPosition> asCandidates)
        {
            ChooseHighest<HexGridPosition> findBest = new ChooseHighest<HexGridPosition>();
            foreach (HexGridPosition pos in asCandidates)
            {
                PositionedGamePiece knight = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[pos.AsCornerPos].piece;
                int knightStrength = KnightStrength(knight.Piece.Type);
                findBest.Add(pos, knightStrength, double.MaxValue, double.MaxValue);
            }

            return findBest.Highest;
        }

        /// <summary>
        /// Returns the position of the AI's weakest knight, where it matters least if removed.
        /// </summary>
        public static HexGridPosition GetWorstKnight(CyrevioPlayerDataCache aiData)
        {
            Dictionary<FastCorner, double> cornerAttrs = aiData.CornerAttractiveness(aiData.PlayerId);
            if(aiData.Difficulty == AIDifficulty.Hard)
            {
                // Holds the current pick as (corner, strength, active flag).
                Tuple3<CornerPosition, int, bool> best = null;
                List<PositionedGamePiece> knights = BoardQuery.GetAllUnitsByPlayer(aiData.GameState, aiData.PlayerId);
                foreach (PositionedGamePiece knight in knights)
                {
                    bool active = knight.Piece.IsActive == true;
                    int strength = KnightStrength(knight.Piece.Type);
                    // A knight replaces the current pick when it is weaker, or equally strong and
                    // inactive while the pick is active. Example: pick is an active strength-2
                    // knight; an inactive strength-2 knight replaces it, but an active strength-3
                    // knight does not.
                    if(best == null || (best.Snd > strength) || (best.Snd == strength && best.Thrd && !active)) //worst = smallest strength
                    {
                        best = new Tuple3<CornerPosition, int, bool>(knight.Position.AsCornerPos, strength, active);
                    }
                    else if(best.Snd == strength && best.Thrd == active)
                    {
                    // An equally strong knight with the same active flag also replaces the pick,
                    // so among full ties the last knight in the list wins.
                    best = new Tuple3<CornerPosition, int, bool>(knight.Position.AsCornerPos, strength, active);
                    }
                }
                return best.Fst.ToHexGridPosition;
            }
            else
            {
                ChooseLowest<HexGridPosition> findBest = new ChooseLowest<HexGridPosition>();
                List<PositionedGamePiece> knights = BoardQuery.GetAllUnitsByPlayer(aiData.GameState, aiData.PlayerId);
                foreach (PositionedGamePiece knight in knights)
                {
                    bool active = knight.Piece.IsActive == true;
                    int strength = KnightStrength(knight.Piece.Type);
                    FastCorner knightCorner = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[knight.Position.AsCornerPos];
                    // Lower scores win: strength first, then active flag (inactive is 0, so it
                    // counts as worse), then the attractiveness of the knight's corner, which is 0
                    // when the corner has no entry.
                    findBest.Add(knight.Position, strength, active ? 1 : 0, cornerAttrs.ContainsKey(knightCorner) ? cornerAttrs[knightCorner] : 0);
                }
                return findBest.Lowest;
            }
        }

        public static int BarbarianStrength(CyrevioPlayerDataCache aiData)
        {
            return CakBarbarianRule.GetTotalBarbarStrength(aiData.GameState);
        }

        public static int TotalKnightStrength(CyrevioPlayerDataCache aiData)
        {
            return CakBarbarianRule.GetTotalKnightStrength(aiData.GameState);
        }

        /// <summary>
        /// Positive when barbarians outmatch all knights in play. Example: barbarian strength 5 and
        /// knight strength 3 give 2; zero is a tie.
        /// </summary>
        public static int BarbarianDefenceValue(CyrevioPlayerDataCache aiData)
        {
            return BarbarianStrength(aiData) - TotalKnightStrength(aiData);
        }

        /// <summary>
        /// Steps left before the barbarians land. Example: indicator at step 4 gives 3. With no
        /// indicator tile the step stays 0, so the result is 7.
        /// </summary>
        public static int BarbarianDistance(CyrevioPlayerDataCache aiData)
        {
            int currentBarbarStep = 0;
            PositionedGamePiece barbarIndicatorTile = BoardQuery.GetBarbarIndicatorTile(aiData.GameState);    
            if (barbarIndicatorTile != null)
            {
                currentBarbarStep = barbarIndicatorTile.Piece.AsBarbar.CurrentBarbarStep;
            }
            return 7 - currentBarbarStep;
        }

        public static bool BarbariansVictorious(CyrevioPlayerDataCache aiData)
        {
            return !CakBarbarianRule.GetBarbariansAreDefeated(aiData.GameState);
        }

        /// <summary>
        /// Copies the affected-player list into a set so callers can test membership directly.
        /// </summary>
        public static HashSet<int> BarbarianVictims(CyrevioPlayerDataCache aiData)
        {
            return new HashSet<int> (CakBarbarianRule.GetAffectedPlayers(aiData.GameState, barbarResult: false));
        }

        /// <summary>
        /// Predicts who loses to the barbarians if one player's knight strength changes by
        /// modifyStrength: the players with cities that share the lowest adjusted strength.
        /// </summary>
        public static HashSet<int> BarbarianVictimsAfterChangeKnightStrength(CyrevioPlayerDataCache aiData, int modifyPlayerId, int modifyStrength)
        {
            CyrevioGameState stateBefore = aiData.GameState;
            
            // Players without cities are skipped in the loop below.
            List<int> PlayersWithCities = CakBarbarianRule.GetPlayerWithCities(stateBefore);

            HashSet<int> minStrengthPlayers = new HashSet<int>();
            // Sentinel start value; the first player with cities always replaces it.
            int minStrength = 99;
            // Player ids are taken as indices 0 to Player.Count minus 1.
            for(int playerId = 0; playerId < stateBefore.Player.Count; playerId++)
            {
                if(!PlayersWithCities.Contains(playerId))
                {
                    continue;
                }
                int playerStrength = CakBarbarianRule.GetKnightStrengthByPlayer(stateBefore, playerId, isHypotheticalStrength:false);
                // Example: strengths 2, 3 and 2 for players 0, 1 and 2, with modifyPlayerId 1 and
                // modifyStrength -2, give adjusted strengths 2, 1 and 2, so the result is {1}.
                playerStrength += playerId == modifyPlayerId ? modifyStrength : 0;
                if(playerStrength < minStrength)
                {
                    minStrengthPlayers = new HashSet<int>();
                    minStrengthPlayers.Add(playerId);
                    minStrength = playerStrength;
                }
                else if (playerStrength == minStrength)
                {
                    minStrengthPlayers.Add(playerId);
                }
            }

            return minStrengthPlayers;
        }

        /// <summary>
        /// Decides whether the AI should spend an activation on a knight now, based on difficulty,
        /// game phase and the barbarian standing.
        /// </summary>
        public static bool ShouldActivateKnight(CyrevioPlayerDataCache aiData)
        {
            // A player with no cities cannot lose anything to the barbarians, so activation is
            // never advised.
            if(IsImmuneToBarbarians(aiData))
            {
                return false;
            }
            int defenceValue = BarbarianDefenceValue(aiData);
            // True only when the barbarians currently outmatch the knights and this player is
            // among the affected players.
            bool canLoseDefence = defenceValue > 0 && BarbarianVictims(aiData).Contains(aiData.PlayerId);
            
            if(aiData.Difficulty == AIDifficulty.Easy)
            {
                // Easy AIs activate whenever barbarians are ahead, whoever the victims are.
                return defenceValue > 0;
            }

            bool shouldActivate =  true;
            HashSet<int> victims = BarbarianVictims(aiData);

            if (EndGame.IsOpeningPhase(aiData))
            {
                // In the opening phase, activate only when this player would lose, or when knights
                // and barbarians are exactly even.
                shouldActivate = canLoseDefence || defenceValue == 0;
                // Hard AIs hold back in the opening when the barbarians are at most two steps away
                // and this player is not a victim; because canLoseDefence already needs
                // victimhood, this affects only the even case.
                if (shouldActivate && aiData.Difficulty == AIDifficulty.Hard && CakBarbarianRule.StepsUntilBarbariansArrived(aiData.GameState) <= 2 && !victims.Contains(aiData.PlayerId))
                {
                        shouldActivate = false;
                }
            }
            else
            {
                // Later in the game, activate when aggressive or when the barbarians are not
                // behind, that is, when defenceValue is zero or more.
                shouldActivate = aiData.IsAggressiv || !(defenceValue < 0);
                // Hard AIs facing barbarians one step away that outmatch the knights, while not
                // being victims themselves, activate only if a leading player is among the
                // victims.
                if (shouldActivate && aiData.Difficulty == AIDifficulty.Hard && CakBarbarianRule.StepsUntilBarbariansArrived(aiData.GameState) == 1 && defenceValue > 0 && !victims.Contains(aiData.PlayerId))
                {
                    shouldActivate = !IsLeadingPlayerInList(aiData, victims);
                }
            }
            
            return shouldActivate;
        }

        /// <summary>
        /// True if any id in list appears in EndGame's leading-player list computed with the
        /// argument 2.
        /// </summary>
        private static bool IsLeadingPlayerInList(CyrevioPlayerDataCache aiData, HashSet<int> list)
        {
            List<int> leadingPlayers = EndGame.GetLeadingPlayerAndWithLessVP(aiData, 2);
            
            foreach (int player in list)
            {
                if(leadingPlayers.Contains(player))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Chooses which knight should chase off the robber: the weakest one that can leave its
        /// corner without barbarian risk. Also returns a face for a chained second robber action,
        /// or null.
        /// </summary>
        public static FastCorner ChooseRemoveRobber(CyrevioPlayerDataCache aiData, IEnumerable<FastCorner> validKnights, out HexGridPosition targetFacePosition)
        {
            ChooseLowest<FastCorner> findBest = new ChooseLowest<FastCorner>();
            targetFacePosition = null;
            foreach (FastCorner cornerWithKnight in validKnights)
            {
                PositionedGamePiece knight = BoardQuery.GetUnitAtPosition(aiData.GameState, cornerWithKnight.hexGridPosition);
                int knightStrength = KnightStrength(knight.Piece.Type);
                if (CanReplaceKnightWithoutRisk(aiData, cornerWithKnight, ResourceVector.Zero))
                {
                    findBest.Add(cornerWithKnight, knightStrength , double.MaxValue, double.MaxValue );
                }
            }

            // When no knight qualified and findBest.Lowest is null, ChainRobberAction returns
            // null, because isBishop is false here.
            targetFacePosition = ChainRobberAction(aiData, findBest.Lowest, isBishop: false);
            return findBest.Lowest; 
        }

        /// <summary>
        /// Looks for a second active knight that could push the robber onto a face next to an
        /// opponent building. Returns that face, or null when no second action applies.
        /// </summary>
        public static HexGridPosition ChainRobberAction(CyrevioPlayerDataCache aiData, FastCorner knightFor1stAction, bool isBishop)
        { //check if the player should consider cornering an opponent
            List<PositionedGamePiece> allPlayerUnits = BoardQuery.GetAllUnitsByPlayer(aiData.GameState, aiData.PlayerId);
            List<PositionedGamePiece> activatedPlayerKnights = allPlayerUnits.Where(k => k.Piece.IsActive == true).ToList();
            // A chain needs at least two active knights.
            bool canInducePlayer = activatedPlayerKnights.Count >= 2;
            // With a bishop card, the first action does not use a knight, so only the second
            // knight needs to be available.
            bool hasKnightFor1stAction = knightFor1stAction != null || isBishop;
            
            List<PositionedGamePiece> allOpponetBuildings = aiData.OpponentIds.SelectMany(id => BoardQuery.GetAllBuildingsByPlayer(aiData.GameState, id)).ToList();


            ChooseLowest<CornerPosition> findBestKnight = new ChooseLowest<CornerPosition>();
            
            CornerPosition bestKnight = null;

            HexGridPosition hexPosition = null;

            foreach (PositionedGamePiece knight in activatedPlayerKnights)
            {
                // The knight used for the first action cannot also be the second.
                if (knightFor1stAction != null && knight.Position.Equals(knightFor1stAction.hexGridPosition)) 
                {
                    continue;
                }
                List<FastCorner> actions = new List<FastCorner>();
                // For a knight action, the risk check covers both knights leaving together; for a
                // bishop it covers only the second knight.
                if (!isBishop && knightFor1stAction != null)
                {
                    actions.Add(knightFor1stAction);
                }
                
                actions.Add(CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[knight.Position.AsCornerPos]);

                bool canUseKnight = CanReplaceKnightsWithoutRisk(aiData, actions, ResourceVector.Zero);

                if (canUseKnight)
                {
                    foreach (var face in knight.Position.AsCornerPos.GetFaces()) // face to block
                    {
                        // The face that already holds the robber is skipped, because the robber
                        // must move to a different face.
                        if (face.Equals(Cyrevio.GameLogic.Model.Advanced.CyrevioBoardBridge.GetRobberPosition(aiData.GameState)))
                        {
                            continue;
                        }
                        foreach (var corner in face.GetCorners())
                        {
                            PositionedGamePiece opponetUnit = allOpponetBuildings.Find((p) => p.Position.AsCornerPos.Equals(corner));

                            if (opponetUnit == null)
                            {
                                continue;
                            }
                            int opponentId = opponetUnit.Piece.OwnedByPlayer;
                            // A face counts only if an opponent with a building on it is likely to
                            // draw an important resource there.
                            if (opponentId != aiData.PlayerId && ResourceEngine.HighProbabilityOfDrawingImportantResource(aiData, opponentId))
                            {
                                findBestKnight.Add(knight.Position.AsCornerPos, KnightStrength(knight.Piece.Type), double.MaxValue, double.MaxValue );
                                // The face kept is the last match seen in the loops, across all
                                // knights.
                                hexPosition = face.ToHexGridPosition;
                            }

                        }
                    }
                }
            }

            bestKnight = findBestKnight.Lowest;


            // A face is returned only when some knight qualified, at least two knights are active
            // and the first action is covered.
            if(bestKnight != null && canInducePlayer && hasKnightFor1stAction)
            {
                return hexPosition;
            }

            return null;
            
        }

        /// <summary>
        /// Single-knight form of CanReplaceKnightsWithoutRisk.
        /// </summary>
        public static bool CanReplaceKnightWithoutRisk(CyrevioPlayerDataCache aiData, FastCorner knight, ResourceVector withoutResources)
        {
            List<FastCorner> knights = new List<FastCorner>();
            knights.Add(knight);
            return CanReplaceKnightsWithoutRisk(aiData, knights, withoutResources);
        }

        /// <summary>
        /// Decides whether the given knights may leave their posts, or stop defending, without
        /// exposing this player to the barbarians. withoutResources is taken from the player's
        /// resources before checking grain for reactivation.
        /// </summary>
        public static bool CanReplaceKnightsWithoutRisk(CyrevioPlayerDataCache aiData, List<FastCorner> knights, ResourceVector withoutResources)
        {
            int totalKnightsStrength = 0;
            foreach (FastCorner corner in knights)
            {
                PositionedGamePiece item = corner.piece;
                totalKnightsStrength += KnightStrength(item.Piece.Type);
            }

            // Careful AIs need the barbarians more than 4 steps away to count as distant; other
            // AIs need more than 3.
            int barbDistanceMin = (aiData.RiscDisposition == AIRiscDisposition.Careful) ? 4 : 3;
            bool safeDistance = (BarbarianDistance(aiData) > barbDistanceMin) || IsImmuneToBarbarians(aiData);
            // defenceValue + strength is the defence value after these knights stop counting.
            // Example: barbarians 6 and knights 8 give -2; removing strength 2 gives 0, which is
            // still safe. If defence is not positive now, enough grain to reactivate each knight
            // also counts as safe.
            bool safeStrength = (BarbarianDefenceValue(aiData) + totalKnightsStrength <= 0) || (BarbarianDefenceValue(aiData) <= 0 && HasGrainForActivation(aiData, withoutResources, knights.Count));
            bool canReplaceKnight = safeDistance || safeStrength;

            // Hard AIs get a second chance: simulate the loss of strength (none if grain allows
            // reactivation) and allow the move if this player is not among the predicted victims
            // and the knights are ahead or grain is on hand.
            if(!canReplaceKnight && aiData.Difficulty == AIDifficulty.Hard)
            {
                bool hasGrain = HasGrainForActivation(aiData, withoutResources, knights.Count);
                HashSet<int> afterRemoveVictims = BarbarianVictimsAfterChangeKnightStrength(aiData, aiData.PlayerId, hasGrain? 0: -totalKnightsStrength);
                bool survivesBarbarians = ! afterRemoveVictims.Contains(aiData.PlayerId);
                bool isAbleToProtect = BarbarianDefenceValue(aiData)< 0 || hasGrain;
                canReplaceKnight =  survivesBarbarians && isAbleToProtect;
            }

            return canReplaceKnight;
        }

        /// <summary>
        /// Returns the first corner of the robber's face that holds one of this player's active
        /// knights, or null if there is none.
        /// </summary>
        public static CornerPosition CanDisplaceRobber(CyrevioPlayerDataCache aiData)
        {
            List<PositionedGamePiece> playerKnights = BoardQuery.GetAllUnitsByPlayer(aiData.GameState, aiData.PlayerId);
            
            foreach (CornerPosition corner in Cyrevio.GameLogic.Model.Advanced.CyrevioBoardBridge.GetRobberPosition(aiData.GameState).GetCorners()) // face with robber
            {
                PositionedGamePiece knight = playerKnights.Find((p) => p.Position.AsCornerPos.Equals(corner));
                if (knight != null && knight.Piece.IsActive == true)
                {
                    return corner;
                } 
            }
            
            return null;
        }

        /// <summary>
        /// Finds the strongest own knight that can move onto targetCorner to guard it. Returns null
        /// if the corner carries no tasks or no knight qualifies.
        /// </summary>
        public static CornerPosition ShouldSaveCornerWithKnight(CyrevioPlayerDataCache aiData, FastCorner targetCorner)
        {
            ChooseHighest<CornerPosition> findBest = new ChooseHighest<CornerPosition>();
            ResourceVector missingResources = ResourceEngine.MissingResources(aiData, aiData.PlayerId, CyrevioBuildCostType.Base_Settlement);
            List<KnightTask> cornerTasks = aiData.KnightCornerTasks[targetCorner];
            // An emergency needs both missing settlement resources and a ProtectBuildingPoint task
            // on the target.
            bool hasEmergency = missingResources.Sum > 0 && cornerTasks.Contains(KnightTask.ProtectBuildingPoint);
            List<PositionedGamePiece> playerKnights = BoardQuery.GetAllUnitsByPlayer(aiData.GameState, aiData.PlayerId);
            if (aiData.KnightCornerTasks[targetCorner].Count > 0 || hasEmergency)
            {
            // first degree, we have one free knight and can replace it
                foreach (PositionedGamePiece knight in playerKnights)
                {
                    bool currentlyProtectingEmergency = IsCurrentlyProtectingImportantCorner(aiData, CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[knight.Position.AsCornerPos]);
                    // A candidate must be this player's active knight, free to leave without
                    // barbarian risk, not out-matched by any opponent knight that can reach the
                    // target, and not guarding a corner with tasks of its own.
                    if (knight.Piece.IsActive == true
                        && knight.Piece.OwnedByPlayer == aiData.PlayerId
                        && CanReplaceKnightWithoutRisk(aiData, CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[knight.Position.AsCornerPos], ResourceVector.Zero)
                        && IsStrongestKnightInWholeNeighborhood(aiData, targetCorner, KnightStrength(knight.Piece.Type))
                        && !currentlyProtectingEmergency)
                    {
                        // needEmptyCorner is false, so the move list also includes occupied
                        // corners.
                        List<HexGridPosition> knightMoves = CakKnightMoveRule.GetPossibleKnightMoves(aiData.GameState, aiData.PlayerId, knight, needEmptyCorner: false);
                        if (knightMoves.Contains(targetCorner.hexGridPosition))
                        {
                            findBest.Add(knight.Position.AsCornerPos, KnightStrength(knight.Piece.Type), double.MaxValue, double.MaxValue );
                        }
                    }
                }
                return findBest.Highest;
            
            }
            return null;
        }

        /// <summary>
        /// Only corners held by another player's piece are fought over. canWin is true when a
        /// knight was found that does not need an upgrade first.
        /// </summary>
        public static CornerPosition ShouldFightForBlockedCorner(CyrevioPlayerDataCache aiData, FastCorner targetCorner, out bool canWin, out bool shouldUpgradeToWin)
        {
            canWin = false;
            shouldUpgradeToWin = false;
            if(targetCorner.piece != null && targetCorner.piece.Piece.OwnedByPlayer!= aiData.PlayerId)
            {
                CornerPosition knightCorner = FindKnightForFight(aiData, targetCorner, out shouldUpgradeToWin);
                canWin = knightCorner != null && !shouldUpgradeToWin;
                return knightCorner;
            }
            return null;
        }

        /// <summary>
        /// A knight guards something important when its own corner carries at least one KnightTask.
        /// </summary>
        public static bool IsCurrentlyProtectingImportantCorner(CyrevioPlayerDataCache aiData, FastCorner knightCorner)
        {
            return aiData.KnightCornerTasks[knightCorner].Count > 0;
        }

        /// <summary>
        /// Returns false if any opponent knight stronger than strength can move onto targetCorner;
        /// equally strong opponent knights do not count.
        /// </summary>
        public static bool IsStrongestKnightInWholeNeighborhood(CyrevioPlayerDataCache aiData, FastCorner targetCorner, int strength)
        {
            List<PositionedGamePiece> allKnights = BoardQuery.GetAllUnits(aiData.GameState);
            foreach (PositionedGamePiece knight in allKnights)
            {
                foreach (int opponentId in aiData.OpponentIds)
                {
                    if (knight.Piece.OwnedByPlayer == opponentId && KnightStrength(knight.Piece.Type) > strength)
                    {
                        List<HexGridPosition> knightMoved = CakKnightMoveRule.GetPossibleKnightMoves(aiData.GameState, opponentId, knight, needEmptyCorner: false);
                        if(knightMoved.Contains(targetCorner.hexGridPosition))
                        {
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Looks for an own knight that can reach the target while ignoring enemy knights. The
        /// first one stronger than the opponent knight there is returned at once; otherwise the
        /// last reaching knight that can be upgraded is returned, with shouldUpgradeToWin set.
        /// </summary>
        public static CornerPosition FindKnightForFight(CyrevioPlayerDataCache aiData, FastCorner targetCorner, out bool shouldUpgradeToWin)
        {
            shouldUpgradeToWin = false;
            CornerPosition upgradeableUnit = null;
            PositionedGamePiece opponentKnight = Cyrevio.GameLogic.Model.Advanced.CyrevioBoardBridge.GetUnitAtPosition(aiData.GameState, targetCorner.position);
            List<PositionedGamePiece> knights = Cyrevio.GameLogic.Model.Advanced.CyrevioBoardBridge.GetAllPlayerUnits(aiData.GameState, aiData.PlayerId);
            // With no unit on the target corner, null is returned.
            if(opponentKnight!= null)
            {
                int opponentStrength = KnightStrength(opponentKnight.Piece.Type);
                foreach (PositionedGamePiece knight in knights)
                {
                    CornerPosition knightCorner = knight.Position.AsCornerPos;
                    int ownStrength = KnightStrength(knight.Piece.Type);

                    PositionedGamePiece unit = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[knightCorner].piece;
                    List<HexGridPosition> knightMoves = CakKnightMoveRule.GetPossibleKnightMoves(aiData.GameState, aiData.PlayerId, unit, needEmptyCorner: false, 
                                                                                ignoreEnemyKnights: true);
                    if(knightMoves.Contains(targetCorner.hexGridPosition))
                    {
                        // Strength must be strictly higher; an equal knight can only be used
                        // through the upgrade path.
                        if(ownStrength > opponentStrength)	
                        {
                           return knightCorner;
                        }
                        else if(CakKnightUpgradeRule.AbleToIncreaseKnightLevel(aiData.GameState, aiData.PlayerId, unit))
                        {
                            shouldUpgradeToWin = true;
                            upgradeableUnit = knightCorner;
                        }
                    }
                }
            }


            return upgradeableUnit;
        }

        /// <summary>
        /// When the AI can pay for a settlement right now, picks where the knight on
        /// targetCornerKnight should move so the corner is free to build on. Returns the
        /// destination, or null.
        /// </summary>
        public static CornerPosition ShouldLeaveCornerForSettlement(CyrevioPlayerDataCache aiData, FastCorner targetCornerKnight)
        {
            ResourceVector missingResources = ResourceEngine.MissingResources(aiData, aiData.PlayerId, CyrevioBuildCostType.Base_Settlement);
            ResourceVector buildCost = ResourceEngine.BuildCost(aiData, CyrevioBuildCostType.Base_Settlement);

            // Only proceeds when nothing is missing for the settlement.
            if(missingResources.Sum == 0) // we have all resources for settlement
            {
                PositionedGamePiece piece = Cyrevio.GameLogic.Model.Advanced.CyrevioBoardBridge.GetUnitAtPosition(aiData.GameState, targetCornerKnight.position);
                // The settlement cost is passed as withoutResources, so the grain check counts
                // only grain left after building.
                if (piece != null && CanReplaceKnightWithoutRisk(aiData, targetCornerKnight, buildCost)) // replace knight doesn't bring defence below zero
                {
                    PositionedGamePiece knight = targetCornerKnight.piece;
                    
                    List<HexGridPosition> knightsMoves = CakKnightMoveRule.GetPossibleKnightMoves(aiData.GameState, aiData.PlayerId, knight, needEmptyCorner: false);
                    if(knightsMoves.Count > 0)
                        {

                            // Each destination is weighted by the number of KnightTasks on its
                            // corner, so the knight goes where it is most useful.
                            AttractiveList<FastCorner> freedCorners = new AttractiveList<FastCorner>();
                            foreach (HexGridPosition moveToCorner in knightsMoves)
                            {
                                FastCorner corner = CyrevioBoardCache.GetAllFastCorners(aiData.GameState)[moveToCorner.AsCornerPos];
                                List<KnightTask> attrFreed = aiData.KnightCornerTasks[corner];
                                freedCorners.Add(corner, attrFreed.Count);
                            }

                            return freedCorners.FindMostAttractive().Value.position;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A player with no cities cannot be hit by the barbarians.
        /// </summary>
        public static bool IsImmuneToBarbarians(CyrevioPlayerDataCache aiData)
        {
            return (BoardQuery.GetAllCitiesByPlayer(aiData.GameState, aiData.PlayerId).Count == 0); 
        }

        /// <summary>
        /// True if, after withoutResources is spent, the player holds at least count grain (one per
        /// knight to reactivate), or is about to play a Warlord progress card. Example: 3 grain,
        /// withoutResources holding 1 grain and count 2 gives 2, which is enough.
        /// </summary>
        private static bool HasGrainForActivation(CyrevioPlayerDataCache aiData, ResourceVector withoutResources, int count)
        {
            ResourceVector ownRes = aiData.ActivePlayerResources - withoutResources;
            List<CommonGameActionState> playCardActions = aiData.GetAllActions(CyrevioGameActionId.Cak_PlayProgressCard);
            return ownRes.grain >= count || ProgressCards.IsAboutToPlayProgressCardOfType(aiData, ProgressCardType.Warlord);
        }

        /// <summary>
        /// Weak 1, Strong 2, Mighty 3; any other piece type gives 0, so non-knights add nothing to
        /// strength sums.
        /// </summary>
        public static int KnightStrength(GamePieceType piece)
        {
            switch( piece )
            {
            case GamePieceType.Knight_Weak: return 1;
            case GamePieceType.Knight_Strong: return 2;
            case GamePieceType.Knight_Mighty: return 3;
                default: return 0;
            }
        }

        /// <summary>
        /// Returns the player id with the lowest current knight strength.
        /// </summary>
        public static int WeakestPlayer(CyrevioPlayerDataCache aiData)
        {
            ChooseLowest<int> findWeakestPlayer = new ChooseLowest<int>();
            foreach (int playerId in aiData.PlayerIds)
            {
                findWeakestPlayer.Add(playerId, CakBarbarianRule.GetKnightStrengthByPlayer(aiData.GameState, playerId, isHypotheticalStrength:false), double.MaxValue, double.MaxValue);
            }
            return findWeakestPlayer.Lowest;
        }
        public static bool CouldActivateKnight(CyrevioPlayerDataCache aiData, int ofStrength)
        {
            // Returns false for every input, so the third condition in IsCityBuildingOk never
            // decides the result.
            return false;
        }

        public static bool IsCityBuildingOk(CyrevioPlayerDataCache aiData)
        { //call to prevent building cities if the player is in danger (unless it makes sense)
            // Outside Cities and Knights games there is no barbarian concern, so building is
            // always allowed.
            if(aiData.IsCaK)
            {
                int defenceValue = KnightForce.BarbarianDefenceValue(aiData);
                // Building is allowed when knights beat the barbarians by at least one
                // (defenceValue at most -1), or when this AI is not the weakest knight holder.
                if ((defenceValue + 1 <= 0) || KnightForce.WeakestPlayer(aiData) != aiData.PlayerId ||
                    KnightForce.CouldActivateKnight(aiData,defenceValue))
                {
                    return true;
                }
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds the KnightTask list for every board corner from this player's view; the result
        /// becomes KnightCornerTasks for the chooser methods. Every corner gets an entry, even if
        /// its list is empty.
        /// </summary>
        public static Dictionary<FastCorner, List<KnightTask>> GenerateKnightCornerTasks(CyrevioPlayerDataCache dataCache)
        {
            Dictionary<FastCorner, List<KnightTask>> knightCornerTasks = new Dictionary<FastCorner, List<KnightTask>>();
            Dictionary<FastCorner, double> attrSettlementPoints = dataCache.CornerAttractiveness(dataCache.PlayerId);
            double settlementPointAttractivenes1 = 0;
            double settlementPointAttractivenes2 = 0;

            FastCorner point1 = null;
            FastCorner point2 = null;
            foreach (FastCorner corner in  CyrevioBoardCache.GetAllFastCorners(dataCache.GameState).Values)
            {
                List<KnightTask> tasks = new List<KnightTask>();
                // Creating an entry for each corner first lets the code below index any corner
                // without a key check.
                knightCornerTasks [corner] = tasks;
                
                // Tracks the two most attractive building corners the AI owns. Values of zero or
                // less are never picked, since both thresholds start at 0.
                if(attrSettlementPoints.ContainsKey(corner) 
                    && corner.isBuilding 
                    && corner.piece.Piece.OwnedByPlayer == dataCache.PlayerId)
                {
                    double attr = attrSettlementPoints[corner];
                    // A new best pushes the old best down to second place.
                    if(attr > settlementPointAttractivenes1)
                    {
                        settlementPointAttractivenes2 = settlementPointAttractivenes1;
                        point2 = point1;
                        settlementPointAttractivenes1 = attr;
                        point1 = corner;
                    }
                    // Second place takes only values strictly between the two. Example:
                    // attractiveness 5, 8, 6 ends with 8 first and 6 second; a value equal to the
                    // first is not taken as second.
                    if(attr > settlementPointAttractivenes2 && attr < settlementPointAttractivenes1)
                    {
                        settlementPointAttractivenes2 = attr;
                        point2 = corner;
                    }
                }

                if(corner.isUnit && corner.piece.Piece.OwnedByPlayer == dataCache.PlayerId)
                {
                    // needEmptyCorner is true here, so a knight hemmed in by occupied corners
                    // counts as blocked.
                    List<HexGridPosition> possibleMoves = CakKnightMoveRule.GetPossibleKnightMoves(dataCache.GameState, dataCache.PlayerId, corner.piece, needEmptyCorner: true, ignoreEnemyKnights: false);
                    if(possibleMoves.Count == 0)
                    {
                        knightCornerTasks [corner].Add(KnightTask.IsBlocked);    
                    }                
                }
            }

            if(point1 != null)
            {
                // The two best own buildings are marked as worth shielding from the robber.
                knightCornerTasks [point1].Add(KnightTask.ProtectFromRobber);
            }
            if(point2 != null)
            {
                knightCornerTasks [point2].Add(KnightTask.ProtectFromRobber);
            }

            var emergencies = DecisionTable.EmergencyProjects;
            foreach (var projectEmergRule in emergencies)
            {
                // Only emergency projects that are active and call for a settlement add a
                // ProtectBuildingPoint task.
                if (dataCache.CaseOfEmergency(projectEmergRule.Fst) != null && projectEmergRule.Snd == AIBuildingProject.BuildProjectType.Settlement)
                {
                    // If any of these four emergency types is active, every settlement rule is
                    // skipped, so no ProtectBuildingPoint task is added at all.
                    if ( (dataCache.IsCaseOfEmergency(CaseOfEmergencyType.NoAttractivePointOfSettlementEmergency) ||
                        dataCache.IsCaseOfEmergency(CaseOfEmergencyType.EndGameWinBySettlement) ||
                        dataCache.IsCaseOfEmergency(CaseOfEmergencyType.Seafarer_BuildSettlementForLanding)) ||
                        dataCache.IsCaseOfEmergency(CaseOfEmergencyType.Seafarer_BuildSettlementForShipping)) 
                        continue;

                    FastCorner bestPoint = DegreesOfFreedom.BestPointForSettlement(dataCache, dataCache.PlayerId);
                        
                    // Several settlement emergencies can point at the same best point; the
                    // Contains check keeps the task listed only once.
                    if(bestPoint != null && !knightCornerTasks[bestPoint].Contains(KnightTask.ProtectBuildingPoint))
                    {
                        knightCornerTasks[bestPoint].Add(KnightTask.ProtectBuildingPoint);
                    }
                }
            }

            // Each road emergency below marks its corner with the matching task, if the emergency
            // names a corner.
            CaseOfEmergency disconnectEmerg = CodeRed.HasCaseOfEmergency(dataCache, CaseOfEmergencyType.DisconnectRoadEmergency);
            if (disconnectEmerg != null)
            {
                FastCorner disconnCorner = disconnectEmerg.Corner;
                if (disconnCorner != null)
                    knightCornerTasks[disconnCorner].Add(KnightTask.ProtectLongestRoad);
            }

            CaseOfEmergency virtLongRoad = CodeRed.HasCaseOfEmergency(dataCache, CaseOfEmergencyType.VirtualLongestRoadEmergency);
            if (virtLongRoad != null)
            {
                FastCorner disconnCorner = virtLongRoad.Corner;
                if (disconnCorner != null)
                    knightCornerTasks[disconnCorner].Add(KnightTask.ProtectVirtualLongestRoad);
            }

            CaseOfEmergency disruptLongRoad = CodeRed.HasCaseOfEmergency(dataCache, CaseOfEmergencyType.DisruptLongestRoadSpecialCase);
            if (disruptLongRoad != null)
            {
                FastCorner pointToExcite = disruptLongRoad.Corner;
                if (pointToExcite != null)
                    knightCornerTasks[pointToExcite].Add(KnightTask.InterruptLongestRoad);
            }

            return knightCornerTasks;
        }



    }
}
