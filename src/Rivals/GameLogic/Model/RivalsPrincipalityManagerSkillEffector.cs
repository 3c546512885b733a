using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
	/// <summary>
	/// Class that adds skill and effector functionality to <see cref="RivalsPrincipalityManager"/>.
	/// </summary>
	public class RivalsPrincipalityManagerSkillEffector
	{
		/// <summary>
		/// Updates the principality's skills and effectors. All previous effectors and skills are removed before update.
		/// </summary>
		/// <param name="principality">Principality whose skills and effectors are to be updated.</param>
		public void SkillAndEffectorUpdate(RivalsPrincipalityState principality)
		{
			// Both collections are cleared first. AddEffector sums into existing entries, so
			// without the clear, AddValues would grow on every update.
			principality.ActiveCardSkills.Clear();
			principality.EffectorsPrincipality.Clear();

			// All cards are cleared in their own pass before any card distributes. If a passive
			// skill places effectors on another card, a later clear would otherwise wipe them.
			foreach (var cardData in principality.HashedCardsAny)
			{
				var index = cardData.GetCardState(principality);
				index.ClearAllEffectors();
			}

			foreach (var cardData in principality.HashedCardsAny)
			{
				CheckAndAddActiveSkillsForCard(principality, cardData);
				var state = cardData.GetCardState(principality);
				state.DistributeEffectorsForPassiveSkills(principality);
			}
		}

		/// <summary>
		/// Updates the passive skills for all cards in a principality.
		/// </summary>
		/// <param name="principality">Principality whose passive skills are to be updates.</param>
		public void UpdatePassiveSkillsForAllCards( RivalsPrincipalityState principality )
		{
			foreach( var cardData in principality.HashedCardsAny )
			{
				var cardState = cardData.GetCardState( principality );
				cardState.PassiveSkills.Clear(); // Clear old passive skills.
				cardState.CreatePassiveSkillsFromCardDefinition(); // Regenerate them from definition.
			}
		}

		/// <summary>
		/// Adds the effector to a principality. If there is already an effector with the same ID but a different fixValue then
		/// <see cref="SolveConflictingEffectorFixValues"/> will be used to resolve this!
		/// </summary>
		/// <param name="principality">Principality to which the effector is to be added.</param>
		/// <param name="newEffector">Effector to add to the principality.</param>
		public void AddEffector(RivalsPrincipalityState principality, RivalsEffectorPrincipality newEffector)
		{
			if (principality.EffectorsPrincipality.ContainsKey(newEffector.EffectorID))
			{
				var otherEffector = principality.EffectorsPrincipality[ newEffector.EffectorID ];
				// Same FixValue: AddValues are summed into the stored effector, e.g. 1 + 2 gives
				// 3. A different FixValue only logs an error, and the stored effector stays
				// unchanged.
				if (otherEffector.FixValue == newEffector.FixValue)
				{
					otherEffector.AddValue += newEffector.AddValue;
				}
				else
				{
					SolveConflictingEffectorFixValues(principality, otherEffector, newEffector);
				}
			}
			else
			{
				// The passed instance itself is stored, so later merges change that object.
				principality.EffectorsPrincipality.Add(newEffector.EffectorID, newEffector);
			}
		}

		private void SolveConflictingEffectorFixValues( RivalsPrincipalityState principality, RivalsEffectorPrincipality oldEffector, RivalsEffectorPrincipality newEffector )
		{
			Debug.LogErrorFormat("No option set to solve conflicting fixValues for effector '{0}'!", oldEffector.EffectorID);
		}

		private void CheckAndAddActiveSkillsForCard(RivalsPrincipalityState principality, RivalsCardData cardData)
		{
			var skillDefinitions = cardData.GetSkillDefinitionsRaw();
			if (skillDefinitions == null)
			{
				return;
			}

			foreach (var skillDef in skillDefinitions)
			{
				// A null SkillID becomes None and is then filtered by IsSkillIDActive.
				var skillID = skillDef.SkillID ?? RivalsCardSkillID.None;
				if (!RivalsSkillActive.IsSkillIDActive(skillID))
				{
					continue;
				}
				AddCardForActiveSkill(principality, cardData, skillID, skillDef);
			}
		}

		private void AddCardForActiveSkill(RivalsPrincipalityState principality, RivalsCardData cardData, RivalsCardSkillID skillID,
		                                   RivalsCardSkillDefinition skillDef)
		{
			// OwnerPlayerID.Value throws if the card has no owner. Cards with active skills must
			// be owned.
			var newSkill = new RivalsSkillActive(skillID, cardData.GridPosition, cardData.OwnerPlayerID.Value, skillDef);
			// One list per skill ID, because several cards can carry the same active skill.
			if (!principality.ActiveCardSkills.ContainsKey(skillID))
			{
				principality.ActiveCardSkills.Add(skillID, new List<RivalsSkillActive>());
			}
			principality.ActiveCardSkills[ skillID ].Add(newSkill);
		}
	}
}
