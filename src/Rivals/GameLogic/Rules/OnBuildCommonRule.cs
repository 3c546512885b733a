using Common.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Rules {
    public static class OnBuildCommonRule {

        /// <summary>
        /// Get the add value of the given skill from the last build card data.
        /// If the last build card data doesn't have a given skill or the here reached skill has no add value, return -1
        /// </summary>
        public static int GetSkillAddValueFromLastBuildCardData(CommonGameState commonGameState, RivalsCardSkillID targetSkillID) {
            RivalsCardData buildCardData = commonGameState.RivalsGameState.IntermediateState.LastBuildCardData;
            // Callers test "<= 0", so this -1 and a real add value of 0 are handled the same.
            if (buildCardData == null) return -1;
            if (!buildCardData.HasSkillID(targetSkillID)) return -1;
            var skillDef = buildCardData.GetSkillDefinitionsRaw().Find(s => (s.SkillID.Value == targetSkillID));
            if (!skillDef.SkillAddValue.HasValue) return -1;
            return skillDef.SkillAddValue.Value;
        }

    }
}
