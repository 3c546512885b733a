/*
 * Creates player states and decides which game actions are enabled for a match. Enabled actions
 * come from the rule table that CyrevioGameRulesSerializer.LoadFromGame loads for the match's rule
 * id. Cheat actions are dropped outside the three tutorial rules unless cheating is allowed, and a
 * rule id with no table entry enables every action id.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Game
{
    public class CyrevioGameLogicExtension : CommonGameLogicExtension
    {
        public CyrevioGameLogicExtension() :
            base()
        {
        }

        /// <summary>
        /// Appends an empty player state with the given type and difficulty; the new player's place
        /// in the list follows call order.
        /// </summary>
        public override void CreateNewPlayer(CommonGameState gameState, int playerId, PlayerType type, AIDifficulty aiDifficulty)
        {
            CyrevioPlayerState playerState = CyrevioPlayerState.CreateEmpty();
            playerState.PlayerType = type;
            playerState.AiDifficulty = aiDifficulty;
            gameState.CyrevioGameState.Player.Add(playerState);
        }

        public override HashSet<CommonActionId> GetEnabledGameActions(CommonGameState gameState)
        {
            CyrevioGameRules allRules = CyrevioGameRulesSerializer.LoadFromGame();
            CyrevioGameRuleId ruleId = gameState.CyrevioGameState.StaticState.RuleId;

            HashSet<CommonActionId> resultSet = new HashSet<CommonActionId>();

            if (allRules.GameRules.ContainsKey(ruleId))
            {
                List<CyrevioGameActionId> enabledActions = new List<CyrevioGameActionId>(allRules.GameRules[ruleId]);
                foreach (CyrevioGameActionId gameActionId in enabledActions)
                {
                    // Tutorial rules keep cheat actions. For other rules, any id whose upper-cased
                    // name starts with BASE_CHEAT, such as Base_Cheat, is dropped when
                    // AreCheatingActionsAllowed returns false.
                    if (ruleId != CyrevioGameRuleId.TutorialBasis && ruleId != CyrevioGameRuleId.TutorialCak && ruleId != CyrevioGameRuleId.TutorialSf)
                    {
                        string str = gameActionId.ToString().ToUpper();
                        if (str.StartsWith("BASE_CHEAT") && !AreCheatingActionsAllowed())
                        {
                            continue;
                        }
                    }
                    resultSet.Add(CommonActionId.AsCyrevioId(gameActionId));
                }
            }
            else
            {
                // With no entry for the rule id, every value of CyrevioGameActionId is enabled,
                // cheats included.
                Array allActionIds = Enum.GetValues(typeof(CyrevioGameActionId));
                foreach (CyrevioGameActionId gameActionId in allActionIds)
                {
                    resultSet.Add(CommonActionId.AsCyrevioId(gameActionId));
                }
            }
            return resultSet;
        }
    }
}
