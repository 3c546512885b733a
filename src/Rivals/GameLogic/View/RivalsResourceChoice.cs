/*
 * Collects resource cards up to a target count, accepting a card only while the pick is
 * incomplete, its rotation shows fewer than three units, and its resource type is in the allowed
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.View
{
	public class RivalsResourceChoice {
		private HashSet<RivalsCardAttribute> allowedResources;
		private int targetAmount = -1;
		private List<RivalsCardData> selectedCards = new List<RivalsCardData>();

		public RivalsResourceChoice(HashSet<RivalsCardAttribute> _allowedResources, int _targetAmount)
		{
			this.allowedResources = _allowedResources;
			this.targetAmount = _targetAmount;
			this.selectedCards.Clear();
		}

		public RivalsResourceChoice(int _targetAmount)
		{
			// Without an explicit set, the six basic resources are allowed.
			this.allowedResources = new HashSet<RivalsCardAttribute>()
			{RivalsCardAttribute.Brick, RivalsCardAttribute.Gold, RivalsCardAttribute.Ore, RivalsCardAttribute.Lumber, RivalsCardAttribute.Wool, RivalsCardAttribute.Grain};
			this.targetAmount = _targetAmount;
			this.selectedCards.Clear();
		}

		/// <summary>
		/// Checks run in order: pick already full, then null card or three or more units, then
		/// resource type; with a target of 2 and two cards chosen, any further card is refused.
		/// </summary>
		public bool SuccessfullyAddedCardToSelection(RivalsGameCardState card)
		{
			if(this.AreEnoughResourcesChosen())
				return false;
			if(card == null || card.GetTotalAttributeAmountFromRotation() >= 3)
				return false;
			if(!IsResourceTypeAllowed(card.CardData))
				return false;
			this.selectedCards.Add(card.CardData);
			return true;
		}

		public bool IsResourceTypeAllowed(RivalsCardData cardData)
		{
			if(!this.allowedResources.Contains(cardData.GetResourceType()))
				return false;
			return true;
		}

		public bool AreEnoughResourcesChosen()
		{
			// Uses >=, so a target of zero or less counts as satisfied before any card is picked.
			if(this.selectedCards.Count >= this.targetAmount)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns the live list, not a copy.
		/// </summary>
		public List<RivalsCardData> GetSelectedCards()
		{
			return this.selectedCards;
		}

	}
}
