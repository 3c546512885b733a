/*
 * Groups action handler component types by game part and attaches them to the scene at runtime.
 * Awake adds the base-game and shared sets. InitializeThemeSetActionHandlers then adds the theme
 * set and, for each era theme set in the match, that era's set, unless the mode is FirstCataner.
 * Each set gets its own child GameObject under the manager, and a type already added from any set
 * is skipped, so each handler type is attached once. The two Voyage of Plunder handlers plug a
 * region list, rule calls, an action id and a selection type into a shared resource-selection base
 * class.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic.Model;
using Common.Unity.Utilities;
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Gain step of Voyage of Plunder: regions come from the action state, and each choice is
    /// recorded and checked for completion through the gain rule.
    /// </summary>
    [DisallowMultipleComponent]
    public class RivalsHandleVoyageOfPlunderGainResources : RivalsHandleBaseResourceSelection
    {
        protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
        {
            return actionState.RivalsGameActionState.EotVoyageOfPlunderGainRegions.PossibleRegions;
        }

        protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            Rivals.GameLogic.Rules.EOTActionCardVoyageOfPlunderRuleGainResources.AddChosenRegion(action, data);
        }

        protected override bool IsSelectionComplete(RivalsGameActionState action)
        {
            return Rivals.GameLogic.Rules.EOTActionCardVoyageOfPlunderRuleGainResources.IsActionCompleted(action);
        }

        protected override RivalsGameActionId GetRivalsGameActionId()
        {
            return RivalsGameActionId.EOT_ActionCardVoyageOfPlunderGainResources;
        }

        protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
        {
            return RivalsHandleBaseRegionSelectionType.GainResources;
        }
    }

    /// <summary>
    /// Pay step of Voyage of Plunder: choices are recorded and checked for completion through the
    /// pay rule, and it reports the pay action id and the PayResources selection type.
    /// </summary>
    [DisallowMultipleComponent]
    public class RivalsHandleVoyageOfPlunderPayResources : RivalsHandleBaseResourceSelection
    {
        protected override List<RivalsCardData> GetSelectableRegions(CommonGameActionState actionState)
        {
            return actionState.RivalsGameActionState.EotVoyageOfPlunderGainRegions.PossibleRegions;
        }

        protected override void SaveChosenRegion(RivalsGameActionState action, RivalsCardData data)
        {
            Rivals.GameLogic.Rules.EOTActionCardVoyageOfPlunderRulePayResources.AddChosenRegion(action, data);
        }

        protected override bool IsSelectionComplete(RivalsGameActionState action)
        {
            return Rivals.GameLogic.Rules.EOTActionCardVoyageOfPlunderRulePayResources.IsActionCompleted(action);
        }

        protected override RivalsGameActionId GetRivalsGameActionId()
        {
            return RivalsGameActionId.EOT_ActionCardVoyageOfPlunderPayResources;
        }

        protected override RivalsHandleBaseRegionSelectionType GetSelectionType()
        {
            return RivalsHandleBaseRegionSelectionType.PayResources;
        }
    }
}

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Every entry is passed to AddComponent, so each listed type must be a component class.
    /// </summary>
    public static class RivalsActionHandlersBaseGame
    {
        public static HashSet<Type> handlers = new HashSet<Type>
        {
            typeof(RivalsHandlePlayingHandCards),
            typeof(RivalsHandleDrawDropSwapCards),
            typeof(RivalsHandleEndActionPhase),
            typeof(Rivals.GameLogic.Controller.RivalsHandleCheats),
            typeof(RivalsHandleRegions),
            typeof(RivalsHandleResourcePayment),
            typeof(RivalsHandleChooseAResource),
            typeof(RivalsHandleTollBridge),
            typeof(RivalsHandleTradeResource),
            typeof(RivalsHandleLargeTradeShip),
            typeof(RivalsHandleRollDice),
            typeof(RivalsHandleDiceEventTradeAdvance),
            typeof(RivalsHandleDiceEventTradeAdvancePay),
            typeof(RivalsHandleCelebrationResourceChoice),
            typeof(RivalsHandleEventCardInvention),
            typeof(RivalsHandleEventCardFraternalFeuds),
            typeof(RivalsHandleTravelingMerchantSelection),
            typeof(RivalsHandleEventCardFeud),
            typeof(RivalsHandleEventCardFeudDiscardBuilding),
            typeof(RivalsHandleBrigittaDiceSelection),
            typeof(RivalsHandleGoldsmithFieldSelection),
            typeof(RivalsHandleMerchantCaravanFieldSelection),
            typeof(RivalsHandleScoutCardSelection),
            typeof(RivalsHandleRelocationCardSelection)
        };
    }

    /// <summary>
    /// Added only when the match's theme set list contains EraOfGold.
    /// </summary>
    public static class RivalsActionHandlersEOG
    {
        public static HashSet<Type> handlers = new HashSet<Type>
        {
            typeof(RivalsHandleGoldCacheGoldDistribution),
            typeof(RivalsHandleGiftForThePrinceSelection),
            typeof(RivalsHandleEOG_Mint),
            typeof(RivalsHandleMerchantDefineResources),
            typeof(RivalsHandleMerchantGainResources),
            typeof(RivalsHandleMerchantPayResources),
            typeof(RivalsHandleMerchantStoreResources),
            typeof(RivalsHandleTradeMasterGainResources),
            typeof(RivalsHandleTradeMasterPayResources),
            typeof(RivalsHandleGudrunGoldGain),
            typeof(RivalsHandleGudrunGoldPay)
        };
    }

    /// <summary>
    /// Added only when the match's theme set list contains EraOfProgress.
    /// </summary>
    public static class RivalsActionHandlersEOP
    {
        public static HashSet<Type> handlers = new HashSet<Type>
        {
            typeof(RivalsHandleMineralMiningOreSelection),
            typeof(RivalsHandleThreeFieldSystemGrainSelection),
            typeof(RivalsHandleGuidoAndGustavDiscardStackSearch),
            typeof(RivalsHandleDoctorBathHouseSelection),
            typeof(RivalsHandleEOPPharmacy)
        };
    }

    /// <summary>
    /// Added only when the match's theme set list contains EraOfTurmoil.
    /// </summary>
    public static class RivalsActionHandlersEOT
    {
        public static HashSet<Type> handlers = new HashSet<Type>
        {
            typeof(RivalsHandleActionCardTraitor),
            typeof(RivalsHandleActionCardArcher),
            typeof(RivalsHandleActionCardArsonistSelectSettlementBuilding),
            typeof(RivalsHandleActionCardArsonistSelectDiscardBuilding),
            typeof(RivalsHandleEOTProtectionAgainstActionCards),
            typeof(RivalsHandleVoyageOfPlunderGainResources),
            typeof(RivalsHandleVoyageOfPlunderPayResources),
            typeof(RivalsHandleRiotsSelection),
            typeof(RivalsHandleActionCardSebastian),
            typeof(RivalsHandleEOTIrmgard),
            typeof(RivalsHandleTitheBarnSelection)
        };
    }

    /// <summary>
    /// Added in Awake together with the base set, whatever the game mode.
    /// </summary>
    public static class RivalsActionHandlersShared
    {
        public static HashSet<Type> handlers = new HashSet<Type>
        {
            typeof(RivalsHandleResourceChoice)
        };
    }

    /// <summary>
    /// Added for every mode except FirstCataner, before any era set.
    /// </summary>
    public static class RivalsActionHandlersTheme
    {
        public static HashSet<Type> handlers = new HashSet<Type>
        {
            typeof(Rivals.GameLogic.Controller.RivalsHandleThemeRearrangeRegions),
            typeof(Rivals.GameLogic.Controller.RivalsHandleDiscardBoardCard),
            typeof(RivalsHandleBrigandsResourceSelection),
            typeof(RivalsHandleOnBuildDestroyShip),
            typeof(RivalsHandleOnBuildGainResources),
            typeof(RivalsHandleOnBuildStackSearch)
        };
    }

    /// <summary>
    /// These Handlers should be handling actions only.
    /// They are not GameActionAIDecisionMakers, as they must listen to available action events.
    /// </summary>
    public class RivalsHandleActionManager : MonoBehaviourSingleton<RivalsHandleActionManager>
    {
        /// <summary>
        /// Persists across all AddHandlers calls, so a type listed in more than one set, or a set
        /// added twice, yields one component.
        /// </summary>
        private HashSet<Type> alreadyAddedHandlers = new HashSet<Type>();

        protected override void Awake()
        {
            base.Awake();
            // Base and shared handlers exist from Awake on and do not depend on any game state.
            InitializeBaseActionHandlers();
        }

        private void InitializeBaseActionHandlers()
        {
            AddHandlers("Base", RivalsActionHandlersBaseGame.handlers);
            AddHandlers("Shared", RivalsActionHandlersShared.handlers);
        }

        /// <summary>
        /// Can be called more than once; already present types are skipped, but each call still
        /// creates a new child GameObject for every set it adds.
        /// </summary>
        public void InitializeThemeSetActionHandlers(CommonGameState gameState)
        {
            // FirstCataner returns before any theme or era handler is added.
            if (gameState.RivalsGameState.MatchState.GameMode == RivalsGameMode.FirstCataner) {
                return;
            }

            AddHandlers("Theme", RivalsActionHandlersTheme.handlers);

            // The era checks are independent, so a match with several theme sets gets each
            // matching set. The order Theme, EOP, EOG, EOT decides which child holds a type that
            // is listed in two sets.
            if (gameState.RivalsGameState.MatchState.ThemeSetList.Contains(RivalsThemeSetTypes.EraOfProgress))
            {
                AddHandlers("EOP", RivalsActionHandlersEOP.handlers);
            }

            if (gameState.RivalsGameState.MatchState.ThemeSetList.Contains(RivalsThemeSetTypes.EraOfGold))
            {
                AddHandlers("EOG", RivalsActionHandlersEOG.handlers);
            }

            if (gameState.RivalsGameState.MatchState.ThemeSetList.Contains(RivalsThemeSetTypes.EraOfTurmoil))
            {
                AddHandlers("EOT", RivalsActionHandlersEOT.handlers);
            }
        }

        private void AddHandlers(string gameObjectName, HashSet<Type> handlers)
        {
            // The child is created even if every type in the set is skipped, which leaves an empty
            // object.
            GameObject targetRoot = new GameObject(gameObjectName);
            targetRoot.transform.SetParent(this.transform);

            foreach (Type handlerType in handlers)
            {
                if (alreadyAddedHandlers.Contains(handlerType))
                {
                    continue;
                }

                // AddComponent attaches the handler to the child, and Unity then runs that
                // component's lifecycle methods.
                targetRoot.AddComponent(handlerType);
                alreadyAddedHandlers.Add(handlerType);
            }

            // The count is the size of the set passed in, including skipped types; for example,
            // the Theme set of 6 types with 1 already present still logs 6 entries.
            Debug.LogFormat("Added action Handlers for '{0}' ({1} entries).", gameObjectName, handlers.Count);
        }
    }

}
