/*
 * Unity asset holding one AI character's tuning: competition settings for strength, skill and
 * trade, several fixed values, central strategy switch values and per-card character values.
 * Strength and trade can be swapped at run time through nullable override fields that start from
 * the serialized values. Because those overrides live on the asset instance, a swap lasts until
 * ResetCompetitions.
 */
using System.Collections.Generic;

using UnityEngine;

using Rivals.GameLogic.Model;
using Common.GameLogic.Model;
using Rivals.Helper;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic;
using Common.Unity.Utilities;
using Rivals.Unity.AI;

namespace Rivals.AI
{
  [CreateAssetMenu(menuName = "Rivals/AI/AICharacter")]
  public class RivalsAICharacter : ScriptableObject
  {
    [SerializeField]
    private int competitionStrength;
    [SerializeField]
    private int competitionSkill;
    [SerializeField]
    private int competitionTrade;
    [SerializeField]
    private int themeEmergency;
    [SerializeField]
    private int goldBlockade;
    [SerializeField]
    private int duelMerchantGuild;
    [SerializeField]
    private int duelHedgeTavern;
    [SerializeField]
    private int duelUniversity;
    [SerializeField]
    private RivalsAICentralStrategy strategy;
    [SerializeField]
    private List<RivalsAICharacterValueEntry> characterValues = new List<RivalsAICharacterValueEntry>();

    /// <summary>
    /// Null means no override, so the getters fall back to the serialized value and store it.
    /// </summary>
    private int? currentCompetitionStrength;
    private int? currentCompetitionTrade;

    public int GetCompetitionStrength()
    {
        if (this.currentCompetitionStrength == null)
        {
            currentCompetitionStrength = this.competitionStrength;
        }
      return (int)this.currentCompetitionStrength;
    }

    /// <summary>
    /// With strength 2 and trade 0, strength then reads 0 and trade reads 2; calling it again
    /// restores them, and skill is never affected.
    /// </summary>
    public void SwitchCompetitions()
    {
        int temp = this.GetCompetitionStrength();
        this.currentCompetitionStrength = this.GetCompetitionTrade();
        this.currentCompetitionTrade = temp;
    }

    public void ResetCompetitions()
    {
        this.currentCompetitionTrade = null;
        this.currentCompetitionStrength = null;
    }

    public int GetCompetitionSkill()
    {
      return this.competitionSkill;
    }

    public int GetCompetitionTrade()
    {
        if (this.currentCompetitionTrade == null)
        {
          currentCompetitionTrade = this.competitionTrade;
        }
        return (int)this.currentCompetitionTrade;
    }

    public int GetThemesetEmergencyValue()
    {
      return this.themeEmergency;
    }

    public int GetGoldBlockadeValue()
    {
      return this.goldBlockade;
    }

    public int GetMerchantGuildForDuelValue()
    {
      return this.duelMerchantGuild;
    }

    public int GetHedgeTavernForDuelValue()
    {
      return this.duelHedgeTavern;
    }

    public int GetUniversityForDuelValue()
    {
      return this.duelUniversity;
    }

    /// <summary>
    /// The theme-set flag picks the theme duel or normal set, and the expansive flag picks that
    /// set's expansive or concentrated entry.
    /// </summary>
    public int GetFirstSwitchValueForStrategy(bool isThemeSet, bool isExpansive)
    {
      RivalsAICentralStrategySet set = isThemeSet ? strategy.themeDuelStrategy : strategy.normalStrategy;
      RivalsAICentralStrategyEntry ent = isExpansive ? set.expansiveStrategy : set.concentratedStrategy;
      return ent.firstSwitch;
    }

    public int GetSecondSwitchValueForStrategy(bool isThemeSet, bool isExpansive)
    {
      RivalsAICentralStrategySet set = isThemeSet ? strategy.themeDuelStrategy : strategy.normalStrategy;
      RivalsAICentralStrategyEntry ent = isExpansive ? set.expansiveStrategy : set.concentratedStrategy;
      return ent.secondSwitch;
    }

    /// <summary>
    /// Reads only the expansive entry's starting flag; the concentrated entry's flag is never read
    /// here.
    /// </summary>
    public bool IsStartStrategyExpansive(bool isThemeSet)
    {
        RivalsAICentralStrategySet set = isThemeSet ? strategy.themeDuelStrategy : strategy.normalStrategy;
        return set.expansiveStrategy.isStartingStrategy;
    }

    /// <summary>
    /// Linear search where the first entry with the card id wins and cards without an entry score
    /// 0; GetCharacterValueSpecial works the same way.
    /// </summary>
    public int GetCharacterValue(RivalsCardIds cardId)
    {
      foreach (RivalsAICharacterValueEntry entry in characterValues)
      {
        if (entry.cardId == cardId)
        {
          return entry.characterValue;
        }
      }
      return 0;
    }

    public int GetCharacterValueSpecial(RivalsCardIds cardId)
    {
      foreach (RivalsAICharacterValueEntry entry in characterValues)
      {
        if (entry.cardId == cardId)
        {
          return entry.characterValueSpecial;
        }
      }
      return 0;
    }
  }

  

  /// <summary>
  /// One row of characterValues, holding the plain and the special value for a card id.
  /// </summary>
  [System.Serializable]
  public class RivalsAICharacterValueEntry
  {
    public RivalsCardIds cardId;
    public int characterValue;
    public int characterValueSpecial;
  }


  /// <summary>
  /// One set for normal games and one for theme duels, chosen by the isThemeSet flag in the
  /// strategy getters.
  /// </summary>
  [System.Serializable]
  public class RivalsAICentralStrategy
  {
      public RivalsAICentralStrategySet normalStrategy;
      public RivalsAICentralStrategySet themeDuelStrategy;
  }

  [System.Serializable]
  public class RivalsAICentralStrategySet
  {
      public RivalsAICentralStrategyEntry expansiveStrategy;
      public RivalsAICentralStrategyEntry concentratedStrategy;
  }

  
}
