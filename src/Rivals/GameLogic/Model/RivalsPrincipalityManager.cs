using System.Collections.Generic;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model
{
  public static class RivalsPrincipalityManager
  {
    /// <summary>
    /// These instances are static and shared by every principality and every caller.
    /// </summary>
    public static RivalsPrincipalityManagerSkillEffector skillEffector = new RivalsPrincipalityManagerSkillEffector();
    public static RivalsPrincipalityManagerRegions regions = new RivalsPrincipalityManagerRegions();
    public static RivalsPrincipalityManagerCards cards = new RivalsPrincipalityManagerCards();
    public static RivalsPrincipalityManagerActiveSkills activeSkills = new RivalsPrincipalityManagerActiveSkills();

    /// <summary>
    /// Order matters. Card layout and hashes are refreshed before any skill runs, passive skills
    /// run before the skill and effector pass, and region amounts come last, so each step works on
    /// the results of the one before it.
    /// </summary>
    public static void UpdatePrincipality(RivalsPrincipalityState principality)
    {
      /* Update top placed cards */
      cards.UpdateTopPlacedCards(principality);
      /* Update all affected cards */
      cards.UpdateCardHashes(principality);

      /* Update passive skills first */
      skillEffector.UpdatePassiveSkillsForAllCards(principality);

      /* Update skills and effectors */
      skillEffector.SkillAndEffectorUpdate(principality);

      /* Update regions influence */
      regions.AttributeAmountsUpdate(principality);
    }
  }

  public class RivalsPrincipalityManagerActiveSkills
  {
    public RivalsPrincipalityManagerActiveSkills()
    {
    }

    /// <summary>
    /// Returns null rather than an empty list when the skill is absent. The returned list is the
    /// one stored in the principality, so changing it changes that state.
    /// </summary>
    public List<RivalsSkillActive> GetActiveSkillsForID(RivalsPrincipalityState principality, RivalsCardSkillID skillID)
    {
      if (!principality.ActiveCardSkills.ContainsKey(skillID))
      {
        /* Not present */
        return null;
      }

      return principality.ActiveCardSkills[skillID];
    }

    /// <summary>
    /// Checks if the current active skill has charges left
    /// </summary>
    public bool HasActiveSkillChargesLeft(RivalsPrincipalityState principality, RivalsGameState gameState, RivalsCardSkillID skillID, RivalsCardData cardData)
    {
      List<RivalsSkillActive> actives = GetActiveSkillsForID(principality, skillID);

      if (actives == null || actives.Count <= 0)
      {
        /* Nothing there */
        return false;
      }
      // find the exact card, the same skill may be listed for cards at different grid positions
      RivalsSkillActive active = actives.Find(s => s.GridPosition.Equals(cardData.GridPosition));

      if (active == null)
      {
        // card is not there -> wrong card is used
        return false;
      }

      // does the principality have anything to use
      int activeSkillCharges = active.DefaultCharges;
      // -1 means unlimited charges, and used charges are not consulted.
      if (activeSkillCharges == -1) return true;

      if (gameState.IntermediateState.ActiveSkillUsedCharges.Count > 0 && gameState.IntermediateState.ActiveSkillUsedCharges.ContainsKey(cardData))
      {
        // With 3 default charges, 2 used leaves 1, so the result is true. With 3 used the count
        // reaches 0, so the result is false.
        activeSkillCharges -= gameState.IntermediateState.ActiveSkillUsedCharges[cardData];
        if (activeSkillCharges <= 0)
        {
          return false;
        }
      }

      return true;
    }
  }
}
