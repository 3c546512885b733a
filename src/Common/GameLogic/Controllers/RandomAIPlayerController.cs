#region

using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;

#endregion

namespace Common.GameLogic.Controllers {
    public class RandomAIPlayerController : PlayerController {
        #region global variables

        private FastRandom rng;

        #endregion

        #region constructors

        public RandomAIPlayerController() { }

        #endregion

        public override void OnReceiveStart(CommonGameState gameState, int playerId) {
            rng = gameState.CreateRNG(0);
        }

        public override void OnReceiveGameFinished() { }

        public override void OnReceiveSystemActionsPlayed(List<CommonGameActionState> actions) { }

        public override void OnReceiveAutomaticPlayerActionsPlayed(List<CommonGameActionState> actions) { }

        public override void OnReceivePlayerActionPlayed(CommonGameActionState action) { }

        public override void OnReceiveNewAvailableActions(List<CommonGameActionState> actions) {
            var rand = new List<CommonGameActionState>(actions);
            rand.Sort(new CommonActionIdCompare());
            int count = rand.Count;

            if (actions.Count > 0) {
                while (count > 0) {
                    CommonGameActionState actionState = rand[rand.Count - count];
                    count--;
                    if (actionState.CyrevioGameActionState != null) {
                        CyrevioGameActionState cyrevioGameActionState = actionState.CyrevioGameActionState;

                        CyrevioGameActionId id = actionState.CommonActionId.CyrevioActionId.Value;
                        if (id == CyrevioGameActionId.Base_Cheat) {
                            continue;
                        }
                        if ((id == CyrevioGameActionId.Trade_Init || id == CyrevioGameActionId.Cak_Trade_Init
                             || id == CyrevioGameActionId.Trade_Bank) && actions.Count > 1) {
                            continue;
                        }

                        if (id == CyrevioGameActionId.Base_StartPhase_BuildSettlement
                            || id == CyrevioGameActionId.Base_StartPhase_BuildRoad
                            || id == CyrevioGameActionId.Base_BuildRoad || id == CyrevioGameActionId.Base_BuildSettlement
                            || id == CyrevioGameActionId.Base_Robber_Move
                            || id == CyrevioGameActionId.Cak_StartPhase_BuildCity
                            || id == CyrevioGameActionId.Cak_StartPhase_BuildSettlement
                            || id == CyrevioGameActionId.Cak_StartPhase_BuildRoad
                            || id == CyrevioGameActionId.Cak_BuildKnight || id == CyrevioGameActionId.Cak_BuildMetropol
                            || id == CyrevioGameActionId.Cak_LoseMetropol || id == CyrevioGameActionId.Cak_BuildWall
                            || id == CyrevioGameActionId.Cak_ReplaceKnight
                            || id == CyrevioGameActionId.Cak_BarbariansLoseCity) {
                            List<HexGridPosition> pos = cyrevioGameActionState.AsCandidates.ValidPositions;
                            if (pos.Count > 0) {
                                cyrevioGameActionState.AsCandidates.SelectedPosition = pos[rng.Next(pos.Count)];
                            }
                        }
                        if (id == CyrevioGameActionId.Base_Robber_HandOverResourcesToRobber
                            || id == CyrevioGameActionId.Cak_Robber_HandOverResourcesToRobber) {
                            RemoveRandomResources(actionState,
                                actionState.CyrevioGameActionState.AsRobbedResources.ResourcesToHandOver,
                                actionState.PlayerId.Value);
                        }
                        if (id == CyrevioGameActionId.Base_RobPlayer) {
                            SelectRandomPlayerWithResources(actionState);
                        }

                        if (id == CyrevioGameActionId.Base_DevCard_Inventor_SelectResources
                            || id == CyrevioGameActionId.Cak_ScienceBonusDistribution) {
                            for (int i = 0;
                                 i < actionState.CyrevioGameActionState.AsResourcesToChoose.ResourcesToChoose; i++) {
                                actionState.CyrevioGameActionState.AsResourcesToChoose.ChosenResources.AddAmount(
                                    CardBundleModel.GenerateRandomBaseResourceValue(rng), 1);
                            }
                        }
                        if (id == CyrevioGameActionId.Base_DevCard_Monopoly_SelectResourceType) {
                            actionState.CyrevioGameActionState.AsResourceTypeToChoose.ChosenResourceType =
                                CardBundleModel.GenerateRandomBaseResourceValue(rng);
                        }

                        if (id == CyrevioGameActionId.Cak_ActivateKnight) {
                            actionState.CyrevioGameActionState.AsUsingKnight.SelectedKnight = actionState.CyrevioGameActionState.AsUsingKnight.PossibleKnights[0];
                        }

                        if (id == CyrevioGameActionId.Cak_DiscardProgressCards) {
                            continue;
                        }
                        if (id == CyrevioGameActionId.Cak_CommercialHarbor_PlayerChooseCommodity) {
                            actionState.CyrevioGameActionState.AsCommercialHarbor.OponentResource =
                                GameState.CyrevioGameState.Player[PlayerId].Inventory.Resources.GetRandomComodity(1, rng);
                        }

                        if (id == CyrevioGameActionId.Cak_BarbariansChooseProgressCard) {
                            actionState.CyrevioGameActionState.AsChooseProgressCard.SelectedType =
                                CityImprovementType.Politics;
                        }
                    }

                    PlayAction(actionState);
                    break;
                }
            }
        }

        #region helper methods

        private class CommonActionIdCompare : IComparer<CommonGameActionState> {
            #region constructors

            public CommonActionIdCompare() { }

            #endregion

            public int Compare(CommonGameActionState x, CommonGameActionState y) {
                return CommonActionId.Compare(x.CommonActionId, y.CommonActionId);
            }
        }

        private void RemoveRandomResources(CommonGameActionState action, int amount, int playerId) {
            CardBundleModel playerResourceCards = GameState.CyrevioGameState.Player[playerId].Inventory.Resources;
            action.CyrevioGameActionState.AsRobbedResources.ChosenResources =
                playerResourceCards.GetRandomResources(amount, rng);
        }

        private void SelectRandomPlayerWithResources(CommonGameActionState action) {
            List<int> playersWithEnoughRes = action.CyrevioGameActionState.AsSelectAblePlayers.PlayersList;
            int randomIndex = rng.Next(0, playersWithEnoughRes.Count);
            int playerId = playersWithEnoughRes[randomIndex];

            action.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer = playerId;
            action.CyrevioGameActionState.AsRobbedResources = HandOverResourcesToRobber_GameActionState.CreateEmpty();
            RemoveRandomResources(action, 1, playerId);
        }

        #endregion

        public override void OnReceiveClearAvailableActions() { }

        public override void OnReceiveActionContextSwitched(CommonContextId newContextId,
            CommonContextId previousContextId) { }
    }
}
