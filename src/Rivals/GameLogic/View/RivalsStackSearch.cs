/*
 * Tracks which cards of a stack are picked, by their index in the stack list, up to a target count
 * that is clamped to the stack size. Adding refuses out-of-range, repeated or surplus indices, and
 * the selection is complete only when exactly the target count is picked.
 */
using UnityEngine;
using System.Collections.Generic;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.View
{
	public class RivalsStackSearch {

		private List<RivalsGameCardState> stackCards;
		private int targetSelectedCardAmount;
		private List<int> selectedCardIndices;

		public RivalsStackSearch(List<RivalsGameCardState> _stackCards, int _targetSelectedCardAmount)
		{
			this.stackCards = _stackCards;
			this.targetSelectedCardAmount = _targetSelectedCardAmount;

			// Clamping lets a short stack still be completed: a target of 5 on a 3-card stack
			// becomes 3.
			if(this.targetSelectedCardAmount > this.stackCards.Count)
				this.targetSelectedCardAmount = this.stackCards.Count;
			this.selectedCardIndices = new List<int>();

		}

		/// <summary>
		/// False when the target is zero or less, or the stack is null or empty.
		/// </summary>
		public bool IsCardSelectionPossible()
		{
			if(this.targetSelectedCardAmount <= 0)
				return false;
			if(this.stackCards == null || this.stackCards.Count <= 0)
				return false;
			return true;
		}

		/// <summary>
		/// Refuses an index outside the stack, one already picked, or any index once the target is
		/// reached.
		/// </summary>
		public bool AddCardToSelection(int cardStackIndex)
		{
			if(cardStackIndex < 0 || cardStackIndex >= this.stackCards.Count)
				return false;
			if(this.selectedCardIndices.Contains(cardStackIndex))
				return false;
			if(this.selectedCardIndices.Count >= this.targetSelectedCardAmount)
				return false;
			this.selectedCardIndices.Add(cardStackIndex);
			return true;
		}

		public bool RemoveCardFromSelection(int cardStackIndex)
		{
			if(cardStackIndex < 0 || cardStackIndex >= this.stackCards.Count)
				return false;
			// The position in the selection list is found first, since indices are stored in pick
			// order.
			int foundIndex = this.selectedCardIndices.IndexOf(cardStackIndex);
			if(foundIndex < 0)
				return false;
			this.selectedCardIndices.RemoveAt(foundIndex);
			return true;
		}

		public bool AreEnoughCardsSelected()
		{
			// Exact equality, which AddCardToSelection's limit keeps from being overshot.
			return this.targetSelectedCardAmount == this.selectedCardIndices.Count;
		}

		public int GetTargetSelectedCardAmount()
		{
			return this.targetSelectedCardAmount;
		}
		public List<int> GetSelectedCardIndices()
		{
			return this.selectedCardIndices;
		}

		public List<RivalsGameCardState> GetStackCards()
		{
			return this.stackCards;
		}

	}
}
