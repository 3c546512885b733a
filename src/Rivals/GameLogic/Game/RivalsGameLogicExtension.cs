/*
 * Adds the Rivals specifics to the common game logic: it creates empty player states and picks
 * which Rivals action ids are enabled for a match. GetEnabledGameActions walks every
 * RivalsGameActionId value and keeps the ones that IncludeAction accepts. IncludeAction decides
 * from the upper-cased enum name and the match's game mode and theme-set list. The themeSetTag
 * table maps each theme set to the name prefix its actions carry, and IsAnyThemeSetMatching uses
 * it.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Game
{
    public class RivalsGameLogicExtension : CommonGameLogicExtension
    {
        //::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
        #region Game Setup

        public override void CreateNewPlayer(CommonGameState gameState, int playerId, PlayerType type, AIDifficulty aiDifficulty)
        {
            // The player state is appended to the list rather than stored at playerId, so it is
            // found by its Id field and not by list position.
            var playerState = RivalsPlayerState.CreateEmpty();
            playerState.PlayerType = type;
            playerState.Id = playerId;

            gameState.RivalsGameState.PlayerState.Add(playerState);
        }


        /// <summary>
        /// Each theme set maps to the enum-name prefix its actions use. A theme set missing from
        /// this table can never enable actions through IsAnyThemeSetMatching.
        /// </summary>
        private static Dictionary<RivalsThemeSetTypes, string> themeSetTag = new Dictionary<RivalsThemeSetTypes, string>()
        {
            { RivalsThemeSetTypes.EraOfGold, "EOG_" },
            { RivalsThemeSetTypes.EraOfTurmoil, "EOT_" },
            { RivalsThemeSetTypes.EraOfProgress, "EOP_" },
            { RivalsThemeSetTypes.EraOfExplorers, "EOE_" },
            { RivalsThemeSetTypes.EraOfSages, "EOS_" },
            { RivalsThemeSetTypes.EraOfProsperity, "EOY_" },
            { RivalsThemeSetTypes.EraOfIntrigue, "EOI_" },
            { RivalsThemeSetTypes.EraOfMerchantPrinces, "EOM_" },
            { RivalsThemeSetTypes.EraOfBarbarians, "EOB_" },
        };

        //------------------------

        public override HashSet<CommonActionId> GetEnabledGameActions(CommonGameState gameState)
        {
            var includeActionIds = new HashSet<CommonActionId>();
            // Avoid AI calculation on specific action ids
            foreach (var id in (RivalsGameActionId[])Enum.GetValues(typeof(RivalsGameActionId)))
            {
                if (!IncludeAction(gameState.RivalsGameState, id))
                {
                    // Every excluded id is logged through Unity, so this runs once per excluded
                    // enum value each time the set is rebuilt.
                    UnityEngine.Debug.LogFormat("Action excluded: {0}", id);
                    continue;
                }
                includeActionIds.Add(CommonActionId.AsRivalsId(id));
            }
            return includeActionIds;
        }


        // Depends on the RivalsGameActionId name prefixes: BASE_, FC_, THEME_, CHEAT_ and the theme set tags (e.g. EOG_)
        private bool IncludeAction(RivalsGameState gameState, RivalsGameActionId actionID)
        {
            // Upper-casing means the prefix checks below ignore the case of the enum names.
            var name = actionID.ToString().ToUpper();
            var gameMode = gameState.MatchState.GameMode;

            if (name.StartsWith("BASE_"))
                return true;

            // The gameMode.HasValue checks are redundant with the equality test, since a null
            // nullable never equals a set enum value.
            if (gameMode == RivalsGameMode.FirstCataner && gameMode.HasValue && name.StartsWith("FC_"))
                return true;

            // Because && binds tighter than ||, this reads as (ThemeSets and set) or (Duel and
            // set); THEME_ actions are enabled in both modes.
            if (gameMode == RivalsGameMode.ThemeSets && gameMode.HasValue || gameMode == RivalsGameMode.Duel && gameMode.HasValue)
            {
                if (name.StartsWith("THEME_"))
                    return true;
            }

            // The theme-set check runs whatever the game mode is. For example, a name starting
            // with EOG_ is enabled whenever EraOfGold is in ThemeSetList.
            if (IsAnyThemeSetMatching(name, gameState.MatchState.ThemeSetList))
                return true;


            // CHEAT_ actions are checked last, so a name that also matched an earlier prefix never
            // reaches this gate.
            if (name.StartsWith("CHEAT_"))
                return AreCheatingActionsAllowed();

            return false;
        }

        //:::::::::::::::::::::::::::::::::::::::::::::::::::::::::

        private bool IsAnyThemeSetMatching(string actionEnumAsNameUpper, List<RivalsThemeSetTypes> listThemeSets)
        {
            // A match with no theme-set list enables no theme-set-tagged actions.
            if (listThemeSets == null)
            {
                return false;
            }
            foreach (var themeSet in listThemeSets)
            {
                if (!themeSetTag.ContainsKey(themeSet))
                {
                    continue;
                }
                if (actionEnumAsNameUpper.StartsWith(themeSetTag[themeSet]))
                {
                    return true;
                }
            }
            return false;
        }

        
        #endregion
        //::::::::::::::::::::::::::::::::::::::::::::::::::::::::::
    }
}
