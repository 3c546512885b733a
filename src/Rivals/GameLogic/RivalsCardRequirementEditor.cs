/*
 * Converts RivalsCardRequirement to and from an editable, serialisable form in which each
 * dictionary becomes a list of key and amount pairs. The constructor flattens an existing
 * requirement into these lists. AsCardRequirement rebuilds a requirement from them and merges
 * repeated keys. The plain list fields are copied into new lists in both directions.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic
{
	[System.Serializable]
	public class RivalsCardRequirementEditor
	{
		public RivalsCardRequirementEditor()
		{
		}

		/// <summary>
		/// Each dictionary entry becomes one pair object; the list-typed requirements are copied
		/// into new lists rather than shared.
		/// </summary>
		public RivalsCardRequirementEditor(RivalsCardRequirement requirements)
		{
			conjuction = requirements.Conjuction;

			requiredAttributes = new List<RivalsCardAttributeAndAmount>();
			foreach (var requiredAttribute in requirements.RequiredAttributes)
			{
				RivalsCardAttributeAndAmount newObject = new RivalsCardAttributeAndAmount();
				newObject.cardAttribute = requiredAttribute.Key;
				newObject.amount = requiredAttribute.Value;
				requiredAttributes.Add(newObject);
			}

			requiredCardsWithMinimumRotation = new List<RivalsCardIDAndRotationState>(requirements.RequiredCardsWithMinimumRotation);

			requiredCardsOfCategory = new List<RivalsCardCategoryAndAmount>();
			foreach (var requiredCardOfCategory in requirements.RequiredCardsOfCategory)
			{
				RivalsCardCategoryAndAmount newObject = new RivalsCardCategoryAndAmount();
				newObject.cardCategory = requiredCardOfCategory.Key;
				newObject.amount = requiredCardOfCategory.Value;
				requiredCardsOfCategory.Add(newObject);
			}

			requiredAdvantageTokens = new List<RivalsAdvantageTokens>(requirements.RequiredAdvantageTokens);

			requiredMoreThanEnemyAttributes = new List<RivalsCardAttribute>(requirements.RequiredMoreThanEnemyAttributes);

			requiredLessThanEnemyAttributes = new List<RivalsCardAttribute>(requirements.RequiredLessThanEnemyAttributes);
		}

		public RivalsCardRequirement AsCardRequirement()
		{
			RivalsCardRequirement requirement = RivalsCardRequirement.CreateEmpty();

			requirement.Conjuction = conjuction;

			foreach (var attributeAndAmount in requiredAttributes)
			{
				// The editor lists may repeat an attribute, so amounts are summed. For example,
				// entries Gold 2 and Gold 1 give RequiredAttributes[Gold] = 3.
				if (!requirement.RequiredAttributes.ContainsKey(attributeAndAmount.cardAttribute))
				{
					requirement.RequiredAttributes.Add(attributeAndAmount.cardAttribute, 0);
				}
				requirement.RequiredAttributes[attributeAndAmount.cardAttribute] += attributeAndAmount.amount;
			}

			requirement.RequiredCardsWithMinimumRotation.AddRange(requiredCardsWithMinimumRotation);

			foreach (var cardAndAmount in requiredCardsOfCategory)
			{
				// Repeated categories are merged the same way, adding their amounts under one key.
				if (!requirement.RequiredCardsOfCategory.ContainsKey(cardAndAmount.cardCategory))
				{
					requirement.RequiredCardsOfCategory.Add(cardAndAmount.cardCategory, 0);
				}
				requirement.RequiredCardsOfCategory[cardAndAmount.cardCategory] += cardAndAmount.amount;
			}

			requirement.RequiredAdvantageTokens.AddRange(requiredAdvantageTokens);

			requirement.RequiredMoreThanEnemyAttributes.AddRange(requiredMoreThanEnemyAttributes);
			requirement.RequiredLessThanEnemyAttributes.AddRange(requiredLessThanEnemyAttributes);

			return requirement;
		}

		/// <summary>
		/// These public fields are the editable state; they are initialised so a parameterless
		/// instance converts to an empty requirement.
		/// </summary>
		public RivalsRequirementsConjuction conjuction;
		public List<RivalsCardAttributeAndAmount> requiredAttributes = new List<RivalsCardAttributeAndAmount>();
		public List<RivalsCardIDAndRotationState> requiredCardsWithMinimumRotation = new List<RivalsCardIDAndRotationState>();
		public List<RivalsCardCategoryAndAmount> requiredCardsOfCategory = new List<RivalsCardCategoryAndAmount>();
		public List<RivalsAdvantageTokens> requiredAdvantageTokens = new List<RivalsAdvantageTokens>();
		public List<RivalsCardAttribute> requiredMoreThanEnemyAttributes = new List<RivalsCardAttribute>();
		public List<RivalsCardAttribute> requiredLessThanEnemyAttributes = new List<RivalsCardAttribute>();
		
	}

	[System.Serializable]
	public class RivalsCardCategoryAndAmount
	{
		public RivalsCardCategory cardCategory;
		public int amount;
	}

	[System.Serializable]
	public class RivalsCardAttributeAndAmount
	{
		public int amount;
		/// <summary>
		/// New entries default to Gold until the editor changes them.
		/// </summary>
		public RivalsCardAttribute cardAttribute = RivalsCardAttribute.Gold;
	}
}
