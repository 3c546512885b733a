/*
 * Awards achievement progress to the local player by watching game actions and the Rivals game-end
 * event. Start registers callbacks with UnityPlayerController: four fire only for the local
 * player's actions and four fire for any player's action. The Rivals hook is added only if its
 * handler exists. Each callback reads the board or statistics from the game state carried by the
 * DelayedControllerEvent. When a threshold matches, it calls IncreaseAchievementProgress. Several
 * checks use exact equality, so they fire only on the action that brings a count to that value.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.Net;
using Common.Net.PlayerStatistics;
using Common.Unity;
using Common.Unity.Utilities;
using Rivals.Unity;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Unity;
using UnityEngine;

namespace Common.IngameMenu.Handlers
{
    public class IngameAchievementController : MonoBehaviour
    {
        private void Start()
        {
            // These four registrations fire only for actions the local player made.
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BuildWall), this, OnCityWallBuilt);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_CheckLongestRoad), this, OnLongestRoad);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_RobberPirat_Move), this, OnRobberPirateMoved);
            UnityPlayerController.Instance.WhenActionForLocalPlayerPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_BuildSettlement), this, OnSfBuildSettlement);
            // These fire for every player's action, so handlers that care about ownership check
            // the player id themselves. The fog check is registered for two action ids.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard), this, OnPlayProgressCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Check_FogField), this, OnCheckFogFieldGame);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Seafarer_Check_FogField_FogIsland), this, OnCheckFogFieldGame);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_WinGame), this, OnCyrevioWinGame);

            // The Rivals handler may not exist in this scene. OnDestroy uses the same null check
            // when removing the handler.
            if (RivalsGameEndHandler.Instance != null)
            {
                RivalsGameEndHandler.Instance.OnRivalsGameEnded += OnRivalsGameEnded;
            }
        }

        private void OnDestroy()
        {
            if (RivalsGameEndHandler.Instance != null)
            {
                RivalsGameEndHandler.Instance.OnRivalsGameEnded -= OnRivalsGameEnded;
            }
        }

        private void OnSfBuildSettlement(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Only the four-islands scenarios count: three- and four-player layouts, each alone or
            // combined with the second expansion's rules.
            if (ScenarioSetupComponent.Instance.Scenario.ScenarioName != "SfTheFourIslands3Players" && ScenarioSetupComponent.Instance.Scenario.ScenarioName != "SfTheFourIslands4Players" && ScenarioSetupComponent.Instance.Scenario.ScenarioName != "CakSfTheFourIslands3Players" && ScenarioSetupComponent.Instance.Scenario.ScenarioName != "CakSfTheFourIslands4Players")
                return;

            // Settlements, cities, destroyed cities and metropolises are collected, and each
            // corner is mapped to its island group. The set removes duplicates, so the count is
            // the number of distinct islands. For example, groups 1, 1, 2, 3, 4 give {1, 2, 3, 4},
            // a count of 4, and the award.
            var islandGroupNumbers = new System.Collections.Generic.HashSet<int>();
            var buildings = new System.Collections.Generic.List<PositionedGamePiece>();
            buildings.AddRange(BoardQuery.GetAllBuildingOfTypeAndPlayer(delayedEvent.CyrevioGameState, state.PlayerId.Value, GamePieceType.Settlement));
            buildings.AddRange(BoardQuery.GetAllBuildingOfTypeAndPlayer(delayedEvent.CyrevioGameState, state.PlayerId.Value, GamePieceType.City));
            buildings.AddRange(BoardQuery.GetAllBuildingOfTypeAndPlayer(delayedEvent.CyrevioGameState, state.PlayerId.Value, GamePieceType.DestroyedCity));
            buildings.AddRange(BoardQuery.GetAllBuildingOfTypeAndPlayer(delayedEvent.CyrevioGameState, state.PlayerId.Value, GamePieceType.Metropol));
            foreach (var building in buildings)
            {
                islandGroupNumbers.Add(BoardQuery.GetIslandGroupNumberOfCorner(building.Position, delayedEvent.CyrevioGameState));
            }

            if (islandGroupNumbers.Count >= 4)
            {
                CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.SEAFARER_EMPIRE);
            }
        }

        private void OnRobberPirateMoved(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Reads the local player's pirate-move statistic by player index. Progress is added
            // only when that value is exactly 5 and the piece moved was the pirate, so it fires on
            // the move that reaches 5.
            var pirateMoved = delayedEvent.CyrevioGameState.StatisticState.PlayerStatistics[CommonNetworking.Instance.LocalPlayer.Details.Index].MovePirate;
            if (pirateMoved == 5 && pirateMoved != null && state.CyrevioGameActionState.AsCandidates.SelectedType == GamePieceType.Pirat)
            {
                CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.SEAFARER_PIRATE);
            }
        }

        private void OnCheckFogFieldGame(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            var fogFieldRevealed = delayedEvent.CyrevioGameState.StatisticState.PlayerStatistics[CommonNetworking.Instance.LocalPlayer.Details.Index].FogfieldsRevealed;
            // This callback fires for every player, so it also requires the acting player to be
            // local. It awards when exactly 10 fog fields have been revealed.
            if (fogFieldRevealed == 10 && fogFieldRevealed != null && state.PlayerId == CommonNetworking.Instance.LocalPlayer.Details.Index)
            {
                CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.SEAFARER_DISCOVERER);
            }
        }

        private void OnLongestRoad(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // A null player id falls back to 0. Because the test is 12 or more, every later road
            // check at that length calls IncreaseAchievementProgress again.
            var result = BaseCheckLongestRoadRule.CalculateRoadLengthOfPlayer(delayedEvent.CyrevioGameState, state.PlayerId.GetValueOrDefault());

            if (result >= 12)
            {
                CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.COMMON_ROAD_BUILDER);
            }
        }

        private void OnPlayProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Progress cards from any player reach this callback. Only the local player's Wedding
            // card counts.
            if (state.PlayerId == CommonNetworking.Instance.LocalPlayer.Details.Index && state.CyrevioGameActionState.AsPlayCard.Card.AsProgressCard.CardType == ProgressCardType.Wedding)
            {
                CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.CAK_WEDDING_CRASHER);
            }
        }

        private void OnCityWallBuilt(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Counts every wall on the board owned by the acting player. Progress is added only
            // when the count is exactly 3, for example on building the third wall.
            int myIndex = action.PlayerId.Value;
            var allWalls = BoardQuery.GetGamePiecesOfTypeWall(delayedEvent.CyrevioGameState);
            int numWallsOfMyIndex = 0;
            foreach (var wall in allWalls)
            {
                if (wall.Value.Piece.OwnedByPlayer == myIndex)
                {
                    numWallsOfMyIndex++;
                }
            }
            if (numWallsOfMyIndex == 3)
            {
                CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.CAK_MASON);
            }
        }

        private void OnCyrevioWinGame(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Nothing here runs unless the local player's index is among the winners.
            if (action.CyrevioGameActionState.AsWinLosePlayers.Winners.Contains(CommonNetworking.Instance.LocalPlayer.Details.Index))
            {
                // The expansion decides which win counter grows. Any other expansion adds no
                // win-count progress, but the checks below still run.
                ExpansionsEnum expansion = StatisticsUtils.GetExpansionFromDelayedEvent(delayedEvent);
                if (expansion == ExpansionsEnum.CyrevioSeafarer)
                    CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.SEAFARER_WIN_5_GAMES);
                else if (expansion == ExpansionsEnum.CyrevioCitiesAndKnights)
                    CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.CAK_WIN_5_GAMES);

                // Dominance needs both longest road and largest army at the moment of winning.
                var longestRoad = BaseCheckLongestRoadRule.HasPlayerLongestRoad(delayedEvent.CyrevioGameState, CommonNetworking.Instance.LocalPlayer.Details.Index);
                var largestArmy = BaseCheckLargestArmyRule.HasPlayerLargestArmy(delayedEvent.CyrevioGameState, CommonNetworking.Instance.LocalPlayer.Details.Index);
                if (longestRoad && largestArmy)
                {
                    CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.GENERAL_DOMINANCE);
                }

                var playerIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
                var cities = BoardQuery.GetAllCitiesByPlayer(delayedEvent.CyrevioGameState, playerIndex);
                var metropolies = BoardQuery.GetAllMetropolisesByPlayer(delayedEvent.CyrevioGameState, playerIndex);
                // The villager achievement is for a win with no city and no metropolis on the
                // board.
                if (cities.Count == 0 && metropolies.Count == 0)
                {
                    CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.COMMON_VILLAGER);
                }
            }
        }

        private void OnRivalsGameEnded(int victoriousPlayer)
        {
            // Every ended Rivals game counts. The winner's index is ignored.
            CommonNetworking.Instance.LocalPlayer.Achievements.IncreaseAchievementProgress(AchievementId.RIVALS_FIRST_GAME);
        }
    }
}
