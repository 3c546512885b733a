/*
 * Converts expansion names read from GameSparks data into ExpansionsEnum values, and maps each
 * expansion to a localization key, its main base game, its sibling expansions and its GameType. It
 * also tests expansion bit flags. Every string-to-enum path checks Enum.IsDefined before
 * Enum.Parse, so an empty or unknown name never throws: it is skipped or becomes
 * ExpansionsEnum.None.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using GameSparks.Core;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Common.Net
{

    public static class Expansions
    {

        /// <summary>
        /// Adds to the caller's set without clearing it first, so repeated calls build up a union,
        /// and duplicate names collapse into one entry. When the list under the key is null, the
        /// set is left unchanged.
        /// </summary>
        public static void GetExpansionsHashSetFromGSData(GSData infoData, HashSet<ExpansionsEnum> expansionsHashSet, string key = "expansions")
        {
            List<string> expansionsList = infoData.GetStringList(key);
            if (expansionsList != null)
            {
                foreach (string exp in expansionsList)
                {
                    // Enum.IsDefined with a string matches enum member names exactly and is
                    // case-sensitive, so a differently cased name is dropped here rather than
                    // parsed.
                    if(!string.IsNullOrEmpty(exp) && System.Enum.IsDefined(typeof(ExpansionsEnum), exp))
                    {
                        ExpansionsEnum expEnum = (ExpansionsEnum)System.Enum.Parse(typeof(ExpansionsEnum), exp);
                        expansionsHashSet.Add(expEnum);
                    }
                }
            }
        }
        
        public static ExpansionsEnum GetExpansionEnumFromString(string exp)
        {
            if(!string.IsNullOrEmpty(exp) && System.Enum.IsDefined(typeof(ExpansionsEnum), exp))
            {
                return (ExpansionsEnum)System.Enum.Parse(typeof(ExpansionsEnum), exp);
            }
            return ExpansionsEnum.None;
        }
        
        /// <summary>
        /// Gives null for any expansion that has no key. Otherwise it builds an LString from the
        /// key and returns it as a string.
        /// </summary>
        public static string GetLocaForExpansionsEnum(ExpansionsEnum exp)
        {
            string locaKey = GetLocaKeyForExpansionsEnum(exp);

            return locaKey != null ? new LString(locaKey) : null;
        }

        public static string GetLocaKeyForExpansionsEnum(ExpansionsEnum exp)
        {
            // Only the three Cyrevio and three Rivals product values have keys. Every other value,
            // such as None or CyrevioArrivalAtCyrevio, falls through to null.
            switch (exp)
            {
                case ExpansionsEnum.CyrevioBaseGame:
                    {
                        return "shop_premium_cyrevio_headline";
                    }
                case ExpansionsEnum.CyrevioCitiesAndKnights:
                    {
                        return "shop_premium_cak_headline";
                    }
                case ExpansionsEnum.CyrevioSeafarer:
                    {
                        return "shop_premium_seafarers_headline";
                    }
                case ExpansionsEnum.RivalsAgeOfDarkness:
                    {
                        return "shop_premium_dark_times_headline";
                    }
                case ExpansionsEnum.RivalsAgeOfEnlightenment:
                    {
                        return "shop_premium_gold_times_Headline";
                    }
                case ExpansionsEnum.RivalsBaseGame:
                    {
                        return "shop_premium_rivals_headline";
                    }
            }
            return null;
        }

        /// <summary>
        /// This is used to check if the player only has the separate additional pack (arrival at cyrevio)
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public static bool HasOnlyArrivalAtCyrevio(this PlayerDetails player)
        {
            return !player.HasExpansion(ExpansionsEnum.CyrevioBaseGame) && player.HasExpansion(ExpansionsEnum.CyrevioArrivalAtCyrevio);
        }

        /// <summary>
        /// This is used to check if the local player only has the separate additional pack (arrival at cyrevio)
        /// </summary>
        /// <returns></returns>
        public static bool HasLocalPlayerOnlyArrivalAtCyrevio()
        {
            return CommonNetworking.Instance.LocalPlayer.Details.HasOnlyArrivalAtCyrevio();
        }

        
        /// <summary>
        /// Simple function to check if a player has a certain expansion in his expansion bitmask
        /// </summary>
        /// <param name="expansion"></param>
        /// <param name="expansionFlags"></param>
        /// <returns></returns>
        public static bool HasPlayerExpansion(ExpansionsEnum expansion, params long[] expansionFlags)
        {
            // ORs all given flag words into one mask and tests the expansion's enum value as a
            // bit. For example, flags 1 and 6 give mask 7, and an expansion valued 4 gives 7 & 4 =
            // 4, so the result is true. With no flags the mask stays 0 and the result is false.
            long expansionBitMask = 0;
            for (int i = 0; i < expansionFlags.Length; ++i)
            {
                expansionBitMask = expansionBitMask | expansionFlags[i];
            }
            // The enum value goes through int before it is widened to long, so only expansion
            // values that fit in an int can be tested.
            long expansionBit = (int)expansion;
            long check = expansionBitMask & expansionBit;
            bool hasExpansion = check != 0;
            return hasExpansion;
        }

        public static ExpansionsEnum GetMainExpansionFromExpansion(ExpansionsEnum exp)
        {
            // Only these three values count as Cyrevio. Every other value, including None and
            // CyrevioArrivalAtCyrevio, is treated as a Rivals expansion.
            bool cyrevioExps = exp == ExpansionsEnum.CyrevioBaseGame
                || exp == ExpansionsEnum.CyrevioCitiesAndKnights
                || exp == ExpansionsEnum.CyrevioSeafarer;

            return cyrevioExps ? ExpansionsEnum.CyrevioBaseGame : ExpansionsEnum.RivalsBaseGame;
        }
        
        public static ExpansionsEnum[] GetOtherExpansionsForExpansion(ExpansionsEnum exp)
        {
            // The result always includes the whole group, including exp itself. For example,
            // CyrevioSeafarer yields the base game, Cities and Knights, and Seafarer.
            ExpansionsEnum mainExp = GetMainExpansionFromExpansion(exp);
            if(mainExp == ExpansionsEnum.CyrevioBaseGame)
            {
                return new[] { ExpansionsEnum.CyrevioBaseGame, ExpansionsEnum.CyrevioCitiesAndKnights, ExpansionsEnum.CyrevioSeafarer };
            }
            else if (mainExp == ExpansionsEnum.RivalsBaseGame)
            {
                return new[] { ExpansionsEnum.RivalsAgeOfDarkness, ExpansionsEnum.RivalsAgeOfEnlightenment, ExpansionsEnum.RivalsBaseGame };
            }
            return null;
        }

        public static GameType GetGameType(this ExpansionsEnum first)
        {
            // The default branch sends None and any value not listed here to Cyrevio. The same
            // unknown values are grouped with Rivals by GetMainExpansionFromExpansion.
            switch(first)
            {
                case ExpansionsEnum.RivalsBaseGame:
                case ExpansionsEnum.RivalsAgeOfDarkness:
                case ExpansionsEnum.RivalsAgeOfEnlightenment:
                    {
                        return GameType.Rivals;
                    }
                case ExpansionsEnum.CyrevioBaseGame:
                default:
                    {
                        return GameType.Cyrevio;
                    }
            }
        }
    }
}
