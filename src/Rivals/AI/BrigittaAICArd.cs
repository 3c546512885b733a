/*
 * Decides when and how the AI plays Brigitta the Wise Woman. GetSpecial scores the card higher
 * when one dice value is shared by several regions. IsBrigittaPlayable looks for a valuable
 * building project that is short of resources a chosen dice value could supply. It stores that
 * value in diceValue and sets the hand card index on the action, so it must run before
 * GetDiceValue reads the value.
 */
namespace Rivals.AI
{
    using System.Collections.Generic;
    using Common.GameLogic.Model;
    using Rivals.GameLogic.Model;
    using Rivals.Helper;
    using Rivals.Unity.AI;
    using UnityEngine;

    public class BrigittaAICArd : RivalsAICardBase
    {
        /// <summary>
        /// Stays null until IsBrigittaPlayable succeeds, and afterwards keeps the last dice value
        /// it chose, from 1 to 6.
        /// </summary>
        private int? diceValue;

        public BrigittaAICArd(int uid, RivalsCardData cardData, RivalsAICardLocation loc) : base(uid, cardData, loc)
        {
        }

        public override RivalsGameActionId GetBuildAction()
        {
            return RivalsGameActionId.Base_ActionCardBrigittaEnter;
        }

        protected override int GetSpecial(CommonGameState gameState, int playerIndex, bool useSpecialHandling = false)
        {
            RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            // The first dice value from 1 to 6 that is shared by more than one region gives
            // Brigitta's configured class; otherwise StrategyClass3 is used. Both go through
            // ShouldDecreaseStrategy with useSpecialHandling.
            for (int i = 1; i < 7; i++)
            {
                int count = RivalsPrincipalityManager.regions.GetAmountOfRegionsForDiceValue(principalityState, i);
                if (count > 1)
                {
                    RivalsAIStrategyClass strategyClass = RivalsAIManager.Instance.GetStrategyClass(RivalsCardIds.BrigittaTheWiseWoman);
                    strategyClass = RivalsAiUtils.ShouldDecreaseStrategy(strategyClass, useSpecialHandling);
                    return RivalsAIManager.Instance.GetStrategyValue(RivalsAICardType.ActionCard, strategyClass);
                }
            }

            RivalsAIStrategyClass decreasedStrategyClass = RivalsAiUtils.ShouldDecreaseStrategy(RivalsAIStrategyClass.StrategyClass3, useSpecialHandling);
            return RivalsAIManager.Instance.GetStrategyValue(RivalsAICardType.ActionCard, decreasedStrategyClass);
        }

        /// <summary>
        /// selectedAction must be non-null on entry because its RivalsGameActionState is written on
        /// success. It is set to null when no project qualifies.
        /// </summary>
        public bool IsBrigittaPlayable(CommonGameState gameState, List<RivalsBuildingProject> buildingProjects, ref CommonGameActionState selectedAction, int playerIndex)
        {
            RivalsPrincipalityState principalityState = gameState.RivalsGameState.GetPrincipalityStateForPlayer(playerIndex);
            foreach (RivalsBuildingProject buildingProject in buildingProjects)
            {
                // Only projects whose card scores above 100 are considered.
                if (buildingProject.Card.GetDecisionValue(gameState, playerIndex) <= 100)
                {
                    continue;
                }

                Dictionary<RivalsCardAttribute, int> missingAttributes = new Dictionary<RivalsCardAttribute, int>();
                // Each build cost is compared with the amount the player's regions provide. A cost
                // of Brick 2 and Lumber 1 against 1 Brick and 1 Lumber records {Brick: 1}.
                foreach (KeyValuePair<RivalsCardAttribute, int> attribute in buildingProject.Card.GetBuildCosts().GetResources())
                {
                    int count = RivalsPrincipalityManager.regions.GetAttributeAmount(principalityState, attribute.Key);
                    int diff = count - attribute.Value;
                    if (diff < 0)
                    {
                        missingAttributes.Add(attribute.Key, attribute.Value - count);
                    }
                }

                // A project with nothing missing needs no dice roll and is skipped.
                if (missingAttributes.Count <= 0)
                {
                    continue;
                }
                else if (missingAttributes.Count == 1 && missingAttributes.ContainsValue(1)) //needs only one other resource type of that category to reach target dice roll
                {
                    // When exactly one resource is short by one, the first dice value from 1 to 6
                    // with a region of that resource is chosen, however many regions share that
                    // value.
                    for (int i = 1; i < 7; i++)
                    {
                        Dictionary<RivalsCardAttribute, int> regions = RivalsPrincipalityManager.regions.GetRegionsForDiceValue(principalityState, i);
                        foreach (KeyValuePair<RivalsCardAttribute, int> region in regions)
                        {
                            if (!missingAttributes.ContainsKey(region.Key))
                            {
                                continue;
                            }

                            this.diceValue = i;
                            selectedAction.RivalsGameActionState.HandCardIndex = RivalsAiUtils.GetHandCardIndex(gameState, RivalsCardIds.BrigittaTheWiseWoman);
                            return true;
                        }
                    }
                }
                else
                {
                    // In every other case each missing resource is tried in turn, and only dice
                    // values shared by more than one region qualify. The first qualifying value
                    // with a region of that resource wins.
                    foreach (RivalsCardAttribute resource in missingAttributes.Keys)
                    {
                        for (int i = 1; i < 7; i++)
                        {
                            int count = RivalsPrincipalityManager.regions.GetAmountOfRegionsForDiceValue(principalityState, i);
                            if (count <= 1)
                            {
                                continue;
                            }

                            Dictionary<RivalsCardAttribute, int> regions = RivalsPrincipalityManager.regions.GetRegionsForDiceValue(principalityState, i);
                            foreach (KeyValuePair<RivalsCardAttribute, int> region in regions)
                            {
                                if (region.Key != resource)
                                {
                                    continue;
                                }

                                this.diceValue = i;
                                selectedAction.RivalsGameActionState.HandCardIndex = RivalsAiUtils.GetHandCardIndex(gameState, RivalsCardIds.BrigittaTheWiseWoman);
                                return true;
                            }
                        }
                    }
                }
            }

            selectedAction = null;
            return false;
        }

        public int GetDiceValue()
        {
            // Returns the value stored by IsBrigittaPlayable; without one it logs an error and
            // falls back to 1.
            if (this.diceValue.HasValue)
            {
                return this.diceValue.Value;
            }

            Debug.LogError("No dice value set for AI Brigitta, playing 1");
            return 1;
        }
    }
}
