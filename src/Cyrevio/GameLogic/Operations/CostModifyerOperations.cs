/*
 * Keeps the list of cost modifiers held in the game state's intermediate state and answers lookups
 * against it. A null list means there are no modifiers: AddModifyer creates the list on first use,
 * ResetModifyer sets it back to null, and every reader checks for null first. Lookups combine
 * matches in different ways: by modifier type they collect every matching bundle, by build cost
 * type they take only the first match, and by city improvement type they sum all matches into one
 * bundle. Build-type entries carry a Count, so RemoveModifyer can use them up one step at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Operations
{
    public static class CostModifyerOperations
    {
        /// <summary>
        /// Returns an empty list, not null, when there is no modifier list or no match. The stored
        /// bundle references are added themselves, so changing a returned bundle changes the stored
        /// modifier.
        /// </summary>
        public static List<CardBundleModel> GetModifiersByType(CyrevioGameState gameState, ModifierType type)
        {
            var cardModList = new List<CardBundleModel>();
            if (gameState.IntermediateState.CostModifyerList != null)
            {
                foreach (ResourceModifyer mod in gameState.IntermediateState.CostModifyerList)
                {
                    if (mod.ModifierType == type)
                    { 
                        cardModList.Add(mod.Modify);
                    }
                }
            }
            return cardModList;
        }

        /// <summary>
        /// Returns null when nothing matches, so callers must handle a missing modifier. Only the
        /// first entry with this build type counts, even though AddModifyer allows several with the
        /// same type.
        /// </summary>
        public static CardBundleModel GetModifyCosts(CyrevioGameState gameState, CyrevioBuildCostType buildCostType)
        {
            CardBundleModel mod = null;
            if (gameState.IntermediateState.CostModifyerList != null)
            {
                foreach (ResourceModifyer item in gameState.IntermediateState.CostModifyerList)
                {
                    if (item.BuildType.HasValue && item.BuildType.Value == buildCostType)
                    {
                        mod = item.Modify;
                        break;
                    }
                }
            }
            return mod;
        }

        /// <summary>
        /// Unlike the build-type overload, this starts from an empty bundle and folds in every
        /// matching modifier with CardBundleModel.Add in list order, so it never returns null.
        /// </summary>
        public static CardBundleModel GetModifyCosts(CyrevioGameState gameState, CityImprovementType type)
        {
            var cardMod = CardBundleModel.CreateEmpty();
            if (gameState.IntermediateState.CostModifyerList != null)
            {
                foreach (ResourceModifyer mod in gameState.IntermediateState.CostModifyerList)
                {
                    if (mod.ImprovementType != null && mod.ImprovementType.Value == type)
                    {
                        cardMod.Add(mod.Modify);
                    }
                }
            }
            return cardMod;
        }

        /// <summary>
        /// Each call appends a new entry even if an equal one exists. The count sets how many
        /// RemoveModifyer calls the entry survives, and the defaults make it a build modifier with
        /// no build or improvement type.
        /// </summary>
        public static void AddModifyer(CyrevioGameState gameState, CardBundleModel res, ModifierType type = ModifierType.BuildModifier, CyrevioBuildCostType? buildingType = null, CityImprovementType? ImprovementType = null, int count = 1)
        {
            if (gameState.IntermediateState.CostModifyerList == null)
            {
                gameState.IntermediateState.CostModifyerList = new List<ResourceModifyer>();
            }

            var modifyer = ResourceModifyer.CreateEmpty();
            modifyer.ModifierType = type;
            modifyer.Count = count;
            modifyer.BuildType = buildingType;
            modifyer.ImprovementType = ImprovementType;
            modifyer.Modify = res;

            gameState.IntermediateState.CostModifyerList.Add(modifyer);
        }

        /// <summary>
        /// Setting the list to null drops all modifiers at once; the next AddModifyer creates a new
        /// list.
        /// </summary>
        public static void ResetModifyer(CyrevioGameState gameState)
        {
            gameState.IntermediateState.CostModifyerList = null;
        }
        /// <summary>
        /// Removes every modifier that has an improvement type, whatever its ModifierType. Matches
        /// are gathered first because removing from a List while a foreach enumerates it throws.
        /// </summary>
        public static void RemoveCommodityModifyer(CyrevioGameState gameState)
        {
            if(gameState.IntermediateState.CostModifyerList != null)
            {
                List<ResourceModifyer> removableImprvmntCosts = new List<ResourceModifyer>();

                foreach (var costMod in gameState.IntermediateState.CostModifyerList)
                {
                    if(costMod.ImprovementType != null)
                    {
                        removableImprvmntCosts.Add(costMod);
                    }
                }

                foreach (var costMod in removableImprvmntCosts)
                {
                    gameState.IntermediateState.CostModifyerList.Remove(costMod);
                }
            }
        }
        /// <summary>
        /// Uses up one step of the first modifier for this build type. For example, Count 3 becomes
        /// 2, while Count 1 or less removes the entry. Later entries with the same build type are
        /// untouched by a single call.
        /// </summary>
        public static void RemoveModifyer(CyrevioBuildCostType buildingType, CyrevioGameState gameState)
        {
            if (gameState.IntermediateState.CostModifyerList != null)
            {
                ResourceModifyer removableModifyer = null;
                foreach (ResourceModifyer item in gameState.IntermediateState.CostModifyerList)
                {
                    if (item.BuildType != null && item.BuildType.Value == buildingType)
                    {
                        removableModifyer = item; break;
                    }
                }

                if (removableModifyer != null)
                {
                    if (removableModifyer.Count <= 1)
                    {
                        gameState.IntermediateState.CostModifyerList.Remove(removableModifyer);
                    }
                    else
                    {
                        removableModifyer.Count--;
                    }
                }
            }
        }
    }
}
